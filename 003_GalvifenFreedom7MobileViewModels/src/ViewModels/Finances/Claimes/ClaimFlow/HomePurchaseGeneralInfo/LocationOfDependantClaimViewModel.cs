/*
 * Abstract base for claim pages that show and edit one address from the move profile: the
 * destination property address or the principal residence, chosen by IsDestinationAddress.
 * OnRefresh loads the profile once and caches it. It builds a LocationOfDependantModel, copies the
 * address fields into it, then fills the country and province pick lists from the dictionary
 * service and adds required-field rules. Property changes on the model, and on this view model
 * while the view is showing, go through HandlePropertyChanged into ValidateEligibility.
 * ValidateEligibility copies validator messages onto the model's per-field error and validity
 * properties. Country and province selections write their IDs straight into the cached profile,
 * which UpdateMoveProfileIfNeeded sends back to the service. The flags _canValidate,
 * _initializingCountryLookup and _updatingProvinceLookup switch off validation or the province
 * reload while lists are being set up.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Microsoft.AppCenter.Crashes;
using System.ComponentModel;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using System.Collections.Generic;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo
{
    public abstract class LocationOfDependantClaimViewModel : ClaimBaseViewModel
    {
        #region Overrided Members
        protected override async Task OnRefresh()
        {
            // A blocked refresh keeps the current model and selections and only runs the base
            // refresh.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                // Validation is switched off while the model is built, so the many property
                // changes raised during setup show no errors; the finally block turns it back on.
                _canValidate = false;
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    // Because of ??, only the first refresh fetches the profile; later refreshes
                    // reuse the cached instance, including IDs already changed by selections.
                    _moveProfile = _moveProfile ?? await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    // The value comes from the profile's third-location flag and is null when the
                    // profile or BasicInfo is missing; destination pages always show the section.
                    ShowLocationOfDependant = _moveProfile?.BasicInfo?.LocatedInThirdLocation;
                    if (IsDestinationAddress)
                    {
                        ShowLocationOfDependant = true;
                    }
                    // All validity flags start as true, so no field shows an error before the user
                    // edits it.
                    LocationOfDependant = new LocationOfDependantModel(_moveProfile)
                    {
                        IsDestinationAddress = IsDestinationAddress,
                        IsValidAddress = true,
                        IsValidCity = true,
                        IsValidPostalCode = true,
                        IsValidCountry = true,
                        IsValidProvince = true
                    };

                    if (IsDestinationAddress)
                    {
                        LocationOfDependant.LocationOfDependantsTitle = TextSource.GetText("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS");
                    }
                    else
                    {
                        LocationOfDependant.LocationOfDependantsTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE");
                    }
                    LocationOfDependant.OriginEnabled = false;
                    LocationOfDependant.DestinationEnabled = false;
                    LocationOfDependant.MoveTypeEnabled = false;
                    // Plain concatenation, so an origin city "A" with province "B" gives "A, B",
                    // and a null city gives ", B".
                    LocationOfDependant.OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince;
                    LocationOfDependant.DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince;
                    LocationOfDependant.MoveType = _moveProfile?.BasicInfo?.MoveType;

                    // Each refresh creates a new model, and this handler is attached to the new
                    // instance.
                    LocationOfDependant.PropertyChanged += LocationOfDependant_PropertyChanged;
                    
                    if (ShowLocationOfDependant == true)
                    {
                        // This reads MoveDetails, and for destination pages
                        // DestinationPropertyInfo, directly, so those must be present whenever the
                        // section is shown.
                        var address = LocationOfDependant.IsDestinationAddress ? _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress : _moveProfile.MoveDetails.PrincipalResidence;
                        if (address != null)
                        {
                            LocationOfDependant.PrincipalAddress = address.Address;
                            LocationOfDependant.City = address.City;
                            LocationOfDependant.PostalCode = address.PostalCode;
                        }
                        
                        // Countries are loaded before provinces, and the rules are added only
                        // after the fields are filled.
                        await InitializeCountry();
                        await InitializeProvince();
                        AddValidationRules();
                    }
                }
            }
            finally
            {
                IsBusy = false;
                _canValidate = true;
            }
            
            // Runs after the finally block, so busy and validation state are restored before the
            // base refresh.
            await base.OnRefresh();
        }
        #endregion

        #region Dependency Injection
        /// <summary>
        /// The service is resolved from the IoC container on every access, not cached.
        /// </summary>
        protected IMoveProfileService _moveProfileService =>  MvvmCross.Mvx.IoCProvider.Resolve<IMoveProfileService>();
        /// <summary>
        /// Shared state: OnRefresh loads it, the selection callbacks change its country and
        /// province IDs, and UpdateMoveProfileIfNeeded sends it to the service.
        /// </summary>
        protected Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile.MoveProfile _moveProfile;
        #endregion

        #region Properties
        private bool? _showLocationOfDependant;
        /// <summary>
        /// Nullable; every check compares it with true, so null behaves the same as hidden.
        /// </summary>
        public bool? ShowLocationOfDependant
        {
            get { return _showLocationOfDependant; }
            set
            {
                _showLocationOfDependant = value;
                RaisePropertyChanged(() => ShowLocationOfDependant);
            }
        }

        private bool _isDestinationAddress;
        public bool IsDestinationAddress
        {
            get { return _isDestinationAddress; }
            set
            {
                _isDestinationAddress = value;
                RaisePropertyChanged(() => IsDestinationAddress);
            }
        }
        
        private LocationOfDependantModel _locationOfDependant;
        public LocationOfDependantModel LocationOfDependant
        {
            get { return _locationOfDependant; }
            set
            {
                _locationOfDependant = value;
                RaisePropertyChanged(() => LocationOfDependant);
            }
        }
        private readonly IDialogService _dialogService;

        public IDialogService DialogService { get { return _dialogService; } }

        #endregion

        #region Constructor
        public LocationOfDependantClaimViewModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Subscribing to this view model's own PropertyChanged lets view-model-level property
        /// names reach the same validation path; ViewDisappearing removes the handler again.
        /// </summary>
        public override void ViewAppearing()
        {
            this.PropertyChanged += LocationOfDependant_PropertyChanged;
            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            base.PropertyChanged -= LocationOfDependant_PropertyChanged;
            base.ViewDisappearing();
        }

        /// <summary>
        /// The whole validator runs every time, but on failure only the field named by propertyName
        /// is updated, or all five fields when the name is null or empty. For example, "City"
        /// updates only CityError and IsValidCity and leaves the other fields as they were. On
        /// success every error is cleared. In both cases NextCommand re-evaluates whether it can
        /// run.
        /// </summary>
        protected virtual void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDependant.PrincipalAddress)))
                    {
                        // Each error is looked up by the same property name used as the rule key
                        // in AddValidationRules; an empty message marks the field valid, and any
                        // other message is shown as its error.
                        var addressValidation = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDependant.PrincipalAddress)));
                        LocationOfDependant.AddressError = addressValidation.Value;
                        LocationOfDependant.IsValidAddress = String.IsNullOrEmpty(addressValidation.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDependant.City)))
                    {
                        var cityValidation = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDependant.City)));
                        LocationOfDependant.CityError = cityValidation.Value;
                        LocationOfDependant.IsValidCity = String.IsNullOrEmpty(cityValidation.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDependant.PostalCode)))
                    {
                        var cpValidation = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDependant.PostalCode)));
                        LocationOfDependant.PostalCodeError = cpValidation.Value;
                        LocationOfDependant.IsValidPostalCode = String.IsNullOrEmpty(cpValidation.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDependant.SelectedProvince)))
                    {
                        var provinceValidation = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDependant.SelectedProvince)));
                        LocationOfDependant.ProvinceError = provinceValidation.Value;
                        LocationOfDependant.IsValidProvince = String.IsNullOrEmpty(provinceValidation.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LocationOfDependant.SelectedCountry)))
                    {
                        var countryValidation = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LocationOfDependant.SelectedCountry)));
                        LocationOfDependant.CountryError = countryValidation.Value;
                        LocationOfDependant.IsValidCountry = String.IsNullOrEmpty(countryValidation.Value);
                    }
                }
                else
                {
                    LocationOfDependant.AddressError = string.Empty;
                    LocationOfDependant.CityError = string.Empty;
                    LocationOfDependant.PostalCodeError = string.Empty;
                    LocationOfDependant.ProvinceError = string.Empty;
                    LocationOfDependant.CountryError = string.Empty;
                    LocationOfDependant.IsValidAddress = LocationOfDependant.IsValidCity = LocationOfDependant.IsValidPostalCode = LocationOfDependant.IsValidCountry = LocationOfDependant.IsValidProvince = true;
                }
                NextCommand?.RaiseCanExecuteChanged();
            }
        }

        protected async Task<bool> UpdateMoveProfileIfNeeded()
        {
            // The service is called only when the section is shown; hidden pages return true
            // without calling it.
            if (ShowLocationOfDependant == true)
            {
                await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);
                // ServiceSucceeded holds the outcome of the LaunchServAction call just awaited.
                return ServiceSucceeded;
            }
            return true;
        }

        #endregion

        #region Overrides
        public override void AddValidationRules()
        {
            // Each rule is keyed by the model property named in the lambda; ValidateEligibility
            // relies on those keys matching its nameof lookups.
            Validator.AddRequiredRule(() => LocationOfDependant.PrincipalAddress, TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED"));
            Validator.AddRequiredRule(() => LocationOfDependant.City, TextSource.GetText("_MOBILE_ENTERCITY"));
            Validator.AddRequiredRule(() => LocationOfDependant.PostalCode, TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED"));
            Validator.AddRequiredRule(() => LocationOfDependant.SelectedProvince, TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE"));
            Validator.AddRequiredRule(() => LocationOfDependant.SelectedCountry, TextSource.GetText("PLEASE_SELECT_COUNTRY"));
        }

        private void LocationOfDependant_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HandlePropertyChanged(e.PropertyName);
        }

        protected void HandlePropertyChanged(string propertyName)
        {
            // Filters out changes that do not affect validation before the full validator runs.
            if (ValidationPropertyChanged(propertyName))
            {
                ValidateEligibility(propertyName);
            }
        }

        protected virtual bool ValidationPropertyChanged(string propertyName)
        {
            // This returns true only when the section is shown, provinces are not being reloaded,
            // and the name is one of the five validated fields. For example, while UpdateProvinces
            // sets SelectedProvince to null, the flag is set, so the province is not flagged as
            // required in the middle of the reload.
            return 
                ShowLocationOfDependant == true
                && !_updatingProvinceLookup 
                && (propertyName.Equals(nameof(LocationOfDependantModel.SelectedCountry))
                    || propertyName.Equals(nameof(LocationOfDependantModel.SelectedProvince))
                    || propertyName.Equals(nameof(LocationOfDependantModel.PrincipalAddress))
                    || propertyName.Equals(nameof(LocationOfDependantModel.City))
                    || propertyName.Equals(nameof(LocationOfDependantModel.PostalCode)))
                ;
        }
        #endregion

        #region Main Residence

        /// <summary>
        /// This is true only during InitializeCountry, and OnCountrySelected reads it to skip the
        /// province reload.
        /// </summary>
        private bool _initializingCountryLookup;
        /// <summary>
        /// This is true only during UpdateProvinces, and ValidationPropertyChanged reads it to
        /// suppress validation.
        /// </summary>
        private bool _updatingProvinceLookup;

        private async Task InitializeProvince()
        {
            List<DictionaryItem> list = new List<DictionaryItem>();
            try
            {
                // The principal residence country is used when it is not empty, and
                // ProvinceCanadaId otherwise. Destination pages prefer the destination property's
                // country when that is not empty. For example, a destination page with an empty
                // destination country falls back to the principal residence country.
                var countryID = !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId) ? _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId : ProvinceCanadaId;
                var country = LocationOfDependant.IsDestinationAddress && !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId) ? _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId :  countryID;

                list = await _dictionaryService.Get("provinces", country); 

                // New province selections go through OnProvinceSelected.
                LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(list.Select(x => new DictionaryItemStringModel(x)), OnProvinceSelected);

                var provinceIdInProfile = LocationOfDependant.IsDestinationAddress ? _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.ProvinceId : _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;
                

                // This selects the profile's province by ID, or null when no list item matches.
                LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces?.FirstOrDefault(x => x.Id == provinceIdInProfile);
            }
            catch (Exception ex)
            {
                // If loading fails, the list is left empty with a blank item selected, the error
                // is reported to App Center, and the refresh continues.
                var emptyProvince = new DictionaryItemStringModel("", "");
                LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>();
                LocationOfDependant.Provinces.Selected = emptyProvince;
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// There is no catch here, so a failure to load countries propagates out of OnRefresh after
        /// its finally block has run.
        /// </summary>
        private async Task InitializeCountry()
        {
            try
            {
                // Set before the profile's country is selected, so any OnCountrySelected call
                // during initialization keeps the province list that InitializeProvince builds
                // next.
                _initializingCountryLookup = true;

                List<DictionaryItem> list = await _dictionaryService.Get("countries");
               
                LocationOfDependant.Countries = new SelectableListModel<DictionaryItemStringModel>(list.Select(x => new DictionaryItemStringModel(x)), OnCountrySelected);
             
                var countryIdInProfile = LocationOfDependant.IsDestinationAddress ? _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId : _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId;
               
                LocationOfDependant.Countries.Selected = LocationOfDependant.Countries?.FirstOrDefault(x => x.Id == countryIdInProfile);
            }
            finally
            {
                _initializingCountryLookup = false;
            }
        }

        /// <summary>
        /// The selection updates both the model and the cached profile, so
        /// UpdateMoveProfileIfNeeded later saves it.
        /// </summary>
        private void OnProvinceSelected(DictionaryItemStringModel item)
        {
            LocationOfDependant.SelectedProvince = item;
            if (LocationOfDependant.IsDestinationAddress)
            {
                _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.ProvinceId = item.Id;
            } else 
            {
                _moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;  
            }
        }

        /// <summary>
        /// Async void because it is a selection callback; the caller cannot await it, so an
        /// exception from UpdateProvinces is caught and reported here.
        /// </summary>
        private async void OnCountrySelected(DictionaryItemStringModel item)
        {
            // The country ID goes into the cached profile first, in the destination or principal
            // address depending on the page.
            LocationOfDependant.SelectedCountry = item;
            if (LocationOfDependant.IsDestinationAddress)
            {
                _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.CountryId = item.Id;
            } else 
            {
                _moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id; 
               
            }
           
            // Outside initialization, a new country reloads its provinces; any error is caught and
            // reported here.
            if (!_initializingCountryLookup)
            {
                try
                {
                    await UpdateProvinces(item.Id);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }
            }
        }

        /// <summary>
        /// The old province is cleared before fetching, so a province from the previous country is
        /// never kept; the new list starts with no selection. Fetch errors propagate to
        /// OnCountrySelected after the finally block has reset the flag.
        /// </summary>
        private async Task UpdateProvinces(string SelectedCountryId)
        {
            try
            {
                _updatingProvinceLookup = true;

                LocationOfDependant.SelectedProvince = null;
                List<DictionaryItem> list = await _dictionaryService.Get("provinces", SelectedCountryId);

                LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(list.Select(x => new DictionaryItemStringModel(x)), OnProvinceSelected);
            }
            finally
            {
                _updatingProvinceLookup = false;
            }
        }

        /// <summary>
        /// Builds the address from the current model; null-conditional access means a missing model
        /// or selection gives "" for the IDs and null for Address, City and PostalCode.
        /// </summary>
        public AddressDetails CreateAddressDetails()
        {
            return new AddressDetails
            {
                Address = LocationOfDependant?.PrincipalAddress,
                ProvinceId = LocationOfDependant?.SelectedProvince?.Id ?? "",
                ProvinceOther = LocationOfDependant?.SelectedProvince?.Id ?? "",
                CountryId =  LocationOfDependant?.SelectedCountry?.Id ?? "",
                City = LocationOfDependant?.City,
                PostalCode = LocationOfDependant?.PostalCode
            };
        }
        #endregion
    }
}
