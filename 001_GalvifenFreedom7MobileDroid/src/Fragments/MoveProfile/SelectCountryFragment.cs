using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    /// <summary>
    /// The countries an address of the move profile's edit screen opens; Save hands the chosen one back.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.SelectCountryFragment")]
    public class SelectCountryFragment : BaseFragment<SelectCountryViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_select_country;
    }
}
