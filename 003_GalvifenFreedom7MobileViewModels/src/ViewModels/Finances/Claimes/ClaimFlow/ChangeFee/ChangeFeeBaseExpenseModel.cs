/*
 * Holds and validates the inputs of a change-fee expense: a date range, an amount, a new ticket
 * amount and a reason for return. AddValidationRules registers the rules. SetupValidationTriggers
 * subscribes to the date, amount, location and ticket-amount models so that edits re-run
 * validation. ValidateExpense copies the resulting error messages onto those models and raises a
 * height change. TeardownValidationTriggers removes exactly the handlers the setup added, so the
 * two must be called as a pair.
 */
using System;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.ViewModels;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ChangeFee
{
    public class ChangeFeeBaseExpenseModel : DateRangeBaseExpenseModel
    {

        /// <summary>
        /// Reason for Return (Extension, Date Change or Other). 
        /// </summary>
        public string ReasonForReturn { get; set; }

        public ValidTicketAmount ValidNewTicketAmount { get; private set; } = new ValidTicketAmount();

        public ChangeFeeBaseExpenseModel() : base()
        {
        }

        /// <summary>
        /// Validates only once both dates are set, so a half-filled range raises no date error
        /// while the user is still picking.
        /// </summary>
        private void ValidDateRange_DateChanged(object sender, EventArgs e)
        {
            if (ValidDateRange.StartDate.HasValue && ValidDateRange.EndDate.HasValue)
                ValidateExpense(nameof(ValidDateRange.StartDate));
        }

        public override void AddValidationRules()
        {
            // Start date and end date have proper value.
            Validator.AddRule(StartDatePropertyName, EndDatePropertyName, () =>
            {
                return RuleResult.Assert(ValidDateRange.StartDate.HasValue && ValidDateRange.EndDate.HasValue, TextSource.GetText("PLEASE_ENTER_DATES"));
            });

            // End date must not be before start date.
            Validator.AddRule(StartDatePropertyName, EndDatePropertyName, () =>
            {
                // Passes when either date is missing, leaving that case to the previous rule so
                // only one message appears. Comparing the Date parts ignores time of day, so an
                // end at 09:00 on the same day as a start at 18:00 passes.
                return RuleResult.Assert(
                    ValidDateRange.StartDate.HasValue && ValidDateRange.EndDate.HasValue ?
                    ValidDateRange.EndDate.Value.Date.Date >= ValidDateRange.StartDate.Value.Date.Date : true,
                    TextSource.GetText("CLAIMS_START_DATE_LESS_THAN_END_DATE")
                    );
            });

            // TicketAmount has proper value.
            Validator.AddRule(nameof(ValidNewTicketAmount.TicketAmount), () =>
            {
                // A zero or negative ticket amount fails this rule.
                return RuleResult.Assert(ValidNewTicketAmount.TicketAmount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED"));
            });

            // Override Amount has proper value.
            Validator.AddRule(nameof(ValidAmount.Amount), () =>
            {
                // Same check for the main amount: zero fails, any positive value passes.
                return RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED"));
            });
        }

        public override void ValidateExpense(string propertyName = "")
        {
            base.ValidateExpense(propertyName);

            // An empty property name means a full pass, so every message is refreshed; otherwise
            // only the messages for the named property are copied.
            if (String.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidDateRange.StartDate)))
            {
                // Both date messages take the first error filed under StartDatePropertyName. The
                // two range rules are registered on that name and on EndDatePropertyName.
                ValidDateRange.DateErrorMessage = ValidDateRange.DateRangeErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(StartDatePropertyName)).Value;
            }

            if (String.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidNewTicketAmount.TicketAmount)))
            {
                ValidNewTicketAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidNewTicketAmount.TicketAmount))).Value;
            }

            if (IsValid)
            {
                // On success the ticket and range messages are blanked, while DateErrorMessage
                // keeps what the copy above set. The height change is raised on both paths, since
                // messages may have appeared or gone.
                ClearErrors();
                RaiseOnHeightChanged();
                return;
            }
            RaiseOnHeightChanged();
        }

        private void ClearErrors()
        {
            ValidNewTicketAmount.ErrorMessage = string.Empty;
            ValidDateRange.DateRangeErrorMessage = string.Empty;
        }

        protected override void SetupValidationTriggers()
        {
            ValidDateRange.DateChanged += ValidDateRange_DateChanged;

            ValidAmount.PropertyChanged += Validation_PropertyChanged;
            ValidLocation.PropertyChanged += Validation_PropertyChanged;
            ValidNewTicketAmount.PropertyChanged += Validation_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            ValidDateRange.DateChanged -= ValidDateRange_DateChanged;

            ValidAmount.PropertyChanged -= Validation_PropertyChanged;
            ValidLocation.PropertyChanged -= Validation_PropertyChanged;
            ValidNewTicketAmount.PropertyChanged -= Validation_PropertyChanged;
        }

        protected override bool ValidationPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reports whether a change names Amount or TicketAmount; any other property name gives
            // false.
            return e.PropertyName.Equals(nameof(ValidAmount.Amount))
                || e.PropertyName.Equals(nameof(ValidNewTicketAmount.TicketAmount));
        }

    }
}
