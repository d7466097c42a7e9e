/*
 * Event data carrying a row and a start and end period.
 */
using System;

namespace Common
{
    public class PeriodCellEditEventArgs : EventArgs
    {
        public PeriodDataRow? Row { get; set; }
        public int StartPeriod { get; set; }
        public int EndPeriod { get; set; }
    }
}
