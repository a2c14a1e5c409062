/*
 * Validates a bridge-financing interest expense. On top of the base expense checks, it requires a
 * closing purchase date, a closing sale date, and positive loan and itemized interest amounts.
 * InitializeValidation builds the two date-range models before the base setup runs, and
 * AddValidationRules registers the rules with the Validator. SetupValidationTriggers hooks each
 * field's change event to ValidateExpense, passing that field's key string. ValidateExpense reruns
 * every rule but copies messages only onto the field named by the key, or onto every field when
 * the key is empty, and then hands the same key to the base.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmValidation;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class HPBridgeFinancingInterestExpenseModel : BaseExpenseModel
    {
        /// <summary>
        /// Both range models are assigned before the base call because the rules and triggers in
        /// this class dereference them. Both receive the same dialog service, resolved from the
        /// MvvmCross container.
        /// </summary>
        protected override void InitializeValidation()
        {
            var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
            ValidClosingPurchaseDateRange = new StartEndDateModel(dialogService);
            ValidClosingSaleDateRange = new StartEndDateModel(dialogService);
            base.InitializeValidation();
        }

        /// <summary>
        /// Validate runs every registered rule whatever the key is. The key only limits which
        /// field's message is refreshed, so editing the loan amount does not surface errors on
        /// dates the user has not touched yet. When everything passes, all messages are cleared at
        /// once and the height-change notification is raised.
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

            // The message is the first error stored under the field's key. A field that now passes
            // finds no entry, and whatever the lookup yields replaces its earlier message.
            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals(ValidLoanAmountPropertyName)))
                ValidLoanAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidLoanAmountPropertyName)).Value;

            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals(ValidItemizedInterestChargesAmountPropertyName)))
                ValidItemizedInterestChargesAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidItemizedInterestChargesAmountPropertyName)).Value;

            // Date ranges carry their message in DateErrorMessage rather than ErrorMessage.
            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals(ValidClosingSaleStartDatePropertyName)))
            {
                var dateError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidClosingSaleStartDatePropertyName));
                ValidClosingSaleDateRange.DateErrorMessage = dateError.Value;
            }

            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals(ValidClosingPurchaseStartDatePropertyName)))
            {
                var dateError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidClosingPurchaseStartDatePropertyName));
                ValidClosingPurchaseDateRange.DateErrorMessage = dateError.Value;
            }


            // This call is reached only on the failing path, because the passing path returns
            // early after clearing errors.
            base.ValidateExpense(propertyName);
        }

        public override void AddValidationRules()
        {
            //valid date range required

            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("_MOBILE_ENTERVALIDDATE"));
            // Each closing range's StartDate is required. An unset start date on either range
            // fails with the same message as the service date.
            Validator.AddRequiredRule(() => ValidClosingPurchaseDateRange.StartDate, TextSource.GetText("_MOBILE_ENTERVALIDDATE"));
            Validator.AddRequiredRule(() => ValidClosingSaleDateRange.StartDate, TextSource.GetText("_MOBILE_ENTERVALIDDATE"));

            // The amount must be strictly positive: 0 fails with VALID_AMOUNT_REQUIRED and 0.01
            // passes. The target is the key string, so ValidateExpense can find the error under
            // that same key.
            Validator.AddRule(ValidLoanAmountPropertyName,
                () => RuleResult.Assert(ValidLoanAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED"))
                );

            Validator.AddRule(ValidItemizedInterestChargesAmountPropertyName,
                () => RuleResult.Assert(ValidItemizedInterestChargesAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED"))
                );
        }

        /// <summary>
        /// Extends the base filter with this class's four key strings. A match on any of them
        /// counts as a change that needs revalidation.
        /// </summary>
        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return base.ValidationPropertyChanged(e) ||
                e.PropertyName.Equals(ValidClosingPurchaseStartDatePropertyName)||
                e.PropertyName.Equals(ValidClosingSaleStartDatePropertyName)||
                e.PropertyName.Equals(ValidLoanAmountPropertyName)||
                e.PropertyName.Equals(ValidItemizedInterestChargesAmountPropertyName);
        }

        /// <summary>
        /// Called from ValidateExpense when every rule passes. It clears the base messages first,
        /// then the two range messages and the two amount messages.
        /// </summary>
        protected override void ClearErrors()
        {
            base.ClearErrors();
            ValidClosingPurchaseDateRange.DateErrorMessage = string.Empty;
            ValidClosingSaleDateRange.DateErrorMessage = string.Empty;
            ValidLoanAmount.ErrorMessage = string.Empty;
            ValidItemizedInterestChargesAmount.ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Each handler revalidates under its own field's key. Every subscription here needs a
        /// matching removal in TeardownValidationTriggers, which uses the same method groups so the
        /// delegates compare equal and detach.
        /// </summary>
        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            ValidClosingPurchaseDateRange.StartDateChanged += ValidClosingPurchaseDateRangeValidDateRange_DateChanged;
            ValidClosingSaleDateRange.StartDateChanged += ValidClosingSaleDateRangeValidDateRange_DateChanged;
            ValidLoanAmount.PropertyChanged += ValidLoanAmount_PropertyChanged;
            ValidItemizedInterestChargesAmount.PropertyChanged += ValidItemizedInterestChargesAmount_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidClosingPurchaseDateRange.StartDateChanged -= ValidClosingPurchaseDateRangeValidDateRange_DateChanged;
            ValidClosingSaleDateRange.StartDateChanged -= ValidClosingSaleDateRangeValidDateRange_DateChanged;
            ValidLoanAmount.PropertyChanged -= ValidLoanAmount_PropertyChanged;
            ValidItemizedInterestChargesAmount.PropertyChanged -= ValidItemizedInterestChargesAmount_PropertyChanged;
        }
        /// <summary>
        /// Date changes revalidate unconditionally, without the ValidationPropertyChanged filter
        /// that the amount handlers apply.
        /// </summary>
        protected virtual void ValidClosingPurchaseDateRangeValidDateRange_DateChanged(object sender, EventArgs e)
        {
            ValidateExpense(ValidClosingPurchaseStartDatePropertyName);
        }

        protected virtual void ValidClosingSaleDateRangeValidDateRange_DateChanged(object sender, EventArgs e)
        {
            ValidateExpense(ValidClosingSaleStartDatePropertyName);
        }

        /// <summary>
        /// Only property changes that pass the filter trigger validation; all others are ignored.
        /// </summary>
        void ValidItemizedInterestChargesAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e))
                ValidateExpense(ValidItemizedInterestChargesAmountPropertyName);
        }

        void ValidLoanAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e))
                ValidateExpense(ValidLoanAmountPropertyName);
        }

        public StartEndDateModel ValidClosingPurchaseDateRange { get; set; }
        public StartEndDateModel ValidClosingSaleDateRange { get; set; }
        public ValidAmount ValidLoanAmount { get; set; } = new ValidAmount();
        public ValidAmount ValidItemizedInterestChargesAmount { get; set; } = new ValidAmount();

        /// <summary>
        /// These strings serve at once as rule targets, error lookup keys and ValidateExpense
        /// selectors. Because the rules and the lookups both read these fields, changing a value
        /// changes all three together.
        /// </summary>
        public string ValidClosingPurchaseStartDatePropertyName = "ValidClosingPurchaseDateRange.StartDate";
        public string ValidClosingSaleStartDatePropertyName = "ValidClosingSaleDateRange.StartDate";

        public string ValidLoanAmountPropertyName = $"ValidLoanAmount.Amount";
        public string ValidItemizedInterestChargesAmountPropertyName = $"ValidItemizedInterestChargesAmount.Amount";
    }
}
