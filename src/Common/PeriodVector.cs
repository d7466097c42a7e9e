namespace Common
{
    /// <summary>
    /// One value per model period.
    /// </summary>
    public class PeriodVector<T>
    {
        private readonly T[] _values = new T[Global.Periods];

        public T this[int period]
        {
            get => _values[period];
            set => _values[period] = value;
        }
    }
}
