/*
 * Lists a claim's expenses and, when allowed, offers an add action that runs the view model's
 * AddExpenseCommand.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.navigation_home, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimExpensesFragment")]
    public class ClaimExpensesFragment : BaseFragment<ClaimDetailExpensesViewModel>
    {
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The menu appears only when the category is not grant-accountable and the claim is
            // editable. A non-grant, editable claim gets the add item, while a grant-accountable
            // or non-editable claim gets no menu at all.
            HasOptionsMenu = !ViewModel.IsGrantAccountableCategory && ViewModel.IsEditable;
            Activity.Title = ViewModel.Title;

            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override int FragmentId => Resource.Layout.view_fragment_expenses;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            var layout = Resource.Menu.menu_add;

            inflater.Inflate(layout, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // A submit item, if present, is consumed with no action so that it never reaches
                // the base handler.
                case Resource.Id.navigation_submit:
                    return true;

                case Resource.Id.navigation_add:
                    // The view model is passed as the command parameter. Ids not matched here fall
                    // through to the base implementation.
                    ViewModel.AddExpenseCommand.Execute(ViewModel);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
