/*
 * Declares five small fragments that all inflate the same AddressFilledInfo layout but are typed
 * to different view models. The one layout therefore binds to whichever of the five view model
 * types the hosting fragment carries. Each OnCreateView runs the base first and then returns the
 * binding-inflated layout, whose bindings resolve against that fragment's own view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.AddressInfoFragment")]
    public class AddressInfoFragment : MvxFragment<AddressInfoViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // The base result is set aside, and the returned view comes from BindingInflate, so
            // the layout's bindings attach to this fragment's AddressInfoViewModel.
            return this.BindingInflate(Resource.Layout.AddressFilledInfo, null);
        }
    }

    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.AddressInfoAddressFragment")]
    public class AddressInfoAddressFragment : MvxFragment<AddressInfoAddressViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Same layout as above; here its bindings resolve against an
            // AddressInfoAddressViewModel.
            return this.BindingInflate(Resource.Layout.AddressFilledInfo, null);
        }
    }

    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.AddressInfoMailingFragment")]
    public class AddressInfoMailingFragment : MvxFragment<AddressInfoMailingViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Same layout again; here it binds to an AddressInfoMailingViewModel.
            return this.BindingInflate(Resource.Layout.AddressFilledInfo, null);
        }
    }

    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.AddressInfoRenterFragment")]
    public class AddressInfoRenterFragment : MvxFragment<AddressInfoRenterViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Same layout again; here it binds to an AddressInfoRenterViewModel.
            return this.BindingInflate(Resource.Layout.AddressFilledInfo, null);
        }
    }

    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.AddressInfoDestinationFragment")]
    public class AddressInfoDestinationFragment : MvxFragment<AddressInfoDestinationViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Same layout again; here it binds to an AddressInfoDestinationViewModel.
            return this.BindingInflate(Resource.Layout.AddressFilledInfo, null);
        }
    }
}
