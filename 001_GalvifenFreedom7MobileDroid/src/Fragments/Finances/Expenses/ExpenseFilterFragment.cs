/*
 * Shows the expense filter screen inside the main activity's content frame and forwards toolbar
 * actions to ExpenseFilterViewModel commands. OnCreateView sets the activity title from the view
 * model and enables the options menu. Android then calls OnCreateOptionsMenu to inflate the filter
 * menu, and OnOptionsItemSelected maps each tapped item to the cancel, submit or reset command.
 */
using System.Windows.Input;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Expenses
{
    /// <summary>
    /// The final true adds this screen to the back stack, so leaving it returns to the screen it
    /// was opened from.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.expenses.ExpenseFilterFragment")]
    public class ExpenseFilterFragment : BaseFragment<ExpenseFilterViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            Activity.Title = ViewModel.Title;

            // Without this flag Android never calls OnCreateOptionsMenu, and the submit and reset
            // items would not appear.
            HasOptionsMenu = true;

            var set = this.SetBinding<ExpenseFilterFragment, ExpenseFilterViewModel>();
            set.Apply();

            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_expensefilter;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_expensefilter, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up arrow maps to cancel, and each command receives the view model itself as its
            // parameter.
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    ((ICommand)ViewModel.CancelCommand).Execute(ViewModel);
                    break;
                case Resource.Id.action_submit:
                    ((ICommand)ViewModel.SubmitCommand).Execute(ViewModel);
                    break;
                case Resource.Id.action_reset:
                    ((ICommand)ViewModel.ResetFilterCommand).Execute(ViewModel);
                    break;
            }

            // True is returned for every item, matched or not, so no selection is passed on to
            // other handlers.
            return true;
        }
    }
}
