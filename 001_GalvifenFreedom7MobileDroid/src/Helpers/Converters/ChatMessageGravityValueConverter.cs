/*
 * Aligns a chat message by a bool: false gives Right gravity and true gives Left, so the two kinds
 * of message sit on opposite sides.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class ChatMessageGravityValueConverter : MvxValueConverter<bool, GravityFlags>
    {
        protected override GravityFlags Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value ? GravityFlags.Right : GravityFlags.Left;
        }
    }
}
