/*
 * Pairs an expense entry with its concrete expense model. Each class starts with a new title
 * insurance or municipal land transfer model in ExpenseModel, and the view models cast this back
 * to reach typed fields such as ValidAmount.
 */
#region Usings

using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;

#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax
{
    public class HPLegalTaxTitleInsuranceDetailsModel : ExpenseDetailsModel
    {
        #region Public Properties

        public override BaseExpenseModel ExpenseModel { get; set; } = new HPLegalTaxTitleInsuranceExpenseModel();

        /// <summary>
        /// Reads and writes the same ExpenseModel slot; get yields null through as when
        /// ExpenseModel holds another type.
        /// </summary>
        public HPLegalTaxTitleInsuranceExpenseModel HPTitleInsuranceExpenseModel
        {
            get => ExpenseModel as HPLegalTaxTitleInsuranceExpenseModel;
            set => ExpenseModel = value;
        }

        #endregion
    }

    public class HPLegalTaxMunicipalLandTransferDetailsModel : ExpenseDetailsModel
    {
        #region Public Properties

        public override BaseExpenseModel ExpenseModel { get; set; } = new HPLegalTaxMunicipalLandTransferExpenseModel();

        #endregion
    }

    public class HPLegalTaxTitleInsuranceDetailsViewModel : ExpenseDetailsModel
    {
        #region Public Properties

        public override BaseExpenseModel ExpenseModel { get; set; } = new HPLegalTaxTitleInsuranceExpenseModel();

        #endregion
    }
}
