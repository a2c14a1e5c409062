/*
 * Formats the time on a 12-hour clock with the current culture's AM/PM designator, after
 * converting to the device's local time zone. For example, 14:05 local shows "02:05 PM". MinValue
 * yields null.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class LocalTimeFormatValueConverter : MvxValueConverter<DateTimeOffset, string>
    {
        protected override string Convert(DateTimeOffset value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != DateTimeOffset.MinValue)
            {
                return string.Format("{0:hh:mm tt}", value.ToLocalTime());
            }
            return null;
        }
    }
}
