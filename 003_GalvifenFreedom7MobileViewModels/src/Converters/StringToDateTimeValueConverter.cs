/*
 * Two-way converter between text and a DateTime, parsing and formatting with the current culture
 * instead of the culture argument.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class StringToDateTimeValueConverter : MvxValueConverter<string, DateTime>
    {
        protected override DateTime Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null throws ArgumentNullException and unparseable text throws FormatException.
            return DateTime.Parse(value);
        }

        protected override string ConvertBack(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }
    }
}
