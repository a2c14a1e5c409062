/*
 * One-way converter parsing text into a double with the current culture; null or malformed text
 * throws an exception.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class StringToDoubleValueConverter : MvxValueConverter<string, double>
    {
        protected override double Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return double.Parse(value);
        }
    }
}
