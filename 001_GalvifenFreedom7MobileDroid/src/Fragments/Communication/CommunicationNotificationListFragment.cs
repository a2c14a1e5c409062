/*
 * Shows notifications as an expandable list in the main screen's container, with the hamburger
 * menu, an options menu and move info turned on. After the base inflates the layout, the list's
 * adapter is replaced by one that draws up and down arrows on the group headers. That adapter
 * reuses the list's template ids and items. Filter and move info menu items go to the view model's
 * FilterCommand and to OnMoveInfoChanged.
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
    /// Passing true adds the fragment to the back stack when it replaces the main container's
    /// content.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.communication.CommunicationNotificationListFragment")]
    public class CommunicationNotificationListFragment : BaseFragment<NotificationListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_communication_notifications;
        /// <summary>
        /// Holds the notification list view found in OnCreateView; it stays null until that method
        /// runs.
        /// </summary>
        MvxExpandableListView notificationsListView;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The view model must be attached before this point, since its Title is read before
            // the view exists.
            Activity.Title = ViewModel.Title;
            ShowHamburgerMenu = true;
            HasOptionsMenu = true;
            ShowMoveInfo = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);
            notificationsListView = view.FindViewById<MvxExpandableListView>(Resource.Id.communicationNotificationsListView);
            // The template ids and items source are copied from what the layout gave the list, so
            // only the arrow drawing differs from the default adapter.
            var adapter = new CustomMvxExpandableListAdapter(Context, (IMvxAndroidBindingContext)BindingContext)
            {
                ItemTemplateId = notificationsListView.ItemTemplateId,
                GroupTemplateId = notificationsListView.GroupTemplateId,
                ItemsSource = notificationsListView.ItemsSource
            };
            notificationsListView.SetAdapter(adapter);

            var set = this.SetBinding<CommunicationNotificationListFragment, NotificationListViewModel>();
            set.Apply();
            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.freedom_main, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// Handled ids return true to stop further handling. FilterCommand gets the view model as
        /// its parameter, and unknown ids go to the base fragment.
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
