/*
 * Renders a nullable offset date as a two-digit day, two-digit month and four-digit year joined by
 * literal slashes, in the value's own offset. Null or DateTimeOffset.MinValue yields null so the
 * view shows nothing.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateTimeOffsetFormatEUValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value != DateTimeOffset.MinValue)
            {
                return value.Value.ToString("dd") + "/" + value.Value.ToString("MM") + "/" + value.Value.ToString("yyyy");
            }

            return null;
        }
    }
}
