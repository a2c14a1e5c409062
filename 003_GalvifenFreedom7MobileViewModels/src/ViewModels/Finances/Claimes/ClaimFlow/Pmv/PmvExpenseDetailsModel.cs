/*
 * An expense detail whose ExpenseModel defaults to a PmvBaseExpenseModel. The typed property reads
 * it through an as-cast, so it returns null when ExpenseModel holds another type.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new PmvBaseExpenseModel();

        public PmvBaseExpenseModel PmvExpenseModel
        {
            get { return ExpenseModel as PmvBaseExpenseModel; }
            set
            {
                ExpenseModel = value;
            }
        }

        /// <summary>
        /// True only when both the expense model and the receipt model exist and both are valid. A
        /// null in either one gives false.
        /// </summary>
        public override bool IsValid => ExpenseModel != null && ExpenseReceiptModel != null &&
            ExpenseModel.IsValid && ExpenseReceiptModel.IsValid;
    }
}
