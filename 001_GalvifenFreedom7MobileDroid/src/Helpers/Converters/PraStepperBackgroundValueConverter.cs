/*
 * Returns the pra_stepper_success drawable id whatever the bound bool is, so the binding always
 * yields the same background.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class PraStepperBackgroundValueConverter : MvxValueConverter<bool, int>
    {
        protected override int Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return Resource.Drawable.pra_stepper_success;
        }
    }
}
