/*
 * Lists the vehicle expenses selected for a claim, using the vehicle row layout, and offers a save
 * action gated by the view model's CanSave. OnCreateView configures the recycler and subscribes a
 * single stored handler to PropertyChanged, and OnDestroyView removes it. That handler invalidates
 * the options menu when CanSave changes, so OnCreateOptionsMenu re-reads it, and it copies Title
 * to the activity whenever Title changes. Choosing save runs SaveCommand with the view model as
 * its parameter.
 */
using Android.OS;
using Android.Views;
using MvvmCross.DroidX.RecyclerView;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.DynamicField;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Plugin.CurrentActivity;
using Android.Runtime;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_viewpager, true, NoHistory = false, CustomAnimations = 0)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimAddVehicleFragment")]
    public class ClaimAddVehicleFragment : BaseFragment<ClaimAddVehicleViewModel>
    {
        /// <summary>
        /// The handler is stored so the exact delegate added in OnCreateView can be removed in
        /// OnDestroyView.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _viewModelPropertyChanged;
        MvxRecyclerView _vehicleRecyclerView;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // This flag is needed for Android to call OnCreateOptionsMenu at all.
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            var layoutManager = new LinearLayoutManager(Activity);
            _vehicleRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.claimVehicle_recycler_view);
            _vehicleRecyclerView.SetLayoutManager(layoutManager);
            // Unlike the plain expense list, this adapter receives an explicit row layout for
            // vehicle expenses and an extra boolean flag.
            _vehicleRecyclerView.Adapter = new SelectedRecyclerViewAdapter(((MainActivity)Activity).BindingContext, Resource.Layout.vehicle_expense_selected_item_list_row, true);

            _viewModelPropertyChanged = (s, e) =>
            {
                // Invalidating the menu is what makes a CanSave change visible, because the save
                // item's visibility is only set in OnCreateOptionsMenu.
                if (e.PropertyName == nameof(ClaimAddVehicleViewModel.CanSave))
                    CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
                if (e.PropertyName == nameof(ClaimAddVehicleViewModel.Title))
                    Activity.Title = ViewModel.Title;
            };
            ViewModel.PropertyChanged += _viewModelPropertyChanged;
            return view;
        }
            
        public override void OnDestroyView()
        {
            // Unsubscribing before the base teardown stops the view model from calling back into a
            // view that no longer exists.
            ViewModel.PropertyChanged -= _viewModelPropertyChanged;
            base.OnDestroyView();
        }

        protected override int FragmentId => Resource.Layout.selected_vehicle_expense_fragment;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.BaseCrud_Menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
            IMenuItem saveItem = menu.FindItem(Resource.Id.save_option);
            // The item is hidden rather than removed, so a later CanSave change followed by
            // invalidation can show it again.
            saveItem.SetVisible(ViewModel.CanSave);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if(item.ItemId == Resource.Id.save_option)
            {
                ViewModel.SaveCommand.Execute(ViewModel);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
