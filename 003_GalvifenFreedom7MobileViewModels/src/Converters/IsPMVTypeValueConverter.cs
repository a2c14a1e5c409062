/*
 * One-way binding converter that yields true only when the bound integer equals 1, and false for
 * every other value.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class IsPMVTypeValueConverter : MvxValueConverter<int, bool>
    {
        protected override bool Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == 1;
        }
    }
}
