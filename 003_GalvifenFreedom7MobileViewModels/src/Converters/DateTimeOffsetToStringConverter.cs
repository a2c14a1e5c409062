/*
 * MvvmCross one-way converters that turn DateTimeOffset and DateTime values, nullable or not, into
 * display strings for bindings. Each class overrides only Convert and shares no state with the
 * others; only DateTimeOffsetToFormatedStringValueConverter holds a field, the prefix fixed at
 * construction. The classes differ in three ways: whether the value is shifted to device local
 * time first, which culture supplies month names and separators, and whether a missing date gives
 * an empty string or null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateTimeOffsetToStringConverter: MvxValueConverter<DateTimeOffset, string>
    {
        protected override string Convert(DateTimeOffset value, Type targetType, object parameter, CultureInfo culture)
        {
            // default(DateTimeOffset) is year 1 with zero offset and counts as "no date", so it
            // shows as an empty string rather than a year-one date.
            if (value!=default(DateTimeOffset))
            {
                // The value is shifted to device local time before formatting, so the displayed
                // day can change. For example, 2021-03-05T02:00Z on a UTC-5 device is 4 March
                // 21:00 local and shows "04 / 03 / 2021". Inside a custom format, "/" is the
                // current culture's date separator.
                return string.Format("{0:dd / MM / yyyy}", value.ToLocalTime());
            }
            return String.Empty;
        }
    }

    public class DateTimeOffsetNoTimeValueConverter: MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value !=null)
            {
                // No local conversion: the date is formatted in the value's own offset, and the
                // month name comes from the current culture, e.g. "March 05, 2021".
                return value.Value.ToString("MMMM dd, yyyy");
            }
            return String.Empty;
        }
    }

    public class DateTimeOffsetWithTimeValueConverter: MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The culture is rebuilt from the current culture's name, and HH gives a 24-hour
                // clock, e.g. "March 05, 2021 14:07".
                return value.Value.ToString("MMMM dd, yyyy HH:mm", new CultureInfo(CultureInfo.CurrentCulture.Name));
            }
            return String.Empty;
        }
    }

    public class DateTimeToStringFormatValueConverter : MvxValueConverter<DateTime, string>
    {
        protected override string Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is not nullable, so an unset DateTime is formatted as-is rather than
            // mapped to an empty string.
            return value.ToString("dd MMMM, yyyy");
        }
    }
    

    public class DateTimeOffsetNullabeToStringValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // A missing value gives an empty string, unlike the DateTime? converters further down,
            // which return null.
            if (!value.HasValue)
            {
                return "";
            }

            var date = value.Value;

            // Each part is formatted separately and joined with literal "/" and ":", so the
            // separators stay fixed whatever the culture's date separator is. 2021-03-05 14:07 in
            // the value's own offset gives "05/03/2021, 14:07".
            return $"{date.ToString("dd")}/{date.ToString("MM")}/{date.ToString("yyyy")}, {date.ToString("HH")}:{date.ToString("mm")}";
        }
    }
    
    public class LocalDateTimeOffsetNullabeToStringValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return "";
            }

            // Same layout as the converter above, but the value is first shifted to device local
            // time, so 2021-03-05T02:00Z on a UTC-5 device gives "04/03/2021, 21:00".
            var date = value.Value.ToLocalTime();

            return $"{date.ToString("dd")}/{date.ToString("MM")}/{date.ToString("yyyy")}, {date.ToString("HH")}:{date.ToString("mm")}";
        }
    }

    public class DateTimeOffsetToFormatedStringValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used; null interpolates as empty, so
        /// the output then starts with ": ".
        /// </summary>
        private string _prefix;

        public DateTimeOffsetToFormatedStringValueConverter()
        {
        }

        public DateTimeOffsetToFormatedStringValueConverter(string prefix)
        {
            _prefix = prefix;
        }

        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both null and DateTimeOffset.MinValue count as no date and give null. Otherwise,
            // with prefix "Due", 5 March 2021 gives "Due: 05/03/2021 ", including the trailing
            // space.
            if (value.HasValue && value != DateTimeOffset.MinValue)
            {
                return $"{_prefix}: {value.Value.ToString("dd")}/{value.Value.ToString("MM")}/{value.Value.ToString("yyyy")} ";
            }

            return null;
        }
    }
    
    public class DateTimeValueConverter : MvxValueConverter<DateTime?, string>
    {
        protected override string Convert(DateTime? value, Type targetType, object parameter, CultureInfo culture)
        {
            // Built before the null check, so it is created even when the method returns null.
            var culture1=new CultureInfo(CultureInfo.CurrentCulture.Name);
            if (!value.HasValue)
            {
                return null;
            }
            else
                return value.Value.ToString("dd MMMM, yyyy",culture1);
        }
    }
    
    public class LocalDateTimeValueConverter : MvxValueConverter<DateTime?, string>
    {
        protected override string Convert(DateTime? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return null;
            }
            else
            {
                // DateTime.ToLocalTime leaves Local values unchanged and treats both Utc and
                // Unspecified values as UTC when shifting to device time.
                var date = value.Value.ToLocalTime();
                return date.ToString("dd MMMM, yyyy");
            }
                
        }
    }

    public class DateTimeLongValueConverter : MvxValueConverter<DateTime?, string>
    {
        protected override string Convert(DateTime? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return null;
            }
            else
                return value.Value.ToString("dd/MM/yyyy, HH:mm");
        }
    }

    public class DateMoveInfoFormatValueConverter : MvxValueConverter<DateTimeOffset?, string>
    {
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return null;
            }

            // Formatted in the value's own offset with the current culture's month names, the same
            // layout as DateTimeToStringFormatValueConverter, e.g. "05 March, 2021".
            return value.Value.ToString("dd MMMM, yyyy");
        }
    }
}
