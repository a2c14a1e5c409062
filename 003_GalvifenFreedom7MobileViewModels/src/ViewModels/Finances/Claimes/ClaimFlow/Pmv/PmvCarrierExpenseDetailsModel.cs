/*
 * An expense detail whose ExpenseModel defaults to a PmvCarrierBaseExpenseModel. The typed
 * property reads that value through an as-cast, so it yields null when ExpenseModel holds another
 * type.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvCarrierExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new PmvCarrierBaseExpenseModel();
        public PmvCarrierBaseExpenseModel PmvCarrierExpenseModel
        {
            get { return ExpenseModel as PmvCarrierBaseExpenseModel; }
            set
            {
                ExpenseModel = value;
            }
        }

        /// <summary>
        /// Validity depends only on the expense model, and is false when that model is null.
        /// </summary>
        public override bool IsValid => ExpenseModel?.IsValid ?? false;
    }
}
