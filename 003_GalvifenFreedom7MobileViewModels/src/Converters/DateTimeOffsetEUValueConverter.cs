/*
 * Renders a nullable offset date as a two-digit day, two-digit month and four-digit year joined by
 * literal slashes. Only null yields null; MinValue is not filtered and is formatted like any other
 * date.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateTimeOffsetEUValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                return (value.Value.ToString("dd") + "/" + value.Value.ToString("MM") + "/" + value.Value.ToString("yyyy"));
            }
            return null;
        }
    }
}
