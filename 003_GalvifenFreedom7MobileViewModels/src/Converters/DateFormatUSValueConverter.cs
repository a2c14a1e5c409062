/*
 * Renders a DateTime as a two-digit day, two-digit month and four-digit year joined by literal
 * slashes. DateTime.MinValue, which is default(DateTime), gives an empty string instead of a date.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateFormatUSValueConverter : MvxValueConverter<DateTime, string>
    {
        protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value != DateTime.MinValue)
            {
                return value.ToString("dd") + "/" + value.ToString("MM") + "/" + value.ToString("yyyy");
            }
            return string.Empty;
        }
    }
}
