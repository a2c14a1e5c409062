/*
 * Shows a trip's details, with an expense list in a RecyclerView, a submit button, and an options
 * menu holding edit and remove items. The visibility of those menu items depends on TripDto, which
 * may not be loaded when the menu is first built. A handler on the view model's PropertyChanged
 * waits for DataLoaded, then forces the menu to be rebuilt and hides the submit button for certain
 * trip statuses. The handler is kept in a field so the same delegate can be detached in
 * OnDestroyView.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.DynamicField;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross.Platforms.Android.Presenters.Attributes;

using Plugin.CurrentActivity;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Trips
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue,
        null, false, null, "", MvxPopBackStack.Inclusive, false)]
    [global::Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.trips.TripDetailsFragment")]
    public class TripDetailsFragment : BaseFragment<TripDetailsViewModel>
    {
        /// <summary>
        /// Holds the exact delegate instance, because removing a new lambda with the same body
        /// would not detach the original.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _viewModelPropertyChanged;

        public override void OnDestroyView()
        {
            // If OnCreateView never ran, the field is null and removing it from the event does
            // nothing.
            ViewModel.PropertyChanged -= _viewModelPropertyChanged;
            base.OnDestroyView();
        }

        protected override int FragmentId => Resource.Layout.trip_details_fragment;


        AppCompatButton submitButton;
        MvvmCross.DroidX.RecyclerView.MvxRecyclerView _dynamicFieldsRecyclerView;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            ((Activity)Activity).Title = ViewModel.Title;
            ShowHamburgerMenu = false;
            // Without HasOptionsMenu, OnCreateOptionsMenu and OnOptionsItemSelected are not called
            // for this fragment.
            HasOptionsMenu = true;
            submitButton = view.FindViewById<AppCompatButton>(Resource.Id.submit_button);
            var contactInfoFragmentBindingSet = this.SetBinding<TripDetailsFragment, TripDetailsViewModel>();
            contactInfoFragmentBindingSet.Apply();


            var layoutManager = new LinearLayoutManager(Activity);
            _dynamicFieldsRecyclerView = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.twelve_dynamic_fields_recycler_view);

            _dynamicFieldsRecyclerView.SetLayoutManager(layoutManager);
            _dynamicFieldsRecyclerView.Adapter = new ExpenseDetailsRecyclerViewAdapter((MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)(((MainActivity)Activity)).BindingContext);

            // The handler is removed in OnDestroyView, so it does not outlive this fragment's
            // views.
            _viewModelPropertyChanged = (s, e) =>
            {
                // Only DataLoaded is acted on, and all other property changes are ignored.
                if (e.PropertyName == nameof(ViewModel.DataLoaded))
                {
                    // A null Activity means the fragment is detached, but the menu is invalidated
                    // through the foreground activity tracked by the CrossCurrentActivity plugin.
                    // Invalidating the menu makes OnCreateOptionsMenu run again with TripDto
                    // loaded.
                    if (Activity != null)
                    {
                        CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
                    }
                    // For any of these seven statuses the button is hidden. Nothing here makes it
                    // visible again, so once hidden it stays hidden for the life of this view. For
                    // example, a Completed trip hides it, and other statuses leave it as the
                    // layout and bindings set it.
                    if (ViewModel.Status == TripStatus.Cancelled || ViewModel.Status == TripStatus.Completed || ViewModel.Status == TripStatus.WaitingForApprovalCashAdvance || ViewModel.Status == TripStatus.WaitingForApprovalTripIncomplete || ViewModel.Status == TripStatus.WaitingForApprovalExpenseReport || ViewModel.Status == TripStatus.WaitingForFreedomCashAdvance || ViewModel.Status == TripStatus.WaitingForFreedom)
                    {
                        submitButton.Visibility = ViewStates.Gone;
                    }
                }
            };
            ViewModel.PropertyChanged += _viewModelPropertyChanged;

            return view;
        }
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.trip_details_menu, menu);

            // Before TripDto is loaded, both items stay visible, and only the menu rebuild after
            // DataLoaded applies CanEditTrip and CanRemoveTrip.
            if (ViewModel.TripDto != null)
            {
                if (!ViewModel.CanEditTrip)
                {
                    // FindItem expects trip_details_menu to contain both ids, because a missing
                    // item would return null here.
                    menu.FindItem(Resource.Id.trip_edit_button).SetVisible(false);
                }
                if (!ViewModel.CanRemoveTrip)
                {
                    menu.FindItem(Resource.Id.trip_remove_button).SetVisible(false);
                }
            }
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Both commands receive the view model as their parameter. Returning true consumes the
            // selection, and any other item falls through to the base handler.
            switch (item.ItemId)
            {
                case Resource.Id.trip_edit_button:
                    {
                        ViewModel.EditCommand.Execute(ViewModel);
                        return true;
                    }
                case Resource.Id.trip_remove_button:
                    {
                        ViewModel.RemoveCommand.Execute(ViewModel);
                        return true;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
