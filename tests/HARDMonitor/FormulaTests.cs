/*
 * Checks how a formula turns readings into a number. FormulaManager finds the quoted property
 * names, ComponentManager.GetCompleteFormula fills one reading per name into the formula text, and
 * Cooker.Cook evaluates that text. An averaging formula works on the difference from the previous
 * sample, so its first call gives null.
 */
using System;
using HARDMonitor;
using Xunit;

namespace Tests.HARDMonitor
{
    public class FormulaTests
    {
        // The way WMInterogator.CollectData turns one component's readings into a value.
        private static object Evaluate(LogSettings settings, LogSettings.ComponentManager component, object[] values)
        {
            // GetCompleteFormula gives null when there is no result yet, as on an averaging
            // formula's first sample, and that null is returned instead of being cooked.
            string formula = component.GetCompleteFormula(values, settings.FormulaManagerObject);
            return formula == null ? (object)null : Cooker.Cook(formula);
        }

        [Fact]
        public void PlainFormulaIsFilledWithTheReadingsAndCooked()
        {
            LogSettings.ComponentManager memory = new LogSettings.ComponentManager("Memory", "Win32_PerfRawData_PerfOS_Memory=@", "FreeMB");
            LogSettings settings = new LogSettings(new LogSettings.FormulaManager("Free memory", "'AvailableBytes' / 1048576", false), new[] { memory });

            Assert.Equal(new[] { "AvailableBytes" }, settings.FormulaManagerObject.RequiredProperties);
            // 536870912 / 1048576 = 512.
            Assert.Equal(512.0, Evaluate(settings, memory, new object[] { "536870912" }));
        }

        [Fact]
        public void AveragingFormulaGivesNothingFirstThenTheDifferenceOfTwoSamples()
        {
            LogSettings.ComponentManager cpu = new LogSettings.ComponentManager("CPU", "Win32_PerfRawData_PerfOS_Processor.Name='_Total'", "CPU");
            LogSettings settings = new LogSettings(new LogSettings.FormulaManager("CPU usage",
                "( 1 - 'PercentProcessorTime' / 'Timestamp_Sys100NS' ) * 100", true), new[] { cpu });

            Assert.Null(Evaluate(settings, cpu, new object[] { "1000", "10000" }));
            // 250 idle ticks in 1000: 75 % busy.
            Assert.Equal(75.0, Evaluate(settings, cpu, new object[] { "1250", "11000" }));
            // Worked from the previous sample: (1750 - 1250) / (12000 - 11000) = 0.5, and (1 -
            // 0.5) * 100 = 50.
            Assert.Equal(50.0, Evaluate(settings, cpu, new object[] { "1750", "12000" }));
        }

        /// <summary>
        /// 8 : 2 * 2 divides 8 by the product 4, while 8 / 2 * 2 works left to right to 8. Results
        /// compare exactly, so 10 / 3 comes back as 3.33.
        /// </summary>
        [Theory]
        [InlineData("2 + 3 * 4", 14)]
        [InlineData("( 2 + 3 ) * 4", 20)]
        [InlineData("8 / 2 * 2", 8)]
        [InlineData("8 : 2 * 2", 2)]
        [InlineData("8 : 2 + 2", 6)]
        [InlineData("3 + 5 :2", 4)]
        [InlineData("1 - 3", 2)]
        [InlineData("10 / 3", 3.33)]
        public void CookerKeepsPrecedenceParenthesesAndTheColonOperator(string formula, double expected)
        {
            Assert.Equal(expected, Cooker.Cook(formula));
        }

        [Fact]
        public void CookerRefusesAnEmptyFormula()
        {
            Assert.Throws<ArgumentException>(() => Cooker.Cook(""));
        }

        [Fact]
        public void FormulaWithAnOddNumberOfQuotesIsRejected()
        {
            // Quotes delimit property names, so an odd count leaves one unclosed and the
            // constructor throws.
            Assert.Throws<ArgumentException>(() => new LogSettings.FormulaManager("bad", "'A' + 'B", false));
        }

        [Fact]
        public void FormulaNeedsAsManyValuesAsProperties()
        {
            LogSettings.FormulaManager formula = new LogSettings.FormulaManager("sum", "'A' + 'B'", false);
            // Two property names but one value, so GetCompleteFormula throws instead of filling
            // part of the formula.
            Assert.Throws<ArgumentException>(() => new LogSettings.ComponentManager("c", "p").GetCompleteFormula(new object[] { 1 }, formula));
        }
    }
}
