/*
 * Adds a required service date, an amount above zero, an optional closing date and a ceiling-rate
 * hint to the base expense model's validation. HasClosingDate switches the closing-date rule on or
 * off by rebuilding the whole rule set. ValidateExpense first refreshes the ceiling-rate text
 * through two functions assigned from outside. It then runs the validator and either clears every
 * message or writes the closing-date error before deferring to the base. InitializeValidation must
 * create ValidClosingDateRange before the base runs, because the trigger and error-clearing code
 * dereferences it.
 */
using System;
using System.Linq;
using System.ComponentModel;
using MvvmValidation;
using MvvmCross;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// HPDateAndAmountExpenseModel
    /// </summary>
    public class HPDateAndAmountExpenseModel : BaseExpenseModel
    {
        #region Variables   
        /// <summary>
        /// Closing Start Date Validation Property Name
        /// </summary>
        public string ValidClosingStartDatePropertyName = $"{nameof(ValidClosingDateRange)}.{nameof(StartEndDateModel.StartDate)}";

        bool _hasClosingDate;
        string _ceillingRateString;
        #endregion

        #region Properties

        /// <summary>
        /// Ceiling Rate
        /// </summary>
        public ClaimCeilling CeilingRate { get; set; }

        /// <summary>
        /// Valid Closing Date Range
        /// </summary>
        public StartEndDateModel ValidClosingDateRange { get; set; }

        /// <summary>
        /// HasClosing Date
        /// </summary>
        public bool HasClosingDate
        {
            get { return _hasClosingDate; }
            set
            {
                SetProperty(ref _hasClosingDate, value);
                // Rules are removed first so the most derived AddValidationRules override can add
                // everything again without duplicates. Turning the flag on adds the closing-date
                // rule and turning it off drops it. This happens on every set, even when the value
                // is unchanged.
                Validator.RemoveAllRules();
                AddValidationRules();
            }
        }

        /// <summary>
        /// CeillingRateString
        /// </summary>
        public string CeillingRateString
        {
            get { return _ceillingRateString; }
            set
            {
                SetProperty(ref _ceillingRateString, value);
            }
        }

        /// <summary>
        /// BuildCeillingRateStringFunc
        /// </summary>
        public Func<ClaimCeilling, string> BuildCeillingRateStringFunc { get; set; }

        /// <summary>
        /// ShowCeillingRateStringFunc
        /// </summary>
        public Func<ClaimCeilling, ValidAmount, bool> ShowCeillingRateStringFunc { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Init Validation
        /// </summary>
        protected override void InitializeValidation()
        {
            // The dialog service comes from the MvvmCross IoC container and is handed to the
            // closing-date model.
            var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
            // This is created before the base call because SetupValidationTriggers, ClearErrors
            // and ValidateExpense all dereference it.
            ValidClosingDateRange = new StartEndDateModel(dialogService);

            base.InitializeValidation();
        }

        /// <summary>
        /// ValidateExpense
        /// </summary>
        /// <param name="propertyName"></param>
        public override void ValidateExpense(string propertyName = "")
        {
            // This runs before Validate, so when this override is called the ceiling hint is
            // updated whether or not the expense is valid.
            ValidateCeillingRate(propertyName);

            if (IsValid = Validate())
            {
                ClearErrors();
                RaiseOnHeightChanged();
            }
            else
            {
                // The closing-date message is refreshed on a full pass or on a closing-date edit,
                // and left alone for any other key.
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(ValidClosingStartDatePropertyName))
                {
                    var closingDateValidationError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(ValidClosingStartDatePropertyName));
                    ValidClosingDateRange.DateErrorMessage = closingDateValidationError.Value;
                }
                base.ValidateExpense(propertyName);
            }
        }
        /// <summary>
        /// Add Validation Rules
        /// </summary>
        public override void AddValidationRules()
        {
            // The service date is always required. The closing date is required only if
            // HasClosingDate is true at the moment the rules are built.
            Validator.AddRequiredRule(() => ValidDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_SERVICE_DATE"));

            if (HasClosingDate)
            {
                Validator.AddRequiredRule(() => ValidClosingDateRange.StartDate, TextSource.GetText("PLEASE_ENTER_VALID_DATE"));
            }

            // The rule is keyed "Amount" through nameof, which is the key ValidateCeillingRate
            // checks for, but it tests ValidAmount.Amount. An amount of 0 fails and 1 passes.
            Validator.AddRule(nameof(Amount),
                    () => { return RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")); });
        }

        /// <summary>
        /// Validate Ceilling Rate
        /// </summary>
        public void ValidateCeillingRate(string propertyName = "")
        {
            // The hint is refreshed on a full pass or an "Amount" edit. A closing-date key skips
            // it.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Amount)))
            {
                // If either function or CeilingRate is null, nothing is touched, so any earlier
                // CeillingRateString stays as it was.
                if (ShowCeillingRateStringFunc != null && CeilingRate != null && BuildCeillingRateStringFunc != null)
                {
                    var showString = ShowCeillingRateStringFunc(CeilingRate, ValidAmount);
                    if (showString)
                    {
                        CeillingRateString = BuildCeillingRateStringFunc(CeilingRate);
                        // Only the shown case raises the height event. Clearing the text below
                        // does not raise it.
                        RaiseOnHeightChanged();                        
                    }
                    else
                    {
                        CeillingRateString = string.Empty;
                    }                    
                }
            }
        }

        /// <summary>
        /// ValidationPropertyChanged
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            // The closing start date key is added to the changes the base already treats as
            // needing validation.
            return base.ValidationPropertyChanged(e) || e.PropertyName.Equals(ValidClosingStartDatePropertyName);
        }
        /// <summary>
        /// Clear all errors.
        /// </summary>
        protected override void ClearErrors()
        {
            base.ClearErrors();
            ValidClosingDateRange.DateErrorMessage = string.Empty;
        }

        /// <summary>
        /// Set up event triggers that enable automatic validation.
        /// </summary>
        protected override void SetupValidationTriggers()
        {
            base.SetupValidationTriggers();
            // StartDateChanged is a separate event on the closing-date model, so it needs its own
            // subscription. It is removed again in TeardownValidationTriggers.
            ValidClosingDateRange.StartDateChanged += ValidClosingDateRange_DateChanged;
        }

        /// <summary>
        /// Tear down event triggers that were previously used to enable automatic validation.
        /// </summary>
        protected override void TeardownValidationTriggers()
        {
            base.TeardownValidationTriggers();
            ValidClosingDateRange.StartDateChanged -= ValidClosingDateRange_DateChanged;
        }

        /// <summary>
        /// Closing DateRange DateChanged event handler.
        /// </summary>
        protected virtual void ValidClosingDateRange_DateChanged(object sender, EventArgs e)
        {
            // The closing-date key refreshes that message but skips the ceiling-rate check. The
            // method is virtual, so a subclass can change what a closing-date edit does.
            ValidateExpense(ValidClosingStartDatePropertyName);
        }
        #endregion
    }
}
