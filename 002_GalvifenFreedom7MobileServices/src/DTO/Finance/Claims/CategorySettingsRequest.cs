namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    /// <summary>
    /// What GetCategorySettings reads the settings of: a claim category of a move, for one claim
    /// (0 for a claim not yet saved).
    /// </summary>
    public class CategorySettingsRequest
    {
        public int MoveId { get; }
        public string CategoryId { get; }
        public int ExpenseCategoryId { get; }
        public int ClaimId { get; }

        public CategorySettingsRequest(int moveId, string categoryId, int expenseCategoryId, int claimId)
        {
            MoveId = moveId;
            CategoryId = categoryId;
            ExpenseCategoryId = expenseCategoryId;
            ClaimId = claimId;
        }
    }

    /// <summary>
    /// The outcome of SubmitCurrentClaim: Valid when the server took the claim as submitted.
    /// </summary>
    public class ClaimSubmitResult
    {
        public bool Valid { get; set; }
    }
}
