/*
 * Validates a short-term loan interest expense. It requires the service date, a closing
 * destination start date, positive principal and accrued interest amounts, and an interest rate
 * above 0 and at most 100. The closing date-range model is built during InitializeValidation,
 * ahead of the base setup, and each field's change event revalidates under that field's key
 * string. Those key strings serve as rule targets and as error lookup keys in ValidateExpense.
 * ValidateExpense reruns every rule but refreshes messages only on the named field, or on every
 * field when the key is empty.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmValidation;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class HPShortTermLoanInterestExpenseModel : BaseExpenseModel
    {
        /// <summary>
        /// The range is assigned before the base call because the rules and triggers below
        /// dereference it. The dialog service comes from the MvvmCross container.
        /// </summary>
        protected override void InitializeValidation()
        {
            var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
            ValidClosingDestinationeDateRange = new StartEndDateModel(dialogService);
            base.InitializeValidation();
        }

        /// <summary>
        /// A passing result clears every message at once. A failing one updates only the field
        /// selected by the key, so the user sees errors on the field being edited rather than on
        /// fields not yet reached.
        /// </summary>
        public override void ValidateExpense(string propertyName = "")
        {
            IsValid = Validate();
            if (IsValid)
            {
                ClearErrors();
                RaiseOnHeightChanged();
                return;
            }

            // Each lookup takes the first error stored under the field's key; a field that passes
            // finds no entry.
            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals(ValidLoanPrincipalAmountPropertyName)))
                ValidLoanPrincipalAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidLoanPrincipalAmountPropertyName)).Value;

            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals(ValidTotalInterestAccruedAmountPropertyName)))
                ValidTotalInterestAccruedAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidTotalInterestAccruedAmountPropertyName)).Value;

            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals(ValidInterestRateAmountPropertyName)))
                ValidInterestRateAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidInterestRateAmountPropertyName)).Value;
            
            // The date range shows its error through DateErrorMessage rather than ErrorMessage.
            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals(ValidClosingDestinationeDateRangePropertyName)))
            {
                var dateError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidClosingDestinationeDateRangePropertyName));
                ValidClosingDestinationeDateRange.DateErrorMessage = dateError.Value;
            }
            
            base.ValidateExpense(propertyName);
        }

        /// <summary>
        /// Runs only when every rule passes. Base messages are cleared first, then this class's
        /// fields.
        /// </summary>
        protected override void ClearErrors()
        {
            base.ClearErrors();
            ValidClosingDestinationeDateRange.DateErrorMessage = string.Empty;
            ValidInterestRateAmount.ErrorMessage = string.Empty;
            ValidTotalInterestAccruedAmount.ErrorMessage = string.Empty;
            ValidLoanPrincipalAmount.ErrorMessage = string.Empty;
            ValidLoanPrincipalAmount.ErrorMessage = string.Empty;
        }

        public override void AddValidationRules()
        {
            //valid date range required

            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("_MOBILE_ENTERVALIDDATE"));
            // The closing destination start date is required just like the service date and uses
            // the same message.
            Validator.AddRequiredRule(() => ValidClosingDestinationeDateRange.StartDate, TextSource.GetText("_MOBILE_ENTERVALIDDATE"));

            // Both amounts must be strictly positive: 0 fails with VALID_AMOUNT_REQUIRED and 0.01
            // passes.
            Validator.AddRule(ValidLoanPrincipalAmountPropertyName,
                () => RuleResult.Assert(ValidLoanPrincipalAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED"))
                );

            Validator.AddRule(ValidTotalInterestAccruedAmountPropertyName,
                () => RuleResult.Assert(ValidTotalInterestAccruedAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED"))
                );
            
            // Two rules on one key give the rate two failure modes. A rate of 0 fails the first
            // with VALUE_REQUIRED_FIELD, 101 fails the second with VALUE_BETWEEN_0_100, and 7.5
            // passes both. ValidateExpense shows the first error it finds under the key.
            Validator.AddRule(ValidInterestRateAmountPropertyName,
                () => RuleResult.Assert(ValidInterestRateAmount.Percentage > 0, TextSource.GetText("VALUE_REQUIRED_FIELD"))
                );
            
            Validator.AddRule(ValidInterestRateAmountPropertyName,
                () =>
                {
                    return RuleResult.Assert(ValidInterestRateAmount.Percentage <= 100, TextSource.GetText("VALUE_BETWEEN_0_100"));
                }
            );

        }

        /// <summary>
        /// Besides the base names, this accepts the four key strings and the bare "Percentage"
        /// name. The filter is shared by all three amount handlers, so any listed name raised by
        /// any of them triggers validation.
        /// </summary>
        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return base.ValidationPropertyChanged(e) ||
                e.PropertyName.Equals(ValidClosingDestinationeDateRangePropertyName) ||
                e.PropertyName.Equals(ValidLoanPrincipalAmountPropertyName) ||
                e.PropertyName.Equals(ValidTotalInterestAccruedAmountPropertyName) ||
                e.PropertyName.Equals(ValidInterestRateAmountPropertyName) ||
                e.PropertyName.Equals("Percentage");
        }

        /// <summary>
        /// Each field gets its own handler bound to its key. Teardown removes the same method
        /// groups so the delegates match and detach.
        /// </summary>
        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            ValidClosingDestinationeDateRange.StartDateChanged += ValidClosingDestinationeDateRange_StartDateChanged;

            ValidLoanPrincipalAmount.PropertyChanged += ValidLoanPrincipalAmount_PropertyChanged;
            ValidTotalInterestAccruedAmount.PropertyChanged += ValidTotalInterestAccruedAmount_PropertyChanged;
            ValidInterestRateAmount.PropertyChanged += ValidInterestRateAmount_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidClosingDestinationeDateRange.StartDateChanged -= ValidClosingDestinationeDateRange_StartDateChanged;

            ValidLoanPrincipalAmount.PropertyChanged -= ValidLoanPrincipalAmount_PropertyChanged;
            ValidTotalInterestAccruedAmount.PropertyChanged -= ValidTotalInterestAccruedAmount_PropertyChanged;
            ValidInterestRateAmount.PropertyChanged -= ValidInterestRateAmount_PropertyChanged;
        }

        /// <summary>
        /// Each amount handler revalidates under its own key, but only after the shared filter
        /// accepts the changed property name.
        /// </summary>
        void ValidInterestRateAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e))
                ValidateExpense(ValidInterestRateAmountPropertyName);
        }

        void ValidTotalInterestAccruedAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e))
                ValidateExpense(ValidTotalInterestAccruedAmountPropertyName);
        }

        void ValidLoanPrincipalAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e))
                ValidateExpense(ValidLoanPrincipalAmountPropertyName);
        }
        /// <summary>
        /// Start date changes revalidate directly, with no filter on what changed.
        /// </summary>
        private void ValidClosingDestinationeDateRange_StartDateChanged(object sender, EventArgs e)
        {
            ValidateExpense(ValidClosingDestinationeDateRangePropertyName);
        }

        public StartEndDateModel ValidClosingDestinationeDateRange { get; set; }
        public ValidAmount ValidLoanPrincipalAmount { get; set; } = new ValidAmount();
        public ValidPercentage ValidInterestRateAmount { get; set; } = new ValidPercentage();
        public ValidAmount ValidTotalInterestAccruedAmount { get; set; } = new ValidAmount();

        /// <summary>
        /// Because the rules and the lookups both read these fields, changing one value changes the
        /// rule target and the lookup key together.
        /// </summary>
        public string ValidLoanPrincipalAmountPropertyName = $"ValidLoanPrincipalAmount.Amount";
        public string ValidTotalInterestAccruedAmountPropertyName = $"ValidTotalInterestAccruedAmount.Amount";
        public string ValidInterestRateAmountPropertyName = $"ValidInterestRateAmount.Percentage";
        public string ValidClosingDestinationeDateRangePropertyName = $"ValidClosingDestinationeDateRange.StartDate";
        
    }
}
