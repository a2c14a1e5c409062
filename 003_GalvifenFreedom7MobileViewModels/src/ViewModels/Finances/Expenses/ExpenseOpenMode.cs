namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    /// <summary>
    /// Whether the expense screen edits a stored expense or creates a new one.
    /// </summary>
    public enum ExpenseOpenMode
    {
        Create,
        Edit
    }
}
