/*
 * Hosts the expense list in a vertical recycler view with pull-to-refresh and binds the fragment's
 * ServiceError to the view model's ServiceError. OnCreateView inflates through the base fragment,
 * configures the list and the refresh gesture, and then applies the binding. The refresh gesture
 * is tied to the activity's app bar, so a pull-down only refreshes while the bar is fully
 * expanded.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Google.Android.Material.AppBar;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Expenses
{
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.ExpenseListFragment")]
    public class ExpenseListFragment : BaseFragment<ExpenseListViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_expenselist;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetAdapter(view);
            SetBindings();

            return view;
        }

        private void SetBindings()
        {
            _bindableProgress = new BindableProgress(Activity);

            var set = this.CreateBindingSet<IMvxBindingContextOwner, ExpenseListViewModel>();

            set.Bind(this).For(p => p.ServiceError).To(vm => vm.ServiceError);

            set.Apply();
        }

        private void SetAdapter(View view)
        {
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerViewExpenses);
            // If the layout has no such list, configuration is skipped rather than failing.
            if (recyclerView != null)
            {
                recyclerView.HasFixedSize = true;
                // A LinearLayoutManager gives the default vertical, single-column list.
                var layoutManager = new LinearLayoutManager(Activity);
                recyclerView.SetLayoutManager(layoutManager);
            }

            var swipeToRefresh = view.FindViewById<MvvmCross.DroidX.MvxSwipeRefreshLayout>(Resource.Id.xamarinSwipeRefreshLayoutExpense);
            var appBarLayout = Activity.FindViewById<AppBarLayout>(Resource.Id.appBar);

            if (appBarLayout != null)
            {
                // VerticalOffset is 0 only when the app bar is fully expanded and negative while
                // it collapses. For example, an offset of -40 disables refresh, so a downward drag
                // while the bar is collapsed does not start a reload.
                appBarLayout.OffsetChanged += (sender, args) =>
                {
                    swipeToRefresh.Enabled = (args.VerticalOffset == 0);
                };
            }
        }
    }
}
