/*
 * Checks the period-to-year mapping in both directions.
 */
using Common;
using Xunit;

namespace CommonControl.Tests
{
    public class StaticModeltimeTests
    {
        [Fact]
        public void PeriodsMapToYearsEveryFiveYears()
        {
            Assert.Equal(Global.Periods, StaticModeltime.PeriodToYearList.Count);
            Assert.Equal(2005, StaticModeltime.PeriodToYear(0));
            Assert.Equal(2060, StaticModeltime.PeriodToYear(11));
            // 2030 is 2005 + 5 * 5, so period 5; 2031 lies between period years and gives -1.
            Assert.Equal(5, StaticModeltime.YearToPeriod(2030));
            Assert.Equal(-1, StaticModeltime.YearToPeriod(2031));
        }
    }
}
