using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Destination
{
    /// <summary>
    /// A place of a category list (its name, address, phone and website), opened from the list;
    /// hosted like the destination screen.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.destination.DestinationSelectedPlaceFragment")]
    public class DestinationSelectedPlaceFragment : BaseFragment<DestinationSelectedPlaceViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_destination_selected_place;
    }
}
