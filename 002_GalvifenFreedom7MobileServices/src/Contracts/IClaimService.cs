using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// Expense claim operations, including drafts, allowance calculators and submission.
    /// </summary>
    public interface IClaimService
    {
        Task<ClaimModel> CreateClaim(int moveId, ClaimModel model);
        /// <summary>
        /// Keeps the claim being edited; GetCurrentClaim returns it, and isNew asks for a fresh
        /// claim rather than the stored one.
        /// </summary>
        Task UpdateCurrentClaim(ClaimModel model);
        Task<ClaimModel> GetCurrentClaim(int moveId, bool isNew = false);
        Task<ClaimModel> UpdateClaim(int moveId, ClaimModel model);
        Task<ClaimModel> GetClaim(int moveId, int ClaimId);
        /// <summary>
        /// The claim of that id of the current move: with current, the claim being edited (isNew
        /// as for GetCurrentClaim) when it is that one; otherwise the stored one.
        /// </summary>
        Task<ClaimModel> GetClaim(int claimId, bool current, bool isNew);
        Task Delete(int moveId, int claimId);
        Task<IEnumerable<ClaimListModel>> GetClaimList(int moveId);
        Task<ClaimReadonlyModel> GetClaimDetail(int moveid, int ClaimId);
        /// <summary>
        /// Returns the report as raw bytes, which can be written out through IFileStorageService.
        /// </summary>
        Task<byte[]> GetClaimReport(int moveid, int ClaimId);
        Task<IEnumerable<DynamicFieldInfo>> GetDynamicFields(int moveid, int categoryId);
        Task DeleteExpense(int moveId, int expenseId);
        Task<IEnumerable<ExpenseCategoryModel>> GetCategories(int moveId);
        /// <summary>
        /// Travel settings depend on both the category and the chosen mode of travel.
        /// </summary>
        Task<ClaimModeOfTravelSettings> GetSettingsByModeOfTravel(int moveId, int categoryId, string modeOfTravel);
        Task<IEnumerable<DictionaryItem>> GetVehicleRegistrationProvinces(int moveId);
        Task<ClaimCommercialTravelAllowances> CalculateCommercialTravel(int moveId, CalculateCommercialTravelAllowances model);
        Task<ClaimPMVTravelAllowances> CalculatePMVTravel(int moveId, CalculatePMVTravelAllowances model);
        Task<ClaimCategorySettings> GetSettings(int moveId, int categoryId);
        /// <summary>
        /// Returns one allowance entry per calculated item; CalculateMealAllowance below returns a
        /// single result for the same input.
        /// </summary>
        Task<IEnumerable<ClaimMealAllowancesModel>> CalculateMealAllowances(int moveId, CalculateMealAllowances model);
        Task<List<ClaimExpenseModel>> GetExpenseByCategory(int moveId, int expenseCategoryId);
        Task<ClaimModel> CreateAndSubmitClaim(int moveid, ClaimModel claim);
        Task<ClaimModel> UpdateAndSubmit(int moveid, ClaimModel claim);
        Task AcknowledgeClaim(int moveid, ClaimReadonlyModel claim);
        Task SubmitSpecificClaim(int moveId, ClaimModel claim);
        Task<string> GetToken();
        /// <summary>
        /// Drafts are a separate model from ClaimModel and have their own create and update calls.
        /// </summary>
        Task<ClaimDraft> GetClaimDraft(int moveId, int claimId);
        Task<ClaimDraft> CreateClaimDraft(ClaimDraft claimDraft);
        Task<ClaimDraft> UpdateClaimDraft(ClaimDraft claimDraft);
        Task<ClaimMealAllowancesModel> CalculateMealAllowance(int moveId, CalculateMealAllowances calculateMealAllowances);
        Task<List<ClaimReadonlyModel>> GetClaimDetails(int moveid, int claimId);
        Task<ClaimReadonlyModel> GetClaimDetailExpenses(int moveid, int claimId);

        Task<ClaimReadonlyModel> GetReadOnlyClaim(int moveId, int ClaimId);
        /// <summary>
        /// Returns a submitted claim to draft so it can be edited again.
        /// </summary>
        Task<ClaimDraft> UnsubmitDraft(int moveId, int claimId);
        /// <summary>
        /// Looks up the ceiling rate for the given input on this move.
        /// </summary>
        Task<ClaimCeilling> CeilingRate(int moveid, ClaimCeillingRateInput input);
        /// <summary>
        /// The category's settings for one claim: with the claim's id, and which travel allowances
        /// the claim's saved mode of travel shows.
        /// </summary>
        Task<ClaimCategorySettings> GetCategorySettings(CategorySettingsRequest request);
        /// <summary>
        /// Whether the claim's saved mode of travel takes commercial (Item1) or PMV (Item2) travel
        /// allowances; neither for a claim not saved yet. The claim is one of the current move.
        /// </summary>
        Task<System.Tuple<bool, bool>> GetIsTravelDeductions(string claimId);
        /// <summary>
        /// The current move's mileage settings as items: the item's Id names the setting, its
        /// Title holds the value.
        /// </summary>
        Task<IEnumerable<DictionaryItem>> GetModeOfTravelSettings();
        /// <summary>
        /// Saves and submits the claim being edited.
        /// </summary>
        Task<ClaimSubmitResult> SubmitCurrentClaim(int moveId, ClaimModel claim);
        /// <summary>
        /// Acknowledges the office's review of the claim; true once the claim is reconciled.
        /// </summary>
        Task<bool> AcknowledgeClaim(int moveId, int claimId);
    }
}
