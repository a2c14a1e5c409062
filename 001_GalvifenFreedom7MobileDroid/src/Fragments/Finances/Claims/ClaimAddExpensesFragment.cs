/*
 * Shows the expenses that can be added to a claim in an MvvmCross recycler view, and swaps in an
 * empty-state message when there are none. OnCreateView sets up the list, caches the empty-state
 * widgets and subscribes one handler to the view model's PropertyChanged. OnDestroyView removes
 * that same handler. The handler refreshes the options menu when CanSave changes and keeps the
 * activity title in step with Title. It also runs the empty-list check each time IsBusy turns
 * false, which is when loading has finished. The save item is visible only while CanSave is true,
 * and it runs the view model's save command.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.DroidX.RecyclerView;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Adapters.DynamicField;
using Plugin.CurrentActivity;
namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    /// <summary>
    /// The presenter places this fragment in the main view model's content_viewpager container and
    /// keeps it in history, and Register fixes the Java class name Android uses for it.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_viewpager, true, NoHistory = false, CustomAnimations = 0)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimAddExpensesFragment")]
    public class ClaimAddExpensesFragment : BaseFragment<ClaimAddExpenseViewModel>
    {
        MvxRecyclerView _expensesRecyclerView;
        private LinearLayout _emptyView;
        private TextView _emptyTextView;
        /// <summary>
        /// The delegate is kept in a field so that OnDestroyView can unsubscribe exactly the
        /// instance that was added; a new lambda there would not match and would leave the view
        /// model holding this view.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _viewModelPropertyChanged;
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Without this flag Android never calls OnCreateOptionsMenu, so the save item would
            // not appear.
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;
            // The base call produces the view that the lookups below search, so it must come
            // before them.
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            var layoutManager = new LinearLayoutManager(Activity);
            _expensesRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.claimAllowance_recycler_view);
            _expensesRecyclerView.SetLayoutManager(layoutManager);
            // The adapter gets the host activity's binding context so each row binds in the same
            // MvvmCross context; the cast requires the host to be MainActivity.
            _expensesRecyclerView.Adapter = new SelectedRecyclerViewAdapter(((MainActivity)Activity).BindingContext);
            _emptyView = view.FindViewById<LinearLayout>(Resource.Id.empty_view);
            _emptyTextView = view.FindViewById<TextView>(Resource.Id.emptyTextView);

            _viewModelPropertyChanged = (s, e) =>
            {
                // Invalidating makes Android call OnCreateOptionsMenu again, which re-reads
                // CanSave to show or hide the save item.
                if (e.PropertyName == nameof(ClaimAddExpenseViewModel.CanSave))
                    CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
                if (e.PropertyName == nameof(ClaimAddExpenseViewModel.Title))
                    Activity.Title = ViewModel.Title;
                if(e.PropertyName == nameof(ClaimAddExpenseViewModel.IsBusy))
                {
                    // The check runs only once loading ends, so the empty message does not flash
                    // while items are still arriving.
                    if (!ViewModel.IsBusy)
                        CheckForEmptyList();
                }
            };
            ViewModel.PropertyChanged += _viewModelPropertyChanged;
            return view;
        }

        public override void OnDestroyView()
        {
            ViewModel.PropertyChanged -= _viewModelPropertyChanged;
            base.OnDestroyView();
        }
            
        protected override int FragmentId => Resource.Layout.selected_finance_fragment;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.BaseCrud_Menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
            IMenuItem saveItem = menu.FindItem(Resource.Id.save_option);
            // The item is hidden rather than removed, so a later CanSave change followed by
            // invalidation can show it again.
            saveItem.SetVisible(ViewModel.CanSave);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if(item.ItemId == Resource.Id.save_option)
            {
                ViewModel.SaveBtnClickCommand.Execute(ViewModel);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
        
        /// <summary>
        /// A null Items list and an empty one both count as empty: the panel with its localized
        /// text is shown and the list is hidden. With three items, for example, the list is shown
        /// and the panel is hidden.
        /// </summary>
        private void CheckForEmptyList()
        {
            if (ViewModel.Items == null || ViewModel.Items.Count == 0)
            {
                _emptyView.Visibility = ViewStates.Visible;
                _expensesRecyclerView.Visibility = ViewStates.Gone;
                _emptyTextView.Text = TextSource.GetText("EMPTY_EXPENSE_LIST_FOR_ADD");
                
            }
            else
            {
                _emptyView.Visibility = ViewStates.Gone;
                _expensesRecyclerView.Visibility = ViewStates.Visible;
            }
    }
    }
}
