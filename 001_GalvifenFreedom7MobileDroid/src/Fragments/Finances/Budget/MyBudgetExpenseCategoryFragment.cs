/*
 * Shows the budget expense category screen and keeps the activity title equal to the view model's
 * Title. The title is set once when the view is created and then refreshed from PropertyChanged,
 * which is subscribed only between OnResume and OnPause, so the handler does not run while the
 * fragment is paused.
 */
using System.ComponentModel;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Activities.Finances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Budget
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.budget.MyBudgetExpenseCategoryFragment")]
    public class MyBudgetExpenseCategoryFragment : BaseFragment<MyBudgetExpenseCategoryViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            Activity.Title = ViewModel.Title;

            this.SetBinding<MyBudgetExpenseCategoryFragment, MyBudgetExpenseCategoryViewModel>()
                .Apply();

            return view;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored; only a Title change touches the activity.
            if (e.PropertyName == nameof(MyBudgetExpenseCategoryViewModel.Title))
            {
#pragma warning disable CA1416 
                Activity.Title = ViewModel.Title;
#pragma warning restore CA1416 
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Removing the handler here pairs with OnResume; skipping it would stack one more
            // handler on each resume and keep the fragment referenced by the view model.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        protected override int FragmentId => Resource.Layout.fragment_my_budget_expense_category;
    }
}
