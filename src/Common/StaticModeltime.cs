using System.Collections.Generic;
using System.Linq;

namespace Common
{
    public static class StaticModeltime
    {
        /// <summary>
        /// The year of each period: 2005, then every 5 years.
        /// </summary>
        public static List<int> PeriodToYearList { get; } =
            Enumerable.Range(0, Global.Periods).Select(period => 2005 + period * 5).ToList();

        public static int PeriodToYear(int period) => PeriodToYearList[period];

        /// <summary>
        /// Gives -1 for a year that is not a period's year.
        /// </summary>
        public static int YearToPeriod(int year) => PeriodToYearList.IndexOf(year);
    }
}
