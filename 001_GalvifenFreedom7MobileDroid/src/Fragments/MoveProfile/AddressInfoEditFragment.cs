/*
 * Inflates the address edit layout with MvvmCross bindings and returns it. It makes the country
 * and province spinners non-focusable when the layout contains them.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{

    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.AddressInfoEditFragment")]
    public class AddressInfoEditFragment : MvxFragment
    {
        MvxSpinner _countries;
        MvxSpinner _provincies;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // This binding-inflated view, not the base result, is what the fragment returns, and
            // the null root means it is not attached to a parent here.
            var mainView = this.BindingInflate(Resource.Layout.AddressInfoEditFragment, null);

            _countries = mainView.FindViewById<MvxSpinner>(Resource.Id.countries);
            // FindViewById returns null when the id isn't in this layout, so each spinner is
            // changed only if found.
            if (_countries != null)
            {
                // Both flags are cleared so the spinner can take focus neither through key
                // navigation nor on touch.
                _countries.Focusable = false;
                _countries.FocusableInTouchMode = false;
            }

            _provincies = mainView.FindViewById<MvxSpinner>(Resource.Id.provincies);
            if (_provincies != null)
            {
                _provincies.Focusable = false;
                _provincies.FocusableInTouchMode = false;
            }

            return mainView;
        }
    }
}
