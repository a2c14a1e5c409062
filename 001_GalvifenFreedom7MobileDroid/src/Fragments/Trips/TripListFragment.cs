/*
 * Trip list screen. Before the view is built, it turns the view model's HTML TripVerbiage into
 * plain text and stores it in TripVerbiageNoHTML for the layout to show. The toolbar's
 * my_custom_menu forwards a sync/info item to ShowInfoDroidCommand and an add item to
 * CreateTripCommand. Both commands receive the view model as their parameter.
 */
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Trips
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.trips.TripListFragment")]
    public class TripListFragment : BaseFragment<TripListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_trip_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;

            ShowHamburgerMenu = true;
            HasOptionsMenu = true;
            ShowMoveInfo = true;

            // API level 24 added the FromHtml overload that takes flags. Older devices use the
            // single-argument overload. ModeLegacy gives the same paragraph handling on both
            // paths.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                // ToString keeps only the text, without markup or styling spans. For example,
                // "<b>Trips</b>" becomes "Trips". This runs before base.OnCreateView, so the plain
                // text is set before the view exists.
                ViewModel.TripVerbiageNoHTML = Html.FromHtml(ViewModel.TripVerbiage, FromHtmlOptions.ModeLegacy).ToString();
            }
            else
            {
                ViewModel.TripVerbiageNoHTML = Html.FromHtml(ViewModel.TripVerbiage).ToString();
            }

            return base.OnCreateView(inflater, container, savedInstanceState);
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
                    // Both items pass the view model as the command parameter and return true to
                    // mark the tap handled. Anything else goes to the base class.
                    ViewModel.ShowInfoDroidCommand.Execute(ViewModel);
                    return true;
                case Resource.Id.toolbar_menu_plus:
                    ViewModel.CreateTripCommand.Execute(ViewModel);
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
