/*
 * Shows details of a person on a trip. The layout comes from fragment_trip_person_details, the
 * title from the view model, and SetBinding connects the view to TripPersonViewModel.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Trips
{

	[MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
	[Register("galvifen.freedom7.mobile.droid.fragments.trips.TripPersonInfoFragment")]
	public class TripPersonInfoFragment : BaseFragment<TripPersonViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_trip_person_details;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The title is set after base.OnCreateView has built the view. The view model must
            // already be attached at this point.
            Activity.Title = ViewModel.Title;

            // Binding is applied before the view is returned, so the layout shows view model data
            // from the first frame.
            this.SetBinding<TripPersonInfoFragment, TripPersonViewModel>().Apply();

            return view;
        }
    }
}
