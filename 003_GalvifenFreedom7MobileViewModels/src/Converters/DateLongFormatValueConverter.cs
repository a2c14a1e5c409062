/*
 * Renders an offset date as a two-digit day, two-digit month and four-digit year joined by literal
 * slashes, in the value's own offset. DateTimeOffset.MinValue yields null.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateLongFormatValueConverter : MvxValueConverter<DateTimeOffset, string>
    {
        protected override string Convert(DateTimeOffset value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != DateTimeOffset.MinValue)
            {
                return value.ToString("dd")+"/"+value.ToString("MM") + "/"+value.ToString("yyyy");
            }
            return null;
        }
    }
}
