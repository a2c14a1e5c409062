/*
 * Adds a required listing-agreement start date to an expense that has a date, an amount and a fee.
 * The three date-range models are created during validation setup, and date changes on the listing
 * agreement re-run validation for that field alone. ValidateExpense either clears every error when
 * the whole expense is valid, or copies the listing-agreement error onto its date field and then
 * hands over to the base class. The string fields hold the names that are compared with error keys
 * and change events.
 */
using System;
using System.Linq;
using MvvmValidation;
using MvvmCross;
using System.ComponentModel;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class HPMarketingIncentiveExpenseModel : HPDateAmountAndFeeExpenseModel
    {
        public StartEndDateModel ValidListingAgreementDateRange { get; set; }
        public StartEndDateModel ValidAmendmentDateRange2 { get; set; }
        public StartEndDateModel ValidAmendmentDateRange3 { get; set; }

        /// <summary>
        /// This must equal the key under which the listing-agreement rule reports its error, or
        /// ValidateExpense will never find the message.
        /// </summary>
        public string ValidListingAgreementStartDatePropertyName = "ValidListingAgreementDateRange.StartDate";
        public string ValidAmendment2StartDatePropertyName = "ValidAmendmentDateRange2.StartDate";
        public string ValidAmendment3StartDatePropertyName = "ValidAmendmentDateRange3.StartDate";

        public HPMarketingIncentiveExpenseModel()
        {
        }

        protected override void InitializeValidation()
        {
            var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
            // These are created before the base call because this class's rules and triggers
            // dereference ValidListingAgreementDateRange.
            ValidListingAgreementDateRange = new StartEndDateModel(dialogService);
            ValidAmendmentDateRange2 = new StartEndDateModel(dialogService);
            ValidAmendmentDateRange3 = new StartEndDateModel(dialogService);

            base.InitializeValidation();
        }

        public override void ValidateExpense(string propertyName = "")
        {
            // The assignment stores the overall result in IsValid; a valid expense returns early
            // with all errors cleared.
            if (IsValid = Validate())
            {
                ClearErrors();
                RaiseOnHeightChanged();
                return;
            }

            // An empty propertyName means a full pass, so the date message is refreshed; a pass
            // for another property leaves it untouched.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(ValidListingAgreementStartDatePropertyName))
            {
                var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidListingAgreementStartDatePropertyName));
                ValidListingAgreementDateRange.DateErrorMessage = error.Value;
            }

            base.ValidateExpense(propertyName);
        }

        /// <summary>
        /// Base rules are not added here, so this method alone defines this expense's rule set:
        /// three required start dates, plus a fee and an amount that must both be above zero.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            Validator.AddRequiredRule(() => ValidClosingDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            Validator.AddRequiredRule(() => ValidListingAgreementDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));

            Validator.AddRule(nameof(ValidFee),
                () => RuleResult.Assert(ValidFee.Amount > 0, TextSource.GetText("APPRAISED_VALUE_REQUIRED")));

            Validator.AddRule(nameof(Amount),
                () => RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));

        }

        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            // Extends the base filter, so a change event named after the listing-agreement start
            // date also counts as a validation trigger.
            return base.ValidationPropertyChanged(e)
                || e.PropertyName.Equals(ValidListingAgreementStartDatePropertyName);
        }

        protected override void ClearErrors()
        {
            base.ClearErrors();
            ValidListingAgreementDateRange.DateErrorMessage = string.Empty;
        }

        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();

            // Subscription and removal must stay paired, or repeated setup would validate more
            // than once for each date change.
            ValidListingAgreementDateRange.StartDateChanged += ValidListingAgreementDateRange_DateChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();

            ValidListingAgreementDateRange.StartDateChanged -= ValidListingAgreementDateRange_DateChanged;
        }

        protected virtual void ValidListingAgreementDateRange_DateChanged(object sender, EventArgs e)
        {
            ValidateExpense(ValidListingAgreementStartDatePropertyName);
        }
    }
}
