/*
 * Holds one private lodging stay: a date range, the nights it spans, a description and an
 * allowance, along with validation of the dates. The constructor builds the date range and its
 * rules. The ValidDateRange setter keeps a DateChanged subscription on whichever range is current,
 * and that handler recomputes DurationOfStay. ValidateLodgingExpense runs the rules, publishes the
 * result and the date error, then raises OnExpenseHeightChanged. Dispose sets the range to null,
 * which drops the subscription.
 */
using System;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// A stay in private lodging: the arrival and departure dates, the nights between them and the
    /// allowance claimed for the stay.
    /// </summary>
    public class LodgingExpenseModel : ValidatorOwner, IDisposable
    {
        private StartEndDateModel _validDateRange;
        private bool _isRemoveHidden = true;
        private bool _isValid = true;
        private string _description;
        private int _durationOfStay;
        private decimal _totalAllowance;

        /// <summary>
        /// These are public delegate fields rather than events. RemoveExpenseCommand raises
        /// OnRemoveExpense with this stay as sender, and ValidateLodgingExpense raises
        /// OnExpenseHeightChanged; either may be null.
        /// </summary>
        public EventHandler OnRemoveExpense;
        public EventHandler OnExpenseHeightChanged;

        public IMvxCommand RemoveExpenseCommand { get; }

        public bool IsRemoveHidden { get => _isRemoveHidden; set => SetProperty(ref _isRemoveHidden, value); }
        public bool IsValid { get => _isValid; private set => SetProperty(ref _isValid, value); }
        public string Description { get => _description; set => SetProperty(ref _description, value); }
        public int DurationOfStay { get => _durationOfStay; set => SetProperty(ref _durationOfStay, value); }
        public decimal TotalAllowance { get => _totalAllowance; set => SetProperty(ref _totalAllowance, value); }

        /// <summary>
        /// The nights of the stay follow the dates.
        /// </summary>
        public StartEndDateModel ValidDateRange
        {
            get => _validDateRange;
            set
            {
                // Unhooking the old range before the swap stops it from changing this stay's
                // nights after it is replaced.
                if (_validDateRange != null)
                {
                    _validDateRange.DateChanged -= ValidDateRange_DateChanged;
                }
                SetProperty(ref _validDateRange, value);
                if (_validDateRange != null)
                {
                    _validDateRange.DateChanged += ValidDateRange_DateChanged;
                }
            }
        }

        public LodgingExpenseModel()
        {
            RemoveExpenseCommand = new MvxCommand(() => OnRemoveExpense?.Invoke(this, EventArgs.Empty));
            // Needs an IDialogService registered in the MvvmCross IoC container before any stay is
            // built.
            ValidDateRange = new StartEndDateModel(Mvx.IoCProvider.Resolve<IDialogService>());

            // Both rules share the key "ValidDateRange". This rule requires both dates. The next
            // one passes while either date is missing, so a missing date yields only one message.
            Validator.AddRule(nameof(ValidDateRange), () => RuleResult.Assert(ValidDateRange.StartDate.HasValue && ValidDateRange.EndDate.HasValue,
                TextSource.GetText("PLEASE_ENTER_DATES")));
            Validator.AddRule(nameof(ValidDateRange), () => RuleResult.Assert(!ValidDateRange.StartDate.HasValue || !ValidDateRange.EndDate.HasValue
                || ValidDateRange.EndDate.Value.Date >= ValidDateRange.StartDate.Value.Date, TextSource.GetText("CLAIMS_START_DATE_LESS_THAN_END_DATE")));
        }

        private void ValidDateRange_DateChanged(object sender, EventArgs e)
        {
            // Nights are counted in calendar days and time is ignored: a start on day 1 and an end
            // on day 4 gives 3, and the same day gives 0. Missing dates, or an end before the
            // start, leave the previous count in place.
            if (ValidDateRange.StartDate.HasValue && ValidDateRange.EndDate.HasValue && ValidDateRange.EndDate.Value.Date >= ValidDateRange.StartDate.Value.Date)
            {
                DurationOfStay = (ValidDateRange.EndDate.Value.Date - ValidDateRange.StartDate.Value.Date).Days;
            }
        }

        public void ValidateLodgingExpense(string propertyName)
        {
            IsValid = Validate();
            ValidDateRange.DateRangeErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidDateRange))).Value;
            OnExpenseHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            ValidDateRange = null;
        }
    }
}
