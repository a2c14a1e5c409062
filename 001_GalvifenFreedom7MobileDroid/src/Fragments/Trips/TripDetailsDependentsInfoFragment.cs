/*
 * Shows a trip's dependants in a read-only list, using a vertical RecyclerView. The list's adapter
 * reads from the host activity's binding context. It uses the same adapter and item layout as
 * TripEditDependantsFragment, which passes true for the last adapter argument where this screen
 * passes false.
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
    [global::Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.trips.TripDetailsDependentsInfoFragment")]
    public class TripDetailsDependentsInfoFragment : BaseFragment<TripDetailsDependantsInfoViewModel>
    {
        protected override int FragmentId => Resource.Layout.trip_details_dependants_info_fragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((Activity)Activity).Title = ViewModel.Title;
            // The title is set from the view model before the base call, which returns the view
            // searched below.
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var layoutManager = new LinearLayoutManager(Activity);
            var dynamicFieldsRecyclerView = view.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.ten_dynamic_fields_recycler_view);
            dynamicFieldsRecyclerView.SetLayoutManager(layoutManager);
            // The cast to MainActivity assumes this fragment is always hosted by MainActivity,
            // since any other host throws InvalidCastException.
            dynamicFieldsRecyclerView.Adapter = new SelectedRecyclerViewAdapter((MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)((MainActivity)Activity).BindingContext, Resource.Layout.trip_details_dependant_info_item, false);

            return view;
        }
    }
}
