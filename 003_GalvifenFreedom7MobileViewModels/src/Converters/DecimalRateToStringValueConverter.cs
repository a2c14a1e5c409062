/*
 * Formats a decimal through an optional composite format pattern fixed at construction, with the
 * second pattern passed in as the pattern's second argument.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DecimalRateToStringValueConverter : MvxValueConverter<decimal, string>
    {
        private string pattern1;
        private string pattern2;

        public DecimalRateToStringValueConverter() { }

        public DecimalRateToStringValueConverter(string p1, string p2)
        {
            pattern1 = p1;
            pattern2 = p2;
        }

        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty pattern1, which is always the case after the parameterless
            // constructor, falls back to the value's plain current-culture text.
            if (string.IsNullOrEmpty(pattern1))
            {
                return value.ToString();
            }

            // The value fills {0} and pattern2 fills {1}; with "{0}% {1}" and "per year", 2.5
            // gives "2.5% per year".
            return string.Format(pattern1, value, pattern2);
        }
    }
}
