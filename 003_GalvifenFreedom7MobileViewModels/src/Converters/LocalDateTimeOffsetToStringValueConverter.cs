/*
 * Shows the local date as day, full month name and year, then the local 24-hour time. With null,
 * both conditional parts are null and the result is a single space.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class LocalDateTimeOffsetToStringValueConverter: MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToLocalTime().ToString("dd MMMM, yyyy") + " " + value?.ToLocalTime().ToString("HH:mm");
        }
    }
}
