/*
 * Collects the origin address, the destination address and, when dependants live at a third
 * location, the dependants' address for a claim eligibility step, filling them first from the
 * current move profile and then from the saved draft. OnRefresh loads the profile, builds one
 * LocationOfDependantModel per address, connects their change events to validation, builds the
 * country lists before the province lists, registers the rules and finally applies the draft.
 * Country and province pickers are SelectableListModel lists taken from the dictionary service.
 * Their selection callbacks write each pick into the shared _moveProfile and reload the provinces
 * when a country changes. The flags _initializingCountryLookup and _reselectingOriginCountry and
 * the counter _provinceReloadCount keep these callbacks from reloading or validating at the wrong
 * moment. OnNext validates, writes the addresses to the draft, sends the profile back and saves
 * before moving on; OnBack does the same without validating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmValidation;
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility
{
    using System.ComponentModel;
    using System.Threading.Tasks;

    /// <summary>
    /// One LocationOfDependantModel type serves all three addresses. Only their titles and
    /// IsDestinationAddress tell them apart, so each model's own field names are bare ("City",
    /// "PostalCode") and carry no hint of which address raised them.
    /// </summary>
    public class UtilitiesEligibilityViewModel : BaseTravelEligibilityViewModel
    {
        /// <summary>
        /// True while a country list is being built and set from the profile. The country callbacks
        /// then skip their province reload, because the province initializers that run next load
        /// that list and pick the profile's province instead of the first entry.
        /// </summary>
        private bool _initializingCountryLookup;
        /// <summary>
        /// Counts the province reloads in flight. Each reload raises it before its first await and
        /// lowers it in its finally. Overlapping origin and destination reloads reach 2, and the
        /// lookup counts as busy until both have ended and the count is back to 0.
        /// </summary>
        private int _provinceReloadCount;
        /// <summary>
        /// True while at least one reload of any of the three lists runs. During that time field
        /// changes skip validation and the draft's provinces wait in RefreshEligibilityFromDraft.
        /// </summary>
        private bool _updatingProvinceLookup => _provinceReloadCount > 0;
        /// <summary>
        /// Set only while the origin country list is rebuilt without its placeholder and the same
        /// country is picked again, so that second pick does not start another province reload.
        /// </summary>
        private bool _reselectingOriginCountry;
        /// <summary>
        /// Country dictionary fetched on first need and reused by every later country list,
        /// including the origin list that is rebuilt once the placeholder is dropped.
        /// </summary>
        private List<DictionaryItem> _countryDictionary;
        /// <summary>
        /// Profile loaded on each unblocked refresh. The selection callbacks write the chosen
        /// countries and provinces into it, and UpdateMoveProfileIfNeeded sends it back as a whole.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Third-location flag from the profile. True adds the dependants' address and its rules
        /// and starts the origin lists at a placeholder. False or null takes the origin from the
        /// profile residence.
        /// </summary>
        private bool? _showLocationOfDependant;
        /// <summary>
        /// Dependants' address. It is built on every refresh, but it is filled from the draft,
        /// validated and saved only when ShowLocationOfDependant is true.
        /// </summary>
        private LocationOfDependantModel _locationOfDependant;
        /// <summary>
        /// Origin address. Its country and province lists begin with a "Select" placeholder when
        /// dependants are at a third location.
        /// </summary>
        private LocationOfDependantModel _originAddress;
        /// <summary>
        /// Destination address, filled from the profile's destination property address and then
        /// from the draft.
        /// </summary>
        private LocationOfDependantModel _destinationAddress;

        public UtilitiesEligibilityViewModel(IDialogService dialogService) : base(dialogService)
        {
        }

        // ReSharper disable once InconsistentNaming
        private Galvifen.Freedom7.Mobile.Services.Contracts.IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<Galvifen.Freedom7.Mobile.Services.Contracts.IMoveProfileService>();

        /// <summary>
        /// Raises a change notification on every set, even when the value is the same.
        /// </summary>
        public bool? ShowLocationOfDependant
        {
            get => _showLocationOfDependant;
            set
            {
                _showLocationOfDependant = value;
                RaisePropertyChanged(() => ShowLocationOfDependant);
            }
        }

        /// <summary>
        /// Replaced by a new instance on each refresh. OnRefresh attaches the validation handler to
        /// that new instance.
        /// </summary>
        public LocationOfDependantModel LocationOfDependant
        {
            get => _locationOfDependant;
            set
            {
                _locationOfDependant = value;
                RaisePropertyChanged(() => LocationOfDependant);
            }
        }

        public LocationOfDependantModel OriginAddress
        {
            get => _originAddress;
            set
            {
                _originAddress = value;
                RaisePropertyChanged(() => OriginAddress);
            }
        }

        public LocationOfDependantModel DestinationAddress
        {
            get => _destinationAddress;
            set
            {
                _destinationAddress = value;
                RaisePropertyChanged(() => DestinationAddress);
            }
        }

        /// <summary>
        /// Order matters. The profile comes first, then the three models, then the countries, then
        /// the provinces and then the rules. The draft is applied after the busy state ends, and
        /// only then is validation allowed and the base refresh run.
        /// </summary>
        protected override async Task OnRefresh()
        {
            // While blocked, the profile and the three models stay as they are and only the base
            // refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                IsBusy = true;

                // With no current move, no profile is loaded and the address models are not built
                // here.
                if (AppSettings.CurrentMove != null)
                {
                    // The service is resolved from the IoC container on each access of
                    // _moveProfileService.
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    TravelDraftState.SetMoveTypeByName(_moveProfile?.BasicInfo?.MoveType);
                    // This is nullable. A null value passes neither the "== true" nor the "==
                    // false" checks below, so the dependants' fields are skipped and the origin
                    // model is not given the profile.
                    ShowLocationOfDependant = _moveProfile?.BasicInfo?.LocatedInThirdLocation;

                    // The destination model always receives the profile. All three models show the
                    // move's route as "City, Province" text, e.g. origin "Halifax, NS", with their
                    // origin, destination and move-type inputs disabled.
                    DestinationAddress = new LocationOfDependantModel(_moveProfile)
                    {
                        IsDestinationAddress = true,
                        LocationOfDependantsTitle = TextSource.GetText("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS"),
                        DestinationAddressTitle = TextSource.GetText("MOVEPROFILE_DESTADDRESS"),
                        OriginEnabled = false,
                        DestinationEnabled = false,
                        MoveTypeEnabled = false,
                        OriginLocation = $"{AppSettings.CurrentMove?.OriginCity}, {AppSettings.CurrentMove?.OriginProvince}",
                        DestinationLocation = $"{AppSettings.CurrentMove?.DestinationCity}, {AppSettings.CurrentMove?.DestinationProvince}"
                    };

                    // Only an exact false hands the profile to the origin model. True and null
                    // both pass null.
                    OriginAddress = new LocationOfDependantModel(ShowLocationOfDependant == false? _moveProfile : null)
                    {
                        IsDestinationAddress = false,
                        LocationOfDependantsTitle = TextSource.GetText("RENTAL_EXPENSES_ORIGIN_DETAILS_TITLE"),
                        DestinationAddressTitle = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"),
                        OriginEnabled = false,
                        DestinationEnabled = false,
                        MoveTypeEnabled = false,
                        OriginLocation = $"{AppSettings.CurrentMove?.OriginCity}, {AppSettings.CurrentMove?.OriginProvince}",
                        DestinationLocation = $"{AppSettings.CurrentMove?.DestinationCity}, {AppSettings.CurrentMove?.DestinationProvince}"
                    };

                    // The dependants' model always receives the profile, whatever the flag.
                    LocationOfDependant  = new LocationOfDependantModel(_moveProfile)
                    {
                        IsDestinationAddress = false,
                        LocationOfDependantsTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE"),
                        DestinationAddressTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE"),
                        OriginEnabled = false,
                        DestinationEnabled = false,
                        MoveTypeEnabled = false,
                        OriginLocation = $"{AppSettings.CurrentMove?.OriginCity}, {AppSettings.CurrentMove?.OriginProvince}",
                        DestinationLocation = $"{AppSettings.CurrentMove?.DestinationCity}, {AppSettings.CurrentMove?.DestinationProvince}"
                    };

                    // The same handler serves all three models, so a change to a tracked field in
                    // any of them reaches ValidateEligibility with its bare property name.
                    LocationOfDependant.PropertyChanged += LocationOfDependant_PropertyChanged;
                    OriginAddress.PropertyChanged += LocationOfDependant_PropertyChanged;
                    DestinationAddress.PropertyChanged += LocationOfDependant_PropertyChanged;

                    // The profile residence prefills exactly one model, chosen by the flag below.
                    var principalResidence = _moveProfile?.MoveDetails?.PrincipalResidence;
                    if (principalResidence != null)
                    {
                        // True sends the residence to the dependants' model. False and null both
                        // fall through to the origin model.
                        if (ShowLocationOfDependant == true)
                        {
                            LocationOfDependant.PrincipalAddress = principalResidence.Address;
                            LocationOfDependant.City = principalResidence.City;
                            LocationOfDependant.PostalCode = principalResidence.PostalCode;
                        }
                        else
                        {
                            OriginAddress.PrincipalAddress = principalResidence.Address;
                            OriginAddress.City = principalResidence.City;
                            OriginAddress.PostalCode = principalResidence.PostalCode;
                        }
                    }

                    // The destination model is prefilled from the profile's destination property
                    // address when there is one.
                    var destinationAddress = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress;
                    if (destinationAddress != null)
                    {
                        DestinationAddress.PrincipalAddress = destinationAddress.Address;
                        DestinationAddress.City = destinationAddress.City;
                        DestinationAddress.PostalCode = destinationAddress.PostalCode;
                    }

                    // Countries are filled while _initializingCountryLookup blocks the province
                    // reloads. Each province list is then loaded for the profile's country, and
                    // the saved province is selected instead of the first entry.
                    await InitializeDestinationCountry();
                    await InitializeOriginAndLocationOfDependantCountry();
                    await InitializeDestinationProvince();
                    await InitializeOriginProvince();
                    await InitializeLocationOfDependantProvince();

                    // Rules are registered after the flag and the new models exist, because which
                    // rules are added depends on the flag.
                    AddLocationOfDependantValidationRules();
                }
            }
            finally
            {
                IsBusy = false;
            }

            // Applies the saved draft over the profile values. It runs even when no move is
            // current.
            RefreshEligibilityFromDraft();

            // On a first refresh this flag is set only after the draft values are in place, so
            // filling the fields does not show errors; later edits are validated.
            _canValidate = true;
            await base.OnRefresh();
        }

        /// <summary>
        /// The base builds the model from the draft. Each address present in it is copied into its
        /// model, its country is picked by id, and its province is applied by a background wait
        /// that outlasts this call.
        /// </summary>
        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            var model = base.RefreshEligibilityFromDraft();

            // With no origin details in the draft, the profile values stay.
            if (model.OriginAddressDetails != null)
            {
                OriginAddress.PrincipalAddress = model.OriginAddressDetails.Address;
                OriginAddress.City = model.OriginAddressDetails.City;
                OriginAddress.PostalCode = model.OriginAddressDetails.PostalCode;
                // The country is matched by id, and an unknown id leaves no selection. The pick
                // goes through OnOriginCountrySelected, which may start UpdateOriginProvinces, and
                // that raises the counter before the wait below begins.
                OriginAddress.Countries.Selected = OriginAddress?.Countries?.FirstOrDefault(c => c.Id == model.OriginAddressDetails.CountryId);

                // Poll every 10 ms until any province reload has finished, then apply the draft's
                // province. Picking the country just above can start a province reload that
                // replaces the list and selects its first entry; waiting keeps that reload from
                // overwriting the saved province. The wait runs on this (UI) thread, as the
                // reload does, so it cannot look between the reload's end and its selection, and
                // the lists and their validation change on one thread only.
                new Func<Task>(async () =>
                {
                    // The counter is shared by all three lists, so this also waits out a
                    // destination or dependants' reload.
                    while (_updatingProvinceLookup)
                    {
                        await Task.Delay(10);
                    }

                    // The lambda is started and not awaited, so the province is set after
                    // RefreshEligibilityFromDraft has already returned.
                    OriginAddress.Provinces.Selected = OriginAddress?.Provinces?.FirstOrDefault(c => c.Id == model.OriginAddressDetails.ProvinceId);
                })();
            }

            // The dependants' draft address is used only when the section is shown.
            if (model.AddressDetails != null)
            {
                if (ShowLocationOfDependant == true)
                {
                    LocationOfDependant.PrincipalAddress = model.AddressDetails.Address;
                    LocationOfDependant.City = model.AddressDetails.City;
                    LocationOfDependant.PostalCode = model.AddressDetails.PostalCode;
                    // Picking the country goes through OnLocationOfDependantCountrySelected, which
                    // reloads the dependants' provinces once initialization is over.
                    LocationOfDependant.Countries.Selected = LocationOfDependant?.Countries?.FirstOrDefault(c => c.Id == model.AddressDetails.CountryId);

                    // Same wait as for the origin, then the draft's dependants' province is
                    // applied by id.
                    new Func<Task>(async () =>
                    {
                        while (_updatingProvinceLookup)
                        {
                            await Task.Delay(10);
                        }

                        LocationOfDependant.Provinces.Selected = LocationOfDependant?.Provinces?.FirstOrDefault(c => c.Id == model.AddressDetails.ProvinceId);
                    })();
                }
            }

            // The destination draft address overrides the profile's destination property address.
            if (model.DestinationAddressDetails != null)
            {
                DestinationAddress.PrincipalAddress = model.DestinationAddressDetails.Address;
                DestinationAddress.City = model.DestinationAddressDetails.City;
                DestinationAddress.PostalCode = model.DestinationAddressDetails.PostalCode;
                // Picking the country goes through OnDestinationCountrySelected, which reloads the
                // destination provinces and selects the first one.
                DestinationAddress.Countries.Selected = DestinationAddress?.Countries?.FirstOrDefault(c => c.Id == model.DestinationAddressDetails.CountryId);

                // Waits until no reload runs, so the draft's destination province replaces the
                // first-entry pick that the reload made.
                new Func<Task>(async () =>
                {
                    while (_updatingProvinceLookup)
                    {
                        await Task.Delay(10);
                    }

                    DestinationAddress.Provinces.Selected = DestinationAddress?.Provinces?.FirstOrDefault(c => c.Id == model.DestinationAddressDetails.ProvinceId);
                })();
            }

            // OnRefresh ignores the returned model; only the field assignments above matter there.
            return model;
        }

        public override void ViewAppearing()
        {
            // Subscribes to this view model's own changes while the view is visible.
            // ViewDisappearing removes the handler, so repeated appearances do not stack it.
            PropertyChanged += LocationOfDependant_PropertyChanged;
            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            PropertyChanged -= LocationOfDependant_PropertyChanged;
            base.ViewDisappearing();
        }

        /// <summary>
        /// Maps ValidationErrors onto each model's error text and validity flags, either for one
        /// changed field or, when propertyName is empty, for all fields. Nothing happens until
        /// _canValidate is set.
        /// </summary>
        protected override void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                // Validate runs every registered rule and fills ValidationErrors, keyed like
                // "OriginAddress.City".
                if (!Validate())
                {
                    // A bare name updates that field in all three models, since the handler cannot
                    // tell which model sent it. For example, typing a destination city raises
                    // "City", and the origin, destination and (when shown) dependants' city errors
                    // all refresh.
                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("OriginAddress.PrincipalAddress")
                        || propertyName.Equals("PrincipalAddress"))
                    {
                        // When no error has this key, FirstOrDefault returns a default pair whose
                        // Value is null, so the error text becomes null and the field counts as
                        // valid.
                        var addressError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("OriginAddress.PrincipalAddress"));
                        OriginAddress.AddressError = addressError.Value;
                        OriginAddress.IsValidAddress = string.IsNullOrEmpty(addressError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("OriginAddress.City")
                        || propertyName.Equals("City"))
                    {
                        KeyValuePair<string, string> cityError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("OriginAddress.City"));
                        OriginAddress.CityError = cityError.Value;
                        OriginAddress.IsValidCity = string.IsNullOrEmpty(cityError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("OriginAddress.PostalCode")
                        || propertyName.Equals("PostalCode"))
                    {
                        var postalCodeError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("OriginAddress.PostalCode"));
                        OriginAddress.PostalCodeError = postalCodeError.Value;
                        OriginAddress.IsValidPostalCode = string.IsNullOrEmpty(postalCodeError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("OriginAddress.SelectedProvince")
                        || propertyName.Equals("SelectedProvince"))
                    {
                        var provinceError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedProvince"));
                        OriginAddress.ProvinceError = provinceError.Value;
                        OriginAddress.IsValidProvince = string.IsNullOrEmpty(provinceError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("OriginAddress.SelectedCountry")
                        || propertyName.Equals("SelectedCountry"))
                    {
                        var countryError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedCountry"));
                        OriginAddress.CountryError = countryError.Value;
                        OriginAddress.IsValidCountry = string.IsNullOrEmpty(countryError.Value);
                    }

                    // Destination fields follow the same pattern with "DestinationAddress." keys.
                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("DestinationAddress.PrincipalAddress")
                        || propertyName.Equals("PrincipalAddress"))
                    {
                        var addressError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("DestinationAddress.PrincipalAddress"));
                        DestinationAddress.AddressError = addressError.Value;
                        DestinationAddress.IsValidAddress = string.IsNullOrEmpty(addressError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("DestinationAddress.City")
                        || propertyName.Equals("City"))
                    {
                        KeyValuePair<string, string> cityError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("DestinationAddress.City"));
                        DestinationAddress.CityError = cityError.Value;
                        DestinationAddress.IsValidCity = string.IsNullOrEmpty(cityError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("DestinationAddress.PostalCode")
                        || propertyName.Equals("PostalCode"))
                    {
                        var postalCodeError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("DestinationAddress.PostalCode"));
                        DestinationAddress.PostalCodeError = postalCodeError.Value;
                        DestinationAddress.IsValidPostalCode = string.IsNullOrEmpty(postalCodeError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("DestinationAddress.SelectedProvince")
                        || propertyName.Equals("SelectedProvince"))
                    {
                        var provinceError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("DestinationAddress.SelectedProvince"));
                        DestinationAddress.ProvinceError = provinceError.Value;
                        DestinationAddress.IsValidProvince = string.IsNullOrEmpty(provinceError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName)
                        || propertyName.Equals("DestinationAddress.SelectedCountry")
                        || propertyName.Equals("SelectedCountry"))
                    {
                        var countryError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("DestinationAddress.SelectedCountry"));
                        DestinationAddress.CountryError = countryError.Value;
                        DestinationAddress.IsValidCountry = string.IsNullOrEmpty(countryError.Value);
                    }

                    // The dependants' fields are checked only when the section is shown, matching
                    // the rules that were registered for it.
                    if (ShowLocationOfDependant == true)
                    {
                        if (string.IsNullOrEmpty(propertyName)
                            || propertyName.Equals("LocationOfDependant.PrincipalAddress")
                            || propertyName.Equals("PrincipalAddress"))
                        {
                            var addressError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("LocationOfDependant.PrincipalAddress"));
                            LocationOfDependant.AddressError = addressError.Value;
                            LocationOfDependant.IsValidAddress = string.IsNullOrEmpty(addressError.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName)
                            || propertyName.Equals("LocationOfDependant.City")
                            || propertyName.Equals("City"))
                        {
                            KeyValuePair<string, string> cityError = ValidationErrors
                                .FirstOrDefault(x => x.Key.Equals("LocationOfDependant.City"));
                            LocationOfDependant.CityError = cityError.Value;
                            LocationOfDependant.IsValidCity = string.IsNullOrEmpty(cityError.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName)
                            || propertyName.Equals("LocationOfDependant.PostalCode")
                            || propertyName.Equals("PostalCode"))
                        {
                            var postalCodeError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("LocationOfDependant.PostalCode"));
                            LocationOfDependant.PostalCodeError = postalCodeError.Value;
                            LocationOfDependant.IsValidPostalCode = string.IsNullOrEmpty(postalCodeError.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName)
                            || propertyName.Equals("LocationOfDependant.SelectedProvince")
                            || propertyName.Equals("SelectedProvince"))
                        {
                            var provinceError = ValidationErrors
                                .FirstOrDefault(x => x.Key.Equals("LocationOfDependant.SelectedProvince"));
                            LocationOfDependant.ProvinceError = provinceError.Value;
                            LocationOfDependant.IsValidProvince = string.IsNullOrEmpty(provinceError.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName)
                            || propertyName.Equals("LocationOfDependant.SelectedCountry")
                            || propertyName.Equals("SelectedCountry"))
                        {
                            var countryError = ValidationErrors
                            .FirstOrDefault(x => x.Key.Equals("LocationOfDependant.SelectedCountry"));
                            LocationOfDependant.CountryError = countryError.Value;
                            LocationOfDependant.IsValidCountry = string.IsNullOrEmpty(countryError.Value);
                        }
                    }
                }
                else
                {
                    // When every rule passes, all errors are cleared and every field is marked
                    // valid, including those of the hidden dependants' model.
                    OriginAddress.AddressError = string.Empty;
                    OriginAddress.CityError = string.Empty;
                    OriginAddress.PostalCodeError = string.Empty;
                    OriginAddress.ProvinceError = string.Empty;
                    OriginAddress.CountryError = string.Empty;
                    OriginAddress.IsValidAddress = OriginAddress.IsValidCity = OriginAddress.IsValidPostalCode = OriginAddress.IsValidProvince = OriginAddress.IsValidCountry = true;

                    DestinationAddress.AddressError = string.Empty;
                    DestinationAddress.CityError = string.Empty;
                    DestinationAddress.PostalCodeError = string.Empty;
                    DestinationAddress.ProvinceError = string.Empty;
                    DestinationAddress.CountryError = string.Empty;
                    DestinationAddress.IsValidAddress = DestinationAddress.IsValidCity = DestinationAddress.IsValidPostalCode = DestinationAddress.IsValidProvince = DestinationAddress.IsValidCountry = true;

                    LocationOfDependant.AddressError = string.Empty;
                    LocationOfDependant.CityError = string.Empty;
                    LocationOfDependant.PostalCodeError = string.Empty;
                    LocationOfDependant.ProvinceError = string.Empty;
                    LocationOfDependant.CountryError = string.Empty;
                    LocationOfDependant.IsValidAddress = LocationOfDependant.IsValidCity = LocationOfDependant.IsValidPostalCode = LocationOfDependant.IsValidProvince = LocationOfDependant.IsValidCountry = true;
                }

                // Runs after every validation pass, so the Next command's state follows the latest
                // result.
                NextCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// No rules are added here. AddLocationOfDependantValidationRules registers them once the
        /// profile, and so the flag, is known.
        /// </summary>
        public override void AddValidationRules()
        {
        }

        /// <summary>
        /// Sends the whole profile, including the picks the selection callbacks wrote into it, and
        /// returns ServiceSucceeded as it stands after the call. It reads
        /// AppSettings.CurrentMove.MoveId directly, so a current move is expected.
        /// </summary>
        protected async Task<bool> UpdateMoveProfileIfNeeded()
        {
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile),
                false);
            return ServiceSucceeded;
        }

        /// <summary>
        /// Clears all rules first, so each refresh neither duplicates rules nor keeps the
        /// dependants' rules after the flag turns off. Every key is the model property name, a dot
        /// and the field name, e.g. "OriginAddress.City", which are the exact strings
        /// ValidateEligibility looks up. The rule bodies are lambdas that read the current model
        /// instances when they run.
        /// </summary>
        private void AddLocationOfDependantValidationRules()
        {
            Validator.RemoveAllRules();

            if (ShowLocationOfDependant == true)
            {
                // The dependants' fields are required only when dependants live at a third
                // location.
                Validator.AddRule(nameof(LocationOfDependant) + "." + nameof(LocationOfDependant.PrincipalAddress),
                    () => RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.PrincipalAddress),
                        TextSource.GetText("PRAVALIDATION_ADDRESSREQUIRED")));

                Validator.AddRule(nameof(LocationOfDependant) + "." + nameof(LocationOfDependant.City),
                    () => RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.City),
                        TextSource.GetText("_MOBILE_ENTERCITY")));

                Validator.AddRule(nameof(LocationOfDependant) + "." + nameof(LocationOfDependant.PostalCode),
                    () => RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.PostalCode),
                        TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED")));

                Validator.AddRule(nameof(LocationOfDependant) + "." + nameof(LocationOfDependant.SelectedProvince),
                    () => RuleResult.Assert(LocationOfDependant.SelectedProvince != null,
                        TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

                Validator.AddRule(nameof(LocationOfDependant) + "." + nameof(LocationOfDependant.SelectedCountry),
                    () => RuleResult.Assert(LocationOfDependant.SelectedCountry != null,
                        TextSource.GetText("PLEASE_SELECT_COUNTRY")));
            }

            #region Origin Address
            // Origin rules always apply. The country and province rules below also reject the
            // "Select" placeholder, which only the origin lists can contain.
            Validator.AddRule(nameof(OriginAddress) + "." + nameof(OriginAddress.PrincipalAddress),
                () => RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PrincipalAddress),
                    TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED")));

            Validator.AddRule(nameof(OriginAddress) + "." + nameof(OriginAddress.City),
                () => RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.City),
                    TextSource.GetText("_MOBILE_ENTERCITY")));

            Validator.AddRule(nameof(OriginAddress) + "." + nameof(OriginAddress.PostalCode),
                () => RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PostalCode),
                    TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED")));

            // A placeholder selection has Id "Select" and fails here just like an empty selection.
            Validator.AddRule(nameof(OriginAddress) + "." + nameof(OriginAddress.SelectedProvince),
                () => RuleResult.Assert(OriginAddress.SelectedProvince != null && OriginAddress.SelectedProvince.Id != "Select",
                    TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

            Validator.AddRule(nameof(OriginAddress) + "." + nameof(OriginAddress.SelectedCountry),
                () => RuleResult.Assert(OriginAddress.SelectedCountry != null && OriginAddress.SelectedCountry.Id != "Select",
                    TextSource.GetText("PLEASE_SELECT_COUNTRY")));
            #endregion

            #region Destination Address
            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.PrincipalAddress),
                () => RuleResult.Assert(!string.IsNullOrEmpty(DestinationAddress.PrincipalAddress),
                    TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED")));

            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.City),
                () => RuleResult.Assert(!string.IsNullOrEmpty(DestinationAddress.City),
                    TextSource.GetText("_MOBILE_ENTERCITY")));

            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.PostalCode),
                () => RuleResult.Assert(!string.IsNullOrEmpty(DestinationAddress.PostalCode),
                    TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED")));

            // Destination lists have no placeholder, so any selection satisfies these two rules.
            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.SelectedProvince),
                () => RuleResult.Assert(DestinationAddress.SelectedProvince != null,
                    TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

            Validator.AddRule(nameof(DestinationAddress) + "." + nameof(DestinationAddress.SelectedCountry),
                () => RuleResult.Assert(DestinationAddress.SelectedCountry != null,
                    TextSource.GetText("PLEASE_SELECT_COUNTRY")));
            #endregion
        }

        /// <summary>
        /// Receives changes from the three address models and, while the view is visible, from this
        /// view model itself.
        /// </summary>
        private void LocationOfDependant_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e.PropertyName))
            {
                ValidateEligibility(e.PropertyName);
            }
        }
        /// <summary>
        /// Only the five tracked field names trigger validation, and none do while a province
        /// reload runs. This way a list swap during a reload and its automatic first-entry pick do
        /// not raise errors.
        /// </summary>
        private bool ValidationPropertyChanged(string propertyName) => !_updatingProvinceLookup && (propertyName.Equals("SelectedCountry") || propertyName.Equals("SelectedProvince") || propertyName.Equals("PrincipalAddress") || propertyName.Equals("City") || propertyName.Equals("PostalCode"));

        /// <summary>
        /// Loads provinces for the profile's destination country, or for ProvinceCanadaId when the
        /// profile has none, then selects the profile's province. With no match nothing is
        /// selected.
        /// </summary>
        private async Task InitializeDestinationProvince()
        {
            var provinces = await _dictionaryService.Get("provinces",
                !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId) ?
                    _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId :
                    ProvinceCanadaId);

            DestinationAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                provinces.Select(x => new DictionaryItemStringModel(x)), OnDestinationProvinceSelected);

            var provinceIdInProfile = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.ProvinceId;

            DestinationAddress.Provinces.Selected =
                DestinationAddress.Provinces.FirstOrDefault(x => x.Id == provinceIdInProfile);
        }

        /// <summary>
        /// Uses the residence country, or ProvinceCanadaId, because the dependants' address is
        /// stored in the profile residence.
        /// </summary>
        private async Task InitializeLocationOfDependantProvince()
        {
            var provinces = await _dictionaryService.Get("provinces",
                !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId) ?
                    _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId :
                    ProvinceCanadaId);

            var provinceIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;

            // The dependants' list is built only when the section is shown; otherwise the fetched
            // provinces are not used.
            if(ShowLocationOfDependant == true)
            {
                LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);

                LocationOfDependant.Provinces.Selected =
                    LocationOfDependant.Provinces.FirstOrDefault(x => x.Id == provinceIdInProfile);
            }
        }

        /// <summary>
        /// Chooses between a province list prefilled from the residence and a list that holds only
        /// the placeholder, depending on the flag.
        /// </summary>
        private async Task InitializeOriginProvince()
        {
            // Unset counts as false: the origin is the profile's residence, its country preselected.
            if (ShowLocationOfDependant != true)
            {
                // Falls back to the id "CAN" when the residence has no country.
                var provinces = await _dictionaryService.Get("provinces",
                !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId)
                    ? _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId
                    : "CAN");
                var provinceIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;

                OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                    provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);

                // In this branch the first clause is false, so the entry whose id equals the
                // residence's province id is selected, or none if there is no match.
                OriginAddress.Provinces.Selected =
                    OriginAddress.Provinces.FirstOrDefault(x => ShowLocationOfDependant == true ||  x.Id == provinceIdInProfile);
            }
            else
            {
                // With dependants at a third location the origin starts with just the placeholder.
                // Real provinces arrive when a country is picked and UpdateOriginProvinces runs.
                OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                    new List<DictionaryItemStringModel>(), OnOriginProvinceSelected);

                OriginAddress.Provinces.Insert(0, new DictionaryItemStringModel("Select", TextSource.GetText("COMMON_DROPDOWNHINT")));
            }
        }

        /// <summary>
        /// Ignores null and the placeholder. The pick is copied to the residence only when the flag
        /// is exactly false, because only then is the origin the residence.
        /// </summary>
        private void OnOriginProvinceSelected(DictionaryItemStringModel item)
        {
            if (item != null && item.Id != "Select")
            {
                OriginAddress.SelectedProvince = item;

                if (ShowLocationOfDependant == false)
                {
                    // Expects the profile, its MoveDetails and its PrincipalResidence to exist.
                    _moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
                    _moveProfile.MoveDetails.PrincipalResidence.ProvinceOther = item.Title;
                }
            }
        }

        /// <summary>
        /// The flag is raised so that the preselection below does not make
        /// OnDestinationCountrySelected reload the provinces and pick the first one.
        /// </summary>
        private async Task InitializeDestinationCountry()
        {
            _initializingCountryLookup = true;
            try
            {
                // The shared cache means the second country initializer skips the lookup.
                if (_countryDictionary == null)
                {
                    _countryDictionary = await _dictionaryService.Get("countries");
                }

                DestinationAddress.Countries = new SelectableListModel<DictionaryItemStringModel>(
                    _countryDictionary.Select(x => new DictionaryItemStringModel(x)),
                    OnDestinationCountrySelected);

                var countryIdInProfile = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.PropertyAddress?.CountryId;

                // Selecting here runs OnDestinationCountrySelected, which stores the id in the
                // profile but skips the reload because of the flag.
                DestinationAddress.Countries.Selected =
                    DestinationAddress.Countries.FirstOrDefault(x => x.Id == countryIdInProfile);
            }
            finally
            {
                // Cleared in finally, so a failed lookup does not leave the province reloads
                // switched off.
                _initializingCountryLookup = false;
            }
        }

        /// <summary>
        /// Fills the dependants' and the origin's country lists, both preselected from the
        /// residence country unless the origin has to start at the placeholder.
        /// </summary>
        private async Task InitializeOriginAndLocationOfDependantCountry()
        {
            _initializingCountryLookup = true;
            try
            {
                if (_countryDictionary == null)
                {
                    _countryDictionary = await _dictionaryService.Get("countries");
                }

                // Both lists read the residence country, since the profile keeps the dependants'
                // address there.
                var countryIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId;

                if(ShowLocationOfDependant == true)
                {
                    LocationOfDependant.Countries = new SelectableListModel<DictionaryItemStringModel>(
                    _countryDictionary.Select(x => new DictionaryItemStringModel(x)),
                    OnLocationOfDependantCountrySelected);

                    LocationOfDependant.Countries.Selected =
                        LocationOfDependant.Countries.FirstOrDefault(x => x.Id == countryIdInProfile);
                }

                OriginAddress.Countries = new SelectableListModel<DictionaryItemStringModel>(
                    _countryDictionary.Select(x => new DictionaryItemStringModel(x)), OnOriginCountrySelected);

                if (ShowLocationOfDependant == true)
                {
                    // Example: when the flag is true the list becomes [Select, first country,
                    // ...]. The predicate below is then true for every entry, so FirstOrDefault
                    // picks the placeholder at index 0, which OnOriginCountrySelected ignores.
                    OriginAddress.Countries.Insert(0, new DictionaryItemStringModel("Select", TextSource.GetText("COMMON_DROPDOWNHINT")));
                }

                OriginAddress.Countries.Selected =
                    OriginAddress.Countries.FirstOrDefault(x => ShowLocationOfDependant == true || x.Id == countryIdInProfile);
            }
            finally
            {
                _initializingCountryLookup = false;
            }
        }

        /// <summary>
        /// Handles an origin country pick. The placeholder is ignored; a real pick drops the
        /// placeholder, stores the country and reloads the provinces.
        /// </summary>
        private void OnOriginCountrySelected(DictionaryItemStringModel item)
        {
            if (item != null && item.Id != "Select")
            {
                // On the first real pick while the placeholder is still listed, a background task
                // waits 10 ms, rebuilds the list without it and selects the same country by id.
                // That selection runs this handler again, now without a placeholder, so it does
                // not repeat.
                if (OriginAddress.Countries.Any(x => x.Id == "Select"))
                {
                    Task.Run(async () =>
                    {
                        await Task.Delay(10);
                        OriginAddress.Countries = new SelectableListModel<DictionaryItemStringModel>(
                            _countryDictionary.Select(x => new DictionaryItemStringModel(x)), OnOriginCountrySelected);
                        // Keeps the repeated selection from starting a second province reload,
                        // since the first pick has already started one.
                        _reselectingOriginCountry = true;
                        try
                        {
                            OriginAddress.Countries.Selected = OriginAddress.Countries.FirstOrDefault(x => x.Id == item.Id);
                        }
                        finally
                        {
                            _reselectingOriginCountry = false;
                        }
                    });
                }

                // The pick is stored on the model right away; the list rebuild above happens
                // later.
                OriginAddress.SelectedCountry = item;

                // Only false writes to the residence. With null or true the origin is not the
                // residence.
                if (ShowLocationOfDependant == false)
                {
                    _moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;
                }

                // Starts the reload without awaiting it. The counter is already raised when the
                // call returns, because the increment runs before the lookup's first await.
                if (!_initializingCountryLookup && !_reselectingOriginCountry)
                {
                    UpdateOriginProvinces(item.Id);
                }
            }
        }

        /// <summary>
        /// Writes without checks, so it expects a non-null item and residence. The dependants'
        /// province is stored in the residence fields.
        /// </summary>
        private void OnLocationOfDependantProvinceSelected(DictionaryItemStringModel item)
        {
            LocationOfDependant.SelectedProvince = item;
            _moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
            _moveProfile.MoveDetails.PrincipalResidence.ProvinceOther = item.Title;
        }

        /// <summary>
        /// Stores only the province id on the destination property address; ProvinceOther is left
        /// untouched.
        /// </summary>
        private void OnDestinationProvinceSelected(DictionaryItemStringModel item)
        {
            DestinationAddress.SelectedProvince = item;
            _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.ProvinceId = item.Id;
        }

        /// <summary>
        /// There is no placeholder check, because destination lists never contain one.
        /// </summary>
        private void OnDestinationCountrySelected(DictionaryItemStringModel item)
        {
            DestinationAddress.SelectedCountry = item;
            _moveProfile.MoveDetails.DestinationPropertyInfo.PropertyAddress.CountryId = item.Id;

            if (!_initializingCountryLookup)
            {
                UpdateDestinationProvinces(item.Id);
            }
        }

        /// <summary>
        /// Stores the dependants' country in the residence and reloads its provinces once
        /// initialization is over.
        /// </summary>
        private void OnLocationOfDependantCountrySelected(DictionaryItemStringModel item)
        {
            LocationOfDependant.SelectedCountry = item;
            _moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;

            if (!_initializingCountryLookup)
            {
                UpdateLocationOfDependantProvinces(item.Id);
            }
        }

        /// <summary>
        /// Fetches provinces for the new destination country and swaps in the list. If the lookup
        /// throws, the old list stays and the finally still selects its first entry.
        /// </summary>
        private async Task UpdateDestinationProvinces(string SelectedCountryId)
        {
            try
            {
                // Raised before the await, so callers see the reload as running as soon as this
                // method yields.
                _provinceReloadCount++;
                var provinces = await _dictionaryService.Get("provinces",
                    SelectedCountryId);

                DestinationAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                    provinces.Select(x => new DictionaryItemStringModel(x)), OnDestinationProvinceSelected);
            }
            finally
            {
                _provinceReloadCount--;
                // The selection is made after this reload releases the flag, so the change goes
                // through the normal validation path once no other reload is running. The first
                // province of the new country becomes the selection.
                DestinationAddress.Provinces.Selected = DestinationAddress?.Provinces?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs the lookup even when the section is hidden; only a shown section gets the new list.
        /// </summary>
        private async Task UpdateLocationOfDependantProvinces(string SelectedCountryId)
        {
            try
            {
                _provinceReloadCount++;
                var provinces = await _dictionaryService.Get("provinces",
                    SelectedCountryId);

                if (ShowLocationOfDependant == true)
                {
                    LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                        provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
                }
            }
            finally
            {
                _provinceReloadCount--;
                // Resets the dependants' province to the first entry of the reloaded list after
                // this reload releases the flag.
                LocationOfDependant.Provinces.Selected = LocationOfDependant?.Provinces?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Reloads the origin provinces for the picked country. Its finally step resets the
        /// selection to the first entry.
        /// </summary>
        private async Task UpdateOriginProvinces(string SelectedCountryId)
        {
            try
            {
                _provinceReloadCount++;
                var provinces = await _dictionaryService.Get("provinces",
                    SelectedCountryId);

                OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                    provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
            }
            finally
            {
                _provinceReloadCount--;
                // Resets the origin province to the first entry of the reloaded list after this
                // reload releases the flag.
                OriginAddress.Provinces.Selected = OriginAddress?.Provinces?.FirstOrDefault();
            }
        }

        /// <summary>
        /// Builds the draft's eligibility model from the current selections. ProvinceOther takes
        /// the selected province's title, and a missing selection leaves its id and title null.
        /// </summary>
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            // The destination is always written.
            var eligibilityModel = new EligibilityModel()
            {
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

            // Without the dependants' section, AddressDetails stays unset.
            if (ShowLocationOfDependant == true)
            {
                eligibilityModel.AddressDetails = new AddressDetails()
                {
                    Address = LocationOfDependant.PrincipalAddress,
                    City = LocationOfDependant.City,
                    PostalCode = LocationOfDependant.PostalCode,
                    ProvinceOther = LocationOfDependant.SelectedProvince?.Title,
                    CountryId = LocationOfDependant.SelectedCountry?.Id,
                    ProvinceId = LocationOfDependant.SelectedProvince?.Id
                };
            }
            // The origin is always written, even while its selection is still the placeholder.
            eligibilityModel.OriginAddressDetails = new AddressDetails()
            {
                Address = OriginAddress.PrincipalAddress,
                City = OriginAddress.City,
                PostalCode = OriginAddress.PostalCode,
                ProvinceOther = OriginAddress.SelectedProvince?.Title,
                CountryId = OriginAddress.SelectedCountry?.Id,
                ProvinceId = OriginAddress.SelectedProvince?.Id
            };

            // Stores the model in the draft state, then sends the profile back.
            TravelDraftState.UpdateEligibility(eligibilityModel);
            await UpdateMoveProfileIfNeeded();
        }

        /// <summary>
        /// Keeps the parameter for the navigation in OnNext and OnBack. The title comes from the
        /// draft's long name and is null when there is no draft.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
            Title = _parameter?.DraftState?.LongName;
        }

        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // An empty name refreshes every field's error text before IsValid is read.
                ValidateEligibility(string.Empty);
                // Invalid input keeps the page open with its errors shown, and nothing is saved.
                if (IsValid)
                {
                    // Runs before the draft is updated and saved.
                    SetIsInternational();
                    // UpdateDraftEligibility sends the profile itself, and the next line sends it
                    // once more.
                    await UpdateDraftEligibility(_pageNodeManager.NextStep);
                    await UpdateMoveProfileIfNeeded();
                    await SaveDraft();

                    // Navigation happens only after the draft has been saved.
                    await _pageNodeManager.Next(this, _parameter, true);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Saves the current addresses without validating them, so incomplete input is kept in both
        /// the draft and the profile before going back.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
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
