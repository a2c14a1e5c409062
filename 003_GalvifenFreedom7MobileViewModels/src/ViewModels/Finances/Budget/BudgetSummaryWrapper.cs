/*
 * Builds one summary card for the budget screen. The constructor picks a localized title,
 * explanation and icon name for the given summary type and stores the amount text. Values are
 * fixed at construction, and the auto-properties raise no change notifications, so new data needs
 * a new wrapper.
 */
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    public class BudgetSummaryWrapper : MvxNotifyPropertyChanged
    {
        private IMvxLanguageBinder _textSource;

        /// <summary>
        /// Created on first use, so the constructor's GetText calls already have a binder.
        /// </summary>
        public IMvxLanguageBinder TextSource => _textSource ??= new MvxLanguageBinder();

        public string SummaryTitle { get; set; }
        public string SummaryAmount { get; set; }
        public string SummaryMeaningTitle => TextSource.GetText("MY_BUDGET_SUMMARY_MEANING");
        public string SummaryMeaningExplanation { get; set; }
        public string Icon { get; set; }

        public BudgetSummaryWrapper(BudgetSummaryType budgetSummaryType, string amount)
        {
            // A type outside the three cases leaves SummaryTitle, SummaryMeaningExplanation and
            // Icon null.
            switch (budgetSummaryType)
            {
                case BudgetSummaryType.Estimate:
                    SummaryTitle = TextSource.GetText("MY_BUDGET_SUMMARY_ESTIMATE_TITLE");
                    SummaryMeaningExplanation = TextSource.GetText("MY_BUDGET_SUMMARY_ESTIMATE_EXPLANATION");
                    Icon = "budget_summary_estimate";
                    break;
                case BudgetSummaryType.ExpensesProcessed:
                    SummaryTitle = TextSource.GetText("MY_BUDGET_SUMMARY_EXPENSES_TITLE");
                    SummaryMeaningExplanation = TextSource.GetText("MY_BUDGET_SUMMARY_EXPENSES_EXPLANATION");
                    Icon = "budget_summary_expenses";
                    break;
                case BudgetSummaryType.FundsPaid:
                    SummaryTitle = TextSource.GetText("MY_BUDGET_SUMMARY_FUNDS_TITLE");
                    SummaryMeaningExplanation = TextSource.GetText("MY_BUDGET_SUMMARY_FUNDS_EXPLANATION");
                    Icon = "budget_summary_paid";
                    break;
            }

            //if the amount is empty set a generic one
            if (amount != "$ .00")
            {
                // Reached for every amount except the exact text "$ .00", which becomes "$ 0.00".
                // Null or other blank strings are stored as they are.
                SummaryAmount = amount;
            }
            else
            {
                SummaryAmount = "$ 0.00";
            }
        }
    }
}
