/*
 * Returns false only for an exact zero, so any other value, including null, is visible. For
 * example, 0.00 gives false, while -3 and null give true.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DecimalToVisibleBool : MvxValueConverter<decimal?, bool>

    {
        public DecimalToVisibleBool()
        {
        }

        protected override bool Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return (value == 0) ? false : true;
            }
            
            return true;
        }
    }
}
