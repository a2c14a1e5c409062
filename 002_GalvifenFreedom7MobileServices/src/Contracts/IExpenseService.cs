/*
 * Contract for a move's expenses: create, read, update, filtered listing and deletion, plus
 * expense categories and subtypes and the dynamic fields and drop-down dictionaries for both. All
 * members except DeleteExpense(expenseId) take the move id first.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IExpenseService
    {
        Task<ExpenseModel> CreateExpense(int moveId, ExpenseModel model);
        Task<ExpenseModel> UpdateExpense(int moveId, ExpenseModel model);
        Task<ExpenseModel> GetExpense(int moveId, int expenseId);
        Task<List<ExpenseModel>> GetExpenses(int moveId, ExpensesFilterParameters _filterParameters);
        /// <summary>
        /// There are three deletes: this one returns no result, Delete(moveId, expenseId) returns a
        /// bool, and DeleteExpense(expenseId) works on the current move and also returns a bool.
        /// </summary>
        Task DeleteExpense(int moveId, int expenseId);
        /// <summary>
        /// Deletes the expense; true once the server has.
        /// </summary>
        Task<bool> Delete(int moveId, int expenseId);
        /// <summary>
        /// Deletes an expense of the current move; true once the server has.
        /// </summary>
        Task<bool> DeleteExpense(int expenseId);
        Task<List<ExpenseCategoryModel>> GetExpenseCategories(int moveId);
        Task<List<ExpenseSubTypeModel>> GetExpenseSubTypes(int moveId, int categoryId);
        Task<List<DynamicFieldInfo>> GetCategoryDynamicFields(int moveId, int categoryId);
        Task<List<DynamicFieldInfo>> GetSubtypeDynamicFields(int moveId, int subtypeId);
        /// <summary>
        /// Looks up a drop-down's items by name within the move.
        /// </summary>
        Task<List<DictionaryItem>> GetDictionatyForDynamicDropDown(int moveId, string name);
    }
}
