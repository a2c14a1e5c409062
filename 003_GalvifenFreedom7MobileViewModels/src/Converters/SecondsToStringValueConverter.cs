/*
 * One-way converter formatting a count of seconds as a clock-style string.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class SecondsToStringValueConverter : MvxValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan t = TimeSpan.FromSeconds(value);

            // Any positive count passes this test, so only 0 takes the mm:ss branch: 75 gives
            // "00:01:15" and 0 gives "00:00".
            if (t.TotalHours > 0)
            { 
                // hh is the hours component without days, so 90000 seconds (25 hours) renders as
                // "01:00:00".
                return t.ToString("hh") + ":" + t.ToString("mm") + ":" + t.ToString("ss");
            }

            return t.ToString("mm") + ":" + t.ToString("ss");
           
        }
    }
}
