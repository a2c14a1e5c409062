/*
 * Hosts the filter form for the claim allowances and expenses list, whose fields bind through the
 * layout that FragmentId names. It sets the activity title from the view model and inflates the
 * filter menu. The save item runs SubmitCommand and the sort item runs ResetFilterCommand, each
 * with the view model as parameter. Every other item goes to the base handler.
 */
using Android.OS;
using Android.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Android.Runtime;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_viewpager, true, NoHistory = false, CustomAnimations = 0)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimAllowancesExpensesFilterFragment")]
    public class ClaimAllowancesExpensesFilterFragment : BaseFragment<ClaimAllowancesExpensesFilterViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Without this flag Android never calls OnCreateOptionsMenu, so the filter menu items
            // would not appear.
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
            
        protected override int FragmentId => Resource.Layout.claim_allowances_expenses_list_filter_layout;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.FilterView_Menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch(item.ItemId)
            {
                case Resource.Id.save_option:
                    ViewModel.SubmitCommand.Execute(ViewModel);
                    return true;
                // In this menu the sort_option item is what clears the filter, through
                // ResetFilterCommand.
                case Resource.Id.sort_option:
                    ViewModel.ResetFilterCommand.Execute(ViewModel);
                    return true;
                default:
                    // Items this fragment does not handle, such as Home, go to the base
                    // implementation.
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
