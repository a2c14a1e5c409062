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

    /// <summary>
    /// User flow ids of the claim drafts that name theirs.
    /// </summary>
    public enum UserFlows
    {
        UF_EXPENSE_MTD_DIRECT = 28
    }

    /// <summary>
    /// Expense category ids (the server's) that drafts give their claim and document category.
    /// </summary>
    public static class ExpenseCategory
    {
        public const int sundry = 6;
        public const int DestinationInspection = 11;
    }

    /// <summary>
    /// User flow ids (the server's, as the expense category ids) of the drafts that name theirs.
    /// </summary>
    public static class UserFlow
    {
        public const int claimTypeSpecial = 6;
    }

    public enum ClaimUserFlow
    {
        DestinationInspection = 11
    }

    /// <summary>
    /// Folders of the documents repository that claim uploads go to (the move's "Real estate"
    /// folder, 4, as the other drafts' uploads).
    /// </summary>
    public enum DocsRepoFolderCategory
    {
        MTD = 4
    }

    public enum YesNoEnum
    {
        Yes,
        No
    }
}
