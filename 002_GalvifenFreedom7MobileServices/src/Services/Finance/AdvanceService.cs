/*
 * Wraps a move's advance endpoints. Each method builds a URL from UrlConstants using the move id
 * and, where needed, the advance id, then passes it with any body to the inherited HttpService and
 * returns that call's task. The only state is a cached editable advance. GetAdvance and
 * GetReadonlyAdvance fill it with what they fetch, GetCurrentAdvance reads it back and
 * UpdateCurrentAdvance replaces it, so a screen can work on a loaded advance without fetching it
 * again. Create, update, submit and delete calls leave the cache as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Finance
{
    public class AdvanceService : BaseHttpService, IAdvanceService
    {
        /// <summary>
        /// Holds the last editable advance loaded or set, shared by every caller of this instance.
        /// It stays null until GetAdvance, GetReadonlyAdvance or UpdateCurrentAdvance runs.
        /// </summary>
        private AdvanceModel _currentAdvance;

        public Task<AdvanceModel> CreateAdvance(int moveId, AdvanceModel advance)
        {
            string url = UrlConstants.CreateAdvance(moveId);
            return HttpService.Post<AdvanceModel>(url, advance);
        }

        /// <summary>
        /// Uses the same URL as UpdateAndSubmitAdvance; the verb tells them apart, with POST here
        /// and PUT there.
        /// </summary>
        public Task<AdvanceModel> CreateAndSubmitAdvance(int moveId, AdvanceModel advance)
        {
            string url = UrlConstants.CreateUpdateSubmitAdvance(moveId);
            return HttpService.Post<AdvanceModel>(url, advance);
        }

        public Task<bool> DeleteAdvance(int moveId, int advanceId)
        {
            string url = UrlConstants.DeleteAdvance(moveId, advanceId);
            return HttpService.Delete<bool>(url);
        }

        /// <summary>
        /// The fetched model goes into the cache before it is returned, so a later
        /// GetCurrentAdvance yields this same object.
        /// </summary>
        public async Task<AdvanceModel> GetAdvance(int moveId, int advanceId)
        {
            string url = UrlConstants.GetAdvance(moveId, advanceId);
            AdvanceModel result = await HttpService.Get<AdvanceModel>(url);
            _currentAdvance = result;
            return result;
        }

        /// <summary>
        /// Makes two requests one after the other. The caller gets the read-only view, while the
        /// second, editable fetch only refreshes the cache. If either request throws, the cache
        /// keeps its previous value, because it is assigned only after the second await completes.
        /// </summary>
        public async Task<AdvanceReadonlyModel> GetReadonlyAdvance(int moveId, int advanceId)
        {
            string url = UrlConstants.GetReadonlyAdvance(moveId, advanceId);
            AdvanceReadonlyModel result = await HttpService.Get<AdvanceReadonlyModel>(url);
            url = UrlConstants.GetAdvance(moveId, advanceId);
            _currentAdvance = await HttpService.Get<AdvanceModel>(url);
            return result;
        }

        public Task<AdvanceInfoModel> GetAdvanceInfo(int moveId)
        {
            string url = UrlConstants.GetAdvanceInfo(moveId);
            return HttpService.Get<AdvanceInfoModel>(url);
        }

        public async Task<List<AdvanceListModel>> GetAdvanses(int moveId)
        {
            string url = UrlConstants.GetAdvances(moveId);
            return await HttpService.Get<List<AdvanceListModel>>(url);
        }

        /// <summary>
        /// The move's draft expenses, offered for an advance by category and sub type.
        /// </summary>
        public async Task<List<AdvanceCreateExpenseModel>> GetAvailableExpenses(int moveId)
        {
            string url = UrlConstants.Expenses(moveId);
            List<ExpenseModel> expenses = await HttpService.Get<List<ExpenseModel>>(url);
            // Nothing is grouped or deduplicated, so two draft expenses with the same sub type
            // give two entries, in the order the server returned them.
            return expenses
                .Where(s => s.Status == ExpenseStatus.Draft)
                .Select(s => new AdvanceCreateExpenseModel
                {
                    ExpenseCategoryId = s.ExpenseCategoryId,
                    ExpenseSubTypeId = s.ExpenseSubTypeId,
                    ExpenseSubTypeName = s.ExpenseSubTypeName,
                    IsValid = s.IsValid
                })
                .ToList();
        }

        public Task<List<DynamicFieldInfo>> GetCategoryDynamicFields(int moveId, int categoryId)
        {
            string url = UrlConstants.GetCategoryDynamicFields(moveId, categoryId);
            return HttpService.Get<List<DynamicFieldInfo>>(url);
        }

        public Task<List<AdvanceDocumentsFolderModel>> GetDocumentsForAdvance(int moveId)
        {
            string url = UrlConstants.GetAdvanceDocuments(moveId);
            return HttpService.Get<List<AdvanceDocumentsFolderModel>>(url);
        }

        public Task<List<ExpenseCategoryModel>> GetExpenseCategories(int moveId)
        {
            string url = UrlConstants.ExpenseCategories(moveId);
            return HttpService.Get<List<ExpenseCategoryModel>>(url);
        }

        public Task<bool> SubmitAdvance(int moveId, int advanceId)
        {
            // The body is an empty string; the advance id in the URL alone identifies what is
            // submitted.
            string url = UrlConstants.SubmitAdvance(moveId, advanceId);
            return HttpService.Put<bool>(url, string.Empty);
        }

        public Task<AdvanceModel> UpdateAdvance(int moveId, AdvanceModel advance)
        {
            string url = UrlConstants.UpdateAdvance(moveId);
            return HttpService.Put<AdvanceModel>(url, advance);
        }

        public Task<AdvanceModel> UpdateAndSubmitAdvance(int moveId, AdvanceModel advance)
        {
            string url = UrlConstants.CreateUpdateSubmitAdvance(moveId);
            return HttpService.Put<AdvanceModel>(url, advance);
        }

        public Task<AdvanceValidationInfo> ValidateAdvance(int moveId, string action, AdvanceModel advance)
        {
            // Only the exact lowercase "save" or "submit" pass through. Anything else, such as
            // "Submit" or null, becomes "save", so the URL always carries one of those two
            // actions.
            if (action != "save" && action != "submit")
            {
                action = "save";
            }

            string url = UrlConstants.ValidateAdvance(moveId, action);
            return HttpService.Post<AdvanceValidationInfo>(url, advance);
        }

        public Task<AdvanceExpenseCategoryModel> ValidateAdvanceCategory(int moveId, AdvanceExpenseCategoryModel category)
        {
            string url = UrlConstants.ValidateAdvanceCategory(moveId);
            return HttpService.Post<AdvanceExpenseCategoryModel>(url, category);
        }

        /// <summary>
        /// Can return null, or a stale advance, because creating, updating, submitting or deleting
        /// never refreshes the cache.
        /// </summary>
        public AdvanceModel GetCurrentAdvance()
        {
            return _currentAdvance;
        }

        /// <summary>
        /// Replaces the cached advance without any request, so the next GetCurrentAdvance returns
        /// this model.
        /// </summary>
        public void UpdateCurrentAdvance(AdvanceModel model)
        {
            _currentAdvance = model;
        }
    }
}
