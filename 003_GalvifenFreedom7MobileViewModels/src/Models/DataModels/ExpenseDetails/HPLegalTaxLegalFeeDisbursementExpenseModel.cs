/*
 * Checks legal fee and disbursement expenses for a service provider name and a location, on top of
 * the date and amount checks of HPDateAndAmountExpenseModel. A private handler routes each change
 * of ValidServiceProvider.ServiceProvider into ValidateExpense. ValidateExpense writes the
 * provider error before the base writes its own messages. ClearErrors blanks the provider message
 * along with the base ones. The handler is attached in SetupValidationTriggers and detached in
 * TeardownValidationTriggers.
 */
using System.ComponentModel;
using System.Linq;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class ValidServiceProvider : ValidProperty
    {
        private string _serviceProvider;

        public string ServiceProvider
        {
            get => _serviceProvider;
            set => SetProperty(ref _serviceProvider, value);
        }
    }

    /// <summary>
    /// Legal fees and disbursements: a service date, an amount checked against the ceiling, the
    /// service provider and its location.
    /// </summary>
    public class HPLegalTaxLegalFeeDisbursementExpenseModel : HPDateAndAmountExpenseModel
    {
        public ValidServiceProvider ValidServiceProvider { get; } = new ValidServiceProvider();

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // This rule is keyed by the holder's name, "ValidServiceProvider", not by its inner
            // property. Null, empty or whitespace-only text fails.
            Validator.AddRule(nameof(ValidServiceProvider),
                () => RuleResult.Assert(!string.IsNullOrWhiteSpace(ValidServiceProvider.ServiceProvider), TextSource.GetText("VALID_SERVICE_PROVIDER_REQUIRED")));
            Validator.AddRequiredRule(() => ValidLocation.Location, TextSource.GetText("LOCATION_SERVICE_PROVIDER_REQUIRED"));
        }

        public override void ValidateExpense(string propertyName = "")
        {
            // Validate() runs every rule first. The provider message is written only when some
            // rule fails and the pass is either full or aimed at this key, so a fully valid pass
            // leaves the message untouched here.
            if (!Validate() && (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidServiceProvider))))
            {
                ValidServiceProvider.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidServiceProvider))).Value;
            }
            base.ValidateExpense(propertyName);
        }

        protected override void ClearErrors()
        {
            base.ClearErrors();
            ValidServiceProvider.ErrorMessage = string.Empty;
        }

        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            ValidServiceProvider.PropertyChanged += ValidServiceProvider_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidServiceProvider.PropertyChanged -= ValidServiceProvider_PropertyChanged;
        }

        private void ValidServiceProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(ValidServiceProvider.ServiceProvider)))
            {
                // Passes the rule key rather than the changed property's name, so the filter in
                // ValidateExpense matches.
                ValidateExpense(nameof(ValidServiceProvider));
            }
        }
    }
}
