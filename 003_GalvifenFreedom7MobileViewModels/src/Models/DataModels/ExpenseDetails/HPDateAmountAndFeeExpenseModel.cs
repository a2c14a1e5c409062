/*
 * Adds a fee amount that must be greater than zero to the date-and-amount expense model. Editing
 * ValidFee.Amount runs ValidateExpense under the key "ValidFee". That call refreshes the fee error
 * from the validator's results, then passes to the base for the date and amount messages. Setup,
 * teardown, rule and error-clearing overrides each call the base first and then add the fee's
 * part.
 */
using MvvmValidation;
using System;
using System.ComponentModel;
using System.Linq;
using ValidationResult = MvvmValidation.ValidationResult;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// HPDateAmountAndFeeExpenseModel
    /// </summary>
    public class HPDateAmountAndFeeExpenseModel : HPDateAndAmountExpenseModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public HPDateAmountAndFeeExpenseModel() { }

        #region Properties
        /// <summary>
        /// ValidFee
        /// </summary>
        public ValidAmount ValidFee { get; set; } = new ValidAmount();
        #endregion

        #region Methods
        /// <summary>
        /// Set up event triggers that enable automatic validation.
        /// </summary>
        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            // This pairs with the unsubscribe in TeardownValidationTriggers.
            ValidFee.PropertyChanged += ValidFee_PropertyChanged;
        }

        /// <summary>
        /// Tear down event triggers that were previously used to enable automatic validation.
        /// </summary>
        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidFee.PropertyChanged -= ValidFee_PropertyChanged;
        }

        void ValidFee_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Amount changes trigger validation, so setting ValidFee.ErrorMessage does not
            // loop back here.
            if (e.PropertyName.Equals(nameof(ValidAmount.Amount)))
            {
                ValidateExpense(nameof(ValidFee));
            }
        }

        /// <summary>
        /// Add Validation Rules
        /// </summary>
        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // A fee of 0 or below, for example -5, fails. The rule reuses the amount-required
            // message, so the fee and the main amount show the same wording.
            Validator.AddRule(nameof(ValidFee),
                    () => { return RuleResult.Assert(ValidFee.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")); });
        }

        /// <summary>
        /// ValidateExpense
        /// </summary>
        /// <param name="propertyName"></param>
        public override void ValidateExpense(string propertyName = "")
        {
            if (IsValid = Validate())
            {
                ClearErrors();
                RaiseOnHeightChanged();
            }
            else
            {
                // The fee error is refreshed only on a full pass (empty name) or a fee edit. A
                // date edit leaves the fee message untouched.
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidFee)))
                {
                    var feeValidaitonError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidFee)));
                    ValidFee.ErrorMessage = feeValidaitonError.Value;
                }
                // The base writes the closing-date message and runs the ceiling-rate check.
                base.ValidateExpense(propertyName);
            }
        }

        /// <summary>
        /// ClearErrors
        /// </summary>
        protected override void ClearErrors()
        {
            base.ClearErrors();
            // The base clears its messages first, then the fee message is emptied.
            ValidFee.ErrorMessage = string.Empty;
        }

        #endregion
    }
}
