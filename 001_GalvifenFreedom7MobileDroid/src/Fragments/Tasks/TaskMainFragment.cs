/*
 * Tasks home screen with two swipeable tabs, tasks and checklist. Each tab page is a child
 * fragment bound to a view model instance that already exists on TasksMainViewModel. A ViewPager
 * with an MvxCachingFragmentStatePagerAdapter holds the pages, and a TabLayout shows the page
 * titles. The toolbar offers adding a task and a sync/info item.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Tasks
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
	[Register("galvifen.freedom7.mobile.droid.fragments.tasks.TaskMainFragment")]
    public class TaskMainFragment : BaseFragment<TasksMainViewModel>
    {
        private ViewPager _viewPager;
        private TabLayout _tabLayout;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The flags below are set before base.OnCreateView, which is where the view is built.
            Activity.Title = ViewModel.Title;

            HasOptionsMenu = true;
            ShowMoveInfo = true;
            ShowHamburgerMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);           

            // Binding is applied before SetUpTabs, so the layout's bindings are active when the
            // tab pages are created.
            this.SetBinding<TaskMainFragment, TasksMainViewModel>().Apply();

            SetUpTabs(view);

            return view;
        }                 

        protected override int FragmentId => Resource.Layout.fragment_main_tasks;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_task_main, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_add_task:
                    ViewModel.AddNewTaskCommand.Execute(this.ViewModel);
                    return true;
                case Resource.Id.force_sync:
                    // The sync/info item is handled by OnMoveInfoChanged, which is inherited from
                    // the base class. No view model command is run here.
                    OnMoveInfoChanged();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void SetUpTabs(View view)
        {
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.task_swipe_content);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.material_tabs);

            // The pager is looked up by id and skipped if missing. The TabLayout is wired to it
            // afterwards either way.
            if (_viewPager != null)
            {
                // Order sets tab order: the task list first, then the checklist. Titles are
                // localised through TextSource and upper-cased. MvxViewModelInstanceRequest hands
                // each page the existing TaskList and CheckList view models, so the tabs share
                // state with this screen and do not get new instances.
                var fragmentInfoList = new List<MvxViewPagerFragmentInfo>
                {
                    new MvxViewPagerFragmentInfo(ViewModel.TextSource.GetText("TASK_TASKSTAB").ToUpper(), string.Empty, typeof(TaskListFragment), new MvxViewModelInstanceRequest(ViewModel.TaskList)),
                    new MvxViewPagerFragmentInfo(ViewModel.TextSource.GetText("TASK_CHECKLISTTAB").ToUpper(), string.Empty, typeof(CheckListFragment), new MvxViewModelInstanceRequest(ViewModel.CheckList)),
                };

                // ChildFragmentManager is used because the pages are fragments nested inside this
                // fragment. The caching state adapter keeps page fragments and their state between
                // swipes.
                _viewPager.Adapter = new MvxCachingFragmentStatePagerAdapter(Activity, ChildFragmentManager, fragmentInfoList);
            }                

            // Tabs are created from the adapter's page titles and stay in step with swipes.
            _tabLayout.SetupWithViewPager(_viewPager);
        }
    }
}
