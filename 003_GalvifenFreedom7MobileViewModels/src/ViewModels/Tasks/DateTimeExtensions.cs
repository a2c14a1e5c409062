using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The date of the given first day of the week on or before this date.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime date, DayOfWeek startOfWeek)
        {
            int diff = (7 + (date.DayOfWeek - startOfWeek)) % 7;
            return date.Date.AddDays(-1 * diff);
        }
    }
}
