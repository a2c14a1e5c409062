/*
 * Two-way converter between text and a boolean.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class StringToBoolValueConverter : MvxValueConverter<string, bool>
    {
        protected override bool Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value)) return false;

            // bool.Parse accepts "true" or "False" in any letter case with surrounding whitespace,
            // and throws FormatException for other text such as "yes".
            return bool.Parse(value);
        }

        protected override string ConvertBack(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // Produces "True" or "False", which Convert parses back to the same value.
            return value.ToString();
        }
    }
}
