/*
 * Contract for the advance workflow of a move: listing, reading, creating, updating, submitting,
 * deleting and validating advances, plus their categories, documents and dynamic fields. Every
 * Task-returning member takes the move id first. Only UpdateCurrentAdvance and GetCurrentAdvance
 * are synchronous and take no move id; they hold the advance being edited between screens.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IAdvanceService
    {
        Task<List<AdvanceListModel>> GetAdvanses(int moveId);
        Task<List<AdvanceCreateExpenseModel>> GetAvailableExpenses(int moveId);
        Task<AdvanceInfoModel> GetAdvanceInfo(int moveId);
        Task<AdvanceModel> GetAdvance(int moveId, int advanceId);
        Task<AdvanceModel> CreateAdvance(int moveId, AdvanceModel advance);
        Task<AdvanceModel> UpdateAdvance(int moveId, AdvanceModel advance);
        /// <summary>
        /// Create and submit in one call, as opposed to CreateAdvance followed by SubmitAdvance
        /// with the returned id.
        /// </summary>
        Task<AdvanceModel> CreateAndSubmitAdvance(int moveId, AdvanceModel advance);
        Task<AdvanceModel> UpdateAndSubmitAdvance(int moveId, AdvanceModel advance);
        Task<bool> DeleteAdvance(int moveId, int advanceId);
        Task<AdvanceReadonlyModel> GetReadonlyAdvance(int moveId, int advanceId);
        Task<bool> SubmitAdvance(int moveId, int advanceId);
        Task<List<Mobile.Services.DTO.Finance.Expenses.ExpenseCategoryModel>> GetExpenseCategories(int moveId);
        Task<List<AdvanceDocumentsFolderModel>> GetDocumentsForAdvance(int moveId);
        Task<List<DynamicFieldInfo>> GetCategoryDynamicFields(int moveId, int categoryId);
        /// <summary>
        /// Synchronous, with no move id: it keeps the model for a later GetCurrentAdvance rather
        /// than sending it.
        /// </summary>
        void UpdateCurrentAdvance(AdvanceModel model);
        AdvanceModel GetCurrentAdvance();
        /// <summary>
        /// The action string tells the validation which operation the advance is being checked for.
        /// </summary>
        Task<AdvanceValidationInfo> ValidateAdvance(int moveId, string action, AdvanceModel advance);
        Task<AdvanceExpenseCategoryModel> ValidateAdvanceCategory(int moveId, AdvanceExpenseCategoryModel category);
    }
}
