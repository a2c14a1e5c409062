/*
 * Describes a passenger ride in a privately owned vehicle, adding a distance and a driver's name
 * to the base expense checks. PmvpBaseExpenseModel registers one rule per field. It attaches the
 * shared Validation_PropertyChanged handler to both holders during setup and removes it in
 * teardown. It reports both property names as relevant changes and copies each rule's error onto
 * its holder in ValidateExpense. PmvpExpenseDetailsModel starts with a PmvpBaseExpenseModel and
 * gives a typed view of it.
 */
using System.ComponentModel;
using System.Linq;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class ValidDriversName : ValidProperty
    {
        private string _driversName;

        public string DriversName
        {
            get => _driversName;
            set => SetProperty(ref _driversName, value);
        }
    }

    /// <summary>
    /// A ride as a passenger in someone's own vehicle: the distance and the driver's name as well
    /// as the amount.
    /// </summary>
    public class PmvpBaseExpenseModel : BaseExpenseModel
    {
        public ValidDistanceDriven ValidDistanceDriven { get; } = new ValidDistanceDriven();
        public ValidDriversName ValidDriversName { get; } = new ValidDriversName();

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // Keyed by "DistanceDriven". Zero or a negative distance fails, so any positive value,
            // even 0.1, passes.
            Validator.AddRule(nameof(ValidDistanceDriven.DistanceDriven),
                () => RuleResult.Assert(ValidDistanceDriven.DistanceDriven > 0, TextSource.GetText("MINIMUM_DISTANCE_MESSAGE")));
            // Keyed by "DriversName". Null, empty or whitespace-only names fail.
            Validator.AddRule(nameof(ValidDriversName.DriversName),
                () => RuleResult.Assert(!string.IsNullOrWhiteSpace(ValidDriversName.DriversName), TextSource.GetText("_MOBILE_NAMEREQUIRED")));
        }

        public override void ValidateExpense(string propertyName = "")
        {
            base.ValidateExpense(propertyName);
            // Each message is refreshed on a full pass (empty propertyName) or when its own field
            // changed, so editing the name leaves the distance message as it was.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidDistanceDriven.DistanceDriven)))
            {
                ValidDistanceDriven.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidDistanceDriven.DistanceDriven))).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidDriversName.DriversName)))
            {
                ValidDriversName.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidDriversName.DriversName))).Value;
            }
        }

        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            ValidDistanceDriven.PropertyChanged += Validation_PropertyChanged;
            ValidDriversName.PropertyChanged += Validation_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidDistanceDriven.PropertyChanged -= Validation_PropertyChanged;
            // Must detach exactly what SetupValidationTriggers attached; otherwise the holders
            // keep calling into this expense.
            ValidDriversName.PropertyChanged -= Validation_PropertyChanged;
        }

        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return base.ValidationPropertyChanged(e)
                || e.PropertyName.Equals(nameof(ValidDistanceDriven.DistanceDriven))
                || e.PropertyName.Equals(nameof(ValidDriversName.DriversName));
        }
    }

    public class PmvpExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new PmvpBaseExpenseModel();

        public PmvpBaseExpenseModel PmvpExpenseModel
        {
            // This is null when ExpenseModel holds an expense of another type.
            get => ExpenseModel as PmvpBaseExpenseModel;
            set => ExpenseModel = value;
        }
    }
}
