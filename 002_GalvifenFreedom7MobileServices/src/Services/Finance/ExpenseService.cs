/*
 * Expense create, read, update and delete, plus lookups of categories, subtypes, dynamic fields
 * and dropdown dictionaries. Each method builds an address with UrlConstants and calls the
 * inherited HttpService; the class holds no state of its own. DeleteExpense(expenseId) takes the
 * move from AppSettings.CurrentMove and forwards to Delete. GetExpenseSubTypes is the only method
 * that alters the reply before returning it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Finance
{
    public class ExpenseService : BaseHttpService, IExpenseService
    {
        public Task<ExpenseModel> CreateExpense(int moveId, ExpenseModel model)
        {
            string requestUri = UrlConstants.Expense(moveId);
            return HttpService.Post<ExpenseModel>(requestUri, model);
        }

        public Task DeleteExpense(int moveId, int expenseId)
        {
            // Same address as Delete, but the reply is not read; Delete deserializes it as a bool.
            string requestUri = UrlConstants.Expense(moveId, expenseId);
            return HttpService.Delete(requestUri);
        }

        public Task<bool> Delete(int moveId, int expenseId)
        {
            return HttpService.Delete<bool>(UrlConstants.Expense(moveId, expenseId));
        }

        public Task<bool> DeleteExpense(int expenseId)
        {
            // AppSettings.CurrentMove must be set, because its MoveId supplies the move.
            return Delete(AppSettings.CurrentMove.MoveId, expenseId);
        }

        public Task<List<DynamicFieldInfo>> GetCategoryDynamicFields(int moveId, int categoryId)
        {
            string requestUri = UrlConstants.ExpenseCategoryDynamicFields(moveId, categoryId);
            return HttpService.Get<List<DynamicFieldInfo>>(requestUri);
        }

        public Task<List<DictionaryItem>> GetDictionatyForDynamicDropDown(int moveId, string name)
        {
            string requestUri = UrlConstants.GetDictionaries(name);
            return HttpService.Get<List<DictionaryItem>>(requestUri);
        }

        public Task<ExpenseModel> GetExpense(int moveId, int expenseId)
        {
            string requestUri = UrlConstants.Expense(moveId, expenseId);
            return HttpService.Get<ExpenseModel>(requestUri);
        }

        public Task<List<ExpenseCategoryModel>> GetExpenseCategories(int moveId)
        {
            string requestUri = UrlConstants.ExpenseCategories(moveId);
            return HttpService.Get<List<ExpenseCategoryModel>>(requestUri);
        }

        public async Task<List<ExpenseModel>> GetExpenses(int moveId, ExpensesFilterParameters _filterParameters)
        {
            string requestUri = UrlConstants.Expenses(moveId);
            return await HttpService.Get<List<ExpenseModel>>(requestUri);
        }

        public async Task<List<ExpenseSubTypeModel>> GetExpenseSubTypes(int moveId, int categoryId)
        {
            string requestUri = UrlConstants.ExpenseCategorySubtypes(moveId, categoryId);
            // A null reply would fail in the loop below, so this relies on the server returning a
            // list.
            var queryResult = await HttpService.Get<List<ExpenseSubTypeModel>>(requestUri);

            // Every subtype is stamped with the categoryId it was requested under, so later code
            // can trace it back to its category.
            foreach(var item in queryResult)
            {
                item.ExpenseCategoryId = categoryId;
            }

            return queryResult;
        }

        public Task<List<DynamicFieldInfo>> GetSubtypeDynamicFields(int moveId, int subtypeId)
        {
            string requestUri = UrlConstants.SubtypeDynamicFields(moveId, subtypeId);
            return HttpService.Get<List<DynamicFieldInfo>>(requestUri);
        }

        public Task<ExpenseModel> UpdateExpense(int moveId, ExpenseModel model)
        {
            // Same collection address as CreateExpense, sent with PUT. The address holds only the
            // move, so the expense to change is identified by the model itself.
            string requestUri = UrlConstants.Expense(moveId);
            return HttpService.Put<ExpenseModel>(requestUri, model);
        }
    }
}
