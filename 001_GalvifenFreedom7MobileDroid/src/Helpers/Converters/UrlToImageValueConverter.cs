/*
 * Downloads an image from a URL and decodes it into a bitmap, returning null for a null or empty
 * URL. A new HttpClient is created per call and disposed after it, and the call blocks until the
 * download ends. Any exception is written to the console and yields null. Bytes that BitmapFactory
 * cannot decode also give null.
 */
using System;
using System.Globalization;
using System.Net.Http;
using Android.Graphics;
using Android.Util;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class UrlToImageValueConverter : MvxValueConverter<string, Bitmap>
    {
        protected override Bitmap Convert(string url, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            try
            {
                using (var httpClient = new HttpClient())
                {
                    var imageBytes = httpClient.GetByteArrayAsync(url).Result;
                    return BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception: " + ex);
                return null;
            }
        }
    }
}
