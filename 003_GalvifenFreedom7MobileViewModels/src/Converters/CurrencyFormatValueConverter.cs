/*
 * Prefixes a nullable decimal with a fixed dollar sign and its default ToString. So 12.5 shows
 * "$12.5", with no rounding, padding or grouping, and null shows an empty string.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class CurrencyFormatValueConverter : MvxValueConverter<decimal?, string>
    {
        private string currencySymbol = "$";

        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            return (currencySymbol + value.Value.ToString());
        }
    }
}
