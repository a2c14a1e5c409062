/*
 * Holds the editable state and validation for one rental-expense claim card: titles, a location
 * and description, a postal address, load and clean dates, and the date range, date and amount
 * from the base model. The constructor creates the load and clean dates and an empty address, then
 * hooks date and amount change events and registers MvvmValidation rules. Edits to an address
 * property or a date run ValidateExpense for that one key. That method copies the matching
 * validator messages into the per-field error properties, and their setters keep the matching
 * IsValid flags in step.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmValidation;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses
{
    public class REBaseExpenseModel : DateRangeBaseExpenseModel
    {
        /// <summary>
        /// Expression-bodied, so each read resolves the dialog service from the MvvmCross container
        /// again rather than caching it.
        /// </summary>
        private IDialogService _dialogService => Mvx.IoCProvider.Resolve<IDialogService>();

        private string _expenseCardTitle;
        public string ExpenseCardTitle
        {
            get => _expenseCardTitle;
            set
            {
                SetProperty(ref _expenseCardTitle, value);
            }
        }

        private string _addressTitle;
        public string AddressTitle
        {
            get => _addressTitle;
            set
            {
                SetProperty(ref _addressTitle, value);
            }
        }

        private string _amountTitle;
        public string AmountTitle
        {
            get => _amountTitle;
            set
            {
                SetProperty(ref _amountTitle, value);
            }
        }

        private string _location;
        public string Location
        {
            get => _location;
            set
            {
                SetProperty(ref _location, value);
            }
        }

        private string _description;
        public string Description
        {
            get => _description;
            set
            {
                SetProperty(ref _description, value);
            }
        }

        /// <summary>
        /// Backing store for the address and its five pass-through properties below. It is null
        /// until the constructor assigns a new ExpenseAddress, and those getters read it without a
        /// null check.
        /// </summary>
        ExpenseAddress _address = null;
        public ExpenseAddress Address
        {
            get { return _address; }
            // Replacing the whole address raises change notifications for each pass-through
            // property, so bindings re-read the new object's fields.
            set
            {
                SetProperty(ref _address, value);
                RaisePropertyChanged(() => Country);
                RaisePropertyChanged(() => Province);
                RaisePropertyChanged(() => City);
                RaisePropertyChanged(() => PostalCode);
                RaisePropertyChanged(() => PrincipalAddress);
            }
        }

        /// <summary>
        /// Each address pass-through writes straight into the current ExpenseAddress and then
        /// validates under the lower-case key, such as "country". That key matches the
        /// nameof(Address.country) checks in ValidateExpense.
        /// </summary>
        public string Country
        {
            get => _address.country;
            set
            {
                _address.country = value;
                RaisePropertyChanged("Country");
                ValidateExpense("country");
            }
        }

        public string Province
        {
            get => _address.province;

            set
            {
                _address.province = value;
                RaisePropertyChanged("Province");
                ValidateExpense("province");
            }
        }

        public string PrincipalAddress
        {
            get => _address.address;
            set
            {
                _address.address = value;
                RaisePropertyChanged("PrincipalAddress");
                ValidateExpense("address");
            }
        }

        public string City
        {
            get => _address.city;

            set
            {
                _address.city = value;
                RaisePropertyChanged("City");
                ValidateExpense("city");
            }
        }

        public string PostalCode
        {
            get => _address.postalCode;
            set
            {
                _address.postalCode = value;
                RaisePropertyChanged("PostalCode");
                ValidateExpense("postalCode");
            }
        }

        /// <summary>
        /// The IsValid flags start true so no field shows as invalid before the first validation.
        /// They are written only by the matching error setters.
        /// </summary>
        private bool _addressIsValid = true;
        public bool AddressIsValid
        {
            get => _addressIsValid;
            set 
            { 
                SetProperty(ref _addressIsValid, value);
            }
        }

        private bool _cityIsValid = true;
        public bool CityIsValid
        {
            get => _cityIsValid;
            set
            {
                SetProperty(ref _cityIsValid, value);
            }
        }

        private bool _countryIsValid = true;
        public bool CountryIsValid
        {
            get => _countryIsValid;
            set
            {
                SetProperty(ref _countryIsValid, value);
            }
        }

        private bool _provinceIsValid = true;
        public bool ProvinceIsValid
        {
            get => _provinceIsValid;

            set
            {
                SetProperty(ref _provinceIsValid, value);
            }
        }

        private bool _postalcodeIsValid = true;
        public bool PostalCodeIsValid
        {
            get => _postalcodeIsValid;

            set
            {
                SetProperty(ref _postalcodeIsValid, value);
            }
        }

        /// <summary>
        /// Each error setter also derives its IsValid flag: null or empty text means valid. For
        /// example, setting "X" makes AddressIsValid false, and setting null makes it true again.
        /// </summary>
        private string _addressError;
        public string AddressError
        {
            get => _addressError;
            set
            {
                SetProperty(ref _addressError, value);
                AddressIsValid = string.IsNullOrEmpty(value);
            }
        }

        private string _cityError;
        public string CityError
        {
            get => _cityError;

            set
            {
                SetProperty(ref _cityError, value);
                CityIsValid = string.IsNullOrEmpty(value);
            }
        }

        private string _postalcodeError;
        public string PostalCodeError
        {
            get => _postalcodeError;
            set
            {
                SetProperty(ref _postalcodeError, value);
                PostalCodeIsValid = string.IsNullOrEmpty(value);
            }
        }

        private string _countryError;
        public string CountryError
        {
            get => _countryError;
            set
            {
                SetProperty(ref _countryError, value);
                CountryIsValid = string.IsNullOrEmpty(value);
            }
        }

        private string _provinceError;
        public string ProvinceError
        {
            get => _provinceError;

            set
            {
                SetProperty(ref _provinceError, value);
                ProvinceIsValid = string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// When false, the rules for Date, LoadDate and CleanDate always pass, so those dates
        /// become optional.
        /// </summary>
        private bool _showLoadPackCleanDates = true;
        public DateModel LoadDate { get; set; }
        public DateModel CleanDate { get; set; }
        public bool ShowLoadPackCleanDates
        {
            get => _showLoadPackCleanDates;

            set
            {
                SetProperty(ref _showLoadPackCleanDates, value);
            }
        }

        /// <summary>
        /// Order matters here. LoadDate and CleanDate must exist before SetupValidationTriggers
        /// subscribes to their events. Address must be set before any pass-through getter
        /// dereferences it.
        /// </summary>
        public REBaseExpenseModel() : base()
        {
            LoadDate = new DateModel(_dialogService);
            CleanDate = new DateModel(_dialogService);
            Address = new ExpenseAddress();
            InitializeREValidation();
        }

        /// <summary>
        /// Validates the date range only once it is complete for the current mode: both ends when
        /// ShowDateAndDateRangeField is true, otherwise just the start date. A partly entered range
        /// raises no error.
        /// </summary>
        protected override void ValidDateRange_DateChanged(object sender, EventArgs e)
        {
            if ((ShowDateAndDateRangeField ? (ValidDateRange.StartDate.HasValue && ValidDateRange.EndDate.HasValue) : ValidDateRange.StartDate.HasValue))
            {
                ValidateExpense(nameof(ValidDateRange.StartDate));
            }
        }

        /// <summary>
        /// Triggers are wired before the rules are added.
        /// </summary>
        private void InitializeREValidation()
        {
            SetupValidationTriggers();
            AddValidationRules();
        }

        /// <summary>
        /// Left empty. Validation for this type is set up by InitializeREValidation, which the
        /// constructor calls.
        /// </summary>
        protected override void InitializeValidation()
        {
        }

        public override void AddValidationRules()
        {
            // Range mode requires both dates. When the range field is hidden, this rule always
            // passes and the single-date rule below applies instead.
            Validator.AddRule(StartDatePropertyName, EndDatePropertyName,
                () => RuleResult.Assert((ShowDateAndDateRangeField ? (ValidDateRange.StartDate.HasValue && ValidDateRange.EndDate.HasValue) : true), TextSource.GetText("PLEASE_ENTER_DATES")));

            // Compares calendar dates only, and only when both ends exist in range mode. A start
            // on the 10th with an end on the 9th fails, while equal dates pass.
            Validator.AddRule(StartDatePropertyName, EndDatePropertyName, () =>
            {
                var result = ((ShowDateAndDateRangeField && ValidDateRange.StartDate.HasValue && ValidDateRange.EndDate.HasValue) ? (ValidDateRange.EndDate.Value.Date.Date >= ValidDateRange.StartDate.Value.Date.Date) : true);
                
                return RuleResult.Assert(result, TextSource.GetText("CLAIMS_START_DATE_LESS_THAN_END_DATE"));
            }
            );

            // The reverse case: the start date is required only when the range field is hidden.
            Validator.AddRule(nameof(ValidDateRange.StartDate),
                () => RuleResult.Assert((ShowDateAndDateRangeField ? true : ValidDateRange.StartDate.HasValue), TextSource.GetText("PLEASE_ENTER_DESTINATION_START_DATE")));

            // Zero or negative amounts fail. For example, 0 gives VALID_AMOUNT_REQUIRED.
            Validator.AddRule("Amount", () => RuleResult.Assert(ValidAmount.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));
            Validator.AddRule(() => Date, () => RuleResult.Assert((ShowLoadPackCleanDates ? Date.Date.HasValue : true), TextSource.GetText("PLEASE_ENTER_PACK_DATE")));
            // The rule targets are the lower-case member names of ExpenseAddress. ValidateExpense
            // looks up errors under those same names via nameof(Address.address) and the others.
            Validator.AddRule(() => Address.address, () => RuleResult.Assert(!string.IsNullOrEmpty(Address.address), TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED")));
            Validator.AddRule(() => Address.city, () => RuleResult.Assert(!string.IsNullOrEmpty(Address.city), TextSource.GetText("MOVEPROFILE_CITYREQUIRED")));
            Validator.AddRule(() => Address.country, () => RuleResult.Assert(!string.IsNullOrEmpty(Address.country), TextSource.GetText("PLEASE_SELECT_COUNTRY")));
            Validator.AddRule(() => Address.province, () => RuleResult.Assert(!string.IsNullOrEmpty(Address.province), TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

            Validator.AddRule(() => Address.postalCode, () => RuleResult.Assert(!string.IsNullOrEmpty(Address.postalCode), TextSource.GetText("MOVEPROFILE_POSTALCODEREQUIRED")));
            Validator.AddRule(() => LoadDate, () => RuleResult.Assert((ShowLoadPackCleanDates?LoadDate.Date.HasValue:true), TextSource.GetText("PLEASE_ENTER_LOAD_DATE")));
            Validator.AddRule(() => CleanDate, () => RuleResult.Assert((ShowLoadPackCleanDates ? CleanDate.Date.HasValue : true), TextSource.GetText("CLEAN_DATE_REQUIRED")));
        }

        /// <summary>
        /// Runs the base validation first, then publishes its results. If everything is valid, all
        /// messages are cleared at once. Otherwise an empty propertyName refreshes every error
        /// field, and a specific name refreshes only its own field.
        /// </summary>
        public override void ValidateExpense(string propertyName = "")
        {
            base.ValidateExpense(propertyName);
            if (IsValid)
            {
                ClearErrors();
                RaiseOnHeightChanged();
                return;
            }
            // Both range messages are filled from the same lookup. Both the
            // nameof(ValidDateRange.StartDate) key and StartDatePropertyName are accepted, because
            // the range rules and the single-date rule are registered under different keys.
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ValidDateRange.StartDate)) || propertyName.Equals(StartDatePropertyName))
            {
                // When no error exists for the key, FirstOrDefault yields a default pair whose
                // Value is null, which clears the message.
                ValidDateRange.DateRangeErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidDateRange.StartDate)) || x.Key.Equals(StartDatePropertyName)).Value;
                ValidDateRange.DateErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ValidDateRange.StartDate)) || x.Key.Equals(StartDatePropertyName)).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LoadDate)))
            {
                LoadDate.DateErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LoadDate))).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(CleanDate)))
            {
                CleanDate.DateErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(CleanDate))).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.address)))
            {
                // Through the error setters, a null result also sets the matching IsValid flag
                // back to true.
                AddressError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Address.address))).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.city)))
            {
                CityError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Address.city))).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.country)))
            {
                CountryError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Address.country))).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.province)))
            {
                ProvinceError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Address.province))).Value;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.postalCode)))
            {
                PostalCodeError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Address.postalCode))).Value;
            }
            // Called on both the invalid path and the all-valid early return, since showing or
            // clearing error text changes the card's content.
            RaiseOnHeightChanged();
        }

        private void ClearErrors()
        {
            // The chained assignment sets every message to empty. The address-field setters
            // therefore also turn all five IsValid flags true.
            Date.DateErrorMessage = LoadDate.DateErrorMessage = CleanDate.DateErrorMessage = ValidDateRange.DateErrorMessage = ValidDateRange.DateRangeErrorMessage =
                AddressError = CityError = CountryError = ProvinceError = PostalCodeError = string.Empty;
        }

        /// <summary>
        /// Each handler added here has a matching removal in TeardownValidationTriggers. A new
        /// trigger needs both so the handler is not attached twice or left attached.
        /// </summary>
        protected override void SetupValidationTriggers()
        {
            ValidDateRange.DateChanged += ValidDateRange_DateChanged;
            ValidAmount.PropertyChanged += Validation_PropertyChanged;
            Date.DateChanged += Date_DateChanged;
            LoadDate.DateChanged += LoadDate_DateChanged;
            CleanDate.DateChanged += CleanDate_DateChanged;
            
        }

        /// <summary>
        /// Validates only when a date is present, so clearing the date does not raise a "required"
        /// error at that moment. The same applies to LoadDate and CleanDate below.
        /// </summary>
        private void Date_DateChanged(object sender, EventArgs e)
        {
            if (Date.Date.HasValue)
            {
                ValidateExpense(nameof(Date));
            }
        }

        private void LoadDate_DateChanged(object sender, EventArgs e)
        {
            if (LoadDate.Date.HasValue)
            {
                ValidateExpense(nameof(LoadDate));
            }
        }

        private void CleanDate_DateChanged(object sender, EventArgs e)
        {
            if (CleanDate.Date.HasValue)
            {
                ValidateExpense(nameof(CleanDate));
            }
        }

        protected override void TeardownValidationTriggers()
        {
            ValidDateRange.DateChanged -= ValidDateRange_DateChanged;
            ValidAmount.PropertyChanged -= Validation_PropertyChanged;
            Date.DateChanged -= Date_DateChanged;
            LoadDate.DateChanged -= LoadDate_DateChanged;
            CleanDate.DateChanged -= CleanDate_DateChanged;
        }

        /// <summary>
        /// Returns true only for change notifications named "Amount" or "Address". Any other
        /// property name returns false.
        /// </summary>
        protected override bool ValidationPropertyChanged(PropertyChangedEventArgs e)
        {
            return e.PropertyName.Equals("Amount") || e.PropertyName.Equals("Address");
        }
    }
}
