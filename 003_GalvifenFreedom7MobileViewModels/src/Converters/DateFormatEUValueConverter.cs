/*
 * Renders a nullable DateTime as a two-digit day, two-digit month and four-digit year. Null or
 * DateTime.MinValue yields null, so the bound view gets no text.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateFormatEUValueConverter : MvxValueConverter<DateTime?, string>
    {
        protected override string Convert(DateTime? value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value != null) && (value != DateTime.MinValue))
            {
                // Joining the parts with literal slashes keeps the separator fixed, whatever date
                // separator the current culture uses.
                return value.Value.ToString("dd") + "/" + value.Value.ToString("MM") + "/" + value.Value.ToString("yyyy");
            }

            return null;
        }
    }
}
