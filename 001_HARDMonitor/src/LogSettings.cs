/*
 * Describes one measurement to take from a computer. A FormulaManager holds a counter formula
 * whose quoted names are the WMI properties to read, and a list of ComponentManager objects names
 * the instances it is applied to and the columns the results go to. For each component, a caller
 * reads the required property values in RequiredProperties order and passes them to
 * GetCompleteFormula, which substitutes them into the formula text. Averaged formulas keep the
 * previous reading per component, so the first call for a component yields no formula and later
 * calls yield differences between consecutive readings.
 */
using System.Collections;

namespace HARDMonitor
{
    public sealed class LogSettings
    {
        public LogSettings(FormulaManager formulaManager, ComponentManager[] componentManagerList)
        {
            this.m_formulaManager    = formulaManager;
            this.m_componentManagerList = componentManagerList;
        }

        #region Inner Types

        public class FormulaManager
        {
            #region Constructors

            /// <summary>
            /// Runs the three-argument constructor first, so the formula is validated and parsed
            /// before the storage column name is stored.
            /// </summary>
            public FormulaManager(string description, string counterFormula, bool isAverage, string baseStorageColumnName)
                : this(description, counterFormula, isAverage)
            {
                this.m_strBaseStorageColumnName = baseStorageColumnName;
            }

            public FormulaManager(string description, string counterFormula, bool isAverage)
            {
                try
                {
                    // Validation comes before any field is assigned, so a formula with an odd
                    // number of quotes throws and no fields are assigned.
                    ValidateOperands(counterFormula);
                }
                catch (System.ArgumentException e)
                {
                    throw e;
                }

                this.m_strDescription    = description;
                this.m_strCounterFormula = counterFormula.Trim();
                this.m_boolIsAverage     = isAverage;
                // Operands are taken in order of appearance: "'PercentProcessorTime' /
                // 'Frequency'" gives ["PercentProcessorTime", "Frequency"], and callers must
                // supply values in that same order.
                this.m_wmiRequiredProperties = ExtractOperands(counterFormula);
            }

            #endregion

            #region Public Properties

            public string Description
            {
                get { return this.m_strDescription; }
            }

            public string CounterFormula
            {
                get { return this.m_strCounterFormula; }
            }

            public bool IsAverage
            {
                get { return this.m_boolIsAverage; }
            }

            public string[] RequiredProperties
            {
                get { return this.m_wmiRequiredProperties; }
            }

            public string BaseStorageColumnName
            {
                get { return this.m_strBaseStorageColumnName; }
                set { this.m_strBaseStorageColumnName = value; }
            }

            #endregion

            #region Helpers
            
            private void ValidateOperands(string inputFormula)
            {
                // Counts quotes by how much shorter the text gets when they are removed. "'A' +
                // 'B" has 3, which is odd and rejected; an even count means the last operand is
                // closed.
                int intValueSingleQuotationMark = inputFormula.Length - inputFormula.Replace("'", string.Empty).Length;
                if (intValueSingleQuotationMark % 2 != 0)
                {
                    throw new System.ArgumentException("The formula parameter was in an incorrect format. The parameters supplied are not corectly defined.");
                }
            }

            private string[] ExtractOperands(string inputFormula)
            {
                ArrayList operandList = new ArrayList();
                string operand = string.Empty;
                bool isOperand = false;

                // A two-state scan. Outside an operand, a quote opens one; inside, characters
                // accumulate until the next quote closes it and the name is added. Text outside
                // quotes is ignored, two adjacent quotes yield an empty name, and a repeated name
                // is added each time it appears.
                for (int characterIndex = 0; characterIndex < inputFormula.Length; characterIndex++)
                {
                    if (isOperand == true)
                    {
                        if (inputFormula[characterIndex] != '\'')
                        {
                            operand += inputFormula[characterIndex].ToString();
                        }
                        else
                        {
                            operandList.Add(operand);
                            operand = string.Empty;
                            isOperand = false;
                        }
                    }
                    else if (inputFormula[characterIndex] == '\'')
                    {
                            isOperand = true;
                    }
                }

                // Converts to a typed string[]; a formula with no quotes gives an empty array.
                return (string[])operandList.ToArray(typeof(string));
            }
            
