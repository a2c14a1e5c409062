/*
 * Formats a byte count with a binary unit and two decimals, in the current culture's number
 * format. For example, 1536 bytes gives "1.50 KB", and negative counts get a leading minus.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class BytesSizeValueConverter : MvxValueConverter<long, string>
    {
        private static string[] sizes = { "B", "KB", "MB", "GB", "TB" };

        protected override string Convert(long value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value < 0)
            {
                return "-" + Convert(-1 * value, targetType, parameter, culture);
            }

            if (value == 0)
            {
                return "0 B";
            }

            int mag = (int)Math.Log(value, 1024);
            decimal adjustedSize = (decimal)value / (1L << (mag * 10));

            // If the value would round to 1000 or more, it moves to the next unit. For example,
            // 1,048,000 bytes becomes 0.9994 MB and shows as "1.00 MB".
            if (Math.Round(adjustedSize, 0) >= 1000)
            {
                mag += 1;
                adjustedSize /= 1024;
            }

            return string.Format("{0:N2} {1}", adjustedSize, sizes[mag]);
        }
    }
}
