/*
 * Validates an insurance expense on its service date, amount, location and financial institution
 * name. The institution object's change events pass through ValidationPropertyChanged, and only
 * matching events re-run validation for that field. On failure its error text is copied from the
 * validator's errors, and on success every message is cleared.
 */
using System.ComponentModel;
using System.Linq;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class HPMortgageDefaultInsuranceExpenseModel : BaseExpenseModel
    {
        /// <summary>
        /// Because this is a property initializer, it runs before any base-class constructor code,
        /// so the object already exists if validation setup happens during base construction.
        /// </summary>
        public ValidFinancialInstitutionName ValidFinancialInstitution { get; set; } = new ValidFinancialInstitutionName();

        /// <summary>
        /// This name serves both as the error key looked up in ValidateExpense and as the event
        /// property name accepted by the filter.
        /// </summary>
        public string ValidFinancialInstitutionPropertyName = "FinancialInstitutionName";

        public HPMortgageDefaultInsuranceExpenseModel()
        {
        }

        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));

            Validator.AddRule(nameof(Amount),
                () => RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));

            Validator.AddRequiredRule(() => ValidLocation.Location, TextSource.GetText("VALUE_REQUIRED_FIELD"));
            Validator.AddRequiredRule(() => ValidFinancialInstitution.FinancialInstitutionName, TextSource.GetText("VALUE_REQUIRED_FIELD"));
        }


        public override void ValidateExpense(string propertyName = "")
        {
            // A fully valid expense clears all errors and returns early; the institution message
            // is set only on failure.
            if (IsValid = Validate())
            {
                ClearErrors();
                RaiseOnHeightChanged();
                return;
            }


            // The message is refreshed on a full pass (empty name) or on an institution-specific
            // pass.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(ValidFinancialInstitutionPropertyName))
            {
                var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidFinancialInstitutionPropertyName));
                ValidFinancialInstitution.ErrorMessage = error.Value;
            }

            base.ValidateExpense(propertyName);
        }

        protected override void ClearErrors()
        {
            base.ClearErrors();
            ValidFinancialInstitution.ErrorMessage = string.Empty;
        }

        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return base.ValidationPropertyChanged(e)
                   || e.PropertyName.Equals(ValidFinancialInstitutionPropertyName);
        }

        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();

            ValidFinancialInstitution.PropertyChanged += ValidFinancialInstitution_PropertyChanged;
        }

        private void ValidFinancialInstitution_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The filter stops unrelated property changes on the institution object from
            // re-running validation, unless the base filter accepts their names.
            if (ValidationPropertyChanged(e))
                ValidateExpense(ValidFinancialInstitutionPropertyName);
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();

            ValidFinancialInstitution.PropertyChanged -= ValidFinancialInstitution_PropertyChanged;
        }
    }
}
