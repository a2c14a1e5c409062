/*
 * Two-way converter between text and an integer.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class StringToIntValueConverter : MvxValueConverter<string, int>
    {
        protected override int Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike IntToStingValueConverter, which falls back to 0, null throws
            // ArgumentNullException here and text such as "abc" throws FormatException.
            return int.Parse(value);
        }

        protected override string ConvertBack(int value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString();
        }
    }
}
