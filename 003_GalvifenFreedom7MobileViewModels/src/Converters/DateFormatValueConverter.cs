/*
 * Formats a nullable offset date as the day, the full month name, a comma and the year. Month
 * names come from the current culture. Null or DateTimeOffset.MinValue yields null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateFormatValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
                protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value != DateTimeOffset.MinValue){
                // Builds a new CultureInfo from the current culture's name and passes it
                // explicitly, so the month name follows the user's language.
                var enCulture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.Name);

                return value.Value.ToString("dd MMMM, yyyy", enCulture);
            }
            return null;
        }

    }
}
