/*
 * Strips the offset from a nullable DateTimeOffset and keeps its clock time. Null or MinValue
 * yields default(DateTime), which equals DateTime.MinValue.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateOffsetToDateValueConverter : MvxValueConverter<DateTimeOffset?, DateTime>
    {
        protected override DateTime Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value != DateTimeOffset.MinValue)
            {
                return value.Value.DateTime;
            }

            return default(DateTime);
        }
    }
}
