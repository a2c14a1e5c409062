/*
 * Drives the rental-expenses eligibility step of a claim. It loads the current move profile, fills
 * an origin address and an optional second address from it, asks whether the claimant owns or
 * rents, and offers intention lists that depend on that answer. OnRefresh builds both address
 * models, loads country and province lists from the dictionary service and registers the
 * validation rules. It then overlays any values already saved in the draft through
 * RefreshEligibilityFromDraft. The selection callbacks share two flags: one stops province reloads
 * while country lists are being filled, and the other mutes field validation and nested reloads
 * while a province list is replaced. On Next or Back, UpdateDraftEligibility writes the screen
 * into the draft, UpdateMoveProfileIfNeeded copies the chosen intentions onto the profile and
 * sends it, and the draft is saved before the page node manager navigates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RE;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses.GeneralEligibilityHomeowner
{
	/// <summary>
	/// Adds the origin and second-address models, the owner/renter question, lease dates and
	/// intention lists on top of the travel eligibility base, and overrides its refresh,
	/// validation, draft update and navigation steps.
	/// </summary>
	public class GeneralEligibilityHomeownerViewModel : BaseTravelEligibilityViewModel
    {
        #region Properties

        /// <summary>
        /// Resolved from the IoC container on every access rather than stored in a field.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        /// <summary>
        /// True while country lists are being filled or preselected. Both country callbacks then
        /// skip reloading provinces, so the province list built separately from the profile or
        /// draft is not replaced by a fresh list with its first entry selected.
        /// </summary>
        bool _initializingCountryLookup;
        /// <summary>
        /// True while a province list is being replaced. It blocks a second province reload from
        /// starting and makes ValidationPropertyChanged ignore changes, so rebuilding a list does
        /// not fire field validation. It is shared by the UI-thread reloads and the background
        /// tasks in RefreshEligibilityFromDraft.
        /// </summary>
        bool _updatingProvinceLookup;
        /// <summary>
        /// Fetched in OnRefresh, then edited in place by the selection callbacks and
        /// UpdateMoveProfileIfNeeded before it is sent back through the move profile service.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile = null;
        /// <summary>
        /// Null until the profile is read. True means the second address is shown and required.
        /// Most checks test for true, so null usually behaves like false, but code that tests for
        /// false exactly treats null differently: the origin model's profile argument and the
        /// origin callbacks' profile writes both need false.
        /// </summary>
        private bool? _showLocationOfDependant = null;
        private LocationOfDependantModel _locationOfDependant = null;
        private LocationOfDependantModel _originAddress = null;
        private SelectableListModel<DictionaryItemStringModel> _intentions = null;
        private SelectableListModel<DictionaryItemStringModel> _destinationIntentions = null;
        private string _destinationTitle;

        /// <summary>
        /// Null when no parameter was prepared or its draft state is not an REDraftState.
        /// </summary>
        public REDraftState REDraftState => _parameter?.DraftState as REDraftState;

        public bool? ShowLocationOfDependant
        {
            get { return _showLocationOfDependant; }
            set
            {
                _showLocationOfDependant = value;
                RaisePropertyChanged(() => ShowLocationOfDependant);
            }
        }

        public LocationOfDependantModel LocationOfDependant
        {
            get { return _locationOfDependant; }
            set
            {
                _locationOfDependant = value;
                RaisePropertyChanged(() => LocationOfDependant);
            }
        }

        public LocationOfDependantModel OriginAddress
        {
            get { return _originAddress; }
            set
            {
                _originAddress = value;
                RaisePropertyChanged(() => OriginAddress);
            }
        }

        /// <summary>
        /// Set once in the constructor without change notification, so the view binds to this one
        /// instance.
        /// </summary>
        public StartEndDateModel RenterDates { get; set; }

        public SelectableListModel<DictionaryItemStringModel> Intentions
        {
            get => _intentions;
            set
            {
                _intentions = value;
                RaisePropertyChanged(() => Intentions);
            }
        }

        public SelectableListModel<DictionaryItemStringModel> DestinationIntentions
        {
            get => _destinationIntentions;
            set
            {
                _destinationIntentions = value;
                RaisePropertyChanged(() => DestinationIntentions);
            }
        }

        /// <summary>
        /// Yes means homeowner and No means renter. The answer picks which intention dictionary is
        /// loaded, which profile intention is updated, and whether the lease-date rules apply.
        /// </summary>
        public YesNoModel PropertyLocationOfHGandE { get; set; } = new YesNoModel();

        public string DestinationTitle
        {
            get => _destinationTitle;

            set
            {
                _destinationTitle = value;
                RaisePropertyChanged(() => DestinationTitle);
            }
        }

        #endregion

        #region "Constructor"

        public GeneralEligibilityHomeownerViewModel(IDialogService dialogService) : base(dialogService)
        {
            // The defaults are a start date three days before now and an end date of now.
            // RefreshEligibilityFromDraft later overwrites both with the draft's lease dates,
            // which may be null.
            RenterDates = new StartEndDateModel(dialogService)
            {
                StartTitle = TextSource.GetText("RENTAL_STARTDATE_LABEL"),
                StartDate = DateTime.Now.AddDays(-3),
                EndTitle = TextSource.GetText("RENTAL_ENDDATE_LABEL"),
                EndDate = DateTime.Now,
                IsValid = true,
                UnlimitedEndDate = true,
            };

            // Both answers go to one handler, which reads IsYesSelected to tell them apart.
            PropertyLocationOfHGandE.YesSelected += PropertyLocationOfHGandE_SelectionChanged;
            PropertyLocationOfHGandE.NoSelected += PropertyLocationOfHGandE_SelectionChanged;

            // Date edits feed validation of the "RenterDates" rules.
            RenterDates.DateChanged += RenterDates_DateChanged;
        }

        /// <summary>
        /// Validates only once both dates are set, so the rules see a whole range. Clearing a date
        /// adds no message here; the required-dates rule reports it when OnNext validates every
        /// field.
        /// </summary>
        private void RenterDates_DateChanged(object sender, EventArgs e)
        {
            if(RenterDates.StartDate.HasValue)
            {
                if(RenterDates.EndDate.HasValue)
                {
                    ValidateEligibility("RenterDates");
                }
            }
        }

        /// <summary>
        /// Takes the intention stored on the side just chosen (homeowner info for Yes, renter info
        /// for No), sets IsRenter on the profile to match, and rebuilds the intention list with
        /// that id preselected. For example, switching to No with a stored renter intention reloads
        /// the renter list with it selected, and with no stored id the list's first entry is
        /// selected.
        /// </summary>
        private async void PropertyLocationOfHGandE_SelectionChanged(object sender, EventArgs e)
        {
            string oldIntentionId;
            if (PropertyLocationOfHGandE.IsYesSelected)
            {
                oldIntentionId = _moveProfile?.MoveDetails?.HomeOwnerInfo?.IntentionId;
                if (_moveProfile?.MoveDetails != null)
                {
                    _moveProfile.MoveDetails.IsRenter = false;
                }
            }
            else
            {
                oldIntentionId = _moveProfile?.MoveDetails?.RenterInfo?.IntentionId;

                if (_moveProfile?.MoveDetails != null)
                {
                    _moveProfile.MoveDetails.IsRenter = true;
                }
            }
            await InitializeIntention(oldIntentionId);
        }

        /// <summary>
        /// Order matters here. The profile is loaded first, the models are built from it, lists are
        /// filled, and rules are added once both address models exist. Draft values are then
        /// overlaid, and validation is enabled only after all programmatic filling is done.
        /// </summary>
        protected override async Task OnRefresh()
        {
            // A blocked refresh skips all loading and only runs the base refresh.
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
                    // Move Profile
                    _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    // Reads whether the claimant is located at a third location, which decides
                    // whether the second address is shown.
                    ShowLocationOfDependant = _moveProfile?.BasicInfo?.LocatedInThirdLocation;
                    // The origin model receives the profile only when the flag is exactly false;
                    // true or null passes null. Each location string joins city and province, so a
                    // city of A and a province of B gives "A, B".
                    OriginAddress = new LocationOfDependantModel(ShowLocationOfDependant == false ? _moveProfile : null)
                    {
                        IsDestinationAddress = false,
                        LocationOfDependantsTitle = TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE"),
                        DestinationAddressTitle = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"),
                        OriginEnabled = false,
                        DestinationEnabled = false,
                        MoveTypeEnabled = false,
                        OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince,
                        DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince,
                    };

                    // The second-address model always receives the profile, whatever the flag.
                    LocationOfDependant = new LocationOfDependantModel(_moveProfile)
                    {
                        IsDestinationAddress = false,
                        LocationOfDependantsTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE"),
                        DestinationAddressTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE"),
                        OriginEnabled = false,
                        DestinationEnabled = false,
                        MoveTypeEnabled = false,
                        OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince,
                        DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince,
                    };

                    // One handler serves both models, so an edit to a field in either model
                    // re-validates the fields of that name.
                    LocationOfDependant.PropertyChanged += LocationOfDependant_PropertyChanged;
                    OriginAddress.PropertyChanged += LocationOfDependant_PropertyChanged;

                    AddressInfo principalResidence = _moveProfile?.MoveDetails?.PrincipalResidence;
                    if (principalResidence != null)
                    {
                        // With a second address shown, the profile residence fills the second
                        // address and the origin fields are blanked for the user to enter.
                        // Otherwise the residence becomes the origin.
                        if (ShowLocationOfDependant == true)
                        {
                            LocationOfDependant.PrincipalAddress = principalResidence.Address;
                            LocationOfDependant.City = principalResidence.City;
                            LocationOfDependant.PostalCode = principalResidence.PostalCode;

                            OriginAddress.DestinationLocation = string.Empty;
                            OriginAddress.PrincipalAddress = string.Empty;
                            OriginAddress.City = string.Empty;
                            OriginAddress.PostalCode = string.Empty;
                        }
                        else
                        {
                            OriginAddress.PrincipalAddress = principalResidence.Address;
                            OriginAddress.City = principalResidence.City;
                            OriginAddress.PostalCode = principalResidence.PostalCode;
                        }
                    }

                    // Builds the destination intention list from the profile's stored destination
                    // intention.
                    string desIntentionId = _moveProfile?.MoveDetails?.DestinationPropertyInfo?.IntentionId;
                    await InitializeDestinationItems(desIntentionId);

                    DestinationTitle = TextSource.GetText("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS");


                    // Countries are loaded first, with the country lookup flag set, so their
                    // preselection does not start a province reload. The province lists are then
                    // built explicitly from the profile's country and province.
                    await InitializeOriginAndLocationOfDependantCountry();
                    await InitializeOriginProvince();
                    await InitializeLocationOfDependantProvince();

                    // Registered here rather than in AddValidationRules because the rules read
                    // OriginAddress and LocationOfDependant, which exist only after this point.
                    AddLocationOfDependantValidationRules();

                }
            }
            finally
            {
                IsBusy = false;
            }

            // Runs after the profile defaults so saved draft values take priority. _canValidate is
            // still false during this call, so the refills raise no validation messages.
            RefreshEligibilityFromDraft();
            _canValidate = true;

            await base.OnRefresh();

        }

        /// <summary>
        /// Overlays the saved draft onto the fields that OnRefresh filled from the profile.
        /// Province lists are reloaded in background tasks that are not awaited, so they may update
        /// after this method returns.
        /// </summary>
        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            var model = base.RefreshEligibilityFromDraft();
            // Starts as a completed task so that the second-address task can always await it, even
            // when the draft holds no origin address.
            Task originProvinceTask = Task.CompletedTask;
            if (model.OriginAddressDetails != null)
            {
                OriginAddress.PrincipalAddress = model.OriginAddressDetails.Address;
                OriginAddress.City = model.OriginAddressDetails.City;
                OriginAddress.PostalCode = model.OriginAddressDetails.PostalCode;
                // Suppresses the country callback's province reload, because the task below loads
                // the provinces for the draft's own country and selects its saved province.
                _initializingCountryLookup = true;
                OriginAddress.Countries.Selected = OriginAddress.Countries.FirstOrDefault(c => c.Id == model.OriginAddressDetails.CountryId);
                _initializingCountryLookup = false;
                // Fetches provinces for the draft country on a pool thread and selects the draft's
                // province id, or none if it is not in the list. The shared flag is held during
                // the swap and cleared in finally, even if the fetch throws.
                originProvinceTask = Task.Run(async () =>
                {
                    _updatingProvinceLookup = true;
                    try
                    {
                        var provinces = await _dictionaryService.Get("provinces", model.OriginAddressDetails.CountryId);
                        OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                            provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
                        OriginAddress.Provinces.Selected = OriginAddress.Provinces.FirstOrDefault(c => c.Id == model.OriginAddressDetails.ProvinceId);
                    }
                    finally
                    {
                        _updatingProvinceLookup = false;
                    }
                });
            }

            if (model.AddressDetails != null)
            {
                LocationOfDependant.PrincipalAddress = model.AddressDetails.Address;
                LocationOfDependant.City = model.AddressDetails.City;
                LocationOfDependant.PostalCode = model.AddressDetails.PostalCode;
                // The second address's country list exists only when that address is shown.
                if (LocationOfDependant.Countries != null)
                {
                    _initializingCountryLookup = true;
                    LocationOfDependant.Countries.Selected = LocationOfDependant.Countries?.FirstOrDefault(c => c.Id == model.AddressDetails.CountryId);
                    _initializingCountryLookup = false;
                }

                // Waits for the origin task first so that the two tasks never hold the shared flag
                // at once. If they overlapped, the first to finish would clear the flag while the
                // other was still replacing its list.
                Task.Run(async () =>
                {
                    await originProvinceTask;
                    _updatingProvinceLookup = true;
                    try
                    {
                        var provinces = await _dictionaryService.Get("provinces", model.AddressDetails.CountryId);
                        LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                            provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
                        LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces.FirstOrDefault(c => c.Id == model.AddressDetails.ProvinceId);
                    }
                    finally
                    {
                        _updatingProvinceLookup = false;
                    }
                });
            }
            // The draft dates replace the constructor defaults, even when they are null.
            RenterDates.StartDate = model.LeaseStartDate;
            RenterDates.EndDate = model.LeaseEndDate;

            bool? IsRenter = _moveProfile?.MoveDetails?.IsRenter;
            // gets unfilled values from the move profile
            if (model.IsHomeOwner == null && IsRenter != null)
            {
                // The mapping is inverted: a renter gives IsHomeOwner false, and a non-renter
                // gives true.
                if (IsRenter == true)
                {
                    model.IsHomeOwner = false;
                }
                else
                {
                    model.IsHomeOwner = true;
                }
            }
            // A null answer leaves the question unanswered. Otherwise the same Yes/No command the
            // view uses is executed.
            if (model.IsHomeOwner != null)
            {
                if (model.IsHomeOwner == true)
                {
                    PropertyLocationOfHGandE.YesSelectedCommand.Execute();
                }
                else
                {
                    PropertyLocationOfHGandE.NoSelectedCommand.Execute();
                }
            }
            // Rebuilds the intention list with the draft's id selected. The call is not awaited.
            if (!string.IsNullOrEmpty(model.IntentionId))
            {
                InitializeIntention(model.IntentionId);
            }
            if (!string.IsNullOrEmpty(model.DestIntentionId))
            {
                InitializeDestinationItems(model.DestIntentionId);
            }

            return model;
        }

        /// <summary>
        /// This is necessary in order to get the validation rule to actually re-evaluate when the user 
        /// is tab / space / whatever switching between the fields while having a valid field show a 
        /// valid indicator when it didn't before when we were performing manual validation
        /// </summary>
        public override void ViewAppearing()
        {
            // Only the property names listed in ValidationPropertyChanged get through the shared
            // handler; other changes on this view model are ignored.
            this.PropertyChanged += LocationOfDependant_PropertyChanged;
            base.ViewAppearing();
        }

        /// <summary>
        /// This is necessary in order to get the validation rule to actually re-evaluate when the user 
        /// is tab / space / whatever switching between the fields while having a valid field show a 
        /// valid indicator when it didn't before when we were performing manual validation
        /// </summary>
        public override void ViewDisappearing()
        {
            // This is the same event that ViewAppearing subscribed to, so the handler added there
            // is removed.
            base.PropertyChanged -= LocationOfDependant_PropertyChanged;
            base.ViewDisappearing();
        }

        /// <summary>
        /// Runs only after OnRefresh has enabled _canValidate. When Validate fails, each field
        /// whose name matches propertyName, or every field when propertyName is empty, gets the
        /// message stored under its rule key, and its valid flag is set to whether that message is
        /// empty. When everything passes, every message is cleared and every flag set.
        /// </summary>
        protected override void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                if (!Validate())
                {
                    // Both qualified and bare names match, so a bare "City" event from either
                    // model refreshes both OriginAddress.City and, when shown,
                    // LocationOfDependant.City.
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.PrincipalAddress") || propertyName.Equals("PrincipalAddress"))
                    {
                        var FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.PrincipalAddress"));
                        OriginAddress.AddressError = FirstNameError.Value;
                        OriginAddress.IsValidAddress = string.IsNullOrEmpty(FirstNameError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.City") || propertyName.Equals("City"))
                    {
                        var LastNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.City"));
                        OriginAddress.CityError = LastNameError.Value;
                        OriginAddress.IsValidCity = string.IsNullOrEmpty(LastNameError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.PostalCode") || propertyName.Equals("PostalCode"))
                    {
                        var AddressError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.PostalCode"));
                        OriginAddress.PostalCodeError = AddressError.Value;
                        OriginAddress.IsValidPostalCode = string.IsNullOrEmpty(AddressError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.SelectedProvince") || propertyName.Equals("SelectedProvince"))
                    {
                        var FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedProvince"));
                        OriginAddress.ProvinceError = FirstNameError.Value;
                        OriginAddress.IsValidProvince = string.IsNullOrEmpty(FirstNameError.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.SelectedCountry") || propertyName.Equals("SelectedCountry"))
                    {
                        var FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedCountry"));
                        OriginAddress.CountryError = FirstNameError.Value;
                        OriginAddress.IsValidCountry = string.IsNullOrEmpty(FirstNameError.Value);
                    }

                    // Messages for the second address are refreshed only while it is shown; its
                    // rules pass anyway when it is hidden.
                    if (ShowLocationOfDependant == true)
                    {
                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.PrincipalAddress") || propertyName.Equals("PrincipalAddress"))
                        {
                            var FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.PrincipalAddress"));
                            LocationOfDependant.AddressError = FirstNameError.Value;
                            LocationOfDependant.IsValidAddress = string.IsNullOrEmpty(FirstNameError.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.City") || propertyName.Equals("City"))
                        {
                            var LastNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.City"));
                            LocationOfDependant.CityError = LastNameError.Value;
                            LocationOfDependant.IsValidCity = string.IsNullOrEmpty(LastNameError.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.PostalCode") || propertyName.Equals("PostalCode"))
                        {
                            var AddressError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.PostalCode"));
                            LocationOfDependant.PostalCodeError = AddressError.Value;
                            LocationOfDependant.IsValidPostalCode = string.IsNullOrEmpty(AddressError.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.SelectedProvince") || propertyName.Equals("SelectedProvince"))
                        {
                            var FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.SelectedProvince"));
                            LocationOfDependant.ProvinceError = FirstNameError.Value;
                            LocationOfDependant.IsValidProvince = string.IsNullOrEmpty(FirstNameError.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.SelectedCountry") || propertyName.Equals("SelectedCountry"))
                        {
                            var FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.SelectedCountry"));
                            LocationOfDependant.CountryError = FirstNameError.Value;
                            LocationOfDependant.IsValidCountry = string.IsNullOrEmpty(FirstNameError.Value);
                        }
                    }

                    // Two rules share the "RenterDates" key, and the first matching entry's
                    // message is shown. "StartDate" also triggers this refresh.
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("RenterDates") || propertyName.Equals("StartDate"))
                    {
                        var FirstNameError = ValidationErrors.FirstOrDefault(x => x.Key.Equals("RenterDates"));
                        RenterDates.DateRangeErrorMessage = FirstNameError.Value;
                    }
                }
                else
                {

                    // On success, all fields and both date messages are reset, including those of
                    // a hidden second address.
                    OriginAddress.AddressError = OriginAddress.CityError = OriginAddress.PostalCodeError
                        = OriginAddress.ProvinceError = OriginAddress.CountryError = string.Empty;

                    OriginAddress.IsValidAddress = OriginAddress.IsValidCity = OriginAddress.IsValidCountry
                        = OriginAddress.IsValidProvince = OriginAddress.IsValidPostalCode = true;

                    LocationOfDependant.AddressError = LocationOfDependant.CityError = LocationOfDependant.PostalCodeError
                        = LocationOfDependant.ProvinceError = LocationOfDependant.CountryError = string.Empty;

                    LocationOfDependant.IsValidAddress = LocationOfDependant.IsValidCity = LocationOfDependant.IsValidCountry
                       = LocationOfDependant.IsValidProvince = LocationOfDependant.IsValidPostalCode = true;

                    RenterDates.DateErrorMessage = RenterDates.DateRangeErrorMessage = string.Empty;
                }

                // Next is re-evaluated only when validation ran.
                NextCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Left empty because the rules need the address models; they are added from OnRefresh
        /// through AddLocationOfDependantValidationRules.
        /// </summary>
        public override void AddValidationRules()
        {
        }

        /// <summary>
        /// Copies the selected intention onto the homeowner or renter info, matching the current
        /// answer, and the destination intention onto the destination info, and then sends the
        /// whole profile. The result is the base's ServiceSucceeded after the service action.
        /// </summary>
        protected async Task<bool> UpdateMoveProfileIfNeeded()
        {
            if (_moveProfile?.MoveDetails?.HomeOwnerInfo != null && PropertyLocationOfHGandE.IsYesSelected)
            {
                _moveProfile.MoveDetails.HomeOwnerInfo.IntentionId = Intentions.Selected.Id;
            }

            if (_moveProfile?.MoveDetails?.RenterInfo != null && PropertyLocationOfHGandE.IsNoSelected)
            {
                _moveProfile.MoveDetails.RenterInfo.IntentionId = Intentions.Selected.Id;
            }

            if (_moveProfile?.MoveDetails?.DestinationPropertyInfo != null)
            {
                // A destination list with nothing selected stores a null intention.
                _moveProfile.MoveDetails.DestinationPropertyInfo.IntentionId = DestinationIntentions.Selected?.Id;
            }

            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);

            return ServiceSucceeded;
        }

        private void AddLocationOfDependantValidationRules()
        {
            // Each second-residence rule passes unless ShowLocationOfDependant is true. When it is
            // true, the field is required.
            Validator.AddRule("LocationOfDependant.PrincipalAddress", () =>
                RuleResult.Assert(ShowLocationOfDependant != true || !string.IsNullOrEmpty(LocationOfDependant.PrincipalAddress),
                                    TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED")));

            Validator.AddRule("LocationOfDependant.City", () =>
                RuleResult.Assert(ShowLocationOfDependant != true || !string.IsNullOrEmpty(LocationOfDependant.City),
                                    TextSource.GetText("_MOBILE_ENTERCITY")));

            Validator.AddRule("LocationOfDependant.PostalCode", () =>
                RuleResult.Assert(ShowLocationOfDependant != true || !string.IsNullOrEmpty(LocationOfDependant.PostalCode),
                                    TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED")));

            Validator.AddRule("LocationOfDependant.SelectedProvince", () =>
                RuleResult.Assert(ShowLocationOfDependant != true || (LocationOfDependant.SelectedProvince != null),
                                    TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

            Validator.AddRule("LocationOfDependant.SelectedCountry", () =>
                RuleResult.Assert(ShowLocationOfDependant != true || (LocationOfDependant.SelectedCountry != null),
                                    TextSource.GetText("PLEASE_SELECT_COUNTRY")));


            // Origin fields are always required, whichever address layout is shown.
            Validator.AddRule("OriginAddress.PrincipalAddress", () =>
                RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PrincipalAddress),
                                    TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED")));

            Validator.AddRule("OriginAddress.City", () =>
                RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.City),
                                    TextSource.GetText("_MOBILE_ENTERCITY")));

            Validator.AddRule("OriginAddress.PostalCode", () =>
                RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PostalCode),
                                    TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED")));

            Validator.AddRule("OriginAddress.SelectedProvince", () =>
                RuleResult.Assert((OriginAddress.SelectedProvince != null),
                                    TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE")));

            Validator.AddRule("OriginAddress.SelectedCountry", () =>
                RuleResult.Assert((OriginAddress.SelectedCountry != null),
                                    TextSource.GetText("PLEASE_SELECT_COUNTRY")));

            // Homeowners skip both date rules. A renter must have both dates set.
            Validator.AddRule("RenterDates", () =>
               RuleResult.Assert(PropertyLocationOfHGandE.IsYesSelected || (RenterDates.StartDate.HasValue && RenterDates.EndDate.HasValue),
                                    TextSource.GetText("PLEASE_ENTER_DATES")));
            // Checks order only once both dates exist, so it does not repeat the required-dates
            // message. For a renter, a start of the 10th with an end of the 5th fails, while equal
            // dates pass.
            Validator.AddRule("RenterDates", () =>
                RuleResult.Assert(PropertyLocationOfHGandE.IsYesSelected || !(RenterDates.StartDate.HasValue && RenterDates.EndDate.HasValue) || (RenterDates.EndDate.Value >= RenterDates.StartDate.Value),
                                    TextSource.GetText("CLAIMS_START_DATE_LESS_THAN_END_DATE")));
        }

        /// <summary>
        /// Shared by both address models and by this view model itself; it filters by name and then
        /// validates only that field.
        /// </summary>
        private void LocationOfDependant_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e.PropertyName))
            {
                ValidateEligibility(e.PropertyName);
            }
        }

        /// <summary>
        /// Returns false for every name while a province list is being replaced, so swapping lists
        /// causes no validation.
        /// </summary>
        private bool ValidationPropertyChanged(string propertyName)
        {
            return !_updatingProvinceLookup && (propertyName.Equals("SelectedCountry") ||
                propertyName.Equals("SelectedProvince") ||
                propertyName.Equals("PrincipalAddress") ||
                propertyName.Equals("City") ||
                propertyName.Equals("PostalCode"));
        }

        /// <summary>
        /// Loads provinces for the profile residence's country, falling back to ProvinceCanadaId
        /// when no country is set. The list is assigned only when the second address is shown, and
        /// the selection is the profile's province, or none when it is absent from the list.
        /// </summary>
        private async Task InitializeLocationOfDependantProvince()
        {
            var provinces = await _dictionaryService.Get("provinces", !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId)
                                                                                    ? _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId
                                                                                    : ProvinceCanadaId);
            var provinceIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;
            if (ShowLocationOfDependant == true)
            {
                LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                    provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
                LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces?.FirstOrDefault(x => x.Id == provinceIdInProfile);
            }
        }


        private async Task InitializeOriginProvince()
        {
            // Unset counts as false: the origin is the profile's residence, its country preselected.
            if (ShowLocationOfDependant != true)
            {
                // In this branch the outer condition is always true, so the country is the profile
                // residence's, falling back to ProvinceCanadaId.
                var provinces = await _dictionaryService.Get("provinces", ShowLocationOfDependant != true ? !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId)
                                                                                                                                              ? _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId
                                                                                                                                              : ProvinceCanadaId
                                                                                                                       : ProvinceCanadaId);
                var provinceIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;
                OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                    provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
                // The first half of the predicate is false here, so the profile's province id is
                // selected, or none if it is missing.
                OriginAddress.Provinces.Selected = OriginAddress.Provinces?.FirstOrDefault(x => ShowLocationOfDependant == true || x.Id == provinceIdInProfile);
            }
            else
            {
                // With a second address shown, the origin starts with only a hint entry whose id
                // is "Select", so the user must choose a country before provinces are loaded.
                OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(new List<DictionaryItemStringModel>(), OnOriginProvinceSelected);
                OriginAddress.Provinces.Insert(0, new DictionaryItemStringModel("Select", TextSource.GetText("COMMON_DROPDOWNHINT")));
            }
        }

        private void OnOriginProvinceSelected(DictionaryItemStringModel item)
        {
            // Ignores a cleared selection and the hint entry.
            if (item != null && item.Id != "Select")
            {
                if (OriginAddress.Countries.Any(x => x.Id == "Select"))
                {
                    OriginAddress.Countries.RemoveAt(0);
                }
                OriginAddress.SelectedProvince = item;

                // The profile residence is updated only when the flag is exactly false, because in
                // that case the origin is the residence.
                if (ShowLocationOfDependant == false && _moveProfile?.MoveDetails?.PrincipalResidence != null)
                {
                    _moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
                    _moveProfile.MoveDetails.PrincipalResidence.ProvinceOther = item.Title;
                }
            }
        }

        /// <summary>
        /// Fetches countries once and builds separate lists for the second address and the origin.
        /// The lookup flag is held so that preselection does not reload provinces, and finally
        /// clears it even if the fetch throws.
        /// </summary>
        private async Task InitializeOriginAndLocationOfDependantCountry()
        {
            try
            {
                _initializingCountryLookup = true;


                var countries = await _dictionaryService.Get("countries");
                var countryIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId;
                // The second address preselects the profile residence's country.
                if (ShowLocationOfDependant == true)
                {
                    LocationOfDependant.Countries = new SelectableListModel<DictionaryItemStringModel>(
                        countries.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantCountrySelected);
                    LocationOfDependant.Countries.Selected = LocationOfDependant.Countries?.FirstOrDefault(x => x.Id == countryIdInProfile);
                }


                OriginAddress.Countries = new SelectableListModel<DictionaryItemStringModel>(
                    countries.Select(x => new DictionaryItemStringModel(x)), OnOriginCountrySelected);
                // When the residence went to the second address, the origin list gets the hint
                // entry at index 0. The predicate below is then true for every item, so the hint
                // entry is selected.
                if(ShowLocationOfDependant == true)
                {
                    OriginAddress.Countries.Insert(0, new DictionaryItemStringModel("Select", TextSource.GetText("COMMON_DROPDOWNHINT")));
                }
                // Otherwise the origin preselects the profile's country id, or nothing if there is
                // no match.
                OriginAddress.Countries.Selected = OriginAddress.Countries?.FirstOrDefault(x => ShowLocationOfDependant == true || x.Id == countryIdInProfile);
            }
            finally
            {
                _initializingCountryLookup = false;
            }
        }

        /// <summary>
        /// Handles a real country choice for the origin: it drops the hint entry, records the
        /// selection, writes it to the profile when the origin is the residence, and reloads
        /// provinces unless countries are still being initialized.
        /// </summary>
        private void OnOriginCountrySelected(DictionaryItemStringModel item)
        {
            if (item != null && item.Id != "Select")
            {
                // The hint entry is always inserted at index 0, so removing index 0 removes it.
                if (OriginAddress.Countries.Any(x => x.Id == "Select"))
                {
                    OriginAddress.Countries.RemoveAt(0);

                }
                OriginAddress.SelectedCountry = item;

                if (ShowLocationOfDependant == false && _moveProfile?.MoveDetails?.PrincipalResidence != null)
                {
                    _moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;
                }

                if (!_initializingCountryLookup)
                {
                    // The reload is not awaited, and it is skipped when another province reload is
                    // in progress.
                    UpdateOriginProvinces(item.Id);
                }
            }
        }

        /// <summary>
        /// Records the choice, including null, and writes the province to the profile residence
        /// whatever the flag, because this address holds the residence when shown.
        /// </summary>
        private void OnLocationOfDependantProvinceSelected(DictionaryItemStringModel item)
        {
            LocationOfDependant.SelectedProvince = item;

            if (item != null && _moveProfile?.MoveDetails?.PrincipalResidence != null)
            {
                _moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
                _moveProfile.MoveDetails.PrincipalResidence.ProvinceOther = item.Title;
            }
        }

        /// <summary>
        /// Records the country and writes it to the residence. Provinces are reloaded for a real
        /// change, but not while country lists are being initialized.
        /// </summary>
        private void OnLocationOfDependantCountrySelected(DictionaryItemStringModel item)
        {
            LocationOfDependant.SelectedCountry = item;

            if (item != null && _moveProfile?.MoveDetails?.PrincipalResidence != null)
            {
                _moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;
            }

            if (item != null && !_initializingCountryLookup)
            {
                UpdateLocationOfDependantProvinces(item.Id);
            }
        }

        /// <summary>
        /// Replaces the origin province list with the provinces for the chosen country and selects
        /// the first entry. It does nothing while another province reload holds the shared flag.
        /// </summary>
        private async Task UpdateOriginProvinces(string SelectedCountryId)
        {
            if (!_updatingProvinceLookup)
            {
                try
                {
                    _updatingProvinceLookup = true;

                    var provinces = await _dictionaryService.Get("provinces", SelectedCountryId);
                    OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                        provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
                    OriginAddress.Provinces.Selected = OriginAddress.Provinces.FirstOrDefault();
                }
                finally
                {
                    _updatingProvinceLookup = false;
                }
            }
        }

        /// <summary>
        /// Works like UpdateOriginProvinces for the second address, but assigns the new list only
        /// while that address is shown; the fetch still runs otherwise.
        /// </summary>
        private async Task UpdateLocationOfDependantProvinces(string SelectedCountryId)
        {
            if (!_updatingProvinceLookup)
            {
                try
                {
                    _updatingProvinceLookup = true;

                    var provinces = await _dictionaryService.Get("provinces", SelectedCountryId);
                    if (ShowLocationOfDependant == true)
                    {
                        LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(
                            provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
                        LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces.FirstOrDefault();
                    }
                }
                finally
                {
                    _updatingProvinceLookup = false;
                }
            }
        }

        /// <summary>
        /// Builds a new eligibility model from the screen, so any draft field not set here is
        /// replaced by its default. It stores the model in the draft, sets the move type, and sends
        /// the profile changes.
        /// </summary>
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {

            var model = new EligibilityModel();
            model.OriginAddressDetails = new AddressDetails()
            {
                Address = OriginAddress.PrincipalAddress,
                City = OriginAddress.City,
                PostalCode = OriginAddress.PostalCode,
                ProvinceOther = OriginAddress.SelectedProvince?.Title,
                CountryId = OriginAddress.SelectedCountry?.Id,
                ProvinceId = OriginAddress.SelectedProvince?.Id,
            };

            // A second address is saved only when it is shown; otherwise it stays null in the
            // draft.
            if (ShowLocationOfDependant == true)
            {
                model.AddressDetails = new AddressDetails()
                {
                    Address = LocationOfDependant.PrincipalAddress,
                    City = LocationOfDependant.City,
                    PostalCode = LocationOfDependant.PostalCode,
                    ProvinceOther = LocationOfDependant.SelectedProvince?.Title,
                    CountryId = LocationOfDependant.SelectedCountry?.Id,
                    ProvinceId = LocationOfDependant.SelectedProvince?.Id,
                };
            }
            // False when neither answer is selected, as well as when No is selected.
            model.IsHomeOwner = PropertyLocationOfHGandE.IsYesSelected;
            // Lease dates are kept only for renters, so a homeowner's draft holds no lease dates.
            if (PropertyLocationOfHGandE.IsNoSelected)
            {
                model.LeaseStartDate = RenterDates.StartDate;
                model.LeaseEndDate = RenterDates.EndDate;
            }
            // Intentions are built only once the owner/renter question is answered.
            model.IntentionId = Intentions?.Selected?.Id;
            // A profile without a destination intention leaves none selected until one is picked.
            model.DestIntentionId = DestinationIntentions.Selected?.Id;

            REDraftState.UpdateEligibility(model);
            // Falls back to "POSTIN" when the profile has no move type.
            _parameter.DraftState.UserFlowState.details.moveType = _moveProfile?.BasicInfo?.GalvifenMoveTypeId ?? "POSTIN";
            await UpdateMoveProfileIfNeeded();
        }

        /// <summary>
        /// Picks the intention dictionary from the Yes/No answer. With an empty id the first entry
        /// is selected; otherwise the entry with that id is selected, or none if it is not found.
        /// </summary>
        private async Task InitializeIntention(string intentionId)
        {
            List<DictionaryItem> intentions;
            if (PropertyLocationOfHGandE.IsYesSelected)
            {
                intentions = await _dictionaryService.Get("principleresidenceintensions");
            }
            else
            {
                intentions = await _dictionaryService.Get("renterintensions");
            }

            // Built without a selection callback, so picking an intention changes only Selected
            // until it is copied out on save.
            Intentions = new SelectableListModel<DictionaryItemStringModel>(
                intentions.Select(x => new DictionaryItemStringModel(x)));
            Intentions.Selected = Intentions?.FirstOrDefault(x => string.IsNullOrEmpty(intentionId) || x.Id == intentionId);
        }

        /// <summary>
        /// Builds destination intentions from the profile and the stored id.
        /// </summary>
        private async Task InitializeDestinationItems(string desIntentionId)
        {
            var liItem = (await TripDestinationIntentions.ResidenceTypeIntentions(_moveProfile, desIntentionId)).Select(d => new DictionaryItemStringModel(d)).ToList();
            DestinationIntentions = new SelectableListModel<DictionaryItemStringModel>(liItem);
            DestinationIntentions.Selected = liItem.FirstOrDefault();
            // This replaces the first-entry selection above, so the final selection is the entry
            // whose id matches, or none. An empty stored id leaves nothing selected.
            DestinationIntentions.Selected = liItem.FirstOrDefault(d => d.Id == desIntentionId);
        }

        /// <summary>
        /// Stores the navigation parameter used by REDraftState, refresh and navigation, and titles
        /// the page with the draft's long name.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
            Title = _parameter?.DraftState?.LongName;
        }

        /// <summary>
        /// Validates every field, stops without saving if anything is invalid, then sets the
        /// international flag, updates and saves the draft, and moves to the next node. IsBusy is
        /// cleared in finally on every path.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;

                // An empty name makes ValidateEligibility refresh every field's message at once.
                ValidateEligibility(string.Empty);

                if (!IsValid)
                {
                    return;
                }

                SetIsInternational();

                await UpdateDraftEligibility(_pageNodeManager.NextStep); // no .ConfigureAwait(false) since UI updates are in this code
                await UpdateMoveProfileIfNeeded();
                await SaveDraft();
                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Saves the current state without validating, so partial input is kept when going back.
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
        #endregion
    }
}
