/*
 * One-way converter that reparses a date string and writes it out again in day/month/year order.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class StringToStringDateTimeValueConverter : MvxValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date = DateTime.MinValue;
            date = DateTime.Parse(value);
            // The quoted slashes are literal, so the separator stays "/" even in cultures whose
            // date separator differs.
            return date.ToString("dd'/'MM'/'yyyy");
        }
    }
}
