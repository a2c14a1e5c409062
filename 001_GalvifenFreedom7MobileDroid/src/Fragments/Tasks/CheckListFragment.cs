/*
 * Sets up the checklist tab page: after the base class builds the view, the expandable list in the
 * layout gets a CustomMvxExpandableListAdapter. The new adapter takes over the list view's group
 * and item templates and its items source.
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
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Tasks
{
    [Register("galvifen.freedom7.mobile.droid.fragments.tasks.CheckListFragment")]
    public class CheckListFragment : BaseFragment<CheckListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_check_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The layout given by FragmentId must contain this MvxExpandableListView. The cast
            // expects that type.
            var listView = (MvxExpandableListView)view.FindViewById(Resource.Id.check_list_content);
            // The adapter shares the fragment's binding context, so its group and child rows bind
            // against the same data context as the rest of the fragment.
            var adapter = new CustomMvxExpandableListAdapter(Context, (IMvxAndroidBindingContext)base.BindingContext);
            adapter.ItemTemplateId = listView.ItemTemplateId;
            adapter.GroupTemplateId = (int)listView.GroupTemplateId;
            // The group and item templates and the items source come from what the list view holds
            // at this point. The custom adapter then shows the same groups and children.
            adapter.ItemsSource = listView.ItemsSource;          

            // Replaces the list view's adapter with the custom one.
            listView.SetAdapter(adapter);

            return view;
        }
    }
}
