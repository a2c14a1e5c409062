/*
 * Lets the user pick a supplier from two expandable lists, one for the user's own suppliers and
 * one for suppliers the user participates in. Both lists get a custom adapter. Because the lists
 * are sized by hand, SetListViewHeight adds up the measured group and child rows whenever a group
 * is clicked or the participated list changes. The view model talks back through two bound
 * interactions: one opens a map at a location, the other shows or hides the save menu item.
 * Showing or hiding that item rebuilds the options menu, so the search field's open state and
 * query are kept in fields and restored each time the menu is rebuilt.
 */
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SelectSupplier;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using System;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SelectSupplierFragment")]
    public class SelectSupplierFragment : BaseFragment<SelectSupplierViewModel>, ExpandableListView.IOnGroupClickListener, MenuItemCompat.IOnActionExpandListener
    {
        private MvxExpandableListView _mySuppliers;
        private MvxExpandableListView _participatedSuppliers;

        /// <summary>
        /// Holds the last submitted query, so it can be put back into the search field when the
        /// menu is rebuilt. It is cleared when the search collapses.
        /// </summary>
        private string _searchString = "";
        /// <summary>
        /// Starts as true, so a fresh menu shows the search item collapsed. OnMenuItemActionExpand
        /// and OnMenuItemActionCollapse keep it in step with the search item.
        /// </summary>
        private bool _searchCollapsed = true;

        private SearchView _searchView;
        /// <summary>
        /// Controls whether the save item is visible. It is set by the show-save interaction and
        /// read in OnCreateOptionsMenu.
        /// </summary>
        private bool _canSave;
        private IMvxInteraction<LocationInfo> _interaction;
        private IMvxInteraction<bool> _showSaveButtonInteraction;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            HasOptionsMenu = true;
            var result = base.OnCreateView(inflater, container, savedInstanceState);


            _mySuppliers = result.FindViewById<MvxExpandableListView>(Resource.Id.ilMySupplier);
            _participatedSuppliers = result.FindViewById<MvxExpandableListView>(Resource.Id.ilSupplierParticipatesIn);

            // The adapters are replaced before the binding set is applied, so the binding context
            // the adapters receive is the one in use when the bindings go live.
            SetUpAdapter(_mySuppliers, _participatedSuppliers);

            var set = this.SetBinding<SelectSupplierFragment, SelectSupplierViewModel>();
            // These one-way bindings push the view model's interaction objects into the property
            // setters below, where the handlers are attached.
            set.Bind(this).For(v => v.Interaction).To(vm => vm.Interaction).OneWay();
            set.Bind(this).For(v => v.ShowSaveButtonInteraction).To(vm => vm.ShowSaveButtonInteraction).OneWay();
            set.Apply();
            // This fragment handles group clicks for both lists, so heights can be recomputed
            // before a group opens or closes.
            _participatedSuppliers.SetOnGroupClickListener(this);
            _mySuppliers.SetOnGroupClickListener(this);

            //watch for expanding/collapsing of lists
            ViewModel.PropertyChanged += (s, e) =>
            {
                // A new participated list needs its height recomputed and its first group opened
                // again, which SetUpParticiaptedList does.
                if (e.PropertyName == nameof(ViewModel.ParticipatedSuppliers))
                {
                    SetUpParticiaptedList();
                }
            };

            return result;
        }

        protected override int FragmentId => Resource.Layout.fragment_select_supplier;

        public IMvxInteraction<LocationInfo> Interaction
        {
            get => _interaction;
            set
            {
                // The handler is removed from any earlier interaction first, so a rebinding does
                // not leave the old object still calling back.
                if (_interaction != null)
                    _interaction.Requested -= OnInteractionRequested;

                _interaction = value;
                _interaction.Requested += OnInteractionRequested;
            }
        }

        public IMvxInteraction<bool> ShowSaveButtonInteraction
        {
            get => _showSaveButtonInteraction;
            set
            {
                if (_showSaveButtonInteraction != null)
                    _showSaveButtonInteraction.Requested -= OnShowSaveButtonInteractionRequested;

                _showSaveButtonInteraction = value;
                _showSaveButtonInteraction.Requested += OnShowSaveButtonInteractionRequested;
            }
        }

        /// <summary>
        /// Builds a "geo:latitude,longitude" URI from the requested location and opens it in an
        /// external map app.
        /// </summary>
        private void OnInteractionRequested(object sender, MvxValueEventArgs<LocationInfo> eventArgs)
        {
            //Android 11 requires activity to ask for navigation resolve
            var url = "geo:" + eventArgs.Value.Latitude + "," + eventArgs.Value.Longitude;
            var gmmIntentUri = Android.Net.Uri.Parse(url);
            var mapIntent = new Intent(Intent.ActionView, gmmIntentUri);
            // The intent is limited to a single package. ResolveActivity returns null when that
            // app is not installed, and in that case nothing is started instead of throwing.
            mapIntent.SetPackage("com.google.android.apps.maps");
            if (mapIntent.ResolveActivity(Activity.PackageManager) != null)
                StartActivity(mapIntent);

        }
        private void OnShowSaveButtonInteractionRequested(object sender, MvxValueEventArgs<bool> eventArgs)
        {
            // InvalidateOptionsMenu makes Android call OnCreateOptionsMenu again, where the new
            // value of _canSave sets the save item's visibility.
            _canSave = eventArgs.Value;
            CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
        }
        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_select_supplier, menu);
            var menuItem = menu.FindItem(Resource.Id.action_save_supplier);
            menuItem.SetVisible(_canSave);
            var menuItemSearch = menu.FindItem(Resource.Id.search_view);
            var actionView = MenuItemCompat.GetActionView(menuItemSearch);

            MenuItemCompat.SetOnActionExpandListener(menuItemSearch, this);
            _searchView = actionView.JavaCast<SearchView>();
            // Setting Handled to true stops the search view's default submit handling. Clearing
            // focus takes the cursor out of the field once the query has been sent to the view
            // model.
            _searchView.QueryTextSubmit += (s, e) =>
            {
                ViewModel.Search(e.Query);
                _searchString = e.Query;
                _searchView.ClearFocus();
                e.Handled = true;
            };
            // When the menu is rebuilt while a search is open, the search item is expanded again.
            // A non-blank earlier query is restored without being submitted a second time.
            if (!_searchCollapsed)
            {
                MenuItemCompat.ExpandActionView(menuItemSearch);
                if (!string.IsNullOrWhiteSpace(_searchString))
                    _searchView.SetQuery(_searchString, false);
            }
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {

                case Resource.Id.action_save_supplier:
                    ((ICommand)ViewModel.AssignSupplierCommand).Execute(ViewModel);
                    return true;

                default:
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Each list gets a CustomMvxExpandableListAdapter that copies the item template, the group
        /// template and the items source already set on the view, so the rows are the same but come
        /// from the custom adapter.
        /// </summary>
        private void SetUpAdapter(params MvxExpandableListView[] items)
        {
            foreach (var item in items)
            {
                var adapter = new CustomMvxExpandableListAdapter(Context, (IMvxAndroidBindingContext)BindingContext);
                adapter.ItemTemplateId = item.ItemTemplateId;
                adapter.GroupTemplateId = item.GroupTemplateId;
                adapter.ItemsSource = item.ItemsSource;
                item.SetAdapter(adapter);
            }
        }
        /// <summary>
        /// Group 0 is first collapsed if it is open. SetListViewHeight then counts its children,
        /// because a collapsed group that is the target is counted as about to open. ExpandGroup
        /// then opens it to match that height.
        /// </summary>
        private void SetUpParticiaptedList()
        {
            if (_participatedSuppliers.IsGroupExpanded(0))
            {
                _participatedSuppliers.CollapseGroup(0);
            }
            SetListViewHeight(_participatedSuppliers, 0);
            _participatedSuppliers.ExpandGroup(0);
        }

        /// <summary>
        /// Returning false lets the list carry out its normal expand or collapse after the height
        /// has been set for the state that follows.
        /// </summary>
        public bool OnGroupClick(ExpandableListView parent, View clickedView, int groupPosition, long id)
        {
            SetListViewHeight(parent, groupPosition);
            return false;
        }
        /// <summary>
        /// Works out the height the list will need after the click. Every group header is counted,
        /// and a group's children are counted when the group is open and is not the clicked one, or
        /// when it is closed and is the clicked one. Example: group 0 is open with 3 children,
        /// group 1 is closed, and group 1 is clicked. The total is both headers, plus group 0's 3
        /// rows, plus group 1's rows, plus one divider.
        /// </summary>
        private void SetListViewHeight(ExpandableListView listView, int group)
        {
            var listAdapter = (MvxExpandableListAdapter)listView.ExpandableListAdapter;
            int totalHeight = 0;
            // Rows are measured at exactly the list's current width. A height spec of 0 means
            // unspecified mode, so each row reports its natural height.
            int desiredWidth = View.MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.Exactly);
            for (int i = 0; i < listAdapter.Count; i++)
            {
                View groupItem = listAdapter.GetGroupView(i, false, null, listView);
                groupItem.Measure(desiredWidth, 0);

                totalHeight += groupItem.MeasuredHeight;

                bool expandedGroup = listView.IsGroupExpanded(i);
                if (listView.IsGroupExpanded(i) && i != group
                    || !listView.IsGroupExpanded(i) && i == group)
                {
                    for (int j = 0; j < listAdapter.GetChildrenCount(i); j++)
                    {
                        View listItem = listAdapter.GetChildView(i, j, false, null,
                                listView);
                        listItem.Measure(desiredWidth, 0);
                        totalHeight += listItem.MeasuredHeight;
                    }
                }
            }

            ViewGroup.LayoutParams layoutParams = listView.LayoutParameters;
            // The total adds one divider between each pair of adjacent groups. If the total is
            // below 10, a height of 200 is used in its place.
            var height = totalHeight
                    + (listView.DividerHeight * (listAdapter.GroupCount - 1));
            if (height < 10)
                height = 200;

            layoutParams.Height = height;
            listView.LayoutParameters = layoutParams;
            listView.RequestLayout();
        }


        /// <summary>
        /// Collapsing the search runs an empty search and clears the stored query, so the lists
        /// reset and a rebuilt menu does not bring the old text back.
        /// </summary>
        public bool OnMenuItemActionCollapse(IMenuItem item)
        {
            ViewModel.Search("");

            _searchCollapsed = true;
            _searchString = "";
            return true;
        }

        public bool OnMenuItemActionExpand(IMenuItem item)
        {
            _searchCollapsed = false;
            return true;
        }
    }
}
