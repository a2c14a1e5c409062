/*
 * Shows the miscellaneous move-profile section and nests an AddressInfoFragment in
 * miscellaneous_address_info. Unlike the edit variant, the child's view model is assigned once
 * from AddressInfo when the child is created, with no binding, so the child holds whatever
 * AddressInfo referred to at that moment.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileMiscellaneousFragment")]
    public class MoveProfileMiscellaneousFragment : MvxFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var myView = this.BindingInflate(Resource.Layout.fragment_move_profile_miscellaneous, null);


            // The base fragment is not generic, so ViewModel is cast; if it is not a
            // MoveProfileMiscellaneousViewModel, no address child is added.
            var vm = ViewModel as MoveProfileMiscellaneousViewModel;
            if (vm != null)
            {
                AddFragment(Resource.Id.miscellaneous_address_info, vm.AddressInfo);
            }
            return myView;
        }

        private void AddFragment(int ResourceId, AddressInfoViewModel viewModel)
        {
            AddressInfoFragment _addressFragment = new AddressInfoFragment();
            // The view model is set before the transaction is committed, so the child already has
            // it when its view is created.
            _addressFragment.ViewModel = viewModel;
            // Uses the child fragment manager, so the container id is
            // looked up in this fragment's view hierarchy.
            FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();

            transaction.Replace(ResourceId, _addressFragment);

            transaction.Commit();
        }
    }
}
