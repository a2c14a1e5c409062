/*
 * Expense models for title insurance and municipal land transfer entries. Each requires a service
 * start date and an amount greater than zero. InitializeValidation subscribes
 * Validation_PropertyChanged to the ValidDateRange and ValidAmount objects and then registers the
 * rules. TeardownValidationTriggers removes exactly those two subscriptions.
 */
#region Usings

using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmValidation;


#endregion

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing.LegalTax
{
    public class HPLegalTaxTitleInsuranceExpenseModel : BaseExpenseModel
    {
        #region Constructors
        public HPLegalTaxTitleInsuranceExpenseModel()
        {

        }
        #endregion

        protected override void InitializeValidation()
        {

            var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
            // Triggers are wired before the rules are added; the municipal land transfer model
            // below keeps the same order.
            SetupValidationTriggers();
            AddValidationRules();
        }

        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));
            // The Amount rule passes only for strictly positive values: 0 and -5 fail with the
            // VALID_AMOUNT_REQUIRED text, while 0.01 passes.
            Validator.AddRule("Amount",
            () => RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));
        }
        protected override void SetupValidationTriggers()
        {
            ValidDateRange.PropertyChanged += Validation_PropertyChanged;
            ValidAmount.PropertyChanged += Validation_PropertyChanged;
        }

        /// <summary>
        /// Mirrors SetupValidationTriggers handler for handler, so running setup and then teardown
        /// leaves no subscription on the two objects.
        /// </summary>
        protected override void TeardownValidationTriggers()
        {
            ValidDateRange.PropertyChanged -= Validation_PropertyChanged;
            ValidAmount.PropertyChanged -= Validation_PropertyChanged;
        }


    }


    /// <summary>
    /// Validates the same two fields with the same messages as the title insurance model; the
    /// municipal land transfer details model creates one of these by default.
    /// </summary>
    public class HPLegalTaxMunicipalLandTransferExpenseModel : BaseExpenseModel
    {
        #region Public Methods

        protected override void InitializeValidation()
        {
            SetupValidationTriggers();
            AddValidationRules();
        }

        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));
            Validator.AddRule("Amount",
            () => RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));
        }

        protected override void SetupValidationTriggers()
        {
            ValidDateRange.PropertyChanged += Validation_PropertyChanged;
            ValidAmount.PropertyChanged += Validation_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            ValidDateRange.PropertyChanged -= Validation_PropertyChanged;
            ValidAmount.PropertyChanged -= Validation_PropertyChanged;
        }

        #endregion
    }
}
