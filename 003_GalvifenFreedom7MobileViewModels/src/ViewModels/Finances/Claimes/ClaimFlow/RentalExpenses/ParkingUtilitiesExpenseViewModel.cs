/*
 * Runs a claim-flow page for a rental housing expense, with one destination address and four dates
 * shared by the page's expense rows. On refresh it fills the address from the current move
 * profile, turning country and province ids into titles, then overrides dates and address from
 * family-housing expenses already in the draft. Each address or date edit runs ValidateExpense,
 * which copies page state into every expense before publishing per-field errors. Leaving the page
 * writes the address back to the profile, stores the expenses in the draft with the target step,
 * saves and navigates; only forward navigation requires validation.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Web.Finance1Models;
using Xamarin.Essentials;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using MvvmCross;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Linq.Expressions;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ExpenseDetails;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses
{
    public class ParkingUtilitiesExpenseViewModel : BaseExpenseViewModel<REExpenseModel>, IValidatorOwner
    {
        /// <summary>
        /// Resolved from the IoC container on every access rather than cached; the constructor uses
        /// it to give each DateModel its dialog service.
        /// </summary>
        private IDialogService _dialogService => Mvx.IoCProvider.Resolve<IDialogService>();
        /// <summary>
        /// Backing store for the five address properties below; their getters and setters reach
        /// into its fields directly, so it must be assigned before any of them is touched, which
        /// the constructor does.
        /// </summary>
        private ExpenseAddress _address;
        /// <summary>
        /// The five IsValid flags are driven by the matching Error setters and start true in the
        /// constructor, so no field shows as invalid before validation has run.
        /// </summary>
        private bool _addressIsValid;
        private bool _cityIsValid;
        private bool _countryIsValid;
        private bool _provinceIsValid;
        private bool _postalcodeIsValid;
        private string _addressError;
        private string _cityError;
        private string _postalcodeError;
        private string _countryError;
        private string _provinceError;
        /// <summary>
        /// Kept from the last refresh so UpdateMoveProfile can write the edited address back into
        /// the same profile object and send it to the service.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;

        public ExpenseAddress Address
        {
            get { return _address; }
            set
            {
                // Replacing the whole address changes every derived field at once, so a change
                // notification is raised for each wrapper property; no validation runs here,
                // unlike the individual field setters.
                SetProperty(ref _address, value);
                RaisePropertyChanged(() => Country);
                RaisePropertyChanged(() => Province);
                RaisePropertyChanged(() => City);
                RaisePropertyChanged(() => PostalCode);
                RaisePropertyChanged(() => PrincipalAddress);
            }
        }

        public string Country
        {
            get { return _address.country; }
            set
            {
                // Each address setter follows the same pattern: write into the address, notify,
                // then validate only this field. The string passed to ValidateExpense must equal
                // the rule key used there, such as "country", or this field's error text is never
                // refreshed.
                _address.country = value;
                RaisePropertyChanged(nameof(Country));
                ValidateExpense("country");
            }
        }

        public string Province
        {
            get { return _address.province; }
            set
            {
                _address.province = value;
                RaisePropertyChanged(nameof(Province));
                ValidateExpense("province");
            }
        }

        public string PrincipalAddress
        {
            get { return _address.address; }
            set
            {
                _address.address = value;
                RaisePropertyChanged(nameof(PrincipalAddress));
                ValidateExpense("address");
            }
        }

        public string City
        {
            get { return _address.city; }
            set
            {
                _address.city = value;
                RaisePropertyChanged(nameof(City));
                ValidateExpense("city");
            }
        }

        public string PostalCode
        {
            get { return _address.postalCode; }
            set
            {
                _address.postalCode = value;
                RaisePropertyChanged(nameof(PostalCode));
                ValidateExpense("postalCode");
            }
        }

        public bool AddressIsValid
        {
            get { return _addressIsValid; }
            set { SetProperty(ref _addressIsValid, value); }
        }

        public bool CityIsValid
        {
            get { return _cityIsValid; }
            set { SetProperty(ref _cityIsValid, value); }
        }

        public bool CountryIsValid
        {
            get { return _countryIsValid; }
            set { SetProperty(ref _countryIsValid, value); }
        }

        public bool ProvinceIsValid
        {
            get { return _provinceIsValid; }
            set { SetProperty(ref _provinceIsValid, value); }
        }

        public bool PostalCodeIsValid
        {
            get { return _postalcodeIsValid; }
            set { SetProperty(ref _postalcodeIsValid, value); }
        }

        public string AddressError
        {
            get { return _addressError; }
            set
            {
                SetProperty(ref _addressError, value);
                // A null or empty message means valid, so assigning a validator lookup result both
                // shows the text and flips the flag; the other four error setters work the same
                // way.
                AddressIsValid = string.IsNullOrEmpty(value);
            }
        }

        public string CityError
        {
            get { return _cityError; }
            set
            {
                SetProperty(ref _cityError, value);
                CityIsValid = string.IsNullOrEmpty(value);
            }
        }

        public string PostalCodeError
        {
            get { return _postalcodeError; }
            set
            {
                SetProperty(ref _postalcodeError, value);
                PostalCodeIsValid = string.IsNullOrEmpty(value);
            }
        }

        public string CountryError
        {
            get { return _countryError; }
            set
            {
                SetProperty(ref _countryError, value);
                CountryIsValid = string.IsNullOrEmpty(value);
            }
        }

        public string ProvinceError
        {
            get { return _provinceError; }
            set
            {
                SetProperty(ref _provinceError, value);
                ProvinceIsValid = string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Created and subscribed to in the constructor; assigning a new DateModel would leave it
        /// without a DateChanged handler.
        /// </summary>
        public DateModel DateOfService { get; set; }
        public DateModel PackDate { get; set; }
        public DateModel LoadDate { get; set; }
        public DateModel CleanDate { get; set; }

        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        public ParkingUtilitiesExpenseViewModel() : base()
        {
            LoadDate = new DateModel(_dialogService);
            CleanDate = new DateModel(_dialogService);
            DateOfService = new DateModel(_dialogService);
            PackDate = new DateModel(_dialogService);
            // Must run before anything reads Country, City and the other wrappers, since their
            // getters dereference the address field.
            Address = new ExpenseAddress();
            // Every new expense row is adjusted by the ExpenseAdded handler, and each date change
            // triggers a validation of that date only.
            ExpenseAdded += ParkingUtilitiesExpenseViewModel_ExpenseAdded;
            DateOfService.DateChanged += DateOfService_DateChanged;
            LoadDate.DateChanged += LoadDate_DateChanged;
            PackDate.DateChanged += PackDate_DateChanged;
            CleanDate.DateChanged += CleanDate_DateChanged;

            // Chained assignment sets all five flags true so the form starts without error
            // highlighting.
            AddressIsValid = CityIsValid = CountryIsValid = ProvinceIsValid = PostalCodeIsValid = true;
        }

        private void CleanDate_DateChanged(object sender, EventArgs e)
        {
            // Validation runs only when a date is present; clearing a date leaves its current
            // error message as it is until the next validation.
            if (CleanDate.Date.HasValue)
            {
                ValidateExpense(nameof(CleanDate));
            }
        }

        private void PackDate_DateChanged(object sender, EventArgs e)
        {
            if (PackDate.Date.HasValue)
            {
                ValidateExpense(nameof(PackDate));
            }
        }

        private void LoadDate_DateChanged(object sender, EventArgs e)
        {
            if (LoadDate.Date.HasValue)
            {
                ValidateExpense(nameof(LoadDate));
            }
        }

        private void DateOfService_DateChanged(object sender, EventArgs e)
        {
            if (DateOfService.Date.HasValue)
            {
                ValidateExpense(nameof(DateOfService));
            }
        }

        /// <summary>
        /// New rows hide their own dates and location because the page collects those once for all
        /// rows, and their amount label is replaced with a monthly-rent title.
        /// </summary>
        private void ParkingUtilitiesExpenseViewModel_ExpenseAdded(object sender, REExpenseModel e)
        {
            e.ExpenseModel.ShowExpenseLocation = false;
            e.ExpenseModel.ShowDates = false;
            e.ReBaseExpenseModel.AmountTitle = TextSource.GetText("MOVEPROFILE_MONTHRENT");
        }

        protected override async Task OnLoad()
        {
            Title = TextSource.GetText("RENT_IN_ADVANCED");
            Instruction = TextSource.GetText("VJUMTNXFBQYUTQDU");
            PartialBoldInstruction = new PartialBoldModel()
            {
                Text = Instruction,
                BoldSpans = new List<BoldSpan>()
                {
                    new BoldSpan()
                    {
                        // The bold span covers the last occurrence of the localized phrase within
                        // the instruction, with End equal to Start plus the phrase length; a
                        // phrase found at index 40 with length 12 gives the span 40 to 52.
                        Start = Instruction.LastIndexOf(TextSource.GetText("LEASE_LIABILITY_NOT")),
                        End = Instruction.LastIndexOf(TextSource.GetText("LEASE_LIABILITY_NOT")) + TextSource.GetText("LEASE_LIABILITY_NOT").Length
                    }
                }
            };

            // The base load runs after the title and instruction texts are set.
            await base.OnLoad();
        }

        protected override async Task OnRefresh()
        {
            // When refresh is blocked, neither the profile nor the draft is reloaded, so values
            // already on screen are kept.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    await _parameter.DraftState.SetupUploadDocumentFolder(AppSettings.CurrentMove?.MoveId);
                    ShowDocumentsRepo = true;
                    ShowReceiptsRepo = true;
                    RedirectUploadToDocumentRepo = false;
                    // Uploads go to the draft's document folder, with 0 used when no folder id was
                    // set up.
                    UploadDocumentToFolderId = _parameter.DraftState.DocumentFolderId.GetValueOrDefault();
                    UploadDocumentAsFileCategoryId = _parameter.DraftState.DocumentFileCategoryId;
                    var moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    _moveProfile = moveProfile;
                    // Only the destination property address is used; if any link in this chain is
                    // null, the address fields keep their current values.
                    var propertyInfo = _moveProfile ?.MoveDetails?.DestinationPropertyInfo;
                    var address = propertyInfo?.PropertyAddress; 

                    if (address != null)
                    {
                        // Assigning through the properties rather than the field raises
                        // notifications and validates each field as it is filled.
                        PrincipalAddress = address.Address;
                        City = address.City;
                        PostalCode = address.PostalCode;

                        var Countries = await _dictionaryService.Get("countries");
                        // The profile stores ids while the page shows titles, so the country id is
                        // turned into its title here; when no entry matches, Country becomes null.
                        Country = Countries.FirstOrDefault((arg) => arg.Id == address.CountryId)?.Title;

                        // Provinces are fetched for the profile's country; Province is only
                        // assigned when an entry with the stored id exists, otherwise it keeps its
                        // previous value.
                        var Provinces = await _dictionaryService.Get("provinces", address.CountryId);
                        if(Provinces != null)
                        {
                            var subProvince = Provinces.FirstOrDefault(p => p.Id == address.ProvinceId);
                            if(subProvince != null)
                            {
                                Province = subProvince.Title;
                            }
                        }                        
                    }
                }
            }
            finally
            {
                // IsBusy is cleared even when a service call throws; the exception then propagates
                // and the draft loading below is skipped.
                IsBusy = false;
            }


            // Draft values take precedence over the profile: each saved family-housing expense
            // overwrites the dates and, when it has one, the address, so with several expenses the
            // last one wins.
            var expenses = _parameter.DraftState.GetREExpenses(ExpenseType.FamilyHousingExpense);
            foreach (var exp in expenses)
            {
                exp.ExpenseModel.ShowDates = false;
                exp.ExpenseModel.ShowExpenseLocation = false;

                // PackDate pairs with the expense date and DateOfService with the start of its
                // valid date range; UpdateExpenses writes them back with the same pairing.
                PackDate.Date = exp.ReBaseExpenseModel.Date.Date;
                DateOfService.Date = exp.ReBaseExpenseModel.ValidDateRange?.StartDate;
                LoadDate.Date = exp.ReBaseExpenseModel.LoadDate.Date;
                CleanDate.Date = exp.ReBaseExpenseModel.CleanDate.Date;
                if(exp.ReBaseExpenseModel.Address != null)
                {
                    Address = exp.ReBaseExpenseModel.Address;
                }
            }

            // The loaded expenses are handed to the base class before its own refresh runs.
            RefreshExpenses(expenses);
            await base.OnRefresh();
        }

        private void UpdateExpenses()
        {
            // Pushes the page-level dates and address into every expense so each row carries the
            // same values; ValidateExpense calls this first so that expense validation sees the
            // current input.
            foreach (var exp in Expenses)
            {
                exp.ExpenseModel.ValidDateRange.StartDate = DateOfService.Date;
                exp.ExpenseModel.Date.Date = PackDate.Date;
                exp.ReBaseExpenseModel.LoadDate.Date = LoadDate.Date;
                exp.ReBaseExpenseModel.CleanDate.Date = CleanDate.Date;
                exp.ReBaseExpenseModel.Address = Address;
            }
        }

        protected override async Task UpdateDraft()
        {
            // The profile update is awaited before the expenses are copied and stored in the
            // draft.
            await UpdateMoveProfile();
            UpdateExpenses();
            _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.FamilyHousingExpense);
        }

        private async Task<bool> UpdateMoveProfile()
        {
            // Text fields are copied straight into the profile address, while country and province
            // titles are mapped back to ids by exact title match; a Province of " Ontario " is
            // trimmed for the match but stored untrimmed in ProvinceOther.
            var propertyInfo = _moveProfile?.MoveDetails?.DestinationPropertyInfo;
            var address = propertyInfo?.PropertyAddress;

            if (address != null)
            {
                address.Address = PrincipalAddress;
                address.City = City;
                address.PostalCode = PostalCode;

                var Countries = await _dictionaryService.Get("countries");
                if(Countries != null && Country != null)
                {
                    var selectedCountry = Countries.FirstOrDefault((arg) => arg.Title == Country)?.Id;
                    // When the country title has no match, the stored country and province ids
                    // keep their old values and the province lookup is skipped.
                    if (!string.IsNullOrEmpty(selectedCountry))
                    {
                        address.CountryId = selectedCountry;
                        var Provinces = await _dictionaryService.Get("provinces", selectedCountry);
                        if (Provinces != null && Province != null)
                        {
                            var subProvince = Provinces.FirstOrDefault(p => p.Title == Province.Trim())?.Id;

                            if (!string.IsNullOrEmpty(subProvince))
                            {
                                address.ProvinceId = subProvince;
                                address.ProvinceOther = Province;
                            }
                        }
                    }

                }           
            }

            // The profile is sent to the service whether or not an address was found, and the
            // method then returns ServiceSucceeded.
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
            return ServiceSucceeded;
        }

        public override void AddValidationRules()
        {
            // Rules are keyed by the member each expression names: the DateModel properties for
            // dates and the address member names for address fields; ValidateExpense looks errors
            // up by these same keys, such as "city" for Address.city.
            base.AddValidationRules();

            // Each rule fails only on a missing value, meaning an unset date or a null or empty
            // address field.
            Validator.AddRule(() => PackDate, () =>
                RuleResult.Assert(PackDate.Date.HasValue, TextSource.GetText("PLEASE_ENTER_PACK_DATE")));

            Validator.AddRule(() => DateOfService, () =>
                RuleResult.Assert(DateOfService.Date.HasValue, TextSource.GetText("PLEASE_ENTER_DATE_SERVICE")));

            Validator.AddRule(() => Address.address, () =>
                RuleResult.Assert(!string.IsNullOrEmpty(Address.address), TextSource.GetText("PRAVALIDATION_ADDRESSREQUIRED")));

            Validator.AddRule(() => Address.city, () =>
                RuleResult.Assert(!string.IsNullOrEmpty(Address.city), TextSource.GetText("PRAVALIDATION_CITYREQUIRED")));

            Validator.AddRule(() => Address.country, () =>
                RuleResult.Assert(!string.IsNullOrEmpty(Address.country), TextSource.GetText("PLEASE_SELECT_COUNTRY")));

            Validator.AddRule(() => Address.province, () =>
                RuleResult.Assert(!string.IsNullOrEmpty(Address.province), TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

            Validator.AddRule(() => Address.postalCode, () =>
                RuleResult.Assert(!string.IsNullOrEmpty(Address.postalCode), TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED")));

            Validator.AddRule(() => LoadDate, () =>
                RuleResult.Assert(LoadDate.Date.HasValue, TextSource.GetText("PLEASE_ENTER_LOAD_DATE")));

            Validator.AddRule(() => CleanDate, () =>
                RuleResult.Assert(CleanDate.Date.HasValue, TextSource.GetText("CLEAN_DATE_REQUIRED")));
        }

        /// <summary>
        /// The form is valid only when the page rules pass and every expense has a valid receipt
        /// and expense model. On success every message is cleared; otherwise an empty propertyName
        /// refreshes all messages and a named one refreshes only that field.
        /// ValidateExpense("city") with an empty city sets CityError and turns CityIsValid false,
        /// leaving the other messages untouched.
        /// </summary>
        public void ValidateExpense(string propertyName = "")
        {
            // Current input is copied into the expenses first so their own validation sees it.
            UpdateExpenses();
            IsValid = Validate();
            foreach (var exp in Expenses)
            {
                IsValid = IsValid && exp.ExpenseReceiptModel.IsValid && exp.ReBaseExpenseModel.Validate();
            }

            if (IsValid)
            {
                // One clear covers every field, including fields other than the one named by
                // propertyName.
                ClearErrors();
                return;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(PackDate)))
            {
                // A field with no matching entry gets no message, so the form can be invalid
                // through a receipt or expense model while no field shows an error.
                PackDate.DateErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(PackDate))).Value;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DateOfService)))
            {
                DateOfService.DateErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DateOfService))).Value;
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
                AddressError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("address")).Value;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.city)))
            {
                CityError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("city")).Value;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.country)))
            {
                CountryError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("country")).Value;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.province)))
            {
                ProvinceError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("province")).Value;
            }

            if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Address.postalCode)))
            {
                PostalCodeError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("postalCode")).Value;
            }
        }

        private void ClearErrors()
        {
            // Emptying the address errors also marks each address field valid through the Error
            // setters; the four date messages are emptied too.
            AddressError = CityError = CountryError = ProvinceError = PostalCodeError = DateOfService.DateErrorMessage = PackDate.DateErrorMessage = LoadDate.DateErrorMessage = CleanDate.DateErrorMessage = string.Empty;
        }


        protected override async Task OnNext()
        {
            // Base handling runs first, then a full validation with no property name, so every
            // field's message is refreshed before deciding whether to continue.
            await base.OnNext();
            ValidateExpense();
            if (!IsValid)
                return;

            try
            {
                IsBusy = true;
                await UpdateMoveProfile();
                UpdateExpenses();
                // The draft records the next step with the expenses and is saved before
                // navigating, so an exception while saving stops navigation.
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.FamilyHousingExpense, _pageNodeManager.NextStep);
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Going back skips validation, so incomplete input is still written to the profile and
        /// draft, tagged with the previous step.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                await UpdateMoveProfile();
                UpdateExpenses();
                _parameter.DraftState.UpdateExpenses(Expenses, ExpenseType.FamilyHousingExpense, _pageNodeManager.PreviousStep);
                await SaveDraft();
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
