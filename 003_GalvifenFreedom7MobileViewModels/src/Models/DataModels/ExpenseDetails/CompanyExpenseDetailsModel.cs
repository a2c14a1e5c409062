/*
 * Adds a required company name to an expense, and a card that carries such an expense.
 * CompanyBaseExpenseModel extends each base validation step. AddValidationRules registers the name
 * rule, and SetupValidationTriggers and TeardownValidationTriggers hook and unhook the shared
 * Validation_PropertyChanged handler on the Company holder. ValidationPropertyChanged counts
 * CompanyName as a relevant change, and ValidateExpense copies the rule's error onto
 * Company.ErrorMessage. CompanyExpenseDetailsModel starts with a CompanyBaseExpenseModel and
 * offers a typed view of it.
 */
using System.ComponentModel;
using System.Linq;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class ValidCompany : ValidProperty
    {
        private string _companyName;

        public string CompanyName
        {
            get => _companyName;
            set => SetProperty(ref _companyName, value);
        }
    }

    /// <summary>
    /// An expense that also names the company that gave the service.
    /// </summary>
    public class CompanyBaseExpenseModel : BaseExpenseModel
    {
        public ValidCompany Company { get; } = new ValidCompany();

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            // The rule is keyed by nameof(Company.CompanyName), the plain string "CompanyName",
            // and ValidateExpense looks the error up under that same key. A null or empty name
            // fails, but whitespace passes.
            Validator.AddRule(nameof(Company.CompanyName), () => RuleResult.Assert(!string.IsNullOrEmpty(Company.CompanyName),
                TextSource.GetText("SUPPLIER_COMPANYNAMEREQUIRED")));
        }

        public override void ValidateExpense(string propertyName = "")
        {
            base.ValidateExpense(propertyName);
            // An empty propertyName means a full pass, so the message is refreshed when all fields
            // are checked or when only this one is.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Company.CompanyName)))
            {
                Company.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Company.CompanyName))).Value;
            }
        }

        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            Company.PropertyChanged += Validation_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            Company.PropertyChanged -= Validation_PropertyChanged;
        }

        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return base.ValidationPropertyChanged(e) || e.PropertyName.Equals(nameof(Company.CompanyName));
        }
    }

    /// <summary>
    /// An expense card naming a company.
    /// </summary>
    public class CompanyExpenseDetailsModel : ExpenseDetailsModel
    {
        public override BaseExpenseModel ExpenseModel { get; set; } = new CompanyBaseExpenseModel();

        public CompanyBaseExpenseModel CompanyExpenseModel
        {
            // This is null when ExpenseModel has been replaced by an expense of another type.
            get => ExpenseModel as CompanyBaseExpenseModel;
            set => ExpenseModel = value;
        }
    }
}
