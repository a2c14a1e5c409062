/*
 * Pairs each expense-details model with the concrete expense model it edits. Every class overrides
 * ExpenseModel with a fresh instance of one expense type. Each also adds a typed property that
 * reads the model back through an as cast and writes straight into ExpenseModel. The typed getter
 * returns null whenever ExpenseModel holds an unrelated type, which can happen when a
 * BaseExpenseModel is assigned to ExpenseModel directly instead of through the typed setter.
 */
using MvvmValidation;
using MvvmCross;
using ValidationResult = MvvmValidation.ValidationResult;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Acr.Settings;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using PluginFingerprintMessages = Plugin.Fingerprint;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// Unlike the others here, this class also carries JustificationTitle. Its setter goes through
    /// SetProperty, so change notification is raised.
    /// </summary>
    public class HPDateAndAmountExpenseDetailsModel : ExpenseDetailsModel
    {
        /// <summary>
        /// The initializer gives each new details model its own expense model, so the typed
        /// property below is non-null until something replaces it.
        /// </summary>
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPDateAndAmountExpenseModel();

        private string _justificationTitle;
        public string JustificationTitle
        {
            get { return _justificationTitle; }
            set
            {
                SetProperty(ref _justificationTitle, value);
            }
        }

        /// <summary>
        /// The fee and description models derive from HPDateAndAmountExpenseModel, so they also
        /// pass this cast. Only a type outside that line returns null.
        /// </summary>
        public HPDateAndAmountExpenseModel HPDateAndAmountExpenseModel
        {
            get { return ExpenseModel as HPDateAndAmountExpenseModel; }
            set { ExpenseModel = value; }
        }      
    }

    /// <summary>
    /// HPDateAmountAndFeeExpenseModel derives from the date-and-amount model, so this details model
    /// also gets the service-date, amount and ceiling-rate handling.
    /// </summary>
    public class HPDateAmountAndFeeExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPDateAmountAndFeeExpenseModel();

        public HPDateAmountAndFeeExpenseModel HPDateAmountAndFeeExpenseModel
        {
            get { return ExpenseModel as HPDateAmountAndFeeExpenseModel; }
            set { ExpenseModel = value; }
        }
    }
    /// <summary>
    /// This holds the description variant, whose rules also require a location.
    /// </summary>
    public class HPDateAmountAndDescriptionExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPDateAmountAndDescriptionExpenseModel();

        public HPDateAmountAndDescriptionExpenseModel HPDateAmountAndDescriptionExpenseModel
        {
            get { return ExpenseModel as HPDateAmountAndDescriptionExpenseModel; }
            set { ExpenseModel = value; }
        }
    }

    /// <summary>
    /// This follows the same two-member shape as the classes above, bound to
    /// HSHomeEquityAssistanceExpenseModel.
    /// </summary>
    public class HSHomeEquityAssistanceExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HSHomeEquityAssistanceExpenseModel();

        public HSHomeEquityAssistanceExpenseModel HSHomeEquityAssistanceExpenseModel
        {
            get { return ExpenseModel as HSHomeEquityAssistanceExpenseModel; }
            set { ExpenseModel = value; }
        }
    }
    public class HPDateAmountAndDestinationListExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPDateAmountAndDestinationListExpenseModel();

        public HPDateAmountAndDestinationListExpenseModel HPDateAmountAndDestinationListExpenseModel
        {
            get { return ExpenseModel as HPDateAmountAndDestinationListExpenseModel; }
            set { ExpenseModel = value; }
        }
    }

    public class HPMortgageDefaultInsuranceExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPMortgageDefaultInsuranceExpenseModel();

        public HPMortgageDefaultInsuranceExpenseModel HPMortgageDefaultInsuranceExpenseModel
        {
            get { return ExpenseModel as HPMortgageDefaultInsuranceExpenseModel; }
            set { ExpenseModel = value; }
        }
    }
    public class HPSecondMortgageUnsoldResidenceExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPSecondMortgageUnsoldResidenceExpenseModel();

        public HPSecondMortgageUnsoldResidenceExpenseModel HPSecondMortgageUnsoldResidenceExpenseModel
        {
            get { return ExpenseModel as HPSecondMortgageUnsoldResidenceExpenseModel; }
            set { ExpenseModel = value; }
        }
    }
    public class HPBridgeFinancingInterestExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPBridgeFinancingInterestExpenseModel();

        public HPBridgeFinancingInterestExpenseModel HPBridgeFinancingInterestExpenseModel
        {
            get { return ExpenseModel as HPBridgeFinancingInterestExpenseModel; }
            set { ExpenseModel = value; }
        }
    }
    /// <summary>
    /// Despite the ViewModel suffix, this class derives from ExpenseDetailsModel and follows the
    /// same pattern as its neighbours.
    /// </summary>
    public class HPShortTermLoanInterestExpenseDetailsViewModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPShortTermLoanInterestExpenseModel();

        public HPShortTermLoanInterestExpenseModel HPShortTermLoanInterestExpenseModel
        {
            get { return ExpenseModel as HPShortTermLoanInterestExpenseModel; }
            set { ExpenseModel = value; }
        }
    }
    public class HPMortgageInterestRateDifferentialExpenseDetailsViewModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPMortgageInterestRateDifferentialExpenseModel();

        public HPMortgageInterestRateDifferentialExpenseModel HPMortgageInterestRateDifferentialExpenseModel
        {
            get { return ExpenseModel as HPMortgageInterestRateDifferentialExpenseModel; }
            set { ExpenseModel = value; }
        }
    }
    public class HPLegalFeeDisbursementExpenseDetailsModel : ExpenseDetailsModel
    {
        /// <summary>
        /// The model type is HPLegalTaxLegalFeeDisbursementExpenseModel, so the typed property's
        /// name differs from its type. Search by the type name when tracing it.
        /// </summary>
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPLegalTaxLegalFeeDisbursementExpenseModel();

        public HPLegalTaxLegalFeeDisbursementExpenseModel HPLegalFeeDisbursementExpenseModel
        {
            get { return ExpenseModel as HPLegalTaxLegalFeeDisbursementExpenseModel; }
            set { ExpenseModel = value; }
        }
    }

    /// <summary>
    /// Each expense kind in this file gets its own class with these same two members.
    /// </summary>
    public class HPMarketingIncentiveExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new HPMarketingIncentiveExpenseModel();

        public HPMarketingIncentiveExpenseModel HPMarketingIncentiveExpenseModel
        {
            get { return ExpenseModel as HPMarketingIncentiveExpenseModel; }
            set { ExpenseModel = value; }
        }
    }
}
