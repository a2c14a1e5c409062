/*
 * Formats a positive nullable decimal, with or without a prefix. Zero, negative values and null
 * give "$0.00" when the fallback flag is set, and an empty string otherwise.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DecimalToFormattedString : MvxValueConverter<decimal?, string>
    {
        private string _prefix;
        private bool _withFallbackString = false;
        
        public DecimalToFormattedString(string prefixText, bool withFallbackString = false)
        { 
            _withFallbackString = withFallbackString;
            _prefix = prefixText;
        }
        
        public DecimalToFormattedString()
        {
        }


        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value > 0)
            {
                if (string.IsNullOrEmpty(_prefix))
                {
                    // "#,#.##" groups thousands and shows at most two decimals, without padding or
                    // a leading zero. So 1234.5 gives "1,234.5" and 0.5 gives ".5".
                    return string.Format("{0:#,#.##}", value);
                }
                else
                {
                    // "#,0.00" always shows two decimals and a leading zero. For example, prefix
                    // "$" with 0.5 gives "$0.50", and with 1234.5 gives "$1,234.50".
                    return string.Format("{0}{1:#,0.00}", _prefix, value);
                }
            }

            if (_withFallbackString) return "$0.00";
            return "";
        }
    }
}
