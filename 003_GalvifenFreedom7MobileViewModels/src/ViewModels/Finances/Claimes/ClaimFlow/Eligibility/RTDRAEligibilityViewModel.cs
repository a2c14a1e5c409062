/*
 * Drives the eligibility step of a claim flow, where the user gives six dates, a destination
 * address with country and province pickers, and an attached form. OnRefresh loads the current
 * move's profile, builds the destination address model, fills the country and then the province
 * lists, and adds the address rules. It then lays the values saved in the draft over them and only
 * after that turns validation on. Changes on each date model and on the address model go to
 * ValidateEligibility, which runs the validator and copies each error message onto its field. Next
 * and Back write the draft eligibility, push the closing date into the move profile, save the
 * draft and navigate; Next first needs the whole form to pass validation.
 */
using MvvmValidation;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Web.Additional.Finance.ResourcesModels;
using Galvifen.Freedom7.Web.Finance1Models;
using static Galvifen.Freedom7.Mobile.Services.Helpers.AppSettings;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    public class RTDRAEligibilityViewModel : BaseTravelEligibilityViewModel
    {
        /// <summary>
        /// True only while InitializeCountry sets the initial country. If the selection callback
        /// fires then, this flag stops OnDestinationCountrySelected from starting a province
        /// reload, because InitializeProvince loads the provinces right after.
        /// </summary>
        private bool _initializingCountryLookup = false;
        /// <summary>
        /// True while UpdateDestinationProvinces rebuilds the province list.
        /// ValidationPropertyChanged returns false during that time, so the changes caused by the
        /// reload start no validation. RefreshEligibilityFromDraft also reads it to learn whether a
        /// reload is running and will choose the province.
        /// </summary>
        private bool _updatingProvinceLookup = false;
        /// <summary>
        /// Province id from the draft, kept only until the next province reload uses it; null there
        /// means "select the first province". It is cleared in that reload's finally block, even
        /// when the load fails.
        /// </summary>
        private string _draftProvinceId;
        /// <summary>
        /// Resolved from the IoC container on every access; no instance is kept in a field.
        /// </summary>
        IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        /// <summary>
        /// Loaded in OnRefresh when a current move exists. The selection callbacks write the chosen
        /// country and province ids into its destination address, and UpdateMoveProfileIfNeeded
        /// sends the whole object back.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;

        private bool? _showLocationOfDependant;
        public bool? ShowLocationOfDependant
        {
            get { return _showLocationOfDependant; }
            set
            {
                _showLocationOfDependant = value;
                RaisePropertyChanged(() => ShowLocationOfDependant);
            }
        }

        private LocationOfDependantModel _destinationAddress;
        public LocationOfDependantModel DestinationAddress
        {
            get { return _destinationAddress; }
            set
            {
                _destinationAddress = value;
                RaisePropertyChanged(() => DestinationAddress);
            }
        }

        private DateModel _possessionDate;
        public DateModel PossessionDate
        {
            get { return _possessionDate; }
            set
            {
                SetProperty(ref _possessionDate, value);
            }
        }

        private DateModel _cosDate;
        /// <summary>
        /// Created disabled, read-only and hidden, and filled from the profile or the draft, yet
        /// AddValidationRules still requires it to have a date.
        /// </summary>
        public DateModel COSDate
        {
            get { return _cosDate; }
            set
            {
                SetProperty(ref _cosDate, value);
            }
        }

        private DateModel _closingDate;
        public DateModel ClosingDate
        {
            get { return _closingDate; }
            set
            {
                SetProperty(ref _closingDate, value);
            }
        }

        private DateModel _packDate;
        public DateModel PackDate
        {
            get { return _packDate; }
            set
            {
                SetProperty(ref _packDate, value);
            }
        }

        private DateModel _loadDate;
        public DateModel LoadDate
        {
            get { return _loadDate; }
            set
            {
                SetProperty(ref _loadDate, value);
            }
        }

        private DateModel _cleanDate;
        public DateModel CleanDate
        {
            get { return _cleanDate; }
            set
            {
                SetProperty(ref _cleanDate, value);
            }
        }
         
        public RTDRAEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {
            // Every date starts with IsValid true, so no error shows before the first validation
            // pass.
            PossessionDate = new DateModel(dialogService) { IsValid = true };
            COSDate = new DateModel(dialogService) { IsValid = true, IsEnabled = false, IsReadOnly = true, IsVisible = false };
            PackDate = new DateModel(dialogService) { IsValid = true };
            LoadDate = new DateModel(dialogService) { IsValid = true };
            CleanDate = new DateModel(dialogService) { IsValid = true };
            ClosingDate = new DateModel(dialogService) { IsValid = true };

            // OnPropertyChanged finds the field by comparing the sender with these exact
            // instances. If one of the properties is replaced with a new DateModel, that new
            // instance has no subscription and its edits no longer trigger validation.
            PossessionDate.PropertyChanged += OnPropertyChanged;
            ClosingDate.PropertyChanged += OnPropertyChanged;
            PackDate.PropertyChanged += OnPropertyChanged;
            LoadDate.PropertyChanged += OnPropertyChanged;
            CleanDate.PropertyChanged += OnPropertyChanged;
            COSDate.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// Maps the sending date model to its property name so that only that field's error is
        /// refreshed. Any property change on the model triggers this, not only a change of Date. If
        /// the sender matches none of the six, propName stays empty, and ValidateEligibility treats
        /// an empty name as "refresh every field".
        /// </summary>
        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            string propName = string.Empty;
            if (sender == PossessionDate)
            {
                propName = $"{nameof(PossessionDate)}";
            }
            else if (sender == COSDate)
            {
                propName = $"{nameof(COSDate)}";
            }
            else if (sender == PackDate)
            {
                propName = $"{nameof(PackDate)}";
            }
            else if (sender == LoadDate)
            {
                propName = $"{nameof(LoadDate)}";
            }
            else if (sender == CleanDate)
            {
                propName = $"{nameof(CleanDate)}";
            }
            else if (sender == ClosingDate)
            {
                propName = $"{nameof(ClosingDate)}";
            }

            ValidateEligibility(propName);
        }

        protected override async Task OnRefresh()
        {
            // With _blockRefresh set, nothing is reloaded and the fields keep their current
            // values; only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                // The finally block clears IsBusy even if a load throws. In that case the
                // exception leaves the method, so the draft is not applied and _canValidate stays
                // false.
                IsBusy = true;

                // Without a current move, no profile or lookup lists are loaded here, and only the
                // draft values are applied afterwards.
                if (AppSettings.CurrentMove != null)
                {
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

                    TravelDraftState.SetMoveTypeByName(_moveProfile?.BasicInfo?.MoveType);

                    // A new address model is built on every refresh. Its origin, destination and
                    // move-type pickers are disabled, and the origin and destination text is
                    // "city, province". A null city gives ", XY", because string concatenation
                    // treats null as empty.
                    DestinationAddress = new LocationOfDependantModel(_moveProfile)
                    {
                        IsDestinationAddress = true,
                        LocationOfDependantsTitle = "",
                        DestinationAddressTitle = TextSource.GetText(nameof(MoveProfilePage.MOVEPROFILE_DESTADDRESS)),

                        OriginEnabled = false,
                        DestinationEnabled = false,
                        MoveTypeEnabled = false,

                        OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince,
                        DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince,
                    };


                    DestinationAddress.PropertyChanged += LocationOfDependant_PropertyChanged;

                    // The profile's destination address fills the fields first;
                    // RefreshEligibilityFromDraft later replaces them if the draft holds address
                    // details.
                    var destination = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress;
                    if (destination != null)
                    {
                        DestinationAddress.PrincipalAddress = destination.Address;
                        DestinationAddress.City = destination.City;
                        DestinationAddress.PostalCode = destination.PostalCode;
                    }

                    // These profile dates act as defaults; the draft replaces each one only where
                    // it has a value.
                    ClosingDate.Date = _moveProfile?.MoveDetails?.HomeOwnerInfo?.ClosingDate;
                    COSDate.Date = _moveProfile?.BasicInfo?.COSDate;

                    #region Add form requirement by policy
                    // A policy date on or after the fixed UTC cutoff selects the second
                    // instruction text, and an earlier one selects the first. Because the test is
                    // Compare >= 0, a date exactly at the cutoff counts as the new policy.
                    // DateTime.Compare compares ticks only and ignores Kind. This replaces the
                    // default text that Prepare set.
                    DateTime cutOfDate = new DateTime(2021, 4, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime? cafPolicyDate = _moveProfile?.BasicInfo?.CafPolicyDate;

                    bool isNewPolicy = DateTime.Compare(cafPolicyDate.Value, cutOfDate) >= 0;
                    FormInstructions = isNewPolicy
                        ? string.Format(TextSource.GetText(nameof(FinanceResource.FOR_RTDRA_UPLOAD_HOME_PURCHASE_AGREMENT_POLICY_MATRIX_2)), Environment.NewLine, Environment.NewLine)
                        : string.Format(TextSource.GetText(nameof(FinanceResource.FOR_RTDRA_UPLOAD_HOME_PURCHASE_AGREMENT_POLICY_MATRIX_1)), Environment.NewLine, Environment.NewLine);
                    #endregion

                    // Countries are loaded first so that the country flag is cleared before
                    // provinces load. The address rules come last because their lambdas read
                    // DestinationAddress, which exists only from this point.
                    await InitializeCountry();
                    await InitializeProvince();
                    AddLocationOfDependantValidationRules();
                }
            }
            finally
            {
                IsBusy = false;

            }
            // The draft is applied after the profile so that draft values win. _canValidate is set
            // only afterwards, so filling the fields here shows no errors.
            RefreshEligibilityFromDraft();

            _canValidate = true;

            await base.OnRefresh();
        }

        public override void ViewAppearing()
        {
            // for validation
            this.PropertyChanged += LocationOfDependant_PropertyChanged;

            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            // for validation
            base.PropertyChanged -= LocationOfDependant_PropertyChanged;

            base.ViewDisappearing();
        }

        protected override void ValidateEligibility(string propertyName)
        {
            // Before OnRefresh has finished, changes during loading are ignored entirely, and
            // NextCommand is not re-queried either.
            if (!_canValidate) return;
             
            // Validate runs every registered rule. An empty propertyName refreshes every field's
            // message; a name refreshes only the matching field. If a field's key has no error,
            // FirstOrDefault returns a default pair whose Value is null, which clears that field's
            // message.
            if (!Validate())
            {
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(COSDate)))
                {
                    var keyValueLoadDate = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(COSDate)));
                    COSDate.DateErrorMessage = keyValueLoadDate.Value;
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LoadDate)))
                {
                    var keyValueLoadDate = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LoadDate)));
                    LoadDate.DateErrorMessage = keyValueLoadDate.Value;
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(PackDate)))
                {
                    var keyValuePairUnloadDate = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(PackDate)));
                    PackDate.DateErrorMessage = keyValuePairUnloadDate.Value;
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(CleanDate)))
                {
                    var keyValuePairUnloadDate = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(CleanDate)));
                    CleanDate.DateErrorMessage = keyValuePairUnloadDate.Value;
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ClosingDate)))
                {
                    var keyValueClosingDate = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ClosingDate)));
                    ClosingDate.DateErrorMessage = keyValueClosingDate.Value;
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(PossessionDate)))
                {
                    var keyValuePairPossessionDate = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(PossessionDate)));
                    PossessionDate.DateErrorMessage = keyValuePairPossessionDate.Value;
                }

                if ((string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsFormAttached))))
                {
                    var keyValuePairFormAttached = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsFormAttached)));
                    MissingFormError = keyValuePairFormAttached.Value;
                }

                // Address fields accept both the dotted rule key and the bare name, because the
                // address model raises bare names such as "City". For example, emptying City sends
                // "City" here; this block finds the "DestinationAddress.City" error, sets
                // CityError and makes IsValidCity false.
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.PrincipalAddress)) || propertyName.Equals(nameof(DestinationAddress.PrincipalAddress)))
                {
                    var keyValuePair = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.PrincipalAddress)));
                    DestinationAddress.AddressError = keyValuePair.Value;
                    DestinationAddress.IsValidAddress = string.IsNullOrEmpty(keyValuePair.Value);
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.City)) || propertyName.Equals(nameof(DestinationAddress.City)))
                {
                    var keyValuePair = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.City)));
                    DestinationAddress.CityError = keyValuePair.Value;
                    DestinationAddress.IsValidCity = string.IsNullOrEmpty(keyValuePair.Value);
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.PostalCode)) || propertyName.Equals(nameof(DestinationAddress.PostalCode)))
                {
                    var keyValuePair = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.PostalCode)));
                    DestinationAddress.PostalCodeError = keyValuePair.Value;
                    DestinationAddress.IsValidPostalCode = string.IsNullOrEmpty(keyValuePair.Value);
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.SelectedProvince)) || propertyName.Equals(nameof(DestinationAddress.SelectedProvince)))
                {
                    var keyValuePair = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.SelectedProvince)));
                    DestinationAddress.ProvinceError = keyValuePair.Value;
                    DestinationAddress.IsValidProvince = string.IsNullOrEmpty(keyValuePair.Value);
                }

                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.SelectedCountry)) || propertyName.Equals(nameof(DestinationAddress.SelectedCountry)))
                {
                    var keyValuePair = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DestinationAddress) + "." + nameof(DestinationAddress.SelectedCountry)));
                    DestinationAddress.CountryError = keyValuePair.Value;
                    DestinationAddress.IsValidCountry = string.IsNullOrEmpty(keyValuePair.Value);
                }
            }
            else
            {
                // Once every rule passes, all messages are cleared and the COS date is put back to
                // disabled, read-only and hidden. In the failing branch, IsValid on the date
                // models is left unchanged and only their messages are set.
                PossessionDate.IsValid = LoadDate.IsValid = PackDate.IsValid = CleanDate.IsValid = COSDate.IsValid = ClosingDate.IsValid = true;
                PossessionDate.DateErrorMessage = LoadDate.DateErrorMessage = PackDate.DateErrorMessage = CleanDate.DateErrorMessage = COSDate.DateErrorMessage = ClosingDate.DateErrorMessage = MissingFormError = string.Empty;

                COSDate.IsEnabled = false;
                COSDate.IsReadOnly = true;
                COSDate.IsVisible = false;

                DestinationAddress.AddressError = String.Empty;
                DestinationAddress.CityError = String.Empty;
                DestinationAddress.PostalCodeError = String.Empty;
                DestinationAddress.ProvinceError = String.Empty;
                DestinationAddress.CountryError = String.Empty;

                DestinationAddress.IsValidAddress = DestinationAddress.IsValidCity = DestinationAddress.IsValidPostalCode = DestinationAddress.IsValidCountry = DestinationAddress.IsValidProvince = true;
            }
            // Makes the Next command re-check whether it can run after each validation pass.
            NextCommand?.RaiseCanExecuteChanged();
        }

        public override void AddValidationRules()
        {
            // Every rule key is a property name that ValidateEligibility looks up in
            // ValidationErrors; renaming a key without renaming its lookup makes that field's
            // message stay empty.
            Validator.AddRule(nameof(LoadDate), () => RuleResult.Assert(LoadDate.Date.HasValue, TextSource.GetText(nameof(MoveProfilePage.LOAD_DATE_REQUIRED))));
            Validator.AddRule(nameof(ClosingDate), () => RuleResult.Assert(ClosingDate.Date.HasValue, TextSource.GetText(nameof(MoveProfilePage.CLOSING_DATE_REQUIRED))));
            Validator.AddRule(nameof(CleanDate), () => RuleResult.Assert(CleanDate.Date.HasValue, TextSource.GetText(nameof(MoveProfilePage.CLEAN_DATE_REQUIRED))));
            Validator.AddRule(nameof(PackDate), () => RuleResult.Assert(PackDate.Date.HasValue, TextSource.GetText(nameof(MoveProfilePage.PACK_DATE_REQUIRED))));
            Validator.AddRule(nameof(COSDate), () => RuleResult.Assert(COSDate.Date.HasValue, TextSource.GetText(nameof(MoveProfilePage.COSRFD_DATE_REQUIRED))));
            Validator.AddRule(nameof(PossessionDate), () => RuleResult.Assert(PossessionDate.Date.HasValue, TextSource.GetText(nameof(MoveProfilePage.POSSESSION_DATE_REQUIRED))));
            Validator.AddRule(nameof(IsFormAttached), () => RuleResult.Assert(IsFormAttached, TextSource.GetText(nameof(MoveProfilePage.ATLEAST_ONE_FORM_MUST_ATTACHED))));
        }

        protected async Task<bool> UpdateMoveProfileIfNeeded()
        {
            // Only the closing date goes into the profile; an empty HomeOwnerInfo is created first
            // when the profile lacks one.
            if (_moveProfile?.MoveDetails != null)
            {
                #region Update HomeOwner Info

                if (_moveProfile.MoveDetails.HomeOwnerInfo == null)
                {
                    _moveProfile.MoveDetails.HomeOwnerInfo = new HomeOwnerPropertyInfo();
                }

                _moveProfile.MoveDetails.HomeOwnerInfo.ClosingDate = ClosingDate.Date;

                #endregion
            }

            // The update is sent even when MoveDetails is null. The result comes from
            // ServiceSucceeded, which LaunchServAction sets. The profile sent also carries the
            // country and province ids that the selection callbacks wrote.
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);

            return ServiceSucceeded;
        }


        private void AddLocationOfDependantValidationRules()
        {
            // The dotted keys "DestinationAddress.X" keep the address rules apart from the date
            // rules and match the lookups in ValidateEligibility.
            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.PrincipalAddress), () => RuleResult.Assert(
                !string.IsNullOrEmpty(DestinationAddress.PrincipalAddress)
                , TextSource.GetText(nameof(MoveProfilePage.MOVEPROFILE_ADDRESSREQUIRED))));

            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.City), () => RuleResult.Assert(
                !string.IsNullOrEmpty(DestinationAddress.City)
                , TextSource.GetText(nameof(MoveProfilePage._MOBILE_ENTERCITY))));

            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.PostalCode), () => RuleResult.Assert(
                !string.IsNullOrEmpty(DestinationAddress.PostalCode)
                , TextSource.GetText(nameof(MoveProfilePage.PRAVALIDATION_POSTALCODEREQUIRED))));

            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.SelectedProvince), () => RuleResult.Assert(
                DestinationAddress.SelectedProvince != null
                , TextSource.GetText(nameof(MoveProfilePage.PLEASE_SELECT_PROVINCE_STATE))));

            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.SelectedCountry), () => RuleResult.Assert(
              DestinationAddress.SelectedCountry != null
              , TextSource.GetText(nameof(MoveProfilePage.PLEASE_SELECT_COUNTRY))));
        }

        private void LocationOfDependant_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!ValidationPropertyChanged(e.PropertyName))
            {
                return;
            }

            ValidateEligibility(e.PropertyName);
        }

        private bool ValidationPropertyChanged(string propertyName)
        {
            // Only the five editable address values pass, and none pass during a province reload.
            // For example, "PostalCode" passes but "IsValidCity" does not, so the error and
            // validity properties that ValidateEligibility sets cannot start another validation
            // pass.
            return !_updatingProvinceLookup && (propertyName.Equals(nameof(LocationOfDependantModel.SelectedCountry)) || propertyName.Equals(nameof(LocationOfDependantModel.SelectedProvince)) || propertyName.Equals(nameof(LocationOfDependantModel.PrincipalAddress)) || propertyName.Equals(nameof(LocationOfDependantModel.City)) || propertyName.Equals(nameof(LocationOfDependantModel.PostalCode)));
        }

        private async Task InitializeProvince()
        {
            // Provinces come from the profile's destination country, or from the ProvinceCanadaId
            // constant when the profile has no country id.
            var provinces = await _dictionaryService.Get("provinces"
                                                            , string.IsNullOrEmpty(_moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId)
                                                                ? ProvinceCanadaId
                                                                : _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId);

            var provinceIdInProfile = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.ProvinceId;

            // Each new list gets OnDestinationProvinceSelected as its callback. If the profile's
            // province id is not in the list, nothing is selected and the province rule reports
            // it.
            DestinationAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnDestinationProvinceSelected);
            DestinationAddress.Provinces.Selected = DestinationAddress.Provinces?.FirstOrDefault(x => x.Id == provinceIdInProfile);
        }

        private async Task InitializeCountry()
        {
            try
            {
                // The try/finally clears the flag even if the dictionary call throws.
                _initializingCountryLookup = true;

                var countries = await _dictionaryService.Get("countries");

                var countryIdInProfile = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId;

                DestinationAddress.Countries = new SelectableListModel<DictionaryItemStringModel>(countries.Select(x => new DictionaryItemStringModel(x)), OnDestinationCountrySelected);
                DestinationAddress.Countries.Selected = DestinationAddress.Countries?.FirstOrDefault(x => x.Id == countryIdInProfile);
            }
            finally
            {
                _initializingCountryLookup = false;
            }
        }

        /// <summary>
        /// Expects the profile with MoveDetails, DestinationPropertyInfo and PropertyAddress all
        /// present, because it writes the id straight into that address.
        /// </summary>
        private void OnDestinationProvinceSelected(DictionaryItemStringModel item)
        {
            DestinationAddress.SelectedProvince = item;
            _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.ProvinceId = item.Id;
        }

        private void OnDestinationCountrySelected(DictionaryItemStringModel item)
        {
            // The new country id is written into the profile. The province reload below is started
            // without being awaited, so it goes on after this method returns.
            DestinationAddress.SelectedCountry = item;
            _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.CountryId = item.Id;

            if (!_initializingCountryLookup)
            {
                UpdateDestinationProvinces(item.Id);
            }
        }

        private async Task UpdateDestinationProvinces(string SelectedCountryId)
        {
            try
            {
                // Set before the await, so the flag stays true while the provinces load;
                // validation is muted and RefreshEligibilityFromDraft leaves the province to this
                // method.
                _updatingProvinceLookup = true;

                var provinces = await _dictionaryService.Get("provinces", SelectedCountryId);
                DestinationAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnDestinationProvinceSelected);

                // A new country invalidates the old province, so the first province of the new
                // list is preselected, or the draft's province while the draft is restored. If
                // the list is empty, FirstOrDefault leaves nothing selected and the province rule
                // reports the missing value.
                DestinationAddress.Provinces.Selected = DestinationAddress.Provinces.FirstOrDefault(p => _draftProvinceId == null || p.Id == _draftProvinceId);
            }
            finally
            {
                _draftProvinceId = null;
                _updatingProvinceLookup = false;
            }
        }

        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            // The base method returns the draft's eligibility model; each date below replaces the
            // profile value only when the draft has that date.
            var eligibilityModel = base.RefreshEligibilityFromDraft();

            if (eligibilityModel.ClosingDate.HasValue)
            {
                ClosingDate.Date = eligibilityModel.ClosingDate;
            }

            if (eligibilityModel.PosessionDate.HasValue)
            {
                PossessionDate.Date = eligibilityModel.PosessionDate;
            }

            if (eligibilityModel.LoadDate.HasValue)
            {
                LoadDate.Date = eligibilityModel.LoadDate;
            }

            if (eligibilityModel.PackDate.HasValue)
            {
                PackDate.Date = eligibilityModel.PackDate;
            }

            if (eligibilityModel.CleanDate.HasValue)
            {
                CleanDate.Date = eligibilityModel.CleanDate;
            }

            if (eligibilityModel.COSDate.HasValue)
            {
                COSDate.Date = eligibilityModel.COSDate;
            }

            #region Destination Address

            if (eligibilityModel.DestinationAddressDetails != null)
            {
                // Address details from the draft replace any address taken from the profile.
                DestinationAddress.PrincipalAddress = eligibilityModel.DestinationAddressDetails.Address;
                DestinationAddress.City = eligibilityModel.DestinationAddressDetails.City;
                DestinationAddress.PostalCode = eligibilityModel.DestinationAddressDetails.PostalCode;

                // If the draft's ids are not in the loaded lists, the selection becomes null and
                // validation reports it. A draft country other than the profile's reloads the
                // provinces, and that reload picks the draft's province.
                _draftProvinceId = eligibilityModel.DestinationAddressDetails.ProvinceId;
                DestinationAddress.Countries.Selected = DestinationAddress.Countries.FirstOrDefault(c => c.Id == eligibilityModel.DestinationAddressDetails.CountryId);
                // If selecting the country started a province reload, _draftProvinceId stays set
                // for that reload to use. Otherwise it is cleared, and the province is picked at
                // once from the list already loaded.
                if (!_updatingProvinceLookup)
                {
                    _draftProvinceId = null;
                    DestinationAddress.Provinces.Selected = DestinationAddress.Provinces.FirstOrDefault(c => c.Id == eligibilityModel.DestinationAddressDetails.ProvinceId);
                }
            }

            #endregion 

            return eligibilityModel;
        }

        /// <summary>
        /// Dates left empty are saved as DateTimeOffset.MinValue rather than null. Free-text province is
        /// taken from the selected province's title.
        /// </summary>
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            EligibilityModel eligibilityModel = new EligibilityModel()
            {
                ClosingDate = ClosingDate?.Date ?? DateTimeOffset.MinValue,
                COSDate = COSDate?.Date ?? DateTimeOffset.MinValue,
                PosessionDate = PossessionDate?.Date ?? DateTimeOffset.MinValue,
                LoadDate = LoadDate?.Date ?? DateTimeOffset.MinValue,
                PackDate = PackDate?.Date ?? DateTimeOffset.MinValue,
                CleanDate = CleanDate?.Date ?? DateTimeOffset.MinValue,
                Receipts = Form.AttachedReceipts?.Select(x => new ClaimReceipt { fileName = x.Filename, receiptId = x.ReceiptId })?.ToList(),
                DestinationAddressDetails = new AddressDetails()
                {
                    Address = DestinationAddress.PrincipalAddress,
                    City = DestinationAddress.City,
                    PostalCode = DestinationAddress.PostalCode,
                    ProvinceOther = DestinationAddress.SelectedProvince?.Title,
                    CountryId = DestinationAddress.SelectedCountry?.Id,
                    ProvinceId = DestinationAddress.SelectedProvince?.Id
                }
            };

            // The draft is updated before the profile is sent, so the draft holds the values even
            // if the profile update fails.
            TravelDraftState.UpdateEligibility(eligibilityModel);

            await UpdateMoveProfileIfNeeded();
        }

        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
            // The title is "LongName (localized short name)", for example "X (Y)". When DraftState
            // is null, the ?. chain gives null for both parts and the title becomes " ()".
            Title = _parameter?.DraftState?.LongName + " (" + _parameter?.DraftState?.ShortName.ShortNameToLocalizedString(TextSource) + ")";

            FormHeader = TextSource.GetText(nameof(FinanceResource.HOME_PURCHASE_SUPPORTING_DOCUMENTS_TITLE));
            // Default instruction text until OnRefresh picks it again from the policy date.
            FormInstructions = string.Format(TextSource.GetText(nameof(FinanceResource.FOR_RTDRA_UPLOAD_HOME_PURCHASE_AGREMENT_POLICY_MATRIX_1)), Environment.NewLine, Environment.NewLine);
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                // An empty name checks and shows every field. If anything fails, the method
                // returns with the errors shown, and finally clears IsBusy.
                ValidateEligibility(string.Empty);

                if (!IsValid)
                {
                    return;
                }
                // Runs before the draft is written, ahead of draft update, profile update, draft
                // save and navigation, in that order.
                SetIsInternational();
                await UpdateDraftEligibility(_pageNodeManager.NextStep);

                await UpdateMoveProfileIfNeeded();

                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                // Back runs no validation, so partly filled or invalid entries are still saved to
                // the draft and the profile before navigating.
                await UpdateDraftEligibility();

                await UpdateMoveProfileIfNeeded();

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
