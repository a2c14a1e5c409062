/*
 * Shows the budget filter screen with a save menu and maps toolbar taps to view model commands.
 * The title is copied once from the view model at creation. Each of the three handled ids runs one
 * command, passing the view model itself as the command parameter.
 */
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Google.Android.Material.TextField;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Budget
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.budget.MyBudgetFilterFragment")]
    public class MyBudgetFilterFragment : BaseFragment<MyBudgetFilterViewModel>
    {
        public override View OnCreateView(
            LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            Activity.Title = ViewModel.Title;
            // Required for Android to call OnCreateOptionsMenu and deliver item taps to
            // OnOptionsItemSelected.
            HasOptionsMenu = true;
            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_my_budget_filter;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.my_save_toolbar_menu, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Home is the action bar's up arrow; tapping it runs the cancel command.
                case Android.Resource.Id.Home:

                    ViewModel.CancelCommand.Execute(ViewModel);
                    break;

                case Resource.Id.itemSubmit:
                    ViewModel.SubmitCommand.Execute(ViewModel);
                    break;

                case Resource.Id.resetFilter:
                    ViewModel.ResetFilterCommand.Execute(ViewModel);
                    break;
            }

            // True is returned for every id, matched or not, which marks the item as consumed.
            return true;
        }
    }
}
