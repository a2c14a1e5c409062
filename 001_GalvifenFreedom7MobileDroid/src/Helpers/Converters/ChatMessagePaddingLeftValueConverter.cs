/*
 * Gives a left padding of 100 when the bool is false and 0 when it is true. It returns a raw int,
 * with no conversion to pixels or dp here.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class ChatMessagePaddingLeftValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value ? 100 : 0;
        }
    }
}
