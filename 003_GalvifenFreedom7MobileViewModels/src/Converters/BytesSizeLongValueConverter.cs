/*
 * Formats a byte count as a whole number with a binary unit. For example, 1536 bytes gives 1.5 KB,
 * which N0 rounds to "2 KB". Negative counts are formatted by their magnitude behind a minus sign.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Converters
{
    public class BytesSizeLongValueConverter : MvxValueConverter<long, string>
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
            // Shifting 1 left by mag*10 bits equals 1024 to the power mag, so mag 1 divides by
            // 1024 and mag 2 by 1,048,576.
            decimal adjustedSize = (decimal)value / (1L << (mag * 10));

            // This step promotes a value to the next unit if it would round to 1000 or more. For
            // example, 1,048,000 bytes is 1023.4 KB, so it becomes 0.9994 MB and shows as "1 MB".
            if (Math.Round(adjustedSize, 0) >= 1000)
            {
                mag += 1;
                adjustedSize /= 1024;
            }

            return string.Format("{0:N0} {1}", adjustedSize, sizes[mag]);
        }
    }
}
