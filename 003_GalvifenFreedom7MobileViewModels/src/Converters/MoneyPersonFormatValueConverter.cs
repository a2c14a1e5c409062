/*
 * One-way converter rendering a decimal amount as currency followed by "/" and the localized
 * per-person text.
 */
using MvvmCross.Converters;
using MvvmCross.Localization;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class MoneyPersonFormatValueConverter : MvxValueConverter<decimal, string>
    {
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);
         
        protected override string Convert(decimal value, Type targetType, object parameter, CultureInfo culture)
        {
            // "C" uses the thread's current culture, not the culture argument; under en-US, 12.5
            // becomes "$12.50/" followed by the looked-up text.
            return value.ToString("C") + "/" + TextSource.GetText("CLAIMS_PERSON");
        }
    }
}
