/*
 * Holds state for a home expense claim screen. GroupExpense pairs a title with an observable
 * collection of expense summaries, and the view model exposes those groups along with a comment
 * title.
 */
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class GroupExpense
    {
        public string GroupTitle { get; set; }
        public MvxObservableCollection<IExpenseSummary> Expenses { get; set; } = new MvxObservableCollection<IExpenseSummary>();
    }

    public class HomeExpenseSubmitClaimViewModel: SubmitClaimViewModel
    {
        private string _commentTitle;
        public string CommentTitle
        {
            get { return _commentTitle; }
            // SetProperty raises a change notification only when the new value differs from the
            // stored one.
            set { SetProperty(ref _commentTitle, value); }
        }

        public MvxObservableCollection<GroupExpense> GroupExpenses { get; set; } = new MvxObservableCollection<GroupExpense>();
    }
}
