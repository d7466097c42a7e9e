/*
 * Holds one table row: seven text columns, a unit and a period array that the Period0 to Period11
 * properties read and write directly. Grid bindings, SetData and GetDataAsDouble therefore share
 * one store. Cells go in as doubles or text and come out as doubles or as one CSV line.
 */
using System;
using System.Text;

namespace Common
{
    /// <summary>
    /// A row of named columns, a unit and one value per model period. A period cell holds a double,
    /// text or null.
    /// </summary>
    public class PeriodDataRow
    {
        public string Column0 { get; set; } = string.Empty;
        public string Column1 { get; set; } = string.Empty;
        public string Column2 { get; set; } = string.Empty;
        public string Column3 { get; set; } = string.Empty;
        public string Column4 { get; set; } = string.Empty;
        public string Column5 { get; set; } = string.Empty;
        public string Column6 { get; set; } = string.Empty;

        public string Unit { get; set; } = string.Empty;

        /// <summary>
        /// Sized by Global.Periods; any period outside 0 to 11 throws IndexOutOfRangeException in
        /// every accessor. Replacing the array with a shorter one breaks the higher Period
        /// properties.
        /// </summary>
        public object?[] PeriodData { get; set; } = new object?[Global.Periods];

        /// <summary>
        /// Binding wrappers for the grid's period columns.
        /// </summary>
        public object? Period0
        {
            get => PeriodData[0];
            set => PeriodData[0] = value;
        }

        public object? Period1
        {
            get => PeriodData[1];
            set => PeriodData[1] = value;
        }

        public object? Period2
        {
            get => PeriodData[2];
            set => PeriodData[2] = value;
        }

        public object? Period3
        {
            get => PeriodData[3];
            set => PeriodData[3] = value;
        }

        public object? Period4
        {
            get => PeriodData[4];
            set => PeriodData[4] = value;
        }

        public object? Period5
        {
            get => PeriodData[5];
            set => PeriodData[5] = value;
        }

        public object? Period6
        {
            get => PeriodData[6];
            set => PeriodData[6] = value;
        }

        public object? Period7
        {
            get => PeriodData[7];
            set => PeriodData[7] = value;
        }

        public object? Period8
        {
            get => PeriodData[8];
            set => PeriodData[8] = value;
        }

        public object? Period9
        {
            get => PeriodData[9];
            set => PeriodData[9] = value;
        }

        public object? Period10
        {
            get => PeriodData[10];
            set => PeriodData[10] = value;
        }

        public object? Period11
        {
            get => PeriodData[11];
            set => PeriodData[11] = value;
        }

        /// <summary>
        /// Only the double overload is virtual, so a subclass can hook numeric writes; the string
        /// overload and the Period properties write the array directly and bypass any override.
        /// </summary>
        public virtual void SetData(int period, double value)
        {
            PeriodData[period] = value;
        }

        public void SetData(int period, string value)
        {
            PeriodData[period] = value;
        }

        /// <summary>
        /// An empty cell gives 0; text is parsed and throws when it is not a number.
        /// </summary>
        public double GetDataAsDouble(int period)
        {
            var value = PeriodData[period];
            // A boxed double comes back as it is. Text is parsed with the current culture, so "7"
            // gives 7, and "n/a" throws FormatException.
            return (value == null) ? 0 : Convert.ToDouble(value);
        }

        /// <summary>
        /// The first columnCount columns, the unit, then periods startPeriod to endPeriod,
        /// comma-separated.
        /// </summary>
        public string ToCsvString(int columnCount, int startPeriod, int endPeriod)
        {
            // A columnCount above 7 throws IndexOutOfRangeException; 0 writes the unit first, with
            // no columns before it.
            var columns = new[] { Column0, Column1, Column2, Column3, Column4, Column5, Column6 };
            var builder = new StringBuilder();

            for (int i = 0; i < columnCount; ++i)
            {
                builder.Append(columns[i]).Append(',');
            }

            builder.Append(Unit);

            // endPeriod is inclusive, and a null cell appends nothing, which leaves an empty
            // field. For example, periods 1 to 3 holding 1.5, "n/a" and null give ",1.5,n/a,".
            for (int period = startPeriod; period <= endPeriod; ++period)
            {
                builder.Append(',').Append(PeriodData[period]);
            }

            return builder.ToString();
        }
    }
}
