/*
 * Copies a MyBudgetModel into a derived object and adds four subtotals summed from its items:
 * estimate, actual, advanced and remaining estimate. The sums are taken once in the constructor.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    public class MyBudgetModelWrapper : Services.DTO.Finance.Budget.MyBudgetModel
    {
        public MyBudgetModelWrapper(Services.DTO.Finance.Budget.MyBudgetModel baseObject)
        {
            ExpenseCategoryId = baseObject.ExpenseCategoryId;
            ExpenseCategoryName = baseObject.ExpenseCategoryName;
            // With no Items, Items is left unset and every subtotal stays at zero.
            if (baseObject.Items != null)
            {
                Items = baseObject.Items;
                foreach (var item in baseObject.Items)
                {
                    // Sums start from zero, so estimates of 100 and 50.25 give a SubtotalEstimate
                    // of 150.25.
                    this.SubtotalEstimate += item.Estimate;
                    this.SubtotalActual += item.Actual;
                    this.SubtotalAdvanced += item.Advanced;
                    this.SubtotalRemaining += item.RemainingEstimate;
                }
            }

        }
        private IMvxLanguageBinder _textSource;
        /// <summary>
        /// Created on first access and cached in _textSource.
        /// </summary>
        public IMvxLanguageBinder TextSource => _textSource ?? (_textSource = new MvxLanguageBinder(null, null));

        public decimal SubtotalEstimate { get; set; }
        public decimal SubtotalActual { get; set; }
        public decimal SubtotalAdvanced { get; set; }
        public decimal SubtotalRemaining { get; set; }
    }
}
