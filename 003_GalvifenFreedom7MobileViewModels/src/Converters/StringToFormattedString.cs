/*
 * Joins a prefix and the value with one space, so prefix "Total" and value "5" give "Total 5". A
 * null prefix, from the parameterless constructor, or a null value becomes empty and leaves a
 * stray leading or trailing space.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class StringToFormattedString : MvxValueConverter<string, string>
    {
        private string _prefix;

        public StringToFormattedString()
        {

        }
        public StringToFormattedString(string prefixText)
        {
            _prefix = prefixText;
        }

        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format("{0} {1}", _prefix, value);
        }
    }
}
