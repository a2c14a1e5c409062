/*
 * Autocomplete fragment that raises Showed after each OnStart, once its view exists, so the host
 * can find child views then.
 */
using System;
using Android.Gms.Location.Places.UI;
using Android.OS;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Destination
{
    public class FreedomPlaceAutocompleteFragment : SupportPlaceAutocompleteFragment
    {
        public EventHandler Showed;

        public override void OnStart()
        {
            base.OnStart();
            Showed?.Invoke(null, EventArgs.Empty);
        }
    }
}
