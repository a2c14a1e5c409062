/*
 * Disclaimer tab page: binding-inflates fragment_disclaimer so its bindings attach to the
 * DisclaimerViewModel passed in by the pager.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Destination
{
  [Register("galvifen.freedom7.mobile.droid.fragments.destination.DisclaimerFragment")]
    public class DisclaimerFragment : MvxFragment<DisclaimerViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // The base view is discarded, and the binding-inflated layout, created with no parent
            // root, is returned.
            return this.BindingInflate(Resource.Layout.fragment_disclaimer, null);
        }
    }
}
