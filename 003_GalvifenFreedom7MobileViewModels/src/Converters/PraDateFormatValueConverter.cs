/*
 * An untyped converter that accepts a boxed DateTime or DateTimeOffset and formats it as the day,
 * full month name and year. Null yields null, ConvertBack returns its input unchanged, and any
 * other type throws InvalidCastException at the cast.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class PraDateFormatValueConverter : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;
            // For a boxed DateTimeOffset, "as DateTime?" gives null, which sends control to the
            // DateTimeOffset cast branch.
            DateTime? dt = value as DateTime?;

            if (dt != null)
                return dt.Value.ToString("dd MMMM, yyyy") ?? "";
            else
                return ((DateTimeOffset)value).ToString("dd MMMM, yyyy") ?? "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
