/*
 * Edits the origin address of a home-purchase claim on top of the dependants' location view model.
 * It loads saved values, fills country and province pick lists from the dictionary service, and
 * validates fields as they change. OnRefresh rebuilds OriginAddress from OriginAddressInit and the
 * current move, then loads countries before provinces, with _canValidate off until it finishes.
 * Property changes on both the view model and OriginAddress go through
 * LocationOfDependant_PropertyChanged, which validates only listed field names and lets
 * ValidateEligibility copy each error onto OriginAddress. CreateOriginAddressDetails turns the
 * edited values back into an AddressDetails.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using System;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Web.Finance1Models;
using Xamarin.Essentials;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo
{
    public class DependantAndOriginLocationClaimViewModel
        : LocationOfDependantClaimViewModel
    {
        /// <summary>
        /// While true, OnLocationOfDependantCountrySelected only records the country and does not
        /// reload provinces, so pre-selecting the saved country cannot replace the saved province
        /// with the first one in the list.
        /// </summary>
        bool _initializingCountryLookup;
        /// <summary>
        /// While true, ValidationPropertyChanged ignores this class's five field names, so
        /// rebuilding the province list and auto-selecting its first entry does not validate those
        /// fields.
        /// </summary>
        bool _updatingProvinceLookup;
        readonly IDialogService _dialogService;

        public IDialogService DialogService { get => _dialogService; }

        LocationOfDependantModel _originAddress;
        /// <summary>
        /// Seed values that are copied into every new OriginAddress on refresh and used to
        /// pre-select country and province. When null, the text fields start null, no country or
        /// province is selected, and the province list falls back to ProvinceCanadaId.
        /// </summary>
        protected AddressDetails OriginAddressInit { get; set; }

        /// <summary>
        /// Replaced with a new instance on each full refresh, so anything holding the previous
        /// instance keeps the old values.
        /// </summary>
        public LocationOfDependantModel OriginAddress
        {
            get { return _originAddress; }
            set
            {
                this._originAddress = value;
                RaisePropertyChanged(() => OriginAddress);
            }
        }

        public DependantAndOriginLocationClaimViewModel(IDialogService dialogService) : base(dialogService)
        {
            _dialogService = dialogService;
            // Starts as an origin form, so OnRefresh takes ShowLocationOfDependant from the move
            // profile unless IsDestinationAddress is set true later.
            IsDestinationAddress = false;
        }

        protected override async Task OnRefresh()
        {
            // When refresh is blocked, the origin form and its lookups are left as they are and
            // only the base refresh runs.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                // Validation stays off while fields and lookups are being filled, so the changes
                // raised by setup produce no error messages; the finally block turns it back on
                // even if a lookup throws.
                _canValidate = false;
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    // The move profile is fetched once and reused on later refreshes.
                    if (_moveProfile == null)
                    {
                        var MProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                        _moveProfile = MProfile;
                    }

                    ShowLocationOfDependant = _moveProfile?.BasicInfo?.LocatedInThirdLocation;

                    if (IsDestinationAddress)
                    {
                        ShowLocationOfDependant = true;
                    }
                    OriginAddress = new LocationOfDependantModel(null)
                    {
                        IsDestinationAddress = false,
                        LocationOfDependantsTitle = TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE"),
                        DestinationAddressTitle = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"),
                        OriginEnabled = false,
                        DestinationEnabled = false,
                        MoveTypeEnabled = false,
                        OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince,
                        DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince
                    };

                    // Saved values are applied after the object initializer, so a missing
                    // OriginAddressInit leaves these fields null.
                    OriginAddress.PrincipalAddress = OriginAddressInit?.Address;
                    OriginAddress.City = OriginAddressInit?.City;
                    OriginAddress.PostalCode = OriginAddressInit?.PostalCode;
                    // Subscribed before the lookups load, but _canValidate is still false, so
                    // selections made during setup skip the origin checks in ValidateEligibility.
                    OriginAddress.PropertyChanged += LocationOfDependant_PropertyChanged;

                    // Countries must load first. InitializeOriginAndLocationOfDependantProvince
                    // then sets its own province list, which the country selection made here
                    // cannot override while _initializingCountryLookup is set.
                    await InitializeOriginAndLocationOfDependantCountry();
                    await InitializeOriginAndLocationOfDependantProvince();

                }
            }
            finally
            {
                IsBusy = false;
                _canValidate = true;
            }

            await base.OnRefresh();
        }

        public override void ViewAppearing()
        {
            // Paired with the removal in ViewDisappearing. Without it, each appearance would add
            // another handler and run validation once more per change.
            PropertyChanged += LocationOfDependant_PropertyChanged;
            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            PropertyChanged -= LocationOfDependant_PropertyChanged;
            base.ViewDisappearing();
        }

        void LocationOfDependant_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // only validate specific fields to avoid resetting all fields on keypress
            if (ValidationPropertyChanged(e.PropertyName))
            {
                ValidateEligibility(e.PropertyName);
            }
        }

        /// <summary>
        /// For example, "City" passes unless a province list is being rebuilt, while
        /// "SelectedProvince" raised during that rebuild is ignored unless the base class accepts
        /// it.
        /// </summary>
        protected override bool ValidationPropertyChanged(string propertyName)
        {
            return base.ValidationPropertyChanged(propertyName) ||
                (!_updatingProvinceLookup && (propertyName.Equals("SelectedCountry")
                || propertyName.Equals("SelectedProvince")
                || propertyName.Equals("PrincipalAddress")
                || propertyName.Equals("City")
                || propertyName.Equals("PostalCode")));
        }

        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // Rule keys carry the "OriginAddress." prefix that ValidateEligibility looks up. The
            // rules read OriginAddress without a null check, so they assume OnRefresh has already
            // created it.
            Validator.AddRule(
                "OriginAddress.PrincipalAddress", () =>
                {
                    return MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PrincipalAddress), TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED"));
                });

            Validator.AddRule(
                "OriginAddress.City", () =>
                {
                    return MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.City), TextSource.GetText("_MOBILE_ENTERCITY"));
                });

            Validator.AddRule(
                "OriginAddress.PostalCode", () =>
                {
                    return MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PostalCode), TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED"));
                });

            Validator.AddRule(
                "OriginAddress.SelectedProvince", () =>
                {
                    return MvvmValidation.RuleResult.Assert(OriginAddress.SelectedProvince != null, TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE"));
                });

            Validator.AddRule(
                "OriginAddress.SelectedCountry", () =>
                {
                    return MvvmValidation.RuleResult.Assert(OriginAddress.SelectedCountry != null, TextSource.GetText("PLEASE_SELECT_COUNTRY"));
                });
        }

        protected override void ValidateEligibility(string propertyName)
        {
            // When validation is off, the origin errors keep their last values, but the base check
            // below still runs.
            if (_canValidate)
            {
                if (!Validate())
                {
                    // Only the block for the changed field runs, so typing in City leaves the
                    // other messages untouched. An empty name updates all five. Both the bare and
                    // the prefixed names match, because the events come from OriginAddress itself
                    // and from the rule keys.
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.PrincipalAddress") || propertyName.Equals("PrincipalAddress"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.PrincipalAddress"));
                        OriginAddress.AddressError = error.Value;
                        OriginAddress.IsValidAddress = String.IsNullOrEmpty(error.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.City") || propertyName.Equals("City"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.City"));
                        OriginAddress.CityError = error.Value;
                        OriginAddress.IsValidCity = String.IsNullOrEmpty(error.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.PostalCode") || propertyName.Equals("PostalCode"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.PostalCode"));
                        OriginAddress.PostalCodeError = error.Value;
                        OriginAddress.IsValidPostalCode = String.IsNullOrEmpty(error.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.SelectedProvince") || propertyName.Equals("SelectedProvince"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedProvince"));
                        OriginAddress.ProvinceError = error.Value;
                        OriginAddress.IsValidProvince = String.IsNullOrEmpty(error.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.SelectedCountry") || propertyName.Equals("SelectedCountry"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedCountry"));
                        OriginAddress.CountryError = error.Value;
                        OriginAddress.IsValidCountry = String.IsNullOrEmpty(error.Value);
                    }
                }
                else
                {
                    // When every rule passes, all five messages are cleared and every field is
                    // marked valid at once.
                    OriginAddress.AddressError = string.Empty;
                    OriginAddress.CityError = string.Empty;
                    OriginAddress.PostalCodeError = string.Empty;
                    OriginAddress.ProvinceError = string.Empty;
                    OriginAddress.CountryError = string.Empty;
                    OriginAddress.IsValidAddress = OriginAddress.IsValidCity = OriginAddress.IsValidPostalCode = OriginAddress.IsValidProvince = OriginAddress.IsValidCountry = true;

                }
            }
            // Runs whether or not the origin checks above ran, so the dependant location fields
            // inherited from the base class are always validated.
            base.ValidateEligibility(propertyName);
        }

        async Task InitializeOriginAndLocationOfDependantCountry()
        {
            try
            {
                _initializingCountryLookup = true;


                // The country is pre-selected by the profile's CountryId. With no match, or no
                // saved address, Selected is null and the country rule fails on the next
                // validation.
                var countries = await _dictionaryService.Get("countries");
                var countryIdInProfile = OriginAddressInit?.CountryId;
                OriginAddress.Countries = new SelectableListModel<DictionaryItemStringModel>
                    (countries.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantCountrySelected);
                OriginAddress.Countries.Selected = OriginAddress.Countries?.FirstOrDefault(x => x.Id == countryIdInProfile);
            }
            finally
            {
                _initializingCountryLookup = false;
            }
        }

        void OnLocationOfDependantCountrySelected(DictionaryItemStringModel item)
        {
            // The selection is always recorded. During initialization, the province reload is
            // skipped so the saved province survives.
            OriginAddress.SelectedCountry = item;
            if (!_initializingCountryLookup)
            {
                // Not awaited, so this callback returns before the provinces arrive, and
                // OriginAddress.Provinces is swapped in later.
                UpdateOriginAndLocationOfDependantProvinces(item.Id);
            }
        }

        async Task UpdateOriginAndLocationOfDependantProvinces(string SelectedCountryId)
        {

            try
            {
                // Covers the fetch and the auto-selection below, so the first province being
                // selected does not trigger validation messages. The flag clears in finally, even
                // when the fetch fails.
                _updatingProvinceLookup = true;
                var provinces = await _dictionaryService.Get("provinces", SelectedCountryId);
                OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>
                    (provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
                // After a country change, the first province of the new list is chosen. An empty
                // list leaves no selection.
                OriginAddress.Provinces.Selected = OriginAddress.Provinces.FirstOrDefault();
            }
            finally
            {
                _updatingProvinceLookup = false;
            }
        }

        void OnLocationOfDependantProvinceSelected(DictionaryItemStringModel item)
        {
            OriginAddress.SelectedProvince = item;
        }

        async Task InitializeOriginAndLocationOfDependantProvince()
        {
            // Provinces come from the saved country, or from ProvinceCanadaId when none is saved.
            // This method does not set _updatingProvinceLookup and relies on _canValidate being
            // off during OnRefresh instead.
            var provinces = await _dictionaryService.Get("provinces", !string.IsNullOrEmpty(OriginAddressInit?.CountryId) ? OriginAddressInit?.CountryId : ProvinceCanadaId
                );

            var provinceIdInProfile = OriginAddressInit?.ProvinceId;
            OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>
                (provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
            // With no saved ProvinceId, or one that is not in this list, Selected is null and the
            // province rule fails until the user picks one.
            OriginAddress.Provinces.Selected = OriginAddress.Provinces?.FirstOrDefault(x => x.Id == provinceIdInProfile);
        }

        public AddressDetails CreateOriginAddressDetails()
        {
            // Missing country or province selections become empty strings, while Address, City and
            // PostalCode can stay null. ProvinceOther receives the same province Id as ProvinceId.
            var moveAddress = new AddressDetails()
            {
                Address = OriginAddress?.PrincipalAddress,
                ProvinceId = OriginAddress?.SelectedProvince?.Id ?? "",
                ProvinceOther = OriginAddress?.SelectedProvince?.Id ?? "",
                CountryId = OriginAddress?.SelectedCountry?.Id ?? "",
                City = OriginAddress?.City,
                PostalCode = OriginAddress?.PostalCode,
            };
            return moveAddress;
        }
    }
}
