/*
 * Collects a home-sale claim step's figures (lot size, appraised value, sale price, owned and
 * principal-residence shares, two yes/no answers) and its origin and principal-residence
 * addresses. OnRefresh reads the claim draft, fills gaps from a move profile fetched once,
 * rebuilds both address models with country and province pickers, and registers validation rules;
 * RefreshEligibilityFromDraft then overlays the addresses saved in the draft. Picker callbacks
 * write chosen countries and provinces into the cached profile, while two flags stop province
 * reloads during setup. Change events from the bound models feed ValidateEligibility, which stays
 * idle until a refresh ends. OnNext validates, updates the draft and profile, saves and moves on;
 * OnBack saves the draft without validating.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Web.Finance1Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmValidation;
using MvvmCross;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo
{
    /// <summary>
    /// Members used here but not declared, such as HSDraftState, Validator, ValidationErrors,
    /// _canValidate, _blockRefresh, _dictionaryService, _pageNodeManager and TextSource, come from
    /// ClaimBaseViewModel or its bases, since the class is not partial.
    /// </summary>
    public class HomeExpensesGeneralInfoHSViewModel : ClaimBaseViewModel
    {
        #region Bindings

        private ValidAmount _lotSize;

        /// <summary>
        /// A new object is assigned on each refresh. The handler attached there validates under the
        /// name LotSize when any property of that object changes, not only its amount.
        /// </summary>
        public ValidAmount LotSize
        {
            get { return _lotSize; }
            // MvvmCross SetProperty raises PropertyChanged only when the reference changes, so
            // replacing the object on refresh raises LotSize, which ViewAppearing's handler passes
            // to validation.
            set { SetProperty(ref _lotSize, value); }
        }

        private ValidAmount _appraisedValue;

        /// <summary>
        /// Filled from the draft, or from the profile's HomeOwnerInfo when the draft has none, and
        /// shown with the f2 format, so two decimal places; a value missing from both gives empty
        /// text.
        /// </summary>
        public ValidAmount AppraisedValue
        {
            get { return _appraisedValue; }
            set { SetProperty(ref _appraisedValue, value); }
        }

        private ValidAmount _salePrice;

        /// <summary>
        /// Loaded like AppraisedValue, draft first and then the profile, with two decimals; its
        /// rule requires an amount above 0.
        /// </summary>
        public ValidAmount SalePrice
        {
            get { return _salePrice; }
            set { SetProperty(ref _salePrice, value); }
        }

        private ValidPercentage _ownedPercent;

        /// <summary>
        /// Only counts when CoOwnedWithSomeOneElse is Yes: its two rules pass whenever No is
        /// selected, and 0 is written to the draft and profile in its place.
        /// </summary>
        public ValidPercentage OwnedPercent
        {
            get { return _ownedPercent; }
            set { SetProperty(ref _ownedPercent, value); }
        }

        private ValidPercentage _occupiedAsPrincipalResidencePercent;

        /// <summary>
        /// Tied to PropertyIncomeProdecing rather than to co-ownership: its rules are skipped when
        /// that answer is No, and 0 is saved instead of the typed value.
        /// </summary>
        public ValidPercentage OccupiedAsPrincipalResidencePercent
        {
            get { return _occupiedAsPrincipalResidencePercent; }
            set { SetProperty(ref _occupiedAsPrincipalResidencePercent, value); }
        }

        private YesNoModel _propertyIncomeProdecing;

        /// <summary>
        /// On refresh one of its two commands is executed, so an answer is already chosen before
        /// the user sees the step; a missing stored value becomes No.
        /// </summary>
        public YesNoModel PropertyIncomeProdecing
        {
            get { return _propertyIncomeProdecing; }
            set { SetProperty(ref _propertyIncomeProdecing, value); }
        }

        private YesNoModel _coOwnedWithSomeOneElse;

        /// <summary>
        /// Its answer decides whether OwnedPercent is validated and kept; switching to No leaves
        /// the typed percentage on screen but it is saved as 0.
        /// </summary>
        public YesNoModel CoOwnedWithSomeOneElse
        {
            get { return _coOwnedWithSomeOneElse; }
            set { SetProperty(ref _coOwnedWithSomeOneElse, value); }
        }

        private bool? _locatedInThirdLocation;

        /// <summary>
        /// Set from the profile on refresh. Only true sends the principal residence to the draft
        /// (null otherwise) and picks the principal-residence section title.
        /// </summary>
        public bool? LocatedInThirdLocation
        {
            get => _locatedInThirdLocation;
            set => SetProperty(ref _locatedInThirdLocation, value);
        }

        private bool? _showLocationOfDependant;

        /// <summary>
        /// Chooses which address model is live. True gives LocationOfDependant its pickers, rules
        /// and error display and starts the origin country picker on a placeholder. False makes
        /// origin picks also update the profile's principal residence. Unlike SetProperty, this
        /// setter raises a change on every assignment, even of an equal value.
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

        private LocationOfDependantModel _locationOfDependant;

        /// <summary>
        /// Holds the principal residence. Its country and province picks are written straight into
        /// the cached profile's PrincipalResidence, whichever way ShowLocationOfDependant is set.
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


        private LocationOfDependantModel _originAddress;

        /// <summary>
        /// Origin address model. It is always validated, and unlike LocationOfDependant its pickers
        /// may contain an item whose Id is Select, which the handlers and rules treat as no choice.
        /// </summary>
        public LocationOfDependantModel OriginAddress
        {
            get => _originAddress;
            set
            {
                _originAddress = value;
                RaisePropertyChanged(() => OriginAddress);
            }
        }



        #endregion

        #region Services

        /// <summary>
        /// The expression body resolves the service from the MvvmCross container on every access
        /// instead of storing an instance.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();

        #endregion

        #region Members

        /// <summary>
        /// Fetched on the first refresh that has a current move and reused on later refreshes;
        /// picker callbacks edit it in place and UpdateMoveProfile sends it back.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// While true, country selection callbacks record the country but do not start a province
        /// load.
        /// </summary>
        private bool _initializingCountryLookup = false;
        /// <summary>
        /// Shared by both address models: while set, any further province reload request returns at
        /// once and is dropped rather than queued.
        /// </summary>
        private bool _updatingProvinceLookup = false;
        /// <summary>
        /// Kept so OnOriginCountrySelected can rebuild the origin list without the placeholder
        /// without fetching the countries again.
        /// </summary>
        private List<DictionaryItem> _countryDictionary;
        /// <summary>
        /// Not edited on this step: read on refresh, draft first and then the profile, and handed
        /// to the draft unchanged.
        /// </summary>
        private DateTimeOffset? _closingDate;
        /// <summary>
        /// The profile's principal-residence province Id as read on refresh; later picker changes
        /// do not update it, so UpdateGeneralInfo sends the loaded value.
        /// </summary>
        private string _provinceId;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds placeholder address models so bindings have objects before the first refresh;
        /// OnRefresh replaces both with models built from the move.
        /// </summary>
        public HomeExpensesGeneralInfoHSViewModel(IDialogService dialogService)
        {
            // Constructed without a profile and with every IsValid flag true, so no field shows an
            // error before the refresh replaces it.
            LocationOfDependant = new LocationOfDependantModel(null)
            {
                IsDestinationAddress = false,
                IsValidAddress = true,
                IsValidCity = true,
                IsValidPostalCode = true,
                IsValidCountry = true,
                IsValidProvince = true,
                DestinationAddressTitle = TextSource.GetText("MOVEPROFILE_DESTADDRESS"),
                LocationOfDependantsTitle = TextSource.GetText("PRA_DESTDETAILPAGE"),
            };
            OriginAddress = new LocationOfDependantModel(null)
            {
                IsDestinationAddress = false,
                IsValidAddress = true,
                IsValidCity = true,
                IsValidPostalCode = true,
                IsValidCountry = true,
                IsValidProvince = true,
                DestinationAddressTitle = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"),
                LocationOfDependantsTitle = TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE"),
            };
            // ValidateEligibility returns at once while this is false; it is set to true at the
            // end of OnRefresh.
            _canValidate = false;
        }


        #endregion

        #region Methods

        /// <summary>
        /// Loads in a fixed order: draft values, profile fallbacks, address models and handlers,
        /// countries, origin provinces, principal-residence provinces, then rules. The finally
        /// re-enables validation even if a load throws. Draft addresses are applied after that, so
        /// they overlay the profile-based picks. Without a current move only the draft addresses
        /// and the base refresh run.
        /// </summary>
        protected override async Task OnRefresh()
        {
            // When set, nothing on this step is reloaded and the fields keep their current values.
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }


            try
            {
                // Switched off again in case a previous refresh left it on, so the many change
                // events raised while fields are rebuilt below validate nothing.
                _canValidate = false;
                IsBusy = true;

                //Get the lot size in acres from update details claim state of HS
                var sizeInAcres = HSDraftState?.UserFlowState?.details?.lotSize;
                //Get the Appraised Value from update details claim state of HS
                var appraisedValue = HSDraftState?.UserFlowState?.details?.appraisedValue;
                //Get the Sale Price from update details claim state of HS
                var salePrice = HSDraftState?.UserFlowState?.details?.salePrice;
                //Get the Owned Percentage from update details claim state of HS
                var ownedPercent = HSDraftState?.UserFlowState?.details?.ownedPercent;
                //Get Is Co-Owned from update details claim state of HS
                var isCoOwned = HSDraftState?.UserFlowState?.details?.isCoOwned;
                //Get Is Income producing from update details claim state of HS
                var isIncomeProducing = HSDraftState?.UserFlowState?.details?.incomeProducing;
                //Get Is Occupied as principal residence from update details claim state of HS
                var occuiedAsPrincipal = HSDraftState?.UserFlowState?.details?.occupiedAsPrincipalResidencePercent;
                //Get Closing Date
                _closingDate = HSDraftState?.UserFlowState?.details?.closingDate;

                // Everything that builds the form needs the current move's Id; with no current
                // move the fields keep the objects they already had.
                if (AppSettings.CurrentMove is not null)
                {
                    //Get move profile.
                    _moveProfile ??= await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);


                    // Both flags get the same profile value, and a null stays null. Later checks
                    // compare with == true or == false, so null matches neither of those branches;
                    // the origin's provinces, as its country, are the profile's unless it is true.
                    LocatedInThirdLocation = ShowLocationOfDependant = _moveProfile?.BasicInfo?.LocatedInThirdLocation;

                    // The profile goes to the origin model only when the flag is false, the case
                    // in which origin picks are also copied into the profile's principal
                    // residence; true or null starts it without profile data.
                    OriginAddress = new LocationOfDependantModel(ShowLocationOfDependant == false ? _moveProfile : null)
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


                    // Always receives the profile, whichever section is shown.
                    LocationOfDependant = new LocationOfDependantModel(_moveProfile)
                    {
                        IsDestinationAddress = false,
                        LocationOfDependantsTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE"),
                        DestinationAddressTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE"),
                        OriginEnabled = false,
                        DestinationEnabled = false,
                        MoveTypeEnabled = false,
                        OriginLocation = AppSettings.CurrentMove?.OriginCity + ", " + AppSettings.CurrentMove?.OriginProvince,
                        DestinationLocation = AppSettings.CurrentMove?.DestinationCity + ", " + AppSettings.CurrentMove?.DestinationProvince
                    };

                    // The two branches differ only in LocationOfDependant's section title; the
                    // other three titles are the same in both.
                    if (LocatedInThirdLocation == true)
                    {
                        LocationOfDependant.LocationOfDependantsTitle = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE");
                        LocationOfDependant.DestinationAddressTitle = TextSource.GetText("MOVEPROFILE_DESTADDRESS");
                        OriginAddress.LocationOfDependantsTitle = TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE");
                        OriginAddress.DestinationAddressTitle = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE");

                    }
                    else
                    {
                        LocationOfDependant.LocationOfDependantsTitle = TextSource.GetText("PRA_DESTDETAILPAGE");
                        LocationOfDependant.DestinationAddressTitle = TextSource.GetText("MOVEPROFILE_DESTADDRESS");
                        OriginAddress.LocationOfDependantsTitle = TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE");
                        OriginAddress.DestinationAddressTitle = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE");
                    }

                    // The same handler serves both models, so a City, PostalCode or other
                    // bare-named change from either one refreshes both models' matching errors in
                    // ValidateEligibility.
                    LocationOfDependant.PropertyChanged += LocationOfDependant_PropertyChanged;
                    OriginAddress.PropertyChanged += LocationOfDependant_PropertyChanged;

                    // The profile's principal-residence street, city and postal code go to
                    // LocationOfDependant when the flag is true, and to OriginAddress when it is
                    // false or null.
                    if (_moveProfile?.MoveDetails?.PrincipalResidence is AddressInfo address)
                    {
                        if (ShowLocationOfDependant == true)
                        {
                            LocationOfDependant.PrincipalAddress = address.Address;
                            LocationOfDependant.City = address.City;
                            LocationOfDependant.PostalCode = address.PostalCode;
                        }
                        else
                        {
                            OriginAddress.PrincipalAddress = address.Address;
                            OriginAddress.City = address.City;
                            OriginAddress.PostalCode = address.PostalCode;
                        }
                    }

                    // Values from the move profile fill only the ones the draft does not hold, so
                    // the draft wins for appraised value, sale price, shares, flags and closing
                    // date when it has them.
                    var homeOwnerInfo = _moveProfile?.MoveDetails?.HomeOwnerInfo;
                    appraisedValue ??= homeOwnerInfo?.AppraisedValue;
                    salePrice ??= homeOwnerInfo?.SalePrice;
                    ownedPercent ??= homeOwnerInfo?.OwnedPercent;
                    isCoOwned ??= homeOwnerInfo?.IsPropertyCoOwned;
                    isIncomeProducing ??= homeOwnerInfo?.IncomeProducing;
                    occuiedAsPrincipal ??= homeOwnerInfo?.OccupiedAsPrincipalResidencePercent;
                    _closingDate ??= homeOwnerInfo?.ClosingDate;
                    // Taken from the profile only, never from the draft; UpdateGeneralInfo passes
                    // it on to the draft.
                    _provinceId = _moveProfile?.MoveDetails?.PrincipalResidence.ProvinceId;

                    // Lot size comes only from the draft, with no profile fallback, and uses
                    // default formatting; null gives empty text.
                    LotSize = new ValidAmount() { StringAmount = $"{sizeInAcres}" };
                    // Handlers are attached before the yes/no commands run below; the events those
                    // raise do nothing yet because validation is off.
                    LotSize.PropertyChanged += LotSize_PropertyChanged;

                    AppraisedValue = new ValidAmount() { StringAmount = $"{appraisedValue:f2}" };
                    AppraisedValue.PropertyChanged += AppraisedValue_PropertyChanged;


                    SalePrice = new ValidAmount() { StringAmount = $"{salePrice:f2}" };
                    SalePrice.PropertyChanged += SalePrice_PropertyChanged;

                    // A flag missing from both the draft and the profile's HomeOwnerInfo counts
                    // as No.
                    var coowed = isCoOwned == true;
                    var incomeProd = isIncomeProducing == true;

                    // Shares are set as text with default formatting, so a null share shows as an
                    // empty field.
                    OwnedPercent = new ValidPercentage() { StringPercentage = $"{ownedPercent}" };
                    OwnedPercent.PropertyChanged += OwnedPercent_PropertyChanged;

                    OccupiedAsPrincipalResidencePercent = new ValidPercentage() { StringPercentage = $"{occuiedAsPrincipal}" };
                    OccupiedAsPrincipalResidencePercent.PropertyChanged += OccupiedAsPrincipalResidencePercent_PropertyChanged;

                    // Created fresh and then set by executing a command, so the model's own
                    // selection logic runs rather than a property being assigned directly.
                    CoOwnedWithSomeOneElse = new YesNoModel();
                    CoOwnedWithSomeOneElse.PropertyChanged += CoOwnedWithSomeOneElse_PropertyChanged;

                    PropertyIncomeProdecing = new YesNoModel();
                    PropertyIncomeProdecing.PropertyChanged += PropertyIncomeProdecing_PropertyChanged;

                    // Example: draft isCoOwned null and profile IsPropertyCoOwned true gives
                    // coowed true and Yes; null in both gives No.
                    if (coowed)
                    {
                        CoOwnedWithSomeOneElse.YesSelectedCommand.Execute();
                    }
                    else
                    {
                        CoOwnedWithSomeOneElse.NoSelectedCommand.Execute();
                    }

                    if (incomeProd)
                    {
                        PropertyIncomeProdecing.YesSelectedCommand.Execute();
                    }
                    else
                    {
                        PropertyIncomeProdecing.NoSelectedCommand.Execute();
                    }

                    //Initialize countries
                    await InitializeOriginAndLocationOfDependantCountry();

                    //Initialize Origin Province based on selected country
                    await InitializeOriginProvince();

                    //Initialize the Location of Dependant Provinces based on selected country
                    await InitializeLocationOfDependantProvince();

                    // Called after the flag is set because whether the principal-residence rules
                    // are added depends on ShowLocationOfDependant at this moment.
                    AddValidationRules();
                }
            }
            finally
            {
                // Reset even when a load throws, so the busy indicator clears and later edits are
                // validated.
                IsBusy = false;
                _canValidate = true;
            }

            // Runs outside the try, also when there is no current move, and with validation
            // already switched on.
            RefreshEligibilityFromDraft();
            await base.OnRefresh();
        }


        /// <summary>
        /// Copies the origin and principal addresses saved in the draft onto the address models.
        /// Each province list is then loaded without blocking, so the province selection can
        /// arrive after this method returns.
        /// </summary>
        protected void RefreshEligibilityFromDraft()
        {

            // A null address leaves its model as OnRefresh built it; a non-null one replaces the
            // street, city, postal code and country taken from the profile.
            var originAddress = HSDraftState?.UserFlowState?.details?.originAddress;
            var primaryAddress = HSDraftState?.UserFlowState?.details?.primaryAddress;
            Func<Task> loadOriginProvinces = null;
            Func<Task> loadPrimaryProvinces = null;

            // _updatingProvinceLookup is held from before the countries are selected until both
            // province lists are loaded, so a country-driven province update that starts meanwhile
            // returns at once without loading provinces.
            if (originAddress is not null || primaryAddress is not null)
                _updatingProvinceLookup = true;

            if (originAddress is not null)
            {
                OriginAddress.PrincipalAddress = originAddress.Address;
                OriginAddress.City = originAddress.City;
                OriginAddress.PostalCode = originAddress.PostalCode;
                // No matching country Id leaves the picker with no selection.
                OriginAddress.Countries.Selected = OriginAddress?.Countries?.FirstOrDefault(c => c.Id == originAddress.CountryId);

                // Deferred so provinces load only after both countries are set, and it restores
                // the draft's province instead of the first in the list.
                loadOriginProvinces = async () =>
                {
                    var provinces = await _dictionaryService.Get("provinces", originAddress.CountryId);
                    OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
                    OriginAddress.Provinces.Selected = OriginAddress?.Provinces?.FirstOrDefault(c => c.Id == originAddress.ProvinceId);
                };
            }

            if (primaryAddress is not null)
            {
                LocationOfDependant.PrincipalAddress = primaryAddress.Address;
                LocationOfDependant.City = primaryAddress.City;
                LocationOfDependant.PostalCode = primaryAddress.PostalCode;
                // Selected on the same country list OnRefresh built; when the section was hidden
                // that list was not built here.
                LocationOfDependant.Countries.Selected = LocationOfDependant?.Countries?.FirstOrDefault(c => c.Id == primaryAddress.CountryId);

                loadPrimaryProvinces = async () =>
                {
                    var provinces = await _dictionaryService.Get("provinces", primaryAddress.CountryId);
                    LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
                    LocationOfDependant.Provinces.Selected = LocationOfDependant?.Provinces?.FirstOrDefault(c => c.Id == primaryAddress.ProvinceId);
                };
            }

            // Started without awaiting, so this method returns at once; an exception from a loader
            // stays in the discarded task and does not reach the caller.
            if (originAddress is not null || primaryAddress is not null)
                _ = LoadDraftProvinces(loadOriginProvinces, loadPrimaryProvinces);
        }

        /// <summary>
        /// Runs the origin loader and then the primary loader in sequence; either may be null. The
        /// finally clears the shared flag even if a load fails, so later country changes can reload
        /// provinces.
        /// </summary>
        private async Task LoadDraftProvinces(Func<Task> loadOriginProvinces, Func<Task> loadPrimaryProvinces)
        {
            try
            {
                if (loadOriginProvinces is not null)
                    await loadOriginProvinces();
                if (loadPrimaryProvinces is not null)
                    await loadPrimaryProvinces();
            }
            finally
            {
                _updatingProvinceLookup = false;
            }
        }

        /// <summary>
        /// Serves both address models and, from ViewAppearing, this view model's own changes; names
        /// not listed in ValidationPropertyChanged, such as the two location flags, are ignored.
        /// </summary>
        private void LocationOfDependant_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (ValidationPropertyChanged(e.PropertyName))
                ValidateEligibility(e.PropertyName);
        }

        /// <summary>
        /// Retrieve saved countries from dictionary service
        /// Assign the countries in this.Countries Object list first so that the picker displays them
        /// </summary>
        /// <returns></returns>
        private async Task InitializeOriginAndLocationOfDependantCountry()
        {
            try
            {
                // Set first so that setting Selected below only records the country; the
                // Initialize province methods load the provinces afterwards.
                _initializingCountryLookup = true;
                _countryDictionary = await _dictionaryService.Get("countries");

                var countryIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId;

                // The principal-residence country list is built only when that section is shown;
                // otherwise LocationOfDependant's Countries is not touched here.
                if (ShowLocationOfDependant == true)
                {
                    LocationOfDependant.Countries = new SelectableListModel<DictionaryItemStringModel>(_countryDictionary.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantCountrySelected);
                    //Initialize the selected item from the move profile country
                    LocationOfDependant.Countries.Selected = LocationOfDependant.Countries?.FirstOrDefault(x => x.Id == countryIdInProfile);
                }

                var originCountries = new SelectableListModel<DictionaryItemStringModel>(_countryDictionary.Select(x => new DictionaryItemStringModel(x)), OnOriginCountrySelected);

                // With the section shown, the origin picker starts on a Select placeholder, which
                // OnOriginCountrySelected ignores and the origin rules reject, so the user must
                // choose an origin country.
                if (ShowLocationOfDependant == true)
                    originCountries.Insert(0, new DictionaryItemStringModel("Select", TextSource.GetText("COMMON_DROPDOWNHINT")));
                OriginAddress.Countries = originCountries;
                //Initialize the selected item from the move profile country
                OriginAddress.Countries.Selected = OriginAddress.Countries?.FirstOrDefault(x => ShowLocationOfDependant == true || x.Id == countryIdInProfile);

            }
            finally
            {
                _initializingCountryLookup = false;
            }
        }

        /// <summary>
        /// retrieve saved provinces in dictionary service based on selected country
        /// Assign the provinces in this.Provinces available for selected country
        /// </summary>
        /// <returns></returns>
        private async Task UpdateLocationOfDependantProvinces(string SelectedCountryId)
        {
            // Because the flag is shared with origin loads, a request made while any province load
            // is running is dropped, not retried.
            if (_updatingProvinceLookup)
                return;

            try
            {
                _updatingProvinceLookup = true;
                var provinces = await _dictionaryService.Get("provinces", SelectedCountryId);
                // Provinces are fetched even when the section is hidden but are assigned only when
                // it is shown.
                if (ShowLocationOfDependant == true)
                {
                    LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
                    // The first province is preselected, so a new country replaces any earlier
                    // province choice; an empty list leaves no selection.
                    LocationOfDependant.Provinces.Selected = LocationOfDependant?.Provinces?.FirstOrDefault();
                }
            }
            finally
            {
                _updatingProvinceLookup = false;
            }
        }

        /// <summary>
        /// Assign the country list for OriginAddress
        /// </summary>
        /// <param name="item"></param>
        private void OnOriginCountrySelected(DictionaryItemStringModel item)
        {
            // Picking the placeholder changes nothing: neither SelectedCountry, the profile nor
            // the provinces.
            if (item.Id != "Select")
            {
                // True only for the first real pick after the list was built with the placeholder,
                // since the rebuilt list has none.
                if (OriginAddress.Countries.Any(x => x.Id == "Select"))
                {
                    // Started as an unawaited async lambda, so this handler finishes, including
                    // its own province load, before the list is rebuilt.
                    new Func<Task>(async () =>
                    {
                        // The short delay lets the current selection finish before the list
                        // holding it is replaced. The rebuilt list calls this handler again with
                        // the same Id, and by then there is no placeholder, so it does not loop;
                        // its province reload is held back, so the provinces already loaded for
                        // that country (a reopened draft's among them) keep their selection. It
                        // all runs on this (UI) thread.
                        await Task.Delay(10);
                        var list = new SelectableListModel<DictionaryItemStringModel>(_countryDictionary
   .Select(
       x => new DictionaryItemStringModel(x)),
       OnOriginCountrySelected);
                        OriginAddress.Countries = list;
                        _initializingCountryLookup = true;
                        OriginAddress.Countries.Selected = OriginAddress.Countries?.FirstOrDefault(x => x.Id == item.Id);
                        _initializingCountryLookup = false;

                    })();
                }

                // Recorded here, while the origin rule for SelectedCountry reads this value, not
                // the picker's selection.
                OriginAddress.SelectedCountry = item;

                //Assign the country selected in the move profile if LocationOfDependant is not display
                //That way they will be same
                if (ShowLocationOfDependant == false)
                    _moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;

                // Not awaited; the load runs on its own and UpdateOriginProvinces drops it if
                // another province load is still in progress.
                if (!_initializingCountryLookup)
                    UpdateOriginProvinces(item.Id);
            }
        }

        /// <summary>
        /// Retrieve the provinces for OriginAddress countries
        /// Assign the provinces in this.Countries Object list
        /// </summary>
        /// <param name="SelectedCountryId"></param>
        /// <returns></returns>
        private async Task UpdateOriginProvinces(string SelectedCountryId)
        {
            // Same shared guard as the principal-residence version: a request during any other
            // province load is dropped.
            if (_updatingProvinceLookup)
                return;

            try
            {
                _updatingProvinceLookup = true;
                var provinces = await _dictionaryService.Get("provinces", SelectedCountryId);
                // Unlike the principal-residence version, the origin list is replaced whatever
                // ShowLocationOfDependant is.
                OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
                // The first province is preselected, replacing any earlier choice, including one
                // restored from the draft.
                OriginAddress.Provinces.Selected = OriginAddress?.Provinces?.FirstOrDefault();
            }
            finally
            {
                _updatingProvinceLookup = false;
            }
        }

        /// <summary>
        /// Retrieve saved provinces in dictionary service based on a default selected country(defined in the page view)
        /// Assign the provinces in this.Provinces available for default country
        /// </summary>
        /// <returns></returns>
        private async Task InitializeLocationOfDependantProvince()
        {
            // Uses the profile's country Id, falling back to ProvinceCanadaId when that Id is null
            // or empty; the list is fetched even when the section is hidden.
            var provinces = await _dictionaryService.Get("provinces", !string.IsNullOrEmpty(_moveProfile?.MoveDetails?.PrincipalResidence?.CountryId) ? _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId : ProvinceCanadaId);
            // Matched against the new list below; an Id not in the list leaves no province
            // selected.
            var provinceIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;

            if (ShowLocationOfDependant == true)
            {
                LocationOfDependant.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnLocationOfDependantProvinceSelected);
                //Initialize the selected item from the move profile province
                LocationOfDependant.Provinces.Selected = LocationOfDependant.Provinces?.FirstOrDefault(x => x.Id == provinceIdInProfile);
            }
        }

        /// <summary>
        /// Writes the country to the cached profile on every pick, including picks made while the
        /// country lists are being built; only the province reload waits for initialization to end.
        /// </summary>
        private void OnLocationOfDependantCountrySelected(DictionaryItemStringModel item)
        {
            // Stored on the model because the rule for LocationOfDependant.SelectedCountry reads
            // this value.
            LocationOfDependant.SelectedCountry = item;
            //Assign the selected item to the move profile to keep track for saving
            _moveProfile.MoveDetails.PrincipalResidence.CountryId = item.Id;

            //Update the provinces for the selected country
            if (!_initializingCountryLookup)

                UpdateLocationOfDependantProvinces(item.Id);
        }

        /// <summary>
        /// Stores both the Id and the title in the profile; unlike the origin handler, it does so
        /// whatever ShowLocationOfDependant is, and it does not skip null or placeholder items.
        /// </summary>
        private void OnLocationOfDependantProvinceSelected(DictionaryItemStringModel item)
        {
            LocationOfDependant.SelectedProvince = item;
            //Assign the selected item to the move profile to keep track for saving
            _moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
            //Set the province text incase ProvinceId is 999
            _moveProfile.MoveDetails.PrincipalResidence.ProvinceOther = item.Title;
        }


        /// <summary>
        /// Retrieve saved provinces in dictionary service based on a saved origin country from the moveprofile
        /// Assign the provinces in this.Provinces available for default country
        /// </summary>
        /// <returns></returns>
        private async Task InitializeOriginProvince()
        {
            //Assign the selected item and move profile provinceid where ShowLocationOfDependant is false or unset
            //Because we are only displaying Origin Address, else it will be initialized when user selects from the picker.
            if (ShowLocationOfDependant != true)
            {
                //Assign the provinces to the view
                var countryIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.CountryId;
                // Inside this branch the country is the profile's country Id, or CAN when that Id
                // is null or empty.
                var provinces = await _dictionaryService.Get("provinces", ShowLocationOfDependant != true ? (!string.IsNullOrEmpty(countryIdInProfile) ? countryIdInProfile : "CAN") : "CAN");
                var provinceIdInProfile = _moveProfile?.MoveDetails?.PrincipalResidence?.ProvinceId;

                // Built with the profile's province, so on a reopened draft
                // RefreshEligibilityFromDraft may then replace this list for the draft's country.
                OriginAddress.Provinces = new SelectableListModel<DictionaryItemStringModel>(provinces.Select(x => new DictionaryItemStringModel(x)), OnOriginProvinceSelected);
                // Here ShowLocationOfDependant is not true, so only the item with the profile's
                // province Id is matched. No match leaves the selection null.
                OriginAddress.Provinces.Selected = OriginAddress?.Provinces?.FirstOrDefault(x => ShowLocationOfDependant == true || x.Id == provinceIdInProfile);
            }
            else
            {
                // With the section shown, origin provinces start as a list holding only the Select
                // placeholder; real provinces arrive when a country is picked through
                // OnOriginCountrySelected.
                var list = new SelectableListModel<DictionaryItemStringModel>(new List<DictionaryItemStringModel>(), OnOriginProvinceSelected);
                list.Insert(0, new DictionaryItemStringModel("Select", TextSource.GetText("COMMON_DROPDOWNHINT")));
                OriginAddress.Provinces = list;
            }
        }

        /// <summary>
        /// Null and placeholder picks are ignored, so SelectedProvince never becomes the
        /// placeholder through this path. The profile gets the province only when the flag is
        /// explicitly false; null leaves the profile untouched.
        /// </summary>
        private void OnOriginProvinceSelected(DictionaryItemStringModel item)
        {
            if (item is not null && item.Id != "Select")
            {
                OriginAddress.SelectedProvince = item;

                //Assign the province selected in the move profile if LocationOfDependant is not display
                //That way they will be same
                if (ShowLocationOfDependant == false)
                {
                    _moveProfile.MoveDetails.PrincipalResidence.ProvinceId = item.Id;
                    //Set the province text incase ProvinceId is 999
                    _moveProfile.MoveDetails.PrincipalResidence.ProvinceOther = item.Title;
                }
            }
        }
        /// <summary>
        /// Maps the principal-residence model for the draft: a missing province or country becomes
        /// an empty string, while street, city and postal code may stay null.
        /// </summary>
        private AddressDetails CreateAddressDetails()
        {
            return new AddressDetails()
            {
                Address = LocationOfDependant?.PrincipalAddress,
                ProvinceId = LocationOfDependant?.SelectedProvince?.Id ?? "",
                ProvinceOther = LocationOfDependant?.SelectedProvince?.Id ?? "",
                CountryId = LocationOfDependant?.SelectedCountry?.Id ?? "",
                City = LocationOfDependant?.City,
                PostalCode = LocationOfDependant?.PostalCode
            };
        }

        /// <summary>
        /// Same mapping for the origin model; it is public, unlike the principal-residence version.
        /// </summary>
        public AddressDetails CreateOriginAddressDetails()
        {
            return new AddressDetails()
            {
                Address = OriginAddress?.PrincipalAddress,
                ProvinceId = OriginAddress?.SelectedProvince?.Id ?? "",
                ProvinceOther = OriginAddress?.SelectedProvince?.Id ?? "",
                CountryId = OriginAddress?.SelectedCountry?.Id ?? "",
                City = OriginAddress?.City,
                PostalCode = OriginAddress?.PostalCode
            };
        }
        /// <summary>
        /// Writes the form into the in-memory draft only; saving happens in SaveDraft. Shares are
        /// zeroed when their question is No: co-owned No with 40 typed sends 0, while
        /// income-producing Yes with 25 sends 25.
        /// </summary>
        private void UpdateGeneralInfo()
        {
            // The principal residence is sent only when LocatedInThirdLocation is true; otherwise
            // null is sent. The origin address is always sent.
            AddressDetails primaryResidence = LocatedInThirdLocation==true ? CreateAddressDetails() : null;
            AddressDetails originResidence = CreateOriginAddressDetails();


            // A null HSDraftState makes this call do nothing. _provinceId is the value captured in
            // OnRefresh, and the previous step comes from the page node manager.
            HSDraftState?.UpdateHSGeneralInfo(primaryResidence,
                                            originResidence,
                                            _provinceId,
                                            LocatedInThirdLocation == true,
                                            LotSize.DecimalAmount,
                                            AppraisedValue.DecimalAmount,
                                            SalePrice.DecimalAmount,
                                            _closingDate,
                                            PropertyIncomeProdecing.IsYesSelected,
                                            PropertyIncomeProdecing.IsYesSelected ? OccupiedAsPrincipalResidencePercent.Percentage : 0,
                                            CoOwnedWithSomeOneElse.IsYesSelected,
                                            CoOwnedWithSomeOneElse.IsYesSelected ? OwnedPercent.Percentage : 0,
                                            _pageNodeManager.PreviousStep);
        }

        /// <summary>
        /// Saves the draft as entered, without validation or a move-profile update, so partly
        /// filled values survive going back.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                UpdateGeneralInfo();

                await SaveDraft();

                // Navigation happens only after the draft save completes; if it throws, the
                // finally still clears IsBusy.
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Turns validation on even if a refresh is still pending, then checks every field by
        /// passing an empty name, which also refreshes every error message.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                _canValidate = true;
                ValidateEligibility(string.Empty);

                //Check if the data is valid before pushing the UpdateDetails step
                if (!IsValid) return;

                // Order: draft updated in memory, move profile sent, draft saved, then navigation
                // with its third argument set to true.
                UpdateGeneralInfo();

                //Save the updated move profile under the step
                await UpdateMoveProfile();

                //Save the draft to update the general info
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Validates under a name that no per-field block in ValidateEligibility matches, so only
        /// the overall result, the NextCommand state and, on success, the clearing of errors take
        /// effect; the OwnedPercent message is not refreshed here.
        /// </summary>
        private void CoOwnedWithSomeOneElse_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateEligibility("CoOwnedWithSomeOneElse");
        }

        /// <summary>
        /// Same pattern as the co-ownership handler: the OccupiedAsPrincipalResidencePercent
        /// message changes only when everything passes, when that field changes, or on Next.
        /// </summary>
        private void PropertyIncomeProdecing_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateEligibility("PropertyIncomeProdecing");
        }

        /// <summary>
        /// Any property change on the percentage object, not only its value, triggers this
        /// validation.
        /// </summary>
        private void OccupiedAsPrincipalResidencePercent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateEligibility("OccupiedAsPrincipalResidencePercent");
        }

        /// <summary>
        /// Named after the property so the matching block in ValidateEligibility updates
        /// OwnedPercent's message.
        /// </summary>
        private void OwnedPercent_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateEligibility("OwnedPercent");
        }

        /// <summary>
        /// Validates under SalePrice so only its message is refreshed when validation fails.
        /// </summary>
        private void SalePrice_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateEligibility("SalePrice");
        }

        /// <summary>
        /// Validates under AppraisedValue so only its message is refreshed when validation fails.
        /// </summary>
        private void AppraisedValue_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateEligibility("AppraisedValue");
        }

        /// <summary>
        /// Validates under LotSize so only its message is refreshed when validation fails.
        /// </summary>
        private void LotSize_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ValidateEligibility("LotSize");
        }

        /// <summary>
        /// Subscribes this view model's own PropertyChanged so replacing a whole bound object, such
        /// as LotSize on refresh, is validated; ViewDisappearing removes it so repeated appearances
        /// do not stack handlers.
        /// </summary>
        public override void ViewAppearing()
        {
            this.PropertyChanged += LocationOfDependant_PropertyChanged;

            base.ViewAppearing();
        }
        public override void ViewDisappearing()
        {
            this.PropertyChanged -= LocationOfDependant_PropertyChanged;

            base.ViewDisappearing();
        }

        /// <summary>
        /// An empty name means all fields. Qualified names (OriginAddress.City) and bare names
        /// (City) both match; bare names come from the address models, whose events do not say
        /// which model raised them, so both models' fields with that name are refreshed. Each
        /// field's message is the first ValidationErrors entry with its key.
        /// </summary>
        protected void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                // On failure only the named fields' messages change; the others keep whatever they
                // showed before.
                if (!Validate())
                {

                    //Set property error 

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.PrincipalAddress") || propertyName.Equals("PrincipalAddress"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.PrincipalAddress"));
                        OriginAddress.AddressError = error.Value;
                        // The valid flag follows the message: a null or empty error means valid.
                        OriginAddress.IsValidAddress = string.IsNullOrEmpty(error.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.City") || propertyName.Equals("City"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.City"));
                        OriginAddress.CityError = error.Value;
                        OriginAddress.IsValidCity = string.IsNullOrEmpty(error.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.PostalCode") || propertyName.Equals("PostalCode"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.PostalCode"));
                        OriginAddress.PostalCodeError = error.Value;
                        OriginAddress.IsValidPostalCode = string.IsNullOrEmpty(error.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.SelectedProvince") || propertyName.Equals("SelectedProvince"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedProvince"));
                        OriginAddress.ProvinceError = error.Value;
                        OriginAddress.IsValidProvince = string.IsNullOrEmpty(error.Value);
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OriginAddress.SelectedCountry") || propertyName.Equals("SelectedCountry"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OriginAddress.SelectedCountry"));
                        OriginAddress.CountryError = error.Value;
                        OriginAddress.IsValidCountry = string.IsNullOrEmpty(error.Value);
                    }

                    // Amount and percentage messages are set without a separate valid flag, unlike
                    // the address fields.
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LotSize"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LotSize"));
                        LotSize.ErrorMessage = error.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("AppraisedValue"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("AppraisedValue"));
                        AppraisedValue.ErrorMessage = error.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("SalePrice"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("SalePrice"));
                        SalePrice.ErrorMessage = error.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OwnedPercent"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OwnedPercent"));
                        OwnedPercent.ErrorMessage = error.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("OccupiedAsPrincipalResidencePercent"))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("OccupiedAsPrincipalResidencePercent"));
                        OccupiedAsPrincipalResidencePercent.ErrorMessage = error.Value;
                    }

                    // Principal-residence messages are refreshed only when that section is shown,
                    // matching the rules added in AddValidationRules.
                    if (ShowLocationOfDependant == true)
                    {

                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.PrincipalAddress") || propertyName.Equals("PrincipalAddress"))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.PrincipalAddress"));
                            LocationOfDependant.AddressError = error.Value;
                            LocationOfDependant.IsValidAddress = string.IsNullOrEmpty(error.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.City") || propertyName.Equals("City"))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.City"));
                            LocationOfDependant.CityError = error.Value;
                            LocationOfDependant.IsValidCity = string.IsNullOrEmpty(error.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.PostalCode") || propertyName.Equals("PostalCode"))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.PostalCode"));
                            LocationOfDependant.PostalCodeError = error.Value;
                            LocationOfDependant.IsValidPostalCode = string.IsNullOrEmpty(error.Value);
                        }

                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.SelectedProvince") || propertyName.Equals("SelectedProvince"))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.SelectedProvince"));
                            LocationOfDependant.ProvinceError = error.Value;
                            LocationOfDependant.IsValidProvince = string.IsNullOrEmpty(error.Value);
                        }


                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals("LocationOfDependant.SelectedCountry") || propertyName.Equals("SelectedCountry"))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals("LocationOfDependant.SelectedCountry"));
                            LocationOfDependant.CountryError = error.Value;
                            LocationOfDependant.IsValidCountry = string.IsNullOrEmpty(error.Value);
                        }


                    }

                }
                else
                {
                    // Any passing validation clears every message and valid flag on both models,
                    // whichever field triggered it.
                    OriginAddress.AddressError = string.Empty;
                    OriginAddress.CityError = string.Empty;
                    OriginAddress.PostalCodeError = string.Empty;
                    OriginAddress.ProvinceError = string.Empty;
                    OriginAddress.CountryError = string.Empty;
                    
                    OriginAddress.IsValidAddress = OriginAddress.IsValidCity = OriginAddress.IsValidPostalCode = OriginAddress.IsValidProvince = OriginAddress.IsValidCountry = true;

                    LotSize.ErrorMessage = string.Empty;
                    AppraisedValue.ErrorMessage = string.Empty;
                    SalePrice.ErrorMessage = string.Empty;
                    OccupiedAsPrincipalResidencePercent.ErrorMessage = string.Empty;
                    OwnedPercent.ErrorMessage = string.Empty;

                    LocationOfDependant.AddressError = string.Empty;
                    LocationOfDependant.CityError = string.Empty;
                    LocationOfDependant.PostalCodeError = string.Empty;
                    LocationOfDependant.ProvinceError = string.Empty;
                    LocationOfDependant.CountryError = string.Empty;
                    LocationOfDependant.IsValidAddress = LocationOfDependant.IsValidCity = LocationOfDependant.IsValidPostalCode = LocationOfDependant.IsValidProvince = LocationOfDependant.IsValidCountry = true;
                }

                // Raised on pass and on failure so the Next command follows the latest result.
                NextCommand?.RaiseCanExecuteChanged();

            }
        }


        /// <summary>
        /// Rule names are the same keys ValidateEligibility looks up in ValidationErrors. Amounts
        /// must be above 0; a share must be in (0, 100] unless its question is No, so co-owned Yes
        /// with 0 fails, 100 passes and 101 fails. Principal-residence rules exist only if the
        /// section was shown when this ran.
        /// </summary>
        public override void AddValidationRules()
        {
            // Rules from the base class are added first, before this step's own rules.
            base.AddValidationRules();

            Validator.AddRule(
            "LotSize",
            () =>
            {
                return RuleResult.Assert(LotSize.DecimalAmount > 0, TextSource.GetText("VALUE_MUSTBE_GREATER_THAN0"));
            });

            Validator.AddRule(
            "AppraisedValue",
            () =>
            {
                return RuleResult.Assert(AppraisedValue.DecimalAmount > 0, TextSource.GetText("ADVANCES_POSITIVENUMBER"));
            });

            Validator.AddRule(
            "SalePrice",
            () =>
            {
                return RuleResult.Assert(SalePrice.DecimalAmount > 0, TextSource.GetText("ADVANCES_POSITIVENUMBER"));
            });

            // Two rules share the OwnedPercent key, one for the upper bound and one for the lower,
            // and each can fail independently.
            Validator.AddRule(
            "OwnedPercent",
            () =>
            {
                return RuleResult.Assert(OwnedPercent.Percentage <= 100 || CoOwnedWithSomeOneElse.IsNoSelected, TextSource.GetText("PERCENT_SHOULD_NOT_EXCEED100"));
            });

            Validator.AddRule(
            "OwnedPercent",
            () =>
            {
                return RuleResult.Assert(OwnedPercent.Percentage > 0 || CoOwnedWithSomeOneElse.IsNoSelected, TextSource.GetText("VALUE_MUSTBE_GREATER_THAN0"));
            });

            Validator.AddRule(
           "OccupiedAsPrincipalResidencePercent",
           () =>
           {
               return RuleResult.Assert(OccupiedAsPrincipalResidencePercent.Percentage > 0 || PropertyIncomeProdecing.IsNoSelected, TextSource.GetText("VALUE_MUSTBE_GREATER_THAN0"));
           });

            Validator.AddRule(
           "OccupiedAsPrincipalResidencePercent",
           () =>
           {
               return RuleResult.Assert(OccupiedAsPrincipalResidencePercent.Percentage <= 100 || PropertyIncomeProdecing.IsNoSelected, TextSource.GetText("PERCENT_SHOULD_NOT_EXCEED100"));
           });

            // Read once, when the rules are added; changing the flag later neither adds nor
            // removes these rules.
            if (ShowLocationOfDependant == true)
            {
                Validator.AddRule(
                "LocationOfDependant.PrincipalAddress",
                () =>
                {
                    return RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.PrincipalAddress),TextSource.GetText("MOVEPROFILE_ADDRESSREQUIRED"));
                });

                Validator.AddRule(
                "LocationOfDependant.City",
                () =>
                {
                    return RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.City), TextSource.GetText("MOVEPROFILE_CITYREQUIRED"));
                });
                Validator.AddRule(
                "LocationOfDependant.PostalCode",
                () =>
                {
                    return RuleResult.Assert(!string.IsNullOrEmpty(LocationOfDependant.PostalCode), TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED"));
                });
                Validator.AddRule(
                "LocationOfDependant.SelectedProvince",
                () =>
                {
                    // Only null is rejected here; this picker is never given a placeholder item.
                    return RuleResult.Assert(LocationOfDependant.SelectedProvince is not null, TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE"));
                });
                Validator.AddRule(
                "LocationOfDependant.SelectedCountry",
                () =>
                {
                    return RuleResult.Assert(LocationOfDependant.SelectedCountry is not null, TextSource.GetText("PLEASE_SELECT_COUNTRY"));
                });
            }

            // Origin rules are always added; their province and country checks also reject the
            // Select placeholder.
            Validator.AddRule(
                "OriginAddress.PrincipalAddress",
                () =>
                {
                    return RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PrincipalAddress), TextSource.GetText("SUPPLIER_ADDRESSREQUIRED"));
                });

            Validator.AddRule(
                "OriginAddress.City",
                () =>
                {
                    return RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.City), TextSource.GetText("MOVEPROFILE_CITYREQUIRED"));
                });
            Validator.AddRule(
                "OriginAddress.PostalCode",
                () =>
                {
                    return RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PostalCode), TextSource.GetText("PRAVALIDATION_POSTALCODEREQUIRED"));
                });
            Validator.AddRule(
                "OriginAddress.SelectedProvince",
                () =>
                {
                    return RuleResult.Assert(OriginAddress.SelectedProvince is not null && OriginAddress.SelectedProvince.Id != "Select", TextSource.GetText("PLEASE_SELECT_PROVINCE_STATE"));
                });
            Validator.AddRule(
                "OriginAddress.SelectedCountry",
                () =>
                {
                    return RuleResult.Assert(OriginAddress.SelectedCountry is not null && OriginAddress.SelectedCountry.Id != "Select", TextSource.GetText("PLEASE_SELECT_COUNTRY"));
                });


        }

        /// <summary>
        /// Filter for change names that warrant validation: top-level property names plus names an
        /// inner amount, percentage or address model may raise. Percentage and DecimalAmount pass
        /// the filter but match no per-field block, so they only refresh the overall result.
        /// </summary>
        protected bool ValidationPropertyChanged(string propertyName)
        {
            return propertyName.Equals("LotSize") ||
            propertyName.Equals("AppraisedValue") ||
            propertyName.Equals("SalePrice") ||
            propertyName.Equals("OwnedPercent") ||
            propertyName.Equals("OccupiedAsPrincipalResidencePercent") ||
            propertyName.Equals("PropertyIncomeProdecing") ||
            propertyName.Equals("CoOwnedWithSomeOneElse") ||
            propertyName.Equals("Percentage") ||
            propertyName.Equals("DecimalAmount") ||
            propertyName.Equals("PrincipalAddress") ||
            propertyName.Equals("SelectedCountry") ||
            propertyName.Equals("SelectedProvince") ||
            propertyName.Equals("City") ||
            propertyName.Equals("PostalCode");
        }

        /// <summary>
        /// Copies the financial answers into the profile's HomeOwnerInfo, zeroing shares as
        /// UpdateGeneralInfo does; lot size and closing date are not copied. It then sends the
        /// whole cached profile, including country and province picks written by the picker
        /// callbacks, and returns ServiceSucceeded.
        /// </summary>
        private async Task<bool> UpdateMoveProfile()
        {

            // If the profile has no HomeOwnerInfo, none of these values reach it, but the profile
            // is still sent.
            if (_moveProfile?.MoveDetails?.HomeOwnerInfo is HomeOwnerPropertyInfo homeOwnerInfo)
            {
                homeOwnerInfo.AppraisedValue = AppraisedValue?.DecimalAmount;
                homeOwnerInfo.SalePrice = SalePrice?.DecimalAmount;
                homeOwnerInfo.OwnedPercent = CoOwnedWithSomeOneElse.IsYesSelected == true ? OwnedPercent.Percentage : 0;
                homeOwnerInfo.IsPropertyCoOwned = CoOwnedWithSomeOneElse.IsYesSelected;
                homeOwnerInfo.IncomeProducing = PropertyIncomeProdecing.IsYesSelected;
                homeOwnerInfo.OccupiedAsPrincipalResidencePercent = PropertyIncomeProdecing.IsYesSelected == true ? OccupiedAsPrincipalResidencePercent.Percentage : 0;
            }

            // The call goes through the base class's LaunchServAction with false as its second
            // argument; the outcome is then read from ServiceSucceeded.
            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);

            return ServiceSucceeded;
            

        }


        #endregion
    }
}
