/*
 * Formats the time on a 12-hour clock with an AM/PM designator, in the value's own offset without
 * converting to local time. DateTimeOffset.MinValue yields null.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class TimeFormatValueConverter : MvxValueConverter<DateTimeOffset, string>
    {
        protected override string Convert(DateTimeOffset value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != DateTimeOffset.MinValue)
            {
                return string.Format("{0:hh:mm tt}", value);
            }
            return null;
        }
    }
}
