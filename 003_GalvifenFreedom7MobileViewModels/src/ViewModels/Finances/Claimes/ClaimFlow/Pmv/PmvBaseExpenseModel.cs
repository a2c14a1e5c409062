using System.ComponentModel;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    /// <summary>
    /// Travel in the member's own vehicle: the dates and the distance driven. The amount is the
    /// kilometric allowance the server works out, so none is asked for.
    /// </summary>
    public class PmvBaseExpenseModel : BaseExpenseModel
    {
        public ValidDistanceDriven ValidDistanceDriven { get; } = new ValidDistanceDriven();

        protected virtual bool DistanceRequired => true;

        public PmvBaseExpenseModel()
        {
            IgnoreValidAmountRule = true;
            ShowDateAndDateRangeField = true;
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();
            Validator.AddRule(nameof(ValidDistanceDriven.DistanceDriven),
                () => RuleResult.Assert(!DistanceRequired || ValidDistanceDriven.DistanceDriven > 0, TextSource.GetText("MINIMUM_DISTANCE_MESSAGE")));
        }

        public override void ValidateExpense(string propertyName = "")
        {
            base.ValidateExpense(propertyName);
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidDistanceDriven.DistanceDriven)))
            {
                ValidDistanceDriven.ErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidDistanceDriven.DistanceDriven))).Value;
            }
        }

        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            ValidDistanceDriven.PropertyChanged += Validation_PropertyChanged;
        }

        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidDistanceDriven.PropertyChanged -= Validation_PropertyChanged;
        }

        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return base.ValidationPropertyChanged(e) || e.PropertyName.Equals(nameof(ValidDistanceDriven.DistanceDriven));
        }
    }

    /// <summary>
    /// Driving to or from the commercial carrier, on one date.
    /// </summary>
    public class PmvCarrierBaseExpenseModel : PmvBaseExpenseModel
    {
        public PmvCarrierBaseExpenseModel()
        {
            ShowDateAndDateRangeField = false;
        }
    }

    /// <summary>
    /// Driving to the destination: the distance comes from the route between origin and
    /// destination, so only the dates are asked for.
    /// </summary>
    public class PmvToDestBaseExpenseModel : PmvBaseExpenseModel
    {
        protected override bool DistanceRequired => false;

        public PmvToDestBaseExpenseModel()
        {
            ShowExpenseLocation = false;
        }
    }
}
