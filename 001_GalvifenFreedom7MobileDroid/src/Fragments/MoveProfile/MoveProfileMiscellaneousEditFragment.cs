/*
 * Shows the editable miscellaneous move-profile section: a vehicle list whose VehicleAdapter uses
 * the dashboard activity's binding context, and a nested AddressInfoEditFragment placed into
 * miscellaneous_address_edit. The nested editor gets its view model through binding, since
 * SetBinding binds its ViewModel to AddressInfo of MoveProfileMiscellaneousViewModel. AddFragment
 * must run before SetBinding so the instance the binding targets exists.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileMiscellaneousEditFragment")]
    public class MoveProfileMiscellaneousEditFragment : MvxFragment
    {
        AddressInfoEditFragment _addressFragment;
        private MvxRecyclerView _vehicles;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var myView = this.BindingInflate(Resource.Layout.fragment_move_profile_car, null);

            _vehicles = myView.FindViewById<MvxRecyclerView>(Resource.Id.vehicles);
            // The adapter uses MainActivity's binding context rather than this fragment's, and the
            // cast throws if the host is another activity.
            _vehicles.Adapter = new VehicleAdapter((IMvxAndroidBindingContext)((MainActivity)Activity).BindingContext);

            // The child editor's container id must exist in the current layout hierarchy or the
            // transaction fails.
            AddFragment(Resource.Id.miscellaneous_address_edit);

            SetBinding();

            return myView;
        }

        /// <summary>
        /// Each call puts a new editor into the container, replacing any child already there, and
        /// stores it in _addressFragment for SetBinding.
        /// </summary>
        private void AddFragment(int ResourceId)
        {
            _addressFragment = new AddressInfoEditFragment();

            FragmentTransaction transaction = ChildFragmentManager.BeginTransaction();

            transaction.Replace(ResourceId, _addressFragment);

            // Commit schedules the transaction instead of running it at once; the binding set up
            // right after needs only the fragment instance, not its view.
            transaction.Commit();
        }


        private void SetBinding()
        {
            var set = this.CreateBindingSet<MoveProfileMiscellaneousEditFragment, MoveProfileMiscellaneousViewModel>();

            // The child editor's ViewModel follows AddressInfo through this binding instead of
            // being assigned once.
            set
                .Bind(_addressFragment)
                .For(fr => fr.ViewModel)
                .To(vm => vm.AddressInfo);

            set.Apply();
        }
    }
}
