/*
 * Shows recordings as an expandable list in the main screen's container, with the hamburger menu,
 * an options menu and move info turned on. OnCreateView inflates through the base fragment, then
 * attaches an adapter that draws group arrows. The adapter is built from the template ids and
 * items source that the layout set on the list. The filter menu item runs the view model's
 * FilterCommand, and the move info item calls OnMoveInfoChanged.
 */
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
    /// The true argument adds this screen to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.communication.CommunicationRecordingListFragment")]
    public class CommunicationRecordingListFragment : BaseFragment<RecordingListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_communication_recordings_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // ViewModel is read here before inflation, so it must already be attached to the
            // fragment.
            Activity.Title = ViewModel.Title;
            ShowHamburgerMenu = true;
            HasOptionsMenu = true;
            ShowMoveInfo = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var expandableListView = view.FindViewById<MvxExpandableListView>(Resource.Id.recordingListView);
            // Copying ItemTemplateId, GroupTemplateId and ItemsSource from the list keeps the same
            // rows and data; the new adapter only adds arrow switching.
            var adapter = new CustomMvxExpandableListAdapter(Context, (IMvxAndroidBindingContext)BindingContext)
            {
                ItemTemplateId = expandableListView.ItemTemplateId,
                GroupTemplateId = expandableListView.GroupTemplateId,
                ItemsSource = expandableListView.ItemsSource
            };
            expandableListView.SetAdapter(adapter);

            var set = this.SetBinding<CommunicationRecordingListFragment, RecordingListViewModel>();
            set.Apply();
            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.freedom_main, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// Handled ids return true. FilterCommand is given the view model as its parameter, and any
        /// other id is passed to the base fragment.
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
