/*
 * Formats a nullable offset date-time with a 24-hour clock. In a custom format the "/" is replaced
 * by the current culture's date separator, unlike the literal slashes used elsewhere. Null or
 * MinValue yields null.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateTimeFormatValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value != DateTimeOffset.MinValue)
            {
                return value.Value.ToString("dd/MM/yyyy, HH:mm");
            }

            return null;
        }
    }
}
