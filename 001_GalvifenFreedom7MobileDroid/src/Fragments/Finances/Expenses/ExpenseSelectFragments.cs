/*
 * Two list screens in one file, each shown in the main activity's content_frame and added to the
 * back stack, so Back returns to the previous screen.
 */
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Expenses
{
    // The category and the sub-type of the expense being edited, each chosen from its list and saved.

    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class ExpenseSelectCategoryFragment : BaseFragment<ExpenseSelectCategoryViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_expense_select_category;
    }

    /// <summary>
    /// Same hosting as ExpenseSelectCategoryFragment. Neither class has a Register attribute, so
    /// Xamarin generates their Java names.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class ExpenseSelectSubTypeFragment : BaseFragment<ExpenseSelectSubTypeViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_expense_select_sub_type;
    }
}
