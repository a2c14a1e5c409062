/*
 * Works out a home-equity benefit from an amount and a fee. The core entitlement is 80% of the
 * amount minus the fee, capped at 30000, and whatever is left over becomes the most the user may
 * request through a checkbox. A change to the amount or the fee recomputes these figures and their
 * display strings. A change to the requested remainder re-runs validation for that field alone.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    public class HSHomeEquityAssistanceExpenseModel : HPDateAmountAndFeeExpenseModel
    {
        public ValidAmount RemainderAmount { get; set; }

        private bool _isRemainderAmountRequested;
        public bool IsRemainderAmountRequested
        {
            get { return _isRemainderAmountRequested; }
            set { SetProperty(ref _isRemainderAmountRequested, value); }
        }

        private bool _canRequestRemainderAmount;
        public bool CanRequestRemainderAmount
        {
            get { return _canRequestRemainderAmount; }
            set { SetProperty(ref _canRequestRemainderAmount, value); }
        }

        private decimal _maxBenefitAmount;
        public decimal MaxBenefitAmount
        {
            get { return _maxBenefitAmount; }
            set { SetProperty(ref _maxBenefitAmount, value); }
        }

        private decimal _coreEntitlementAmount;
        public decimal CoreEntitlementAmount
        {
            get { return _coreEntitlementAmount; }
            set { SetProperty(ref _coreEntitlementAmount, value); }
        }

        private string _entitlementText;
        public string EntitlementText
        {
            get { return _entitlementText; }
            set { SetProperty(ref _entitlementText, value); }
        }

        private string _checkboxLabel;
        public string CheckboxLabel
        {
            get { return _checkboxLabel; }
            set { SetProperty(ref _checkboxLabel, value); }
        }

        /// <summary>
        /// A new command is built on every read. It toggles the request only while a remainder can
        /// be requested, so the checkbox is inert when the amount does not exceed the fee.
        /// </summary>
        public ICommand CheckCommand { get { return new MvxCommand(() => { if (CanRequestRemainderAmount) { IsRemainderAmountRequested = !IsRemainderAmountRequested; } }); } }

        public HSHomeEquityAssistanceExpenseModel()
        {
            RemainderAmount = new ValidAmount();
            // These texts show $0.00 until the first change to the amount or fee triggers a
            // recompute.
            EntitlementText = TextSource.GetText("CLAIMS_HOME_EQUITY_ENTITLED") + " $0.00";
            CheckboxLabel = TextSource.GetText("CLAIMS_HOME_EQUITY_CHECKBOX_LABEL") + " $0.00";

            // One handler serves both the amount and the fee, since the result depends on their
            // difference whichever of them changed.
            ValidAmount.PropertyChanged += ValidAmount_PropertyChanged;
            ValidFee.PropertyChanged += ValidAmount_PropertyChanged;
            RemainderAmount.PropertyChanged += RemainderAmount_PropertyChanged;
        }


        void RemainderAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateExpense(nameof(RemainderAmount));
        }

        void ValidAmount_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the amount is not above the fee, everything is zeroed and any pending request
            // is cleared, which keeps the remainder rules passing.
            if(ValidAmount.Amount > ValidFee.Amount)
            {
                // For example, amount 50000 and fee 10000 give 40000 × 0.8 = 32000, which is
                // capped to core 30000 and leaves a maximum benefit of 10000. Amount 20000 and fee
                // 5000 give core 12000 and a maximum of 3000. Rounding to cents applies only below
                // the cap.
                CoreEntitlementAmount = (ValidAmount.Amount - ValidFee.Amount) * .8m > 30000 ? 30000 : decimal.Round((ValidAmount.Amount - ValidFee.Amount) * .8m, 2);
                MaxBenefitAmount = ValidAmount.Amount - ValidFee.Amount - CoreEntitlementAmount;
                CanRequestRemainderAmount = true;
            }
            else
            {
                CoreEntitlementAmount = 0.00m;
                MaxBenefitAmount = 0.00m;
                CanRequestRemainderAmount = false;
                IsRemainderAmountRequested = false;
            }

            EntitlementText = $"{TextSource.GetText("CLAIMS_HOME_EQUITY_ENTITLED")} ${CoreEntitlementAmount}";
            CheckboxLabel = $"{TextSource.GetText("CLAIMS_HOME_EQUITY_CHECKBOX_LABEL")} ${MaxBenefitAmount}";
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // Base rules are kept, and this rule adds that the fee must be strictly below the
            // amount.
            Validator.AddRule(nameof(ValidFee),
                () => RuleResult.Assert(ValidFee.Amount < ValidAmount.Amount, TextSource.GetText("HOME_PURCHASE_HOME_EQUITY_ELIGIBILITY")));

            // Both remainder rules pass while nothing is requested. For example, with a maximum of
            // 10000, a request of 12000 fails this rule.
            Validator.AddRule(nameof(RemainderAmount),
                () => RuleResult.Assert(!IsRemainderAmountRequested || RemainderAmount.Amount <= MaxBenefitAmount,
                    $"{TextSource.GetText("CLAIMS_HOME_EQUITY_MAX_BENEFIT_VALIDATION")} ${MaxBenefitAmount}"));


            // A requested remainder that is blank or zero fails. This error shares its key with
            // the rule above, and ValidateExpense shows only the first matching error.
            Validator.AddRule(nameof(RemainderAmount),
                () => RuleResult.Assert(!IsRemainderAmountRequested || (!string.IsNullOrEmpty(RemainderAmount.StringAmount) && RemainderAmount.Amount > 0), TextSource.GetText("CLAIMS_HOME_EQUITY_BENEFIT_NOT_ZERO")));

        }

        public override void ValidateExpense(string propertyName = "")
        {
            if (IsValid = Validate())
            {
                ClearErrors();
                RaiseOnHeightChanged();
                return;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(RemainderAmount)))
            {
                var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(RemainderAmount)));
                // The remainder message is refreshed only on a full pass or on a
                // remainder-specific pass.
                RemainderAmount.ErrorMessage = error.Value;
            }

            base.ValidateExpense(propertyName);
        }

        protected override void ClearErrors()
        {
            base.ClearErrors();
            RemainderAmount.ErrorMessage = string.Empty;
        }
    }
}
