namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow
{
    /// <summary>
    /// The claim types offered on the first page of the claim flow.
    /// </summary>
    public enum ClaimTypes
    {
        Travel,
        ReturnTrips,
        HomeExpenses,
        Other,
        RentalExpenses,
        MovementGrant
    }

    /// <summary>
    /// Expense category ids of claims that some rules look for in the claim list.
    /// </summary>
    public enum ClaimCategoryId
    {
        MG = 23,
        Mtd = 28
    }

    public enum YesNoEnum
    {
        Yes,
        No
    }
}
