/*
 * Turns a PraPageState into a drawable resource id for a binding.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Converters
{
    public class PraDrawableValueConverter : MvxValueConverter<PraPageState, int>
    {
        /// <summary>
        /// Prev maps to ic_pra_active, Next to ic_pra_panic_active and Completed to
        /// ic_pra_compleated. Any other state falls to the default, ic_pra_panic_1_active.
        /// </summary>
        protected override int Convert(PraPageState value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                default:
                    return Resource.Drawable.ic_pra_panic_1_active;
                case PraPageState.Prev:
                    return Resource.Drawable.ic_pra_active;
                case PraPageState.Next:
                    return Resource.Drawable.ic_pra_panic_active;
                case PraPageState.Completed:
                    return Resource.Drawable.ic_pra_compleated;
            }
        }
    }
}
