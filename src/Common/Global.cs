namespace Common
{
    public static class Global
    {
        /// <summary>
        /// Number of model periods.
        /// </summary>
        public const int Periods = 12;
    }
}
