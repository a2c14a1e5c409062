using System;
using System.Globalization;
using Android.Graphics;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class ByteArrayToImageValueConverter : MvxValueConverter<byte[], Bitmap>
    {
        protected override Bitmap Convert(byte[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty input yields no bitmap.
            if (value == null || value.Length == 0)
            {
                return null;
            }

            /* First decode with inJustDecodeBounds=true to check dimensions */
            BitmapFactory.Options options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };

            // This pass only fills OutWidth and OutHeight; no pixels are decoded.
            BitmapFactory.DecodeByteArray(value, 0, value.Length, options);

            // The bounds are 100 wide by 200 high.
            options.InSampleSize = CalculateInSampleSize(options, 100, 200);

            options.InJustDecodeBounds = false;
            return BitmapFactory.DecodeByteArray(value, 0, value.Length, options);
        }

        /// <summary>
        /// Example: a 1600x1200 (width x height) image has halves of 800x600. The loop runs for 1
        /// and 2 and stops at 4, because 600/4=150 is not above 200. The image decodes at 400x300.
        /// </summary>
        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            /* Raw height and width of image */
            float height = options.OutHeight;
            float width = options.OutWidth;
            double inSampleSize = 1D;

            if (height > reqHeight || width > reqWidth)
            {
                int halfHeight = (int)(height / 2);
                int halfWidth = (int)(width / 2);

                /* Calculate the largest inSampleSize value that is a power of 2 and 
                 keeps both height and width larger than the requested height and width.
                */
                while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
                {
                    inSampleSize *= 2;
                }
            }

            // The result is always a power of two and at least 1. An image already within bounds
            // keeps 1.
            return (int)inSampleSize;
        }
    }
}
