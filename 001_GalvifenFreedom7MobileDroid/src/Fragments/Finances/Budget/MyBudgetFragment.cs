/*
 * Shows the budget list in a vertical recycler that takes no part in nested scrolling, and binds
 * the view model's ServiceError to the fragment. The list is configured before the bindings are
 * applied and the view is returned.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Budget
{
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.MyBudgetFragment")]
    public class MyBudgetFragment : BaseFragment<MyBudgetViewModel>
    {

        protected override int FragmentId => Resource.Layout.fragment_my_budget;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var list = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerList);
            var layoutManager = new LinearLayoutManager(Activity);
            layoutManager.Orientation = LinearLayoutManager.Vertical;
            list.SetLayoutManager(layoutManager);

            // Nested scrolling is turned off both through the property and through ViewCompat, so
            // the list does not coordinate scrolling with its parents.
            list.NestedScrollingEnabled = false;
            ViewCompat.SetNestedScrollingEnabled(list, false);

            SetBindings();

            return view;
        }

        private void SetBindings()
        {
            _bindableProgress = new Controls.BindableProgress(Activity);

            // Changes to the view model's ServiceError flow into the fragment's ServiceError
            // property once Apply has run.
            this.CreateBindingSet<IMvxBindingContextOwner, MyBudgetViewModel>()
                .Bind(this)
                .For(p => p.ServiceError)
                .To(vm => vm.ServiceError)
                .Apply();
        }
    }
}
