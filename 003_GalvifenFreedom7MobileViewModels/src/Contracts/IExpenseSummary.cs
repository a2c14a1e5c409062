using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// One expense card of a claim's submit summary; the cards are shown in the order of their
    /// expense type.
    /// </summary>
    public interface IExpenseSummary
    {
        ExpenseType ExpenseType { get; }
    }
}
