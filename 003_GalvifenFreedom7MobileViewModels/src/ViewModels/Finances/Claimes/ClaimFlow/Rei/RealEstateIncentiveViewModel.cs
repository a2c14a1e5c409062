/*
 * Drives the real-estate incentive step of a claim flow. It collects a confirmation toggle,
 * appraisal and waiver dates, the appraised value, co-ownership and income answers with their
 * percentages, and an origin address, then validates them and writes them to the draft and the
 * move profile. On refresh it either builds a separate OriginAddress with its own country and
 * province lists, or reuses the base class's LocationOfDependant as the origin. Change events from
 * the child models and from OriginAddress all go through OnPropertyChanged, which turns them into
 * validator keys for ValidateEligibility. Two flags mute that handler while a country pick reloads
 * the province list.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Rei
{
    /// <summary>
    /// Builds on the dependant-location eligibility screen. The validator, dictionary service,
    /// draft, move profile, parameter and page navigation used below come from the base class, and
    /// so do the refresh and save hooks that this class overrides.
    /// </summary>
    public class RealEstateIncentiveViewModel : LocationOfDependantEligibilityViewModel
    {
        /// <summary>
        /// True while OnCountrySelected reloads provinces. During that time OnPropertyChanged
        /// ignores events and ValidationPropertyChanged returns false. OnCountrySelected's finally
        /// block clears it on every path.
        /// </summary>
        bool _updatingProvinceLookup = false;
        /// <summary>
        /// Set in OnRefresh just before the saved country is selected. A province reload that runs
        /// while it is set re-selects the saved ProvinceId instead of clearing the selection.
        /// OnCountrySelected's finally block clears it.
        /// </summary>
        bool _refreshingProvinceAndCountry = false;
        /// <summary>
        /// Origin address read from the draft by RefreshEligibilityFromDraft. OnRefresh restores
        /// its address, city, postal code and country, and OnCountrySelected restores its province.
        /// </summary>
        AddressDetails _originAddressDetails;
        /// <summary>
        /// _isDraftPreviouslySaved is true only when the draft carries an IsDepHge value. Only then
        /// does OnRefresh replace ShowLocationOfDependant with _isDraftSavedAsDepHge.
        /// </summary>
        bool _isDraftPreviouslySaved;
        bool _isDraftSavedAsDepHge;

        /// <summary>
        /// Validator keys for the origin fields. They use a dotted form, so they differ from the
        /// plain names such as "City" that LocationOfDependantModel raises. OnPropertyChanged maps
        /// those plain names onto these keys, and ValidateEligibility reads errors back under them.
        /// </summary>
        string OriginAddressPrincipalAddress = "OriginAddress.PrincipalAddress";
        string OriginAddressCity = "OriginAddress.City";
        string OriginAddressPostalCode = "OriginAddress.PostalCode";
        string OriginAddressSelectedProvince = "OriginAddress.SelectedProvince";
        string OriginAddressSelectedCountry = "OriginAddress.SelectedCountry";



        LocationOfDependantModel _originAddress;
        public IMvxCommand ConfirmedCommand { get; private set; }
        public override bool AlwaysShowLocationOfDependant => true;
        /// <summary>
        /// After OnRefresh this is either a standalone model or the very same instance as
        /// LocationOfDependant. In the second case, the error and validity flags written here also
        /// show on the dependant location.
        /// </summary>
        public LocationOfDependantModel OriginAddress
        {
            get { return _originAddress; }
            set { SetProperty(ref _originAddress, value); }
        }

        bool _confirmed;
        /// <summary>
        /// Every assignment re-runs validation for the Confirmed key. This includes the one made
        /// while loading the draft, so the confirmation error updates at once.
        /// </summary>
        public bool Confirmed 
        { 
            get 
            { return _confirmed; }
            set 
            {
                SetProperty(ref _confirmed, value);
                ValidateEligibility(nameof(Confirmed));
            } 
        }

        string _confirmedErrorMessage;
        public string ConfirmedErrorMessage
        {
            get { return _confirmedErrorMessage; }
            set { SetProperty(ref _confirmedErrorMessage, value); }
        }

        SelectableList _intentions;
        /// <summary>
        /// Raises a change notification on every set, even when the same list is assigned again,
        /// unlike the SetProperty-based properties.
        /// </summary>
        public SelectableList Intentions
        {
            get => _intentions;
            set
            {
                _intentions = value;
                this.RaisePropertyChanged(() => Intentions);
            }
        }

        DateModel _dateOfAppraisal;
        public DateModel DateOfAppraisal
        {
            get => _dateOfAppraisal;
            set { SetProperty(ref _dateOfAppraisal, value); }
        }

        DateModel _dateWaiverSigned;
        public DateModel DateWaiverSigned
        {
            get => _dateWaiverSigned;
            set { SetProperty(ref _dateWaiverSigned, value); }
        }


        /// <summary>
        /// The child models are created eagerly so the constructor can subscribe to their
        /// PropertyChanged. OnPropertyChanged matches the sender by reference against these
        /// properties, so replacing an instance through its setter leaves the handler attached to
        /// the old one.
        /// </summary>
        ValidAmount _appraisedValue = new ValidAmount();
        public ValidAmount AppraisedValue
        {
            get => _appraisedValue;
            set { SetProperty(ref _appraisedValue, value); }
        }

        /// <summary>
        /// The validation rules read IsYesSelected on this answer to decide whether
        /// PercentageOfResidenceOwned is required and range-checked.
        /// </summary>
        YesNoModel _coownedWithSomeoneElse = new YesNoModel();
        public YesNoModel CoownedWithSomeoneElse
        {
            get => _coownedWithSomeoneElse;
            set { SetProperty(ref _coownedWithSomeoneElse, value); }
        }

        YesNoModel _isIncomeProducing = new YesNoModel();

        public YesNoModel IsIncomeProducing
        {
            get => _isIncomeProducing;
            set { SetProperty(ref _isIncomeProducing, value); }
        }
        /// <summary>
        /// Checked only when CoownedWithSomeoneElse is Yes. StringPercentage must be non-empty and
        /// Percentage must lie in 0..100.
        /// </summary>
        ValidPercentage _percentageOfResidenceOwned = new ValidPercentage();
        public ValidPercentage PercentageOfResidenceOwned
        {
            get => _percentageOfResidenceOwned;
            set { SetProperty(ref _percentageOfResidenceOwned, value); }
        }


        /// <summary>
        /// Checked only when IsIncomeProducing is Yes, with the same non-empty text and 0..100
        /// rules as the owned percentage.
        /// </summary>
        ValidPercentage _occupiedPercentageOfResidence = new ValidPercentage();
        public ValidPercentage OccupiedPercentageOfResidence
        {
            get => _occupiedPercentageOfResidence;
            set { SetProperty(ref _occupiedPercentageOfResidence, value); }
        }

        LocationOfDependantModel _locationOfThirdPartyDependant;
        public LocationOfDependantModel LocationOfThirdPartyDependant
        {
            get => _locationOfThirdPartyDependant;
            set
            {
                _locationOfThirdPartyDependant = value;
                this.RaisePropertyChanged(() => LocationOfThirdPartyDependant);
            }
        }

        /// <summary>
        /// Creates the date models and wires every child model's change event to one handler.
        /// OriginAddress is not created here, because its form depends on ShowLocationOfDependant,
        /// which is settled in OnRefresh.
        /// </summary>
        public RealEstateIncentiveViewModel(IDialogService dialogService) : base(dialogService)
        {

            // A single-option list that starts with nothing selected.
            Intentions = new SelectableList(new List<DictionaryItem>
            {
                new DictionaryItem
                {
                    Title = "Elect not to Sell"
                }
            }, false);
            Intentions.SelectId(null);
            ConfirmedCommand = new MvxCommand(() => OnConfirmedClicked());
            DateOfAppraisal = new DateModel(dialogService);
            DateWaiverSigned = new DateModel(dialogService);
            
            // Both yes/no questions start at No, so neither percentage is required until the user
            // picks Yes.
            this.CoownedWithSomeoneElse.NoSelectedCommand.Execute();
            this.IsIncomeProducing.NoSelectedCommand.Execute();

            // The subscriptions run after both DateModels exist, because the handler identifies
            // each sender by comparing it with these exact instances.
            DateOfAppraisal.PropertyChanged += OnPropertyChanged;
            AppraisedValue.PropertyChanged += OnPropertyChanged;
            PercentageOfResidenceOwned.PropertyChanged += OnPropertyChanged;
            OccupiedPercentageOfResidence.PropertyChanged += OnPropertyChanged;
            DateWaiverSigned.PropertyChanged += OnPropertyChanged;

        }

        /// <summary>
        /// Shared handler for the five child models and, once OnRefresh has wired it, for
        /// OriginAddress. Child models are recognised by sender reference. Any other sender is
        /// matched by property name and mapped to a dotted key; for example, OriginAddress raising
        /// "City" becomes "OriginAddress.City", so only the city error is recomputed. An unmatched
        /// event leaves the key empty, and ValidateEligibility treats an empty key as "refresh
        /// every error".
        /// </summary>
        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reloading provinces and restoring the saved country and province raise many events.
            // Ignoring them keeps fields from being flagged while they are half updated.
            if (_refreshingProvinceAndCountry || _updatingProvinceLookup )
            {
                return;
            }

            // ValidateEligibility itself writes these error and validity properties. Reacting to
            // them would start another validation pass for each error it sets.
            if (IsValidationErrorMessage(e.PropertyName)) return;

            var property = string.Empty;
            if (sender == DateOfAppraisal)
            {
                property = nameof(DateOfAppraisal); 
            }
            else if (sender == AppraisedValue)
            {
                property = nameof(AppraisedValue);
            }
            else if (sender == PercentageOfResidenceOwned)
            {
                property = nameof(PercentageOfResidenceOwned);
            }
            else if (sender == OccupiedPercentageOfResidence)
            {
                property = nameof(OccupiedPercentageOfResidence);
            }
            else if (sender == DateWaiverSigned)
            {
                property = nameof(DateWaiverSigned);
            }
            else if (e.PropertyName == nameof(OriginAddress.PrincipalAddress))
            {
                property = OriginAddressPrincipalAddress;
            }
            else if (e.PropertyName == nameof(OriginAddress.City))
            {
                property = OriginAddressCity;
            }
            else if (e.PropertyName == nameof(OriginAddress.PostalCode))
            {
                property = OriginAddressPostalCode;
            }
            else if (e.PropertyName == nameof(OriginAddress.SelectedCountry))
            {
                property = OriginAddressSelectedCountry;
            }
            else if (e.PropertyName == nameof(OriginAddress.SelectedProvince))
            {
                property = OriginAddressSelectedProvince;
            }
            ValidateEligibility(property);
        }


        /// <summary>
        /// Returns true for the ten LocationOfDependantModel error-text and IsValid properties.
        /// </summary>
        private bool IsValidationErrorMessage(string propertyName)
        {
            if (propertyName == nameof(LocationOfDependantModel.AddressError) ||
                propertyName == nameof(LocationOfDependantModel.CityError) ||
                propertyName == nameof(LocationOfDependantModel.PostalCodeError) ||
                propertyName == nameof(LocationOfDependantModel.ProvinceError) ||
                propertyName == nameof(LocationOfDependantModel.CountryError) ||
                propertyName == nameof(LocationOfDependantModel.IsValidAddress) ||
                propertyName == nameof(LocationOfDependantModel.IsValidCity) ||
                propertyName == nameof(LocationOfDependantModel.IsValidPostalCode) ||
                propertyName == nameof(LocationOfDependantModel.IsValidCountry)||
                propertyName == nameof(LocationOfDependantModel.IsValidProvince))
            {
                return true;
            }

            return false;
            
        }

        /// <summary>
        /// The title falls back to an empty string when the parameter, its draft state or LongName
        /// is null.
        /// </summary>
        protected override Task OnLoad()
        {
            Title = _parameter?.DraftState?.LongName ?? "";
            return base.OnLoad();
        }

        private void OnConfirmedClicked()
        {
            this.Confirmed = !this.Confirmed;
        }
        
        /// <summary>
        /// When _blockRefresh is set, only the base refresh runs. Otherwise, after the base
        /// refresh, a stored IsDepHge answer overrides ShowLocationOfDependant. That flag then
        /// picks one of two set-ups. One is a standalone OriginAddress with country and province
        /// lists, restored draft values and five address rules. The other reuses
        /// LocationOfDependant as the origin and adds only the Canada rule.
        /// </summary>
        protected override async Task OnRefresh()
        {
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }
            await base.OnRefresh();
            
            if (_isDraftPreviouslySaved)
            {
                ShowLocationOfDependant = _isDraftSavedAsDepHge;
            }

            if (ShowLocationOfDependant == true)
            {
                // A new model is built on every refresh, so earlier selections on OriginAddress
                // are replaced by the draft values restored below.
                OriginAddress = new LocationOfDependantModel(null)
                {
                    IsDestinationAddress = false,
                    LocationOfDependantsTitle = TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE"),
                    DestinationAddressTitle = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"),
                    OriginEnabled = false,
                    DestinationEnabled = false,
                    MoveTypeEnabled = false
                };

                // Picking a country fires the private handler, which reloads the province list for
                // that country.
                OriginAddress.CountriesWithDefault = new SelectableList(_countryDictionary, true);

                OriginAddress.CountriesWithDefault.ItemSelected += OnCountrySelected;
                

                // Starts as an empty list rather than null, because a null list makes
                // SelectedProvince throw. OnCountrySelected replaces it once a country is chosen.
                OriginAddress.ProvincesWithDefault = new SelectableList(new List<DictionaryItem>(), true);

                if (_originAddressDetails != null)
                {
                    OriginAddress.PrincipalAddress = _originAddressDetails.Address;
                    OriginAddress.City = _originAddressDetails.City;
                    OriginAddress.PostalCode = _originAddressDetails.PostalCode;

                    // The flag is raised before SelectId so that a province reload triggered by
                    // this selection restores the saved ProvinceId. A saved CountryId that is not
                    // in the list is selected as null, which leaves the origin country empty and
                    // fails the required rule.
                    if (!string.IsNullOrEmpty(_originAddressDetails.CountryId))
                    {
                        _refreshingProvinceAndCountry = true;
                        if (OriginAddress.CountriesWithDefault.Selectables.Any(x => x.Id == _originAddressDetails.CountryId))
                        {
                            OriginAddress.CountriesWithDefault.SelectId(OriginAddress.CountriesWithDefault.Selectables.First(x => x.Id == _originAddressDetails.CountryId).Id);
                        }
                        else
                        {
                            OriginAddress.CountriesWithDefault.SelectId(null);
                        }
                    }
                }

                // Origin Address
                Validator.AddRule(OriginAddressPrincipalAddress, () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PrincipalAddress), TextSource.GetText("VALUE_REQUIRED_FIELD")));
                Validator.AddRule(OriginAddressCity, () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.City), TextSource.GetText("VALUE_REQUIRED_FIELD")));
                Validator.AddRule(OriginAddressPostalCode, () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.PostalCode), TextSource.GetText("VALUE_REQUIRED_FIELD")));
                // Two rules share the country key. One requires any selected origin country; the
                // other requires the title of LocationOfDependant's selected country to equal
                // "Canada". Both report under OriginAddressSelectedCountry.
                Validator.AddRule(OriginAddressSelectedCountry, () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.CountriesWithDefault?.Selectables?.Selected?.Id), TextSource.GetText("VALUE_REQUIRED_FIELD")));
                // Rule for New home country be CANADA.
                Validator.AddRule(OriginAddressSelectedCountry, () => MvvmValidation.RuleResult.Assert(LocationOfDependant.SelectedCountry.Title == "Canada", TextSource.GetText("ELIGIBILITY_RULE_IS_ONLY_CANADA")));
                // Required-province rule, read from the WithDefault list rather than the Provinces
                // list.
                Validator.AddRule(OriginAddressSelectedProvince, () => MvvmValidation.RuleResult.Assert(!string.IsNullOrEmpty(OriginAddress.ProvincesWithDefault?.Selectables?.Selected?.Id), TextSource.GetText("VALUE_REQUIRED_FIELD")));


                // The subscription comes after the restored values are assigned, so restoring them
                // does not trigger per-field validation.
                OriginAddress.PropertyChanged += OnPropertyChanged;
            }
            else
            {
                //New Home Country must be CANADA.
                Validator.AddRule(OriginAddressSelectedCountry, () => MvvmValidation.RuleResult.Assert(LocationOfDependant.SelectedCountry.Title == "Canada", TextSource.GetText("ELIGIBILITY_RULE_IS_ONLY_CANADA")));
                // OriginAddress becomes the same object as LocationOfDependant.
                // UpdateDraftEligibility then reads the origin country and province from its
                // Countries and Provinces lists instead of the WithDefault lists.
                this.OriginAddress = this.LocationOfDependant;
            }
        }

        
        /// <summary>
        /// Reports whether a property name counts as a validation trigger. Only the five origin
        /// address names do, and none of them count while provinces are being reloaded.
        /// </summary>
        public override bool ValidationPropertyChanged(string propertyName)
        {
            return
                !_updatingProvinceLookup &&
                (propertyName.Equals(nameof(OriginAddress.SelectedCountry)) ||
                propertyName.Equals(nameof(OriginAddress.SelectedProvince)) ||
                propertyName.Equals(nameof(OriginAddress.PrincipalAddress)) ||
                propertyName.Equals(nameof(OriginAddress.City)) ||
                propertyName.Equals(nameof(OriginAddress.PostalCode)));
        }

        /// <summary>
        /// Runs the base handling, then starts the origin province reload without awaiting it, so
        /// this returns before the dictionary lookup finishes.
        /// </summary>
        public override void OnCountrySelected(DictionaryItemStringModel item)
        {
            base.OnCountrySelected(item);
            OnCountrySelected();
        }

        /// <summary>
        /// Event-handler form for the country list's ItemSelected. As an async void method, any
        /// exception from the awaited reload surfaces on the event's context rather than to a
        /// caller.
        /// </summary>
        private async void OnCountrySelected(object sender, EventArgs e)
        {
            await OnCountrySelected();            
        }

        /// <summary>
        /// Handles two cases. With no origin country selected, it clears the province selection and
        /// keeps the current list, or does nothing if there is no list. With a country, it
        /// validates the country key, fetches that country's provinces, replaces the list, and
        /// selects either the saved province or nothing. The saved province is chosen only while
        /// _refreshingProvinceAndCountry is set and its id appears in the fetched list; for
        /// example, a saved id missing from the new list ends with no selection. The finally block
        /// clears both flags on every path, including the early returns and a failed lookup.
        /// </summary>
        private async Task OnCountrySelected()
        {
            try
            {
                _updatingProvinceLookup = true;

                //Setting OriginAddress.ProvincesWithDefault to null would cause 
                //LocationOfDependantModel.SelectedProvince to throw an exception.
                if (string.IsNullOrEmpty(OriginAddress?.CountriesWithDefault?.Selectables?.Selected?.Id))
                {
                    if (OriginAddress?.ProvincesWithDefault != null)
                    {
                        OriginAddress.ProvincesWithDefault.SelectId(null);
                        return;
                    }
                }
                else
                {
                    ValidateEligibility(OriginAddressSelectedCountry);

                    // Both flags stay set across this await, so OnPropertyChanged ignores
                    // OriginAddress events raised while the lookup is pending.
                    var provinces = await _dictionaryService.Get("provinces", OriginAddress.CountriesWithDefault.Selectables.Selected.Id);

                    OriginAddress.ProvincesWithDefault = new SelectableList(provinces, true);
                    // Each new list gets its own handler. Later province picks validate only the
                    // province key.
                    OriginAddress.ProvincesWithDefault.ItemSelected += ProvincesWithDefault_ItemSelected;

                    if (_refreshingProvinceAndCountry)
                    {
                        if (!string.IsNullOrEmpty(_originAddressDetails?.ProvinceId))
                        {
                            if (OriginAddress.ProvincesWithDefault.Selectables.Any(x => x.Id == _originAddressDetails.ProvinceId))
                            {
                                OriginAddress.ProvincesWithDefault.SelectId(OriginAddress.ProvincesWithDefault.Selectables.First(x => x.Id == _originAddressDetails.ProvinceId).Id);
                                return;
                            }
                            else
                            {
                                OriginAddress.ProvincesWithDefault.SelectId(null);
                                return;
                            }
                        }
                    }
                    OriginAddress.ProvincesWithDefault.SelectId(null);
                }

            }
            finally
            {
                _refreshingProvinceAndCountry = false;
                _updatingProvinceLookup = false;
            }

        }
        /// <summary>
        /// Validates only when a province is actually selected. Clearing the selection during a
        /// reload therefore leaves the province error as it was.
        /// </summary>
        private void ProvincesWithDefault_ItemSelected(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(OriginAddress?.ProvincesWithDefault?.Selectables?.Selected?.Id))
            {
                ValidateEligibility(OriginAddressSelectedProvince);
            }
        }

        /// <summary>
        /// Fills the fields from the draft and from the move profile in _moveProfile. The yes/no answers and
        /// percentages fall back to No and 0 when the profile is missing.
        /// </summary>
        protected override EligibilityModel RefreshEligibilityFromDraft()
        {
            var eligibility = base.RefreshEligibilityFromDraft();

            // Because the Confirmed setter validates, loading a draft can surface the confirmation
            // error straight away.
            Confirmed = eligibility.ImmediateOccuppied;
            DateOfAppraisal.Date = eligibility.AppraisalDate;
            DateWaiverSigned.Date = eligibility.WaiverSignDate;
            // The appraised value comes from the move profile, not from the eligibility record,
            // and is 0 when any link in that chain is null.
            AppraisedValue.Amount = _moveProfile?.MoveDetails?.HomeOwnerInfo?.AppraisedValue ?? 0;
            if (_moveProfile?.MoveDetails?.HomeOwnerInfo?.IsPropertyCoOwned ?? false)
            {
                CoownedWithSomeoneElse.YesSelectedCommand.Execute();
            }
            else
            {
                CoownedWithSomeoneElse.NoSelectedCommand.Execute();
            }
            if (_moveProfile?.MoveDetails?.HomeOwnerInfo?.IncomeProducing ?? false)
            {
                IsIncomeProducing.YesSelectedCommand.Execute();
            }
            else
            {
                IsIncomeProducing.NoSelectedCommand.Execute();
            }
            // The percentages are stored as text. A missing profile gives "0", which is non-empty
            // and inside 0..100, so both percentage rules pass.
            PercentageOfResidenceOwned.StringPercentage = (_moveProfile?.MoveDetails?.HomeOwnerInfo?.OwnedPercent ?? 0).ToString();
            OccupiedPercentageOfResidence.StringPercentage = (_moveProfile?.MoveDetails?.HomeOwnerInfo?.OccupiedAsPrincipalResidencePercent ?? 0).ToString();

            // Kept for OnRefresh and OnCountrySelected, which restore the origin address from it.
            _originAddressDetails = eligibility.OriginAddressDetails;

            // A null IsDepHge means the draft holds no dependant choice, and OnRefresh then leaves
            // ShowLocationOfDependant as the base class set it.
            if(eligibility.IsDepHge == null)
            {
                _isDraftPreviouslySaved = false;
                _isDraftSavedAsDepHge = false;
            }
            else
            {
                _isDraftPreviouslySaved = true;
                _isDraftSavedAsDepHge = eligibility.IsDepHge.Value;
            }

            return eligibility;
        }

        /// <summary>
        /// Builds a fresh EligibilityModel from the current answers. With ShowLocationOfDependant
        /// true, OriginAddress is a standalone model, so its country and province ids come from the
        /// WithDefault lists. Otherwise OriginAddress is LocationOfDependant, and the ids come from
        /// its Countries and Provinces lists. ProvinceOther takes the Provinces selection's title
        /// in both cases. Receipts are null when the form has no attachment list.
        /// </summary>
        protected override async Task UpdateDraftEligibility(ClaimStep? nextStep = null)
        {
            var eligibility = new EligibilityModel
            {
                OriginAddressDetails = new AddressDetails
                {
                    Address = OriginAddress.PrincipalAddress,
                    City = OriginAddress.City,
                    PostalCode = OriginAddress.PostalCode,
                    ProvinceOther = OriginAddress.Provinces?.Selected?.Title,
                    CountryId = ShowLocationOfDependant == true ? OriginAddress.CountriesWithDefault?.Selectables.Selected?.Id : OriginAddress.Countries?.Selected?.Id,
                    ProvinceId = ShowLocationOfDependant == true ? OriginAddress.ProvincesWithDefault?.Selectables?.Selected?.Id : OriginAddress.Provinces?.Selected?.Id,
                },
                ImmediateOccuppied = Confirmed,
                AppraisalDate = DateOfAppraisal.Date,
                WaiverSignDate = DateWaiverSigned.Date,
                AppraisalValue = AppraisedValue.Amount,
                IsCoOwned = CoownedWithSomeoneElse.IsYesSelected,
                IncomeProducing = IsIncomeProducing.IsYesSelected,
                PercentOfResidenceOwned = PercentageOfResidenceOwned.Percentage,
                OccupiedAsPrincipalResidencePercent = OccupiedPercentageOfResidence.Percentage,
                Receipts = Form.AttachedReceipts?.Select(x => new ClaimReceipt() { fileName = x.Filename, receiptId = x.ReceiptId }).ToList(),
                NextStep = nextStep
            };

            // With the dependant location shown, its fields are copied into DepHgeAddress, which
            // relies on EligibilityModel creating that object itself. Otherwise DepHgeAddress is
            // replaced with an empty AddressDetails and IsDepHge is false. Either way, the next
            // refresh restores the same choice.
            if (ShowLocationOfDependant == true)
            {
                eligibility.DepHgeAddress.Address = LocationOfDependant.PrincipalAddress;
                eligibility.DepHgeAddress.City = LocationOfDependant.City;
                eligibility.DepHgeAddress.PostalCode = LocationOfDependant.PostalCode;
                eligibility.DepHgeAddress.ProvinceOther = LocationOfDependant.ProvincesWithDefault?.Selectables?.Selected?.Title;
                eligibility.DepHgeAddress.CountryId = LocationOfDependant.Countries?.Selected?.Id;
                eligibility.DepHgeAddress.ProvinceId = LocationOfDependant.Provinces?.Selected?.Id;
                eligibility.IsDepHge = true;
            }
            else
            {
                eligibility.IsDepHge = false;
                eligibility.DepHgeAddress = new AddressDetails();
            }
            

            // The draft and the move profile in _moveProfile are both updated, so that a later
            // RefreshEligibilityFromDraft reads back the same answers.
            REIDraftState.UpdateEligibility(eligibility);
            // The profile's HomeOwnerInfo is updated before UpdateMoveProfileIfNeeded runs, so
            // that call sees the current answers.
            SetMoveProfile();
            await UpdateMoveProfileIfNeeded();
        }

        /// <summary>
        /// Several keys carry two rules. Each percentage has a non-empty rule and a 0..100 rule,
        /// and both pass whenever the matching yes/no answer is No. Example: with co-owned set to
        /// Yes and an owned percentage of 120, the first rule passes and the second fails. The
        /// appraised value must be above 0, so the default of 0 fails.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRule(nameof(Confirmed), () => MvvmValidation.RuleResult.Assert(Confirmed, TextSource.GetText("PLEASE_CONFIRM")));
            Validator.AddRule(nameof(IsFormAttached), () => MvvmValidation.RuleResult.Assert(IsFormAttached, TextSource.GetText("ATLEAST_ONE_FORM_MUST_ATTACHED")));
            Validator.AddRule(nameof(DateOfAppraisal), () => MvvmValidation.RuleResult.Assert(DateOfAppraisal.Date.HasValue, TextSource.GetText("VALUE_REQUIRED_FIELD")));
            Validator.AddRule(nameof(DateWaiverSigned), () => MvvmValidation.RuleResult.Assert(DateWaiverSigned.Date.HasValue, TextSource.GetText("VALUE_REQUIRED_FIELD")));
            Validator.AddRule(nameof(AppraisedValue), () => MvvmValidation.RuleResult.Assert(AppraisedValue.Amount > 0, TextSource.GetText("VALID_AMOUNT_REQUIRED")));
            // Passes whenever co-owned is No; with Yes it needs a non-empty StringPercentage.
            Validator.AddRule(nameof(PercentageOfResidenceOwned), () => MvvmValidation.RuleResult.Assert(!CoownedWithSomeoneElse.IsYesSelected || (CoownedWithSomeoneElse.IsYesSelected && !string.IsNullOrEmpty(PercentageOfResidenceOwned.StringPercentage)), TextSource.GetText("VALUE_REQUIRED_FIELD")));
            Validator.AddRule(nameof(OccupiedPercentageOfResidence), () => MvvmValidation.RuleResult.Assert(!IsIncomeProducing.IsYesSelected || (IsIncomeProducing.IsYesSelected && !string.IsNullOrEmpty(OccupiedPercentageOfResidence.StringPercentage)), TextSource.GetText("VALUE_REQUIRED_FIELD")));
            Validator.AddRule(nameof(PercentageOfResidenceOwned), () => MvvmValidation.RuleResult.Assert(!CoownedWithSomeoneElse.IsYesSelected || (CoownedWithSomeoneElse.IsYesSelected && PercentageOfResidenceOwned.Percentage >= 0 && PercentageOfResidenceOwned.Percentage <= 100), TextSource.GetText("VALUE_BETWEEN_0_100")));
            Validator.AddRule(nameof(OccupiedPercentageOfResidence), () => MvvmValidation.RuleResult.Assert(!IsIncomeProducing.IsYesSelected || (IsIncomeProducing.IsYesSelected && OccupiedPercentageOfResidence.Percentage >= 0 && OccupiedPercentageOfResidence.Percentage <= 100), TextSource.GetText("VALUE_BETWEEN_0_100")));
        }

        /// <summary>
        /// After the base runs, this does work only when _canValidate is set. It runs the whole
        /// validator, then copies the error for the named key into the matching model, or copies
        /// every error when the key is empty. When everything passes, all errors on this screen and
        /// on OriginAddress are cleared and every validity flag is set true. NextCommand's
        /// can-execute is raised again in both cases.
        /// </summary>
        protected override void ValidateEligibility(string propertyName)
        {
            base.ValidateEligibility(propertyName);

            if (_canValidate)
            {
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DateOfAppraisal)))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DateOfAppraisal)));
                        DateOfAppraisal.DateErrorMessage = error.Value;
                        DateOfAppraisal.IsValid = string.IsNullOrEmpty(error.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(DateWaiverSigned)))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(DateWaiverSigned)));
                        DateWaiverSigned.DateErrorMessage = error.Value;
                        DateWaiverSigned.IsValid = string.IsNullOrEmpty(error.Value);
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(AppraisedValue)))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(AppraisedValue)));
                        AppraisedValue.ErrorMessage = error.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(PercentageOfResidenceOwned)))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(PercentageOfResidenceOwned)));
                        PercentageOfResidenceOwned.ErrorMessage = error.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(OccupiedPercentageOfResidence)))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(OccupiedPercentageOfResidence)));
                        OccupiedPercentageOfResidence.ErrorMessage = error.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Confirmed)))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Confirmed)));
                        ConfirmedErrorMessage = error.Value;
                    }
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(IsFormAttached)))
                    {
                        var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(IsFormAttached)));
                        MissingFormError = error.Value;
                    }
                    // This country check ignores the OriginAddress selection. It sets validity
                    // only from whether the title of LocationOfDependant's selected country is
                    // "Canada".
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(OriginAddress.SelectedCountry)) || propertyName.Equals(OriginAddressSelectedCountry))
                    {
                        var validationError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(OriginAddressSelectedCountry));
                        OriginAddress.IsValidCountry = LocationOfDependant.SelectedCountry.Title == "Canada";
                        if (!OriginAddress.IsValidCountry)
                        {
                            OriginAddress.CountryError = TextSource.GetText("ELIGIBILITY_RULE_IS_ONLY_CANADA");
                        }
                        else
                        {
                            OriginAddress.CountryError = string.Empty;
                        }
                    }
                    // The address, city, postal code and province errors are copied only when
                    // OriginAddress is a standalone model. When it is LocationOfDependant, those
                    // fields are not touched here.
                    if (ShowLocationOfDependant == true)
                    {
                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(OriginAddressPrincipalAddress))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(OriginAddressPrincipalAddress));
                            OriginAddress.AddressError = error.Value;
                            OriginAddress.IsValidAddress = string.IsNullOrEmpty(error.Value);
                        }
                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(OriginAddressCity))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(OriginAddressCity));
                            OriginAddress.CityError = error.Value;
                            OriginAddress.IsValidCity = string.IsNullOrEmpty(error.Value);
                        }
                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(OriginAddressPostalCode))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(OriginAddressPostalCode));
                            OriginAddress.PostalCodeError = error.Value;
                            OriginAddress.IsValidPostalCode = string.IsNullOrEmpty(error.Value);
                        }
                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(OriginAddressSelectedProvince))
                        {
                            var error = ValidationErrors.FirstOrDefault(x => x.Key.Equals(OriginAddressSelectedProvince));
                            OriginAddress.ProvinceError = error.Value;
                            OriginAddress.IsValidProvince = string.IsNullOrEmpty(error.Value);
                        }
                        // Trace with a standalone origin: if no origin country is selected, the
                        // required error is shown and IsValidCountry becomes false, so the Canada
                        // branch is skipped. If an origin country is selected, IsValidCountry
                        // keeps the Canada result set above, and a non-Canada dependant country
                        // shows the Canada message.
                        if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(OriginAddress.SelectedCountry)) || propertyName.Equals(OriginAddressSelectedCountry))
                        {
                            // The required-country message is only shown when no origin country is
                            // selected at all.
                            if (string.IsNullOrEmpty(OriginAddress.CountriesWithDefault?.Selectables?.Selected?.Id))
                            {
                                var validationError = ValidationErrors.FirstOrDefault(x => x.Key.Equals(OriginAddressSelectedCountry));
                                OriginAddress.CountryError = validationError.Value;
                                OriginAddress.IsValidCountry = string.IsNullOrEmpty(validationError.Value);
                            }

                            if(OriginAddress.IsValidCountry && LocationOfDependant.SelectedCountry.Title != "Canada")
                            {
                                OriginAddress.CountryError = TextSource.GetText("ELIGIBILITY_RULE_IS_ONLY_CANADA");
                                OriginAddress.IsValidCountry = LocationOfDependant.SelectedCountry.Title == "Canada";
                            }
                            
                        }

                    }
                    
                }
                else
                {
                    // A passing validation clears every message, including those on OriginAddress,
                    // and marks all five address fields valid.
                    DateOfAppraisal.DateErrorMessage = string.Empty;
                    DateOfAppraisal.IsValid = true;
                    DateWaiverSigned.DateErrorMessage = string.Empty;
                    DateWaiverSigned.IsValid = true;
                    AppraisedValue.ErrorMessage = string.Empty;
                    PercentageOfResidenceOwned.ErrorMessage = string.Empty;
                    OccupiedPercentageOfResidence.ErrorMessage = string.Empty;
                    MissingFormError = string.Empty;
                    OriginAddress.AddressError = string.Empty;
                    OriginAddress.CityError = string.Empty;
                    OriginAddress.PostalCodeError = string.Empty;
                    OriginAddress.ProvinceError = string.Empty;
                    OriginAddress.CountryError = string.Empty;
                    ConfirmedErrorMessage = string.Empty;
                    OriginAddress.IsValidAddress = OriginAddress.IsValidCity = OriginAddress.IsValidPostalCode = OriginAddress.IsValidProvince = OriginAddress.IsValidCountry = true;
                }

                NextCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// IsBusy stays true for the whole step and is cleared in the finally block even if saving
        /// or navigation throws.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                // An empty key refreshes every error message. IsValid is read afterwards, so a
                // failing form stops here with all its messages shown. Otherwise the steps run in
                // this order: international flag, eligibility with the next step, draft save, then
                // navigation.
                ValidateEligibility(string.Empty);
                if (!IsValid)
                {
                    return;
                }
                SetIsInternational();
                await UpdateDraftEligibility(_pageNodeManager.NextStep);
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Writes back only when HomeOwnerInfo exists; without it the answers are kept only in the
        /// draft eligibility. These fields match the ones that RefreshEligibilityFromDraft reads
        /// back from the profile.
        /// </summary>
        private void SetMoveProfile()
        {
            if (_moveProfile?.MoveDetails?.HomeOwnerInfo != null)
            {
                _moveProfile.MoveDetails.HomeOwnerInfo.AppraisedValue = AppraisedValue.Amount;
                _moveProfile.MoveDetails.HomeOwnerInfo.OwnedPercent = PercentageOfResidenceOwned.Percentage;
                _moveProfile.MoveDetails.HomeOwnerInfo.OccupiedAsPrincipalResidencePercent = OccupiedPercentageOfResidence.Percentage;
                _moveProfile.MoveDetails.HomeOwnerInfo.IsPropertyCoOwned = CoownedWithSomeoneElse.IsYesSelected;
                _moveProfile.MoveDetails.HomeOwnerInfo.IncomeProducing = IsIncomeProducing.IsYesSelected;
            }
        }
    }
}
