/*
 * Trip list screen that uses the same layout as the trip list, fragment_trip_list, with the
 * layout's title_text view hidden. The toolbar's my_custom_menu provides a sync/info item and an
 * add item. These run the view model's ShowInfoDroidCommand and CreateTripCommand.
 */
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using Google.Android.Material.Tabs;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Trips
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.trips.ChildTripsFragment")]
    public class ChildTripsFragment : BaseFragment<ChildTripsViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_trip_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view model must already be attached, since the title is read from it before the
            // view exists.
            Activity.Title = ViewModel.Title;

            // These flags are set before base.OnCreateView builds the view.
            ShowHamburgerMenu = true;
            HasOptionsMenu = true;
            ShowMoveInfo = true;      

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var infoText = view.FindViewById<TextView>(Resource.Id.title_text);
            // Gone rather than invisible, so the hidden title text takes no space in the shared
            // layout.
            infoText.Visibility = ViewStates.Gone;

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.my_custom_menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {           
                case Resource.Id.force_sync:
                    // ShowInfoDroidCommand gets a null parameter here. CreateTripCommand gets the
                    // view model itself. Returning true stops base handling. Other items go to the
                    // base class.
                    ViewModel.ShowInfoDroidCommand.Execute(null);
                    return true;
                case Resource.Id.toolbar_menu_plus:
                    ViewModel.CreateTripCommand.Execute(ViewModel);
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
