/*
 * Hosts the notifications screen in the main content frame as two tabs over a ViewPager: tasks and
 * notifications. OnCreateView sets the title and base display flags, lets the base inflate the
 * layout, then SetUpTabs builds one page per child view model held by NotificationsMainViewModel
 * and links the tab strip to the pager. The options menu adds notification_move, and its
 * action_profile item is handed to the base's OnMoveInfoChanged.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Notifications;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Notifications
{

    [MvxFragmentPresentation(typeof(MainDroidViewModel),
                               Resource.Id.content_frame,
                               true,
                               int.MinValue,
                               int.MinValue,
                               int.MinValue,
                               int.MinValue,
                               int.MinValue,
                               null, false, null, "",
                               MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive, false)]
    [Register("galvifen.freedom7.mobile.droid.fragments.notifications.NotificationsMainFragment")]
    public class NotificationsMainFragment : BaseFragment<NotificationsMainViewModel>
    {
        ViewPager _viewPager;
        TabLayout _tabLayout;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // These values are all set before the base call runs. HasOptionsMenu is what makes
            // Android call OnCreateOptionsMenu below.
            Activity.Title = ViewModel.Title;
            HasOptionsMenu = true;
            ShowMoveInfo = true;
            ShowHamburgerMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetUpTabs(view);

            return view;
        }

        protected override int FragmentId => Resource.Layout.NotificationsMainFragment;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.notification_move, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_profile:
                    // The tap is passed to the base's OnMoveInfoChanged and reported as handled.
                    OnMoveInfoChanged();

                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        void SetUpTabs(View view)
        {
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.notificationsViewPager);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.notificationViewTab);

            if (_viewPager != null)
            {
                // Page order follows list order, so tasks are at position 0 and notifications at
                // 1. Each tab label is that child view model's Title.
                var fragmentInfoList = new List<MvxViewPagerFragmentInfo>();
                // MvxViewModelInstanceRequest gives the page fragment the existing TaskList
                // instance rather than asking for a new one, so the page and this screen share one
                // view model.
                fragmentInfoList.Add(new MvxViewPagerFragmentInfo(
                    ViewModel.TaskList.Title,
                    "",
                    typeof(NotificationsTasksFragment),
                    new MvvmCross.ViewModels.MvxViewModelInstanceRequest(ViewModel.TaskList)));
                // Likewise the notifications page binds to the very NotificationList instance held
                // here.
                fragmentInfoList.Add(new MvxViewPagerFragmentInfo(
                    ViewModel.NotificationList.Title,
                    "",
                    typeof(NotificationsFragment),
                    new MvvmCross.ViewModels.MvxViewModelInstanceRequest(ViewModel.NotificationList)));
                // ChildFragmentManager nests the page fragments under this fragment rather than
                // the activity.
                var adapter = new MvxCachingFragmentStatePagerAdapter(Activity, ChildFragmentManager, fragmentInfoList);
                _viewPager.Adapter = adapter;
            }

            // Links the tab strip to the pager so tab titles come from the adapter's pages and
            // tapping a tab switches page.
            _tabLayout.SetupWithViewPager(_viewPager);
        }
    }
}
