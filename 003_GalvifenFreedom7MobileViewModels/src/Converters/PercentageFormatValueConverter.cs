/*
 * One-way converter appending a percent sign to a nullable decimal, giving an empty string when no
 * value is present.
 */
using MvvmCross.Converters;
using MvvmCross.Localization;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class PercentageFormatValueConverter : MvxValueConverter<decimal?, string>
    {
        private string precentageSymbol = "%";
         
        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.HasValue)
                return string.Empty;

            // A decimal keeps its scale, so 12.50m renders as "12.50%"; the decimal separator
            // follows the current culture.
            return value.Value.ToString() + precentageSymbol;
        }
    }
}
