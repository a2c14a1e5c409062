/*
 * Shows the correspondence list as an expandable list in the main screen's container, with the
 * hamburger menu, an options menu and move info turned on. OnCreateView inflates the layout
 * through the base fragment, then swaps the list's adapter for one that draws group arrows. The
 * new adapter copies the templates and items the layout already gave the list. The options menu
 * sends its filter item to the view model's FilterCommand and its move info item to
 * OnMoveInfoChanged.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Communication
{
    /// <summary>
    /// The true argument adds this fragment to the back stack when it is shown in the main
    /// container.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.communication.CommunicationCorrespondenceListFragment")]
    public class CommunicationCorrespondenceListFragment : BaseFragment<CorrespondenceListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_communication_correspondence_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // ViewModel must already be set here, because its Title becomes the activity title
            // before the view is inflated.
            Activity.Title = ViewModel.Title;
            ShowHamburgerMenu = true;
            HasOptionsMenu = true;
            ShowMoveInfo = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var expandableListView = view.FindViewById<MvxExpandableListView>(Resource.Id.correspondenceListView);
            // The adapter takes the template ids and items source that the layout set on the list,
            // so rows render the same and only the arrow handling is added.
            var adapter = new CustomMvxExpandableListAdapter(Context, (IMvxAndroidBindingContext)BindingContext)
            {
                ItemTemplateId = expandableListView.ItemTemplateId,
                GroupTemplateId = expandableListView.GroupTemplateId,
                ItemsSource = expandableListView.ItemsSource
            };
            expandableListView.SetAdapter(adapter);

            var set = this.SetBinding<CommunicationCorrespondenceListFragment, CorrespondenceListViewModel>();
            set.Apply();
            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The shared main menu is inflated before the base call, so its items are in the menu
            // the base receives.
            inflater.Inflate(Resource.Menu.freedom_main, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// Returning true marks the item as handled. The filter command receives the view model
        /// itself as its parameter, and any other id falls through to the base fragment.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.filterBtn:
                    ViewModel.FilterCommand.Execute(ViewModel);
                    return true;
                case Resource.Id.moveInfo:
                    OnMoveInfoChanged();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
