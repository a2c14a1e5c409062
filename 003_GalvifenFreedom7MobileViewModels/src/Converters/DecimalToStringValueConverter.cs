/*
 * Two two-way converters between decimal? and text. Both parse with decimal.TryParse under the
 * current culture and turn blank or unparseable input into null instead of throwing. They differ
 * only in how empty input is detected and how a missing value is displayed.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DecimalNullableValueConverter: MvxValueConverter<decimal?, string>
    {
        protected override string Convert (decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            // Nullable ToString gives an empty string when there is no value, so null shows as
            // blank.
            return value.ToString();
        }

        protected override decimal? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            // Unparseable text such as "abc" becomes null, so the bound property is cleared rather
            // than an exception being raised.
            if (!decimal.TryParse(value, out var d))
            {
                return null;
            }

            return d;
        }
    }

    public class DecimalToStringValueConverter: MvxValueConverter<decimal?, string>
    {
        protected override string Convert(decimal? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return string.Empty;
            }

            return value.Value.ToString();
        }

        protected override decimal? ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Trimming first makes whitespace-only input count as empty, so it becomes null like
            // "".
            value = value?.Trim();
            if (!string.IsNullOrEmpty(value) && decimal.TryParse(value, out decimal res))
            {
                return res;
            }

            return null;
        }
    }
}
