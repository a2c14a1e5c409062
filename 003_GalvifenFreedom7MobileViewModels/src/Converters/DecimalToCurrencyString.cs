/*
 * Formats a decimal with the current culture's currency pattern and exactly two decimals. For
 * example, 1234.5 shows as "$1,234.50" under a US culture.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DecimalToCurrencyString : MvxValueConverter<decimal, string>
    {
        public DecimalToCurrencyString()
        {
        }

        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {           
            return string.Format("{0:C2}",value); 
        }
    }
}
