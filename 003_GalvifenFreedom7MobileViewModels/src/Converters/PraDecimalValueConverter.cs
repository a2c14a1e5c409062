/*
 * Passes bound values to the view unchanged and, on the way back, turns non-empty text that parses
 * as a decimal into that decimal, with null for everything else.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class PraDecimalValueConverter : IMvxValueConverter
    {
        public PraDecimalValueConverter() { }


        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No formatting is applied; the view receives the original object as it is.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return value;
            }

            // Checks the string form, so both empty text and any object whose ToString is empty
            // become null; otherwise TryParse under the current culture decides, e.g. "12.5" gives
            // 12.5 and "abc" gives null.
            if (string.IsNullOrEmpty(value.ToString())) { return null; }
            if (!decimal.TryParse(value.ToString(), out var d))
            {
                return null;
            }

            return d;
        }
    }
}
