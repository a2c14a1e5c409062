/*
 * One-way converter building a label from the localized rate text, ": ", a currency amount, "/"
 * and the localized per-person text.
 */
using MvvmCross.Converters;
using MvvmCross.Localization;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class RateFormatValueConverter : MvxValueConverter<decimal, string>
    {
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);
         
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            // "C4" gives four decimal places in the current culture's currency format, so 1.5
            // renders as "$1.5000" under en-US.
            return TextSource.GetText("_MOBILE_RATE") + ": " + value.ToString("C4") + "/" + TextSource.GetText("CLAIMS_PERSON");
        }
    }
}
