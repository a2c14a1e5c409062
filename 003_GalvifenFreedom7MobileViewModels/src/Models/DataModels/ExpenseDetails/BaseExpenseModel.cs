/*
 * Holds one expense card's entry fields and keeps their error messages current while the user
 * edits them. The constructor builds the date models with the platform dialog service and offers
 * the current move's origin and destination as locations. It then runs InitializeValidation, which
 * subscribes to the field models and adds the rules. A change of date, amount or location
 * validates the whole card, writes the failing rules' messages into the field models and raises
 * OnHeightChanged so the card can be laid out again. Dispose removes those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails
{
    /// <summary>
    /// The fields of an expense card (service dates, amount, location, quantity and comment) and
    /// their validation. Subclasses add fields by overriding the rule and trigger methods.
    /// </summary>
    public class BaseExpenseModel : ValidatorOwner, IDisposable
    {
        private string _dateHeader;
        private string _locationHeader;
        private string _amountHeader;
        /// <summary>
        /// Location and dates start shown, so their rules apply until a card hides them.
        /// </summary>
        private bool _showExpenseLocation = true;
        private bool _showDates = true;
        private bool _showDateAndDateRangeField;
        private bool _isValid;
        private int _quantity;
        private string _comment;

        /// <summary>
        /// A plain delegate field rather than an event: a subscriber that assigns with = replaces
        /// any other handler, while += adds one.
        /// </summary>
        public EventHandler OnHeightChanged;
        public event EventHandler StartDateChanged;

        /// <summary>
        /// The validator key of the start date rule, "ValidDateRange.StartDate"; ValidateExpense
        /// matches the propertyName it gets against this text.
        /// </summary>
        public string StartDatePropertyName => $"{nameof(ValidDateRange)}.{nameof(StartEndDateModel.StartDate)}";
        public string EndDatePropertyName => $"{nameof(ValidDateRange)}.{nameof(StartEndDateModel.EndDate)}";

        public ValidAmount ValidAmount { get; } = new ValidAmount();
        public ValidLocation ValidLocation { get; } = new ValidLocation();
        public StartEndDateModel ValidDateRange { get; set; }
        public DateModel Date { get; }

        /// <summary>
        /// The origin and destination of the current move; choosing one makes it the location.
        /// </summary>
        public SelectableListModel<DictionaryItemStringModel> LocationOptions { get; }

        /// <summary>
        /// The amount, also the key its validation errors are kept under.
        /// </summary>
        public decimal Amount => ValidAmount.Amount;

        public int Quantity { get => _quantity; set => SetProperty(ref _quantity, value); }
        public string Comment { get => _comment; set => SetProperty(ref _comment, value); }
        public string DateHeader { get => _dateHeader; set => SetProperty(ref _dateHeader, value); }
        public string LocationHeader { get => _locationHeader; set => SetProperty(ref _locationHeader, value); }
        public string AmountHeader { get => _amountHeader; set => SetProperty(ref _amountHeader, value); }

        /// <summary>
        /// A hidden location is not required.
        /// </summary>
        public bool ShowExpenseLocation { get => _showExpenseLocation; set => SetProperty(ref _showExpenseLocation, value); }

        /// <summary>
        /// Hidden dates are not required.
        /// </summary>
        public bool ShowDates { get => _showDates; set => SetProperty(ref _showDates, value); }

        /// <summary>
        /// True when the card asks for a start and an end date, false when it asks for one date.
        /// </summary>
        public bool ShowDateAndDateRangeField { get => _showDateAndDateRangeField; set => SetProperty(ref _showDateAndDateRangeField, value); }

        public bool IsValid { get => _isValid; set => SetProperty(ref _isValid, value); }

        /// <summary>
        /// Cards whose amount is not asked for pass without one.
        /// </summary>
        public bool IgnoreValidAmountRule { get; set; }

        public BaseExpenseModel()
        {
            // Resolved from the MvvmCross container, so the container must be set up before any
            // card is created.
            var dialogService = Mvx.IoCProvider.Resolve<IDialogService>();
            ValidDateRange = new StartEndDateModel(dialogService);
            Date = new DateModel(dialogService);
            // Start date changes are raised again with this card as the sender, so listeners need
            // not know the date model.
            ValidDateRange.StartDateChanged += (sender, e) => StartDateChanged?.Invoke(this, EventArgs.Empty);

            // Without a current move the city and province parts are empty, giving a title like
            // "Origin - , ". With values it reads like "Origin - Ottawa, ON". Key and title are
            // the same text, and choosing one copies that title into Location.
            var origin = $"{TextSource.GetText("_MOBILE_ORIGIN")} - {AppSettings.CurrentMove?.OriginCity}, {AppSettings.CurrentMove?.OriginProvince}";
            var destination = $"{TextSource.GetText("_MOBILE_DESTINATION")} - {AppSettings.CurrentMove?.DestinationCity}, {AppSettings.CurrentMove?.DestinationProvince}";
            LocationOptions = new SelectableListModel<DictionaryItemStringModel>(
                new List<DictionaryItemStringModel> { new DictionaryItemStringModel(origin, origin), new DictionaryItemStringModel(destination, destination) },
                item => ValidLocation.Location = item?.Title);

            // C# runs a subclass's field initializers before this constructor, so an override of
            // InitializeValidation sees those fields, but not values the subclass constructor body
            // sets later.
            InitializeValidation();
        }

        protected virtual void InitializeValidation()
        {
            SetupValidationTriggers();
            AddValidationRules();
        }

        public virtual void AddValidationRules()
        {
            Validator.AddRule(StartDatePropertyName, () => RuleResult.Assert(!ShowDates || ValidDateRange.StartDate.HasValue,
                TextSource.GetText("PLEASE_ENTER_SERVICE_DATE")));
            Validator.AddRule(EndDatePropertyName, () => RuleResult.Assert(!ShowDates || !ShowDateAndDateRangeField || ValidDateRange.EndDate.HasValue,
                TextSource.GetText("PLEASE_ENTER_DATES")));
            // Calendar days are compared, so a range that starts and ends on the same day passes.
            Validator.AddRule(EndDatePropertyName, () => RuleResult.Assert(!ShowDates || !ShowDateAndDateRangeField
                || !ValidDateRange.StartDate.HasValue || !ValidDateRange.EndDate.HasValue
                || ValidDateRange.EndDate.Value.Date >= ValidDateRange.StartDate.Value.Date,
                TextSource.GetText("CLAIMS_START_DATE_LESS_THAN_END_DATE")));
            // Zero and negative amounts both fail unless IgnoreValidAmountRule is set.
            Validator.AddRule(nameof(Amount), () => RuleResult.Assert(IgnoreValidAmountRule || ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));
            Validator.AddRule(nameof(ValidLocation.Location), () => RuleResult.Assert(!ShowExpenseLocation || !string.IsNullOrEmpty(ValidLocation.Location),
                TextSource.GetText("LOCATION_IS_REQUIRED")));
        }

        /// <summary>
        /// Validates the whole card. An empty propertyName refreshes every message of the base
        /// fields, a name refreshes only that field's message.
        /// </summary>
        public virtual void ValidateExpense(string propertyName = "")
        {
            // Validate runs every rule, including those a subclass adds, so IsValid covers the
            // whole card even when only one message is refreshed below.
            IsValid = Validate();

            if (IsValid)
            {
                // Clears Date's message as well, which this method otherwise never sets.
                ClearErrors();
            }
            else
            {
                // A change to either date refreshes both date messages, because moving the start
                // can make a valid range invalid. The bare "StartDate" name is accepted as well as
                // the full key.
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(StartDatePropertyName) || propertyName.Equals(nameof(ValidDateRange.StartDate))
                    || propertyName.Equals(EndDatePropertyName))
                {
                    // Each message takes the first error under either the full key or the bare
                    // property name.
                    ValidDateRange.DateErrorMessage = Error(StartDatePropertyName, nameof(ValidDateRange.StartDate));
                    ValidDateRange.DateRangeErrorMessage = Error(EndDatePropertyName, nameof(ValidDateRange.EndDate));
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Amount)))
                {
                    ValidAmount.ErrorMessage = Error(nameof(Amount));
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidLocation.Location)))
                {
                    ValidLocation.ErrorMessage = Error(nameof(ValidLocation.Location));
                }
            }

            // Raised whether the card is valid or not, because messages may have appeared or
            // vanished.
            RaiseOnHeightChanged();
        }

        private string Error(params string[] keys)
        {
            // With no error under those keys, FirstOrDefault gives the default pair, so the
            // message becomes null rather than empty.
            return ValidationErrors.FirstOrDefault(x => keys.Contains(x.Key)).Value;
        }

        protected virtual void ClearErrors()
        {
            ValidDateRange.DateErrorMessage = string.Empty;
            ValidDateRange.DateRangeErrorMessage = string.Empty;
            Date.DateErrorMessage = string.Empty;
            ValidAmount.ErrorMessage = string.Empty;
            ValidLocation.ErrorMessage = string.Empty;
        }

        protected virtual void SetupValidationTriggers()
        {
            ValidDateRange.DateChanged += ValidDateRange_DateChanged;
            ValidAmount.PropertyChanged += Validation_PropertyChanged;
            ValidLocation.PropertyChanged += Validation_PropertyChanged;
        }

        protected virtual void TeardownValidationTriggers()
        {
            ValidDateRange.DateChanged -= ValidDateRange_DateChanged;
            ValidAmount.PropertyChanged -= Validation_PropertyChanged;
            ValidLocation.PropertyChanged -= Validation_PropertyChanged;
        }

        protected virtual void ValidDateRange_DateChanged(object sender, EventArgs e)
        {
            // Every date change passes the start key, which refreshes both date messages through
            // the check in ValidateExpense.
            ValidateExpense(StartDatePropertyName);
        }

        protected void Validation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e))
            {
                ValidateExpense(e.PropertyName);
            }
        }

        /// <summary>
        /// Which property changes of the watched fields validate the card.
        /// </summary>
        protected virtual bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            // Only these two names start a validation, so a change to any other property of the
            // watched fields, such as an error message written during validation, does not start
            // another one.
            return e.PropertyName.Equals(nameof(ValidAmount.Amount)) || e.PropertyName.Equals(nameof(ValidLocation.Location));
        }

        public void RaiseOnHeightChanged()
        {
            OnHeightChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            // Only unhooks the field handlers; after this, edits no longer validate the card, and
            // OnHeightChanged and StartDateChanged handlers are left as they are.
            TeardownValidationTriggers();
        }
    }
}
