namespace Quadevel.Presentation.Utils
{
    public static class DateUtils
    {
        private const long DayInMillis = 24L * 60 * 60 * 1000;

        /// <summary>
        /// The midnight that ends the day of the given midnight (chat dates are milliseconds).
        /// </summary>
        public static long GetNextMidnight(long midnight)
        {
            return midnight + DayInMillis;
        }
    }
}
