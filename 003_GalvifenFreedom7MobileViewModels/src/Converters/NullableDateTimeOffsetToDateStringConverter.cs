/*
 * Formats a nullable offset date with the ToLocalizedDateFormat extension, which uses
 * DateFormats.DefaultClaimFormat in the current culture. Null gives an empty string instead of the
 * null that the nullable overload returns.
 */
using System;
using MvvmCross.Converters;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class NullableDateTimeOffsetToDateStringConverter : MvxValueConverter<DateTimeOffset?, string>
    {

        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value.HasValue)
            {
                return value.Value.ToLocalizedDateFormat();
            }

            return string.Empty;
        }
    }
}