            #endregion

            #region Private Members

            private readonly string m_strDescription;
            private readonly string m_strCounterFormula;
            private readonly bool m_boolIsAverage;
            private string[] m_wmiRequiredProperties;
            private string m_strBaseStorageColumnName;

            #endregion

        }
        public class ComponentManager
        {
            #region Constructors

            public ComponentManager(string componentName, string componentInstancePath)
            {
                this.m_strComponentName = componentName;
                this.m_strComponentInstancePath = componentInstancePath;
            }

            public ComponentManager(string componentName, string componentInstancePath, string storageColumnName)
                :this(componentName, componentInstancePath)
            {
                this.m_strStorageColumnName = storageColumnName;
            }

            #endregion

            #region Public Properties

            public string ComponentName
            {
                get { return m_strComponentName; }
            }

            public string ComponentInstancePath
            {
                get { return m_strComponentInstancePath; }
                internal set { m_strComponentInstancePath = value; }
            }

            public string StorageColumnName
            {
                get { return m_strStorageColumnName; }
                set { m_strStorageColumnName = value; }
            }
            #endregion

            #region Methods

            public string GetCompleteFormula(object[] values, FormulaManager formula)
            {
                // The index pairs each value with the operand at the same position, so the two
                // lengths must match.
                if (values.Length != formula.RequiredProperties.Length)
                {
                    throw new System.ArgumentException("The number of objects in the value parameter must match the number of objects in the RequiredParameters property.");
                }

                string tempCounterFormula = formula.CounterFormula;

                if (formula.IsAverage)
                {
                    if (this.m_wmiRequiredPropertiesLastValues != null)
                    {
                        for (int index = 0; index < values.Length; index++)
                        {
                            // Each quoted name becomes "( previous - current )": with previous 100
                            // and current 150, 'X' becomes "( 100 - 150 )". Replace substitutes
                            // every occurrence, so a name repeated in the formula is fully
                            // replaced on its first index.
                            tempCounterFormula = tempCounterFormula.Replace("'" + formula.RequiredProperties[index] + "'", "( " + m_wmiRequiredPropertiesLastValues[index] + " - " + values[index].ToString() + " )");
                        }

                        // The current readings become the baseline for the next call on this same
                        // component.
                        m_wmiRequiredPropertiesLastValues = values;
                    }
                    else
                    {
                        // First reading for this component: only the baseline is stored and null
                        // is returned, so there is nothing to evaluate until a second reading
                        // arrives.
                        m_wmiRequiredPropertiesLastValues = values;
                        return null;
                    }
                }
                else
                {

                    for (int index = 0; index < values.Length; index++)
                    {
                        // Non-averaged formulas get the raw values through ToString; for example,
                        // 'X' with value 42 becomes 42, and no state is kept between calls.
                        tempCounterFormula = tempCounterFormula.Replace("'" + formula.RequiredProperties[index] + "'", values[index].ToString());
                    }
                }

                return tempCounterFormula;
            }
            #endregion

            #region Properties

            /// <summary>
            /// Becomes true after the first GetCompleteFormula call with an averaged formula; it
            /// tells callers whether the next call returns a formula or null.
            /// </summary>
            internal bool OldValuesPresent
            {
                get { return (this.m_wmiRequiredPropertiesLastValues != null); }
            }

            #endregion

            #region Private Members

            private string m_strStorageColumnName;
            private string m_strComponentName;
            private string m_strComponentInstancePath;
            /// <summary>
            /// Last readings for this component, in RequiredProperties order; null until the first
            /// averaged call.
            /// </summary>
            private object[] m_wmiRequiredPropertiesLastValues;

            #endregion

        }

        #endregion

        #region Public Properties

        public LogSettings.FormulaManager FormulaManagerObject
        {
            get { return m_formulaManager; }
            internal set { m_formulaManager = value; }
        }

        public LogSettings.ComponentManager[] ComponentManagerList
        {
            get { return m_componentManagerList; }
            set { m_componentManagerList = value; }
        }

        #endregion

        #region Private Members

        private FormulaManager m_formulaManager;
        private ComponentManager[] m_componentManagerList;

        #endregion

    }
}
