/*
 * Turns a nullable date into the localized DYNAMIC_DATE_BIRTH text, and null into an empty string.
 */
using MvvmCross.Converters;
using MvvmCross.Localization;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers
{
    public class SubmittedDateToFormattedDob : MvxValueConverter<DateTimeOffset?, string>
    {
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder();

        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value.HasValue)
            {
                // The format ignores the culture argument, so 5 March 1990 reads "March 05, 1990"
                // under an English current culture.
                return string.Format(TextSource.GetText("DYNAMIC_DATE_BIRTH"), value.Value.ToString("MMMM dd, yyyy"));
            }

            return string.Empty;
        }
    }
}
