/*
 * Two-way binding converter between an integer and its text, formatted with the current culture.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class IntToStingValueConverter : MvxValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {

            return value.ToString();          
        }

        protected override int ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // A failed parse leaves val at 0, so text such as "abc" or an empty field binds back
            // as 0 instead of throwing.
            int.TryParse(value, out var val);
            return val;
        }
    }
}
