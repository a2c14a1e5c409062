/*
 * Shows the communications screen in the main screen's container, with the hamburger menu hidden
 * and a fixed title. Unlike the list fragments beside it, its presentation attribute does not pass
 * true for the back stack, and it sets up no options menu.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer)]
    [Register("galvifen.freedom7.mobile.droid.fragments.communication.CommunicationFragment")]
    public class CommunicationFragment : BaseFragment<CommunicationViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_communications;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // Both settings are made before the base inflates the layout, and the title is fixed
            // text rather than taken from the view model.
            ShowHamburgerMenu = false;
            Activity.Title = "Communications";
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var set = this.SetBinding<CommunicationFragment, CommunicationViewModel>();
            set.Apply();
            return view;
        }
    }
}
