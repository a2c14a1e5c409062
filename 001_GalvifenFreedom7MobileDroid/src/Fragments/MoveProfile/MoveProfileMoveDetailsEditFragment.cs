/*
 * Builds the move-details edit screen by nesting four AddressInfoEditFragment instances, for the
 * general, renter, mailing and destination addresses, in one child transaction. SetBinding then
 * binds each child's ViewModel to the matching address view model of
 * MoveProfileMoveDetailsViewModel. AddFragments must run before SetBinding, since the binding set
 * targets the child instances stored in the four fields.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileMoveDetailsEditFragment")]
    public class MoveProfileMoveDetailsEditFragment : MvxFragment
    {
        AddressInfoEditFragment _addressFragment;
        AddressInfoEditFragment _renterAddressFragment;
        AddressInfoEditFragment _mailingAddressFragment;
        AddressInfoEditFragment _destinationAddressFragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // The layout must hold the four containers replaced below.
            var myView = this.BindingInflate(Resource.Layout.fragment_move_profile_move_details_edit, null);

            AddFragments();
            SetBinding();

            return myView;
        }

        /// <summary>
        /// Each call creates four new editors, replacing any children already in the containers,
        /// and assigns the fields the binding set reads.
        /// </summary>
        private void AddFragments()
        {
            _addressFragment = new AddressInfoEditFragment();
            _renterAddressFragment = new AddressInfoEditFragment();
            _mailingAddressFragment = new AddressInfoEditFragment();
            _destinationAddressFragment = new AddressInfoEditFragment();


            // All four replacements go into one transaction, so they are committed together rather
            // than one by one.
            FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();

            transaction.Replace(Resource.Id.address_info, _addressFragment);
            transaction.Replace(Resource.Id.renter_address_info, _renterAddressFragment);
            transaction.Replace(Resource.Id.mailing_address_info, _mailingAddressFragment);
            transaction.Replace(Resource.Id.destination_address_info, _destinationAddressFragment);

            transaction.Commit();
        }
      



        /// <summary>
        /// Each child's ViewModel follows its own property of the parent view model; pairing a
        /// fragment with the wrong property would show that address in the wrong container.
        /// </summary>
        private void SetBinding()
        {
            var set = this.CreateBindingSet<MoveProfileMoveDetailsEditFragment, MoveProfileMoveDetailsViewModel>();

            set
               .Bind(_addressFragment).For(fr=>fr.ViewModel)
               .To(vm => vm.AddressInfoAddressViewModel);

            set
               .Bind(_renterAddressFragment).For(fr => fr.ViewModel)
               .To(vm => vm.RenterAddressInfoViewModel);

            set
              .Bind(_mailingAddressFragment).For(fr => fr.ViewModel)
              .To(vm => vm.MailingAddressInfoViewModel);

            set
              .Bind(_destinationAddressFragment).For(fr => fr.ViewModel)
              .To(vm => vm.DestinationAddressInfoViewModel);


            // None of the four bindings take effect until Apply runs.
            set.Apply();
        }
    }
}
