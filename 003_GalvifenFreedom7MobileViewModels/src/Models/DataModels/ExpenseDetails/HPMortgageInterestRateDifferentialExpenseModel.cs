/*
 * Validates a mortgage interest-rate-differential expense. It requires a service date, positive
 * outstanding and principal amounts, origin and destination rates above 0 and at most 100, a
 * destination rate at least equal to the origin rate, and a positive remaining term. The keys here
 * are literal strings, used identically as rule targets, error lookup keys and selectors in
 * ValidateExpense. All five fields share one change handler, which identifies the field by
 * reference and revalidates under its key. The rate comparison is also registered under a second
 * target, which lets ValidateExpense look up that error by its own key.
 */
using System.ComponentModel;
using System.Linq;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class HPMortgageInterestRateDifferentialExpenseModel : BaseExpenseModel
    {
        /// <summary>
        /// Every rule runs on each call. The key only picks which field's message is refreshed, and
        /// an empty key refreshes all of them.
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

            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals("ValidOutstandingMortgageAmount")))
                ValidOutstandingMortgageAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals("ValidOutstandingMortgageAmount")).Value;

            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals("ValidMortgagePrincipalAmount")))
                ValidMortgagePrincipalAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals("ValidMortgagePrincipalAmount")).Value;

            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals("ValidOriginInterestAmount")))
                ValidOriginInterestAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals("ValidOriginInterestAmount")).Value;

            // The else branch handles validation triggered by another field. For example, if the
            // origin rate rises from 3 to 5 against a destination of 4, the comparison error still
            // appears on the destination field. This happens only when the user has already typed
            // something there, so an untouched destination field stays quiet.
            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals("ValidDestinationInterestAmount")))
                ValidDestinationInterestAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals("ValidDestinationInterestAmount")).Value;
            else if(
                !string.IsNullOrWhiteSpace(ValidDestinationInterestAmount.StringPercentage) &&
                ValidationErrors.Any(x => x.Key.Equals(DestinationInterestDiffError))
            )
            {
                ValidDestinationInterestAmount.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(DestinationInterestDiffError)).Value;
            }

            if (string.IsNullOrEmpty(propertyName) || (propertyName.Equals("ValidRemainingTermOrigin")))
                ValidRemainingTermOrigin.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals("ValidRemainingTermOrigin")).Value;

            base.ValidateExpense(propertyName);
        }

        /// <summary>
        /// Reached only when every rule passes. It resets the base messages first and then each of
        /// the five fields.
        /// </summary>
        protected override void ClearErrors()
        {
            base.ClearErrors();
            ValidOutstandingMortgageAmount.ErrorMessage = string.Empty; 
            ValidMortgagePrincipalAmount.ErrorMessage = string.Empty; 
            ValidOriginInterestAmount.ErrorMessage = string.Empty;
            ValidDestinationInterestAmount.ErrorMessage = string.Empty;
            ValidRemainingTermOrigin.ErrorMessage = string.Empty;
        }

        public override void AddValidationRules()
        {
            // Only the service date is required here; this model has no closing date ranges.
            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));

            Validator.AddRule("ValidOutstandingMortgageAmount",
                () => RuleResult.Assert(ValidOutstandingMortgageAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED"))
                );
            
            Validator.AddRule("ValidMortgagePrincipalAmount",
                () => RuleResult.Assert(ValidMortgagePrincipalAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED"))
                );
            
            // Two rules share one target, so a rate can fail in two ways. A rate of 0 fails the
            // first with VALUE_REQUIRED_FIELD, 120 fails the second with VALUE_BETWEEN_0_100, and
            // 100 passes both. ValidateExpense shows the first error it finds under the key.
            Validator.AddRule("ValidOriginInterestAmount",
                () => RuleResult.Assert(ValidOriginInterestAmount.Percentage > 0, TextSource.GetText("VALUE_REQUIRED_FIELD"))
                );
            
            Validator.AddRule("ValidOriginInterestAmount",
                () => RuleResult.Assert(ValidOriginInterestAmount.Percentage <= 100, TextSource.GetText("VALUE_BETWEEN_0_100"))
                );
            
            Validator.AddRule("ValidDestinationInterestAmount",
                () => RuleResult.Assert(ValidDestinationInterestAmount.Percentage > 0, TextSource.GetText("VALUE_REQUIRED_FIELD"))
                );
            
            Validator.AddRule("ValidDestinationInterestAmount",
                () => RuleResult.Assert(ValidDestinationInterestAmount.Percentage <= 100, TextSource.GetText("VALUE_BETWEEN_0_100"))
                );
            
            // This rule is registered under both the field name and DestinationInterestDiffError.
            // A destination of 3.5 against an origin of 4 fails, while equal rates pass. The
            // second key lets ValidateExpense find this particular message apart from the range
            // errors on the same field.
            Validator.AddRule("ValidDestinationInterestAmount", DestinationInterestDiffError,
                () => RuleResult.Assert(ValidDestinationInterestAmount.Percentage >= ValidOriginInterestAmount.Percentage, TextSource.GetText("HOME_PURCHASE_PERCENTAGE_ERROR_MESSAGE"))
                );
            
            // The term is read through DecimalAmount, so a term of 0 fails with
            // VALUE_REQUIRED_FIELD.
            Validator.AddRule("ValidRemainingTermOrigin",
                () => RuleResult.Assert(ValidRemainingTermOrigin.DecimalAmount > 0, TextSource.GetText("VALUE_REQUIRED_FIELD"))
                );
        }
        
        /// <summary>
        /// All five fields route to the same handler, which tells them apart by sender. Teardown
        /// must detach that same method group from each field.
        /// </summary>
        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();

            ValidOutstandingMortgageAmount.PropertyChanged += ValidOutstandingMortgageAmount_PropertyChanged;
            ValidMortgagePrincipalAmount.PropertyChanged += ValidOutstandingMortgageAmount_PropertyChanged;
            ValidOriginInterestAmount.PropertyChanged += ValidOutstandingMortgageAmount_PropertyChanged;
            ValidDestinationInterestAmount.PropertyChanged += ValidOutstandingMortgageAmount_PropertyChanged;
            ValidRemainingTermOrigin.PropertyChanged += ValidOutstandingMortgageAmount_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            
            ValidOutstandingMortgageAmount.PropertyChanged -= ValidOutstandingMortgageAmount_PropertyChanged;
            ValidMortgagePrincipalAmount.PropertyChanged -= ValidOutstandingMortgageAmount_PropertyChanged;
            ValidOriginInterestAmount.PropertyChanged -= ValidOutstandingMortgageAmount_PropertyChanged;
            ValidDestinationInterestAmount.PropertyChanged -= ValidOutstandingMortgageAmount_PropertyChanged;
            ValidRemainingTermOrigin.PropertyChanged -= ValidOutstandingMortgageAmount_PropertyChanged;
        }
        
        /// <summary>
        /// Besides the base names, this accepts "Percentage" and "StringAmount". Those names are
        /// not tied to any one field, so any of the five raising either name passes the filter.
        /// </summary>
        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return base.ValidationPropertyChanged(e) ||
                e.PropertyName.Equals("Percentage") ||
                e.PropertyName.Equals("StringAmount")
            ;
        }
        
        /// <summary>
        /// The sender is compared by reference to each field. A sender that matches none leaves the
        /// key empty, and then nothing is validated, since an empty key would otherwise refresh
        /// every field.
        /// </summary>
        private void ValidOutstandingMortgageAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e))
            {
                var propertyValidated = string.Empty;
                if(sender == ValidOutstandingMortgageAmount)
                {
                    propertyValidated = "ValidOutstandingMortgageAmount";
                }
                else if(sender == ValidMortgagePrincipalAmount)
                {
                    propertyValidated = "ValidMortgagePrincipalAmount";
                }
                else if(sender == ValidOriginInterestAmount)
                {
                    propertyValidated = "ValidOriginInterestAmount";
                }
                else if(sender == ValidDestinationInterestAmount)
                {
                    propertyValidated = "ValidDestinationInterestAmount";
                }
                else if(sender == ValidRemainingTermOrigin)
                {
                    propertyValidated = "ValidRemainingTermOrigin";
                }

                if (!string.IsNullOrWhiteSpace(propertyValidated))
                    ValidateExpense(propertyValidated);
            }
        }
        /// <summary>
        /// This is the secondary rule target and error key for the rate comparison. Its value only
        /// needs to differ from every field key.
        /// </summary>
        protected string DestinationInterestDiffError = "destinationInterestDiffError";
        public ValidAmount ValidOutstandingMortgageAmount { get; set; } = new ValidAmount();
        public ValidAmount ValidMortgagePrincipalAmount { get; set; } = new ValidAmount();

        /// <summary>
        /// The rates are ValidPercentage and the term is ValidProperty, so their rules read
        /// Percentage and DecimalAmount instead of Amount.
        /// </summary>
        public ValidPercentage ValidOriginInterestAmount { get; set; } = new ValidPercentage();
        public ValidPercentage ValidDestinationInterestAmount { get; set; } = new ValidPercentage();

        public ValidProperty ValidRemainingTermOrigin { get; set; } = new ValidProperty();
    }
}
