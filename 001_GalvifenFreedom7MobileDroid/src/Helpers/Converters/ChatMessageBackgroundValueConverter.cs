/*
 * Turns a bool into an actual color value rather than a resource id: true resolves light_gray_2
 * and false resolves gray.
 */
using System;
using System.Globalization;
using AndroidX.Core.Content.Resources;
using MvvmCross.Converters;
using Plugin.CurrentActivity;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class ChatMessageBackgroundValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // The color is resolved from the application context's resources with a null theme,
            // and it is looked up on every conversion.
            return ResourcesCompat.GetColor(CrossCurrentActivity.Current.AppContext.Resources, value ? Resource.Color.light_gray_2 : Resource.Color.gray, null);
        }
    }
}
