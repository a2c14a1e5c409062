/*
 * Adds a required destination to a dependent care trip. TptDepCareBaseModel follows the base
 * validation steps: it registers the destination rule and hooks the shared
 * Validation_PropertyChanged handler to the ValidDestination holder during setup. It unhooks that
 * handler in teardown, counts Destination as a relevant change, and copies the rule's error into
 * ValidDestination.ErrorMessage. TptDependentCareExpenseModel starts with a TptDepCareBaseModel
 * and exposes it typed.
 */
using System.ComponentModel;
using System.Linq;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class ValidDestination : ValidProperty
    {
        private string _destination;

        public string Destination
        {
            get => _destination;
            set => SetProperty(ref _destination, value);
        }
    }

    /// <summary>
    /// A trip to or from the dependent care provider: the expense location is the origin, and a
    /// destination is required.
    /// </summary>
    public class TptDepCareBaseModel : BaseExpenseModel
    {
        public ValidDestination ValidDestination { get; } = new ValidDestination();

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // Keyed by "Destination", the name that ValidateExpense looks up. Only null or empty
            // fails, so whitespace passes.
            Validator.AddRule(nameof(ValidDestination.Destination), () => RuleResult.Assert(!string.IsNullOrEmpty(ValidDestination.Destination),
                TextSource.GetText("LOCATION_IS_REQUIRED")));
        }

        public override void ValidateExpense(string propertyName = "")
        {
            base.ValidateExpense(propertyName);
            // The message is refreshed on a full pass (empty propertyName) or when Destination
            // itself changed.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidDestination.Destination)))
            {
                ValidDestination.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidDestination.Destination))).Value;
            }
        }

        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            ValidDestination.PropertyChanged += Validation_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidDestination.PropertyChanged -= Validation_PropertyChanged;
        }

        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return base.ValidationPropertyChanged(e) || e.PropertyName.Equals(nameof(ValidDestination.Destination));
        }
    }

    public class TptDependentCareExpenseModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new TptDepCareBaseModel();

        public TptDepCareBaseModel TptDepCareBaseModel
        {
            // This is null when ExpenseModel holds an expense of another type.
            get => ExpenseModel as TptDepCareBaseModel;
            set => ExpenseModel = value;
        }
    }
}
