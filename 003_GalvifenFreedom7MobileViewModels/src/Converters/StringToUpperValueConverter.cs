/*
 * One-way converter that upper-cases text with the current culture and passes null through as
 * null.
 */
using MvvmCross.Converters;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class StringToUpperValueConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value?.ToUpper();
        }
    }
}
