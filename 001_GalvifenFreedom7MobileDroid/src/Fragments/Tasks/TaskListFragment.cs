/*
 * Sets up the task list tab page. After the base class builds the view, the expandable list gets a
 * CustomMvxExpandableListAdapter that reuses the list view's group and item templates and items
 * source.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Tasks
{
    [Register("galvifen.freedom7.mobile.droid.fragments.tasks.TaskListFragment")]
    public class TaskListFragment : BaseFragment<TaskListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_task_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var listView = (MvxExpandableListView)view.FindViewById(Resource.Id.task_list_content);
            // The adapter uses the fragment's binding context, so rows bind to the same data
            // context as the fragment.
            var adapter = new CustomMvxExpandableListAdapter(this.Context, (IMvxAndroidBindingContext)base.BindingContext);
            adapter.ItemTemplateId = listView.ItemTemplateId;
            adapter.GroupTemplateId = (int)listView.GroupTemplateId;
            // The adapter takes whatever templates and items source the list view holds right now.
            // SetAdapter then puts the custom adapter in place of the list view's own.
            adapter.ItemsSource = listView.ItemsSource;
            listView.SetAdapter(adapter);

            return view;
        }
    }
}
