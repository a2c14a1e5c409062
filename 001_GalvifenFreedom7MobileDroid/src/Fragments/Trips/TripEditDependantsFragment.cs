/*
 * Shows a trip's dependants in an editable list and offers a save item in the options menu. The
 * RecyclerView uses the same adapter and item layout as the read-only dependants screen, but
 * passes true as the last adapter argument. Choosing the save item runs the view model's
 * SubmitCommand with the view model as its parameter.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.DynamicField;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Trips
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue,
        null, false, null, "", MvxPopBackStack.Inclusive, false)]
    [global::Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.trips.TripEditDependantsFragment")]
    public class TripEditDependantsFragment : BaseFragment<TripEditDependantsViewModel>
    {
        protected override int FragmentId => Resource.Layout.trip_edit_dependants_fragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((Activity)Activity).Title = ViewModel.Title;
            // HasOptionsMenu is set before the view is built, so the save item is added when the
            // menu is created.
            HasOptionsMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var layoutManager = new LinearLayoutManager(Activity);
            var dynamicFieldsRecyclerView = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.ten_dynamic_fields_recycler_view);
            dynamicFieldsRecyclerView.SetLayoutManager(layoutManager);
            // The cast to MainActivity assumes this host, so any other activity throws
            // InvalidCastException.
            dynamicFieldsRecyclerView.Adapter = new SelectedRecyclerViewAdapter((MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)((MainActivity)Activity).BindingContext, Resource.Layout.trip_details_dependant_info_item, true);

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The same menu_save_button resource is used by the bank account and user profile
            // screens, and its item id is header_save_button.
            inflater.Inflate(Resource.Menu.menu_save_button, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.header_save_button:
                    {
                        // Returning true consumes the save tap, and other items go to the base
                        // handler.
                        ViewModel.SubmitCommand.Execute(ViewModel);
                        return true;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
