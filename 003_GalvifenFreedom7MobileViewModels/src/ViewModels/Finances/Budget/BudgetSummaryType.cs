namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    /// <summary>
    /// The kinds of budget summary card.
    /// </summary>
    public enum BudgetSummaryType
    {
        Estimate,
        ExpensesProcessed,
        FundsPaid
    }
}
