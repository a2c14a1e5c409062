/*
 * Formats a nullable offset date-time behind an optional label as "prefix: dd/MM/yyyy,
 * hour:minute". Null or MinValue shows the prefix alone. With the parameterless constructor the
 * prefix is null, which string.Format renders as empty, so the text starts with ": ".
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class DateTimeLongFormatValueConverter : MvxValueConverter<DateTimeOffset?,string>
    {
        private string _prefix;

        public DateTimeLongFormatValueConverter()
        {
            
        }
        public DateTimeLongFormatValueConverter(string prefixText)
        {
            _prefix = prefixText;
        }
        
        protected override string Convert(DateTimeOffset? value, Type targetType, object parameter, CultureInfo culture)
        {
            string returnValue = string.Empty;
            if(value!=null && value != DateTimeOffset.MinValue){
                var dtm = value.Value;
                // Hour and Minute are inserted as plain integers without padding, so hour 9 and
                // minute 5 show as "9:5".
                returnValue =string.Format("{0}: {1}/{2}/{3}, {4}:{5}",_prefix,dtm.ToString("dd"),dtm.ToString("MM"),dtm.ToString("yyyy"), dtm.Hour,dtm.Minute);
            }
            else{
                returnValue = string.Format("{0}", _prefix);
            }
            return returnValue;
        }
    }
}
