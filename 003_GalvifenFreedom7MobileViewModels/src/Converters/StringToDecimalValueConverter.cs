/*
 * Two-way converter between text and a decimal, using the current culture.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class StringToDecimalValueConverter : MvxValueConverter<string, decimal>
    {
        protected override decimal Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or malformed input throws; how "1,5" is read depends on the current culture's
            // decimal separator.
            return decimal.Parse(value);
        }

        protected override string ConvertBack(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }
    }
}
