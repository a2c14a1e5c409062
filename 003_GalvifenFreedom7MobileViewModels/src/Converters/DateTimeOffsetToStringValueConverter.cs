/*
 * Shows an offset value as the day, full month name and year, a space, then the 24-hour time. Both
 * parts are in the value's own offset, and names come from the current culture.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateTimeOffsetToStringValueConverter : MvxValueConverter<DateTimeOffset, string>
    {
        protected override string Convert(DateTimeOffset value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value.ToString("dd MMMM, yyyy") + " " + value.ToString("HH:mm"));
        }
    }
}
