using System;
using System.Collections.Generic;

namespace HARDMonitor
{
    /// <summary>
    /// Cooker's main job is to compute a later evaluated expression using the already fetched variables from WMI.
    /// </summary>
    public static class Cooker
    {
        static Cooker()
        {
            legalCharacters = new List<string>();

            legalCharacters.AddRange(new string[] { "+", "-", "*", "/", "(", ":" });
        }

        private static List<string> legalCharacters;

        private static int Priority(char c)
        {
            switch (c)
            {
                case '+':
                    return 0;
                case '-':
                    return 0;
                case '*':
                    return 1;
                case '/':
                    return 1;
                case ':':
                    return 0;
                case '(':
                    return -1;
                default:
                    return -1;
            }
        }

        private static double ComputeSingleOperation(char op, double firstValue, double secondValue)
        {
            switch (op)
            {
                case '+':
                    return firstValue + secondValue;
                case '-':
                    return firstValue - secondValue;
                case '*':
                    return firstValue * secondValue;
                case '/':
                    return firstValue / secondValue;
                case ':':
                    return firstValue / secondValue;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Computes a formula represented by a string.
        /// 
        /// Throws exceptions, therefore culprits have to be removed from Cooker until the operation is perfect.
        /// </summary>
        /// <param name="inputFormula">
        /// First of all, the formula given needs to be well formed.
        /// 
        /// To know:
        /// All operands are, for now double. Make sure that the types in expression have been cooked first.
        /// Operators are separted individually, in order to simplify things.
        /// Don't forget to add unary operators as e.g. :1 (colon no space needed with one number)
        /// This tool has always zero priority, so the order of operations is respected.
        /// In the end, cook returns the absolute value.
        /// </param>
        /// <returns>The result of the computations.</returns>
        public static double Cook(string inputFormula)
        {
            if (!String.IsNullOrEmpty(inputFormula))
            {
                Stack<char> operatorsStack = new Stack<char>();
                Stack<double> operandsStack = new Stack<double>();

                foreach (string variable in inputFormula.Replace(":", " : ").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (legalCharacters.Contains(variable))
                    {
                        if (variable != "(")
                            while (operatorsStack.Count != 0 && operandsStack.Count > 1 &&
                                   Priority(operatorsStack.Peek()) > -1 &&
                                   Priority(Convert.ToChar(variable)) <= Priority(operatorsStack.Peek()))
                            {
                                char stackedOperator = operatorsStack.Pop();
                                double rightHandOperand = operandsStack.Pop();
                                double leftHandOperand = operandsStack.Pop();

                                //Push back result of the operations
                                operandsStack.Push(ComputeSingleOperation(stackedOperator, leftHandOperand, rightHandOperand));
                            }

                        operatorsStack.Push(Convert.ToChar(variable));
                    }
                    else if (variable == ")")
                    {
                        //Pop them all, until you find '(
                        char op = operatorsStack.Pop();

                        while (op != '(')
                        {
                            double rightHandOperand = operandsStack.Pop();
                            double leftHandOperand = operandsStack.Pop();

                            operandsStack.Push(ComputeSingleOperation(op, leftHandOperand, rightHandOperand));

                            op = operatorsStack.Pop();
                        }
                    }
                    else
                    {
                        operandsStack.Push(Convert.ToDouble(variable));
                    }
                }

                while (operatorsStack.Count != 0)
                {
                    char op = operatorsStack.Pop();
                    double rightHandOperand = operandsStack.Pop();
                    double leftHandOperand = operandsStack.Pop();

                    operandsStack.Push(ComputeSingleOperation(op, leftHandOperand, rightHandOperand));
                }

                return Math.Round(Math.Abs(operandsStack.Pop()),2);
            }
            else
                throw new ArgumentException("The input formula was in an incorrect format.");

        }
    }
}
