/*
 * Shows the task list and lets the user swipe a row left or right to remove it. OnCreateView finds
 * the recycler view in the base-inflated layout and attaches an ItemTouchHelper whose
 * Swipe2DismissTaskTouchHelperCallback holds the NotificationsTasksViewModel. On a swipe, the
 * callback reads the row's TaskModel and asks the view model to remove it by TaskId.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Notifications;
using MvvmCross.DroidX.RecyclerView;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Notifications
{

    [Register("galvifen.freedom7.mobile.droid.fragments.notifications.NotificationsTasksFragment")]
    public class NotificationsTasksFragment : BaseFragment<NotificationsTasksViewModel>
    {
        MvxRecyclerView _notificationsRecyclerView;

        protected override int FragmentId => Resource.Layout.NotificationsTasksFragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _notificationsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.notificationsRecyclerView);


            // The helper only works once attached, and it takes its swipe rules from the callback
            // below.
            ItemTouchHelper helper = new ItemTouchHelper(new Swipe2DismissTaskTouchHelperCallback(ViewModel));
            helper.AttachToRecyclerView(_notificationsRecyclerView);
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnStop()
        {
            base.OnStop();
        }
    }

    /// <summary>
    /// The drag flags are 0, so rows can't be reordered; only left and right swipes are recognised.
    /// </summary>
    public class Swipe2DismissTaskTouchHelperCallback : ItemTouchHelper.SimpleCallback
    {
        private NotificationsTasksViewModel _viewModel;

        /// <summary>
        /// The constructor Xamarin.Android uses when Java hands back an existing object that needs
        /// a managed wrapper; it sets no view model.
        /// </summary>
        public Swipe2DismissTaskTouchHelperCallback(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public Swipe2DismissTaskTouchHelperCallback(NotificationsTasksViewModel viewModel)
            : base(0, ItemTouchHelper.Left | ItemTouchHelper.Right)
        {
            _viewModel = viewModel;
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            // Returning false turns down any move, in line with the zero drag flags.
            return false;
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            // The row's DataContext is the TaskModel it shows, and its TaskId goes to RemoveItem
            // whichever direction was swiped.
            var holder = viewHolder as MvxRecyclerViewHolder;
            var item = holder.DataContext as TaskModel;

            _viewModel.RemoveItem(item.TaskId);
        }
    }
}
