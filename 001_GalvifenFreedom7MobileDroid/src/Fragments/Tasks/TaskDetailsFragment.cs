/*
 * Shows a single task and builds its toolbar menu from the task's state. It inflates one of two
 * menu resources, or none, depending on the view model's IsSystemTask and IsCompleted flags. When
 * the view model raises TaskChanged, the current activity's options menu is invalidated, so
 * OnCreateOptionsMenu runs again with the new flags. Edit and delete menu items are forwarded as
 * commands to the view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Tasks
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.tasks.TaskDetailsFragment")]
    public class TaskDetailsFragment : BaseFragment<TaskDetailsViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The title is read from the view model before the view is built, so the view model
            // must already be set.
            Activity.Title = ViewModel.Title;

            // Without this, Android never calls OnCreateOptionsMenu or OnOptionsItemSelected for
            // this fragment.
            HasOptionsMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            this.SetBinding<TaskDetailsFragment, TaskDetailsViewModel>().Apply();

            return view;
        }

        public override void OnViewModelSet()
        {
            // Rebuilds the menu whenever the task changes, for example when it becomes completed
            // and the system-task menu must disappear. It uses the current activity from
            // CrossCurrentActivity, not this fragment's Activity.
            ViewModel.TaskChanged += () =>
            {
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
            };

            base.OnViewModelSet();
        }

        protected override int FragmentId => Resource.Layout.fragment_task_details;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            try
            {
                // There are three outcomes. An open system task gets menu_system_task_detail. A
                // completed system task gets no items at all. Any other task gets
                // menu_task_detail.
                if (ViewModel.IsSystemTask)
                {
                    if (!ViewModel.IsCompleted)
                    {
                        inflater.Inflate(Resource.Menu.menu_system_task_detail, menu);
                    }
                }
                else
                {
                    inflater.Inflate(Resource.Menu.menu_task_detail, menu);
                    base.OnCreateOptionsMenu(menu, inflater);
                }

            }
            catch (Exception e)
            {
                // The exception is written to the console and then rethrown unchanged. Menu
                // creation still fails, but the error is recorded.
                Console.WriteLine("Exception: " + e);
                throw;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_task_edit:
                    // Each command receives the view model itself as its parameter. Returning true
                    // marks the item as handled, so base handling is skipped.
                    ViewModel.EditTaskCommand.Execute(this.ViewModel);
                    return true;
                case Resource.Id.menu_task_delete:
                    ViewModel.ConfirmRemoveTaskCommand.Execute(this.ViewModel);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
            
        }
    }
}
