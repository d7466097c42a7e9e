/*
 * Checks PeriodDataRow's CSV output and how it reads empty, numeric and text cells as doubles.
 */
using Common;
using Xunit;

namespace CommonControl.Tests
{
    public class PeriodDataRowTests
    {
        [Fact]
        public void ToCsvStringWritesColumnsUnitAndPeriodRange()
        {
            var row = new PeriodDataRow { Column0 = "Power", Column1 = "Coal", Column2 = "unused", Unit = "PJ" };
            row.SetData(0, 9.0);
            row.SetData(1, 1.5);
            row.SetData(2, "n/a");

            // A column count of 2 drops Column2. Periods 1 to 3 give 1.5, n/a and an empty field
            // for unset period 3, and period 0 is left out.
            Assert.Equal("Power,Coal,PJ,1.5,n/a,", row.ToCsvString(2, 1, 3));
        }

        [Fact]
        public void GetDataAsDoubleReadsEmptyNumberAndText()
        {
            var row = new PeriodDataRow();
            row.SetData(1, 4.25);
            row.Period2 = "7";

            Assert.Equal(0, row.GetDataAsDouble(0));
            Assert.Equal(4.25, row.GetDataAsDouble(1));
            Assert.Equal(7, row.GetDataAsDouble(2));
        }
    }
}
