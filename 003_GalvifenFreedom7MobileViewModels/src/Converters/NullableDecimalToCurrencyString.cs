/*
 * Formats a nullable decimal as currency with two decimals in the current culture. Null always
 * gives the fixed text "$0.00", whatever the culture's own currency symbol is.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class NullableDecimalToCurrencyString : MvxValueConverter<decimal?, string>
    {
        public NullableDecimalToCurrencyString()
        {
        }

        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return "$0.00";
            }

            return string.Format("{0:C2}", value);
        }
    }
}
