/*
 * Drives the home-purchase general-info step of a claim. On each refresh it loads lot size, price,
 * percentages, closing date, purchaser names and two yes/no answers from the HP draft state, or
 * from the cached move profile's destination property info when the draft has no destination
 * address. It wraps them in validating field models and subscribes to their change events, so each
 * edit reruns eligibility validation for that one field. The shared _canValidate flag stays false
 * while fields load, which keeps the screen free of errors until loading ends. Next validates
 * everything, writes the fields to the draft and the move profile, saves and moves forward; Back
 * writes and saves without validating.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo
{
    /// <summary>
    /// Builds on LocationOfDependantClaimViewModel, which supplies LocationOfDependant, the
    /// validator, the page node manager, draft saving and service calls that this class combines
    /// with its own property fields.
    /// </summary>
    public class HomeExpensesGeneralInfoHPViewModel : LocationOfDependantClaimViewModel
    {
        #region properties
        /// <summary>
        /// Null when no parameter was prepared or its draft state is not an HPDraftState;
        /// UpdateGeneralInfo then writes nothing to the draft.
        /// </summary>
        public HPDraftState HPDraftState
        {
            get { return _parameter?.DraftState as HPDraftState; }
        }

        /// <summary>
        /// The backing fields hold instances that InitLocationOfHomePurchase replaces on every
        /// reload, attaching fresh change handlers to each new instance.
        /// </summary>
        private ValidAmount _lotSize;
        private ValidAmount _purchasePrice;
        private ValidPercentage _ownedPercent;
        private ValidPercentage _occupiedAsPrincipalResidencePercent;
        private DateModel _closingDate;
        private MvxObservableCollection<HomePurchaserModel> _purchasers;

        public MvxCommand AddPurchaserCommand { get; }
        public MvxCommand<HomePurchaserModel> DeletePurchaserCommand { get; }
        /// <summary>
        /// These two answers decide whether the occupied and owned percentages are validated and
        /// saved, or are forced to zero.
        /// </summary>
        public YesNoModel PropertyIncomeProdecing { get; set; } = new YesNoModel();
        public YesNoModel CoOwnedWithSomeOneElse { get; set; } = new YesNoModel();

        public HomeExpensesGeneralInfoHPViewModel(IDialogService dialogService) : base(dialogService)
        {
            // Every address validity flag starts true, so the destination block shows no errors
            // before the user edits it.
            LocationOfDependant = new LocationOfDependantModel(null) { IsDestinationAddress = IsDestinationAddress, IsValidAddress = true, IsValidCity = true, IsValidPostalCode = true, IsValidCountry = true, IsValidProvince = true, LocationOfDependantsTitle = TextSource.GetText("PRA_DESTDETAILPAGE") };
            Purchasers = new MvxObservableCollection<HomePurchaserModel>();
            AddPurchaserCommand = new MvxCommand(() => AddPurchaser());
            DeletePurchaserCommand = new MvxCommand<HomePurchaserModel>((HomePurchaserModel p) => DeletePurchaser(p));
            // Keeps validation quiet until OnRefresh has loaded the fields; OnRefresh's finally
            // block turns it on.
            _canValidate = false;
            // Because Add, Remove and Clear all raise CollectionChanged, this one subscription
            // keeps the add button's visibility in step with the list.
            Purchasers.CollectionChanged += Purchasers_CollectionChanged;
        }

        private void Purchasers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The list is capped at five rows: with four the button shows, with five it hides; a
            // null list makes the lifted comparison false, so the button hides.
            ShowAddPurchaserButton = Purchasers?.Count < 5;
        }

        public ValidAmount LotSize
        {
            get { return _lotSize; }
            set { SetProperty(ref _lotSize, value); }
        }

        public ValidAmount PurchasePrice
        {
            get { return _purchasePrice; }
            set { SetProperty(ref _purchasePrice, value); }
        }

        public ValidPercentage OwnedPercent
        {
            get { return _ownedPercent; }
            set { SetProperty(ref _ownedPercent, value); }
        }

        public ValidPercentage OccupiedAsPrincipalResidencePercent
        {
            get { return _occupiedAsPrincipalResidencePercent; }
            set { SetProperty(ref _occupiedAsPrincipalResidencePercent, value); }
        }

        public DateModel ClosingDate
        {
            get { return _closingDate; }
            set { SetProperty(ref _closingDate, value); }
        }

        public MvxObservableCollection<HomePurchaserModel> Purchasers
        {
            get { return _purchasers; }
            set { SetProperty(ref _purchasers, value); }
        }

        private bool _showAddPurchaserButton;
        public bool ShowAddPurchaserButton
        {
            get { return _showAddPurchaserButton; }
            set { SetProperty(ref _showAddPurchaserButton, value); }
        }
        #endregion

        #region Purchasers
        /// <summary>
        /// Repeats the five-row limit so the command cannot grow the list past five even if it
        /// fires while the button is hidden; rows added here are always deletable.
        /// </summary>
        private void AddPurchaser()
        {
            if (Purchasers?.Count < 5)
            {
                var purchaserModel = new HomePurchaserModel
                {
                    PurchaserName = new ValidProperty { StringAmount = string.Empty },
                    CanDelete = true,
                    DeleteCommand = DeletePurchaserCommand
                };

                // Typing in the new name reruns the Purchasers validation for every row.
                purchaserModel.PurchaserName.PropertyChanged += Purchasers_PropertyChanged;

                Purchasers.Add(purchaserModel);
            }
        }

        /// <summary>
        /// Removing the row raises CollectionChanged, which shows the add button again once fewer
        /// than five remain; no validation runs here.
        /// </summary>
        private void DeletePurchaser(HomePurchaserModel p)
        {
            Purchasers.Remove(p);
        }

        #endregion

        #region LoadRefresh

        /// <summary>
        /// Does no loading of its own; fields are filled in OnRefresh.
        /// </summary>
        protected override Task OnLoad()
        {
            return base.OnLoad();
        }

        /// <summary>
        /// Fetches the move profile into _moveProfile, which UpdateMoveProfile later edits and
        /// sends back, so this must run before Next is used.
        /// </summary>
        private async Task InitLocationOfHomePurchase()
        {
            IsDestinationAddress = true;
            _moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);

            // Each draft value is null when the draft, its flow state or its details are missing.
            var destinationAddress = HPDraftState?.UserFlowState?.details?.destinationAddress;
            var lotSize = HPDraftState?.UserFlowState?.details?.lotSize;
            var purchasePrice = HPDraftState?.UserFlowState?.details?.purchasePrice;
            var ownedPercent = HPDraftState?.UserFlowState?.details?.ownedPercent;
            var isCoOwned = HPDraftState?.UserFlowState?.details?.isCoOwned;
            var incomeProducing = HPDraftState?.UserFlowState?.details?.incomeProducing;
            var occupiedAsPrincipalResidencePercent = HPDraftState?.UserFlowState?.details?.occupiedAsPrincipalResidencePercent;
            var closingDate = HPDraftState?.UserFlowState?.details?.closingDate;
            var purchaserNames = HPDraftState?.UserFlowState?.details?.purchaserNames;

            // A missing destination address is taken to mean this page was never saved, so every
            // field except the purchaser names is taken from the move profile, replacing any draft
            // values.
            if (destinationAddress == null)
            {
                var destinationPropertyInfo = _moveProfile?.MoveDetails?.DestinationPropertyInfo;

                purchasePrice = destinationPropertyInfo.PurchasePrice;
                ownedPercent = (decimal?)(destinationPropertyInfo?.OwnedPercent);
                isCoOwned = destinationPropertyInfo?.IsPropertyCoOwned;
                incomeProducing = destinationPropertyInfo?.IncomeProducing;
                occupiedAsPrincipalResidencePercent = (decimal?)(destinationPropertyInfo?.OccupiedAsPrincipalResidencePercent);
                closingDate = destinationPropertyInfo?.ClosingDate;
                lotSize = destinationPropertyInfo?.SizeInAcres;
            }

            // Formatting a null value with "{0}" gives an empty string, so a missing lot size
            // shows an empty box; "{0:f2}" turns a price of 1234.5 into "1234.50" in the current
            // culture.
            LotSize = new ValidAmount() { StringAmount = string.Format("{0}", lotSize) };
            // Handlers are attached after the initial text is set, so filling the field does not
            // itself trigger validation.
            LotSize.PropertyChanged += LotSize_PropertyChanged;
            PurchasePrice = new ValidAmount() { StringAmount = string.Format("{0:f2}", purchasePrice) };
            PurchasePrice.PropertyChanged += PurchasePrice_PropertyChanged;
            // Both answers must have a value by now, from the draft or the profile; Value throws
            // InvalidOperationException on a null bool?.
            var isCoOwnedYes = isCoOwned.Value;
            var propertyIncomeAsEarnedIncome = incomeProducing.Value;

            OwnedPercent = new ValidPercentage() { StringPercentage = string.Format("{0}", ownedPercent) };
            OwnedPercent.PropertyChanged += OwnedPercent_PropertyChanged;

            OccupiedAsPrincipalResidencePercent = new ValidPercentage() { StringPercentage = string.Format("{0}", occupiedAsPrincipalResidencePercent) };
            OccupiedAsPrincipalResidencePercent.PropertyChanged += OccupiedAsPrincipalResidencePercent_PropertyChanged;

            ClosingDate = new DateModel(DialogService) { Date = closingDate };
            ClosingDate.PropertyChanged += ClosingDate_PropertyChanged;

            // Clear raises CollectionChanged, so the add button is recomputed before the rows are
            // rebuilt.
            Purchasers.Clear();
            if (purchaserNames != null && purchaserNames.Any())
            {
                // Only the first saved purchaser cannot be deleted: names ["A", "B"] give A with
                // CanDelete false and B with CanDelete true.
                var canAddDelete = false;
                foreach (var purchaser in purchaserNames)
                {
                    var purchaserModel = new HomePurchaserModel
                    {
                        PurchaserName = new ValidProperty { StringAmount = purchaser },
                        CanDelete = canAddDelete,
                        DeleteCommand = DeletePurchaserCommand
                    };

                    purchaserModel.PurchaserName.PropertyChanged += Purchasers_PropertyChanged;

                    Purchasers.Add(purchaserModel);
                    canAddDelete = true;
                }
            }
            else
            {
                // With no saved names one blank, non-deletable row is added, so the list always
                // has at least one row after loading.
                var purchaserModel = new HomePurchaserModel
                {
                    PurchaserName = new ValidProperty { StringAmount = "" },
                    CanDelete = false,
                    DeleteCommand = DeletePurchaserCommand
                };

                purchaserModel.PurchaserName.PropertyChanged += Purchasers_PropertyChanged;

                Purchasers.Add(purchaserModel);
            }
            
            // These YesNoModel instances are created once and kept across refreshes, unlike the
            // field models, so each refresh adds another subscription to the same objects.
            CoOwnedWithSomeOneElse.PropertyChanged += CoOwnedWithSomeOneElse_PropertyChanged;
            PropertyIncomeProdecing.PropertyChanged += PropertyIncomeProdecing_PropertyChanged;
            // Executing the selection commands runs the model's own selection logic; with
            // _canValidate still false, the change events they raise set no error text.
            if (isCoOwnedYes)
            {
                CoOwnedWithSomeOneElse.YesSelectedCommand.Execute();
            }
            else
            {
                CoOwnedWithSomeOneElse.NoSelectedCommand.Execute();
            }

            if (propertyIncomeAsEarnedIncome)
            {
                PropertyIncomeProdecing.YesSelectedCommand.Execute();
            }
            else
            {
                PropertyIncomeProdecing.NoSelectedCommand.Execute();
            }
        }
        /// <summary>
        /// Each handler passes only its own name, so ValidateEligibility rewrites just that field's
        /// error text and leaves the others untouched.
        /// </summary>
        private void PropertyIncomeProdecing_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(nameof(PropertyIncomeProdecing));
        }
        private void CoOwnedWithSomeOneElse_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(nameof(CoOwnedWithSomeOneElse));
        }

        private void ClosingDate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(nameof(ClosingDate));
        }

        private void OccupiedAsPrincipalResidencePercent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(nameof(OccupiedAsPrincipalResidencePercent));
        }

        private void OwnedPercent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(nameof(OwnedPercent));
        }

        private void PurchasePrice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(nameof(PurchasePrice));
        }

        private void LotSize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(nameof(LotSize));
        }

        /// <summary>
        /// When _blockRefresh is set the fields are not reloaded, so values already on screen are
        /// kept and only the base refresh runs.
        /// </summary>
        protected override async Task OnRefresh()
        {
            if (_blockRefresh)
            {
                await base.OnRefresh();
                return;
            }

            try
            {
                _canValidate = false;
                IsBusy = true;

                // Set before loading; the Clear and Add calls inside InitLocationOfHomePurchase
                // update it again through CollectionChanged.
                ShowAddPurchaserButton = Purchasers?.Count < 5;
                await InitLocationOfHomePurchase();

                await base.OnRefresh();
            }
            finally
            {
                // Runs even if loading throws, so validation is turned on and the busy state is
                // cleared in every case.
                _canValidate = true;
                IsBusy = false;
            }
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Missing province or country selections become empty strings, while address, city and
        /// postal code may stay null; ProvinceOther receives the same Id as ProvinceId.
        /// </summary>
        private AddressDetails createAddressDetails()
        {
            AddressDetails addressDetails = new AddressDetails
            {
                Address = LocationOfDependant?.PrincipalAddress,
                ProvinceId = LocationOfDependant?.SelectedProvince?.Id ?? "",
                ProvinceOther = LocationOfDependant?.SelectedProvince?.Id ?? "",
                CountryId = LocationOfDependant?.SelectedCountry?.Id ?? "",
                City = LocationOfDependant?.City,
                PostalCode = LocationOfDependant?.PostalCode
            };

            return addressDetails;
        }

        /// <summary>
        /// Each percentage is written as zero when its controlling answer is not Yes, so a stale
        /// value is not stored: co-owned No with 40 typed in saves 0.
        /// </summary>
        private void UpdateGeneralInfo(ClaimStep? nextStep = null)
        {
            var dest = createAddressDetails();

            // Names are saved as typed, blanks included, which validation allows when the co-owned
            // answer is No.
            var purchaserNames = Purchasers?.Select(p => p.PurchaserName.StringAmount).ToList();

            HPDraftState?.UpdateHPGeneralInfo(destinationAddress: dest,
                                              LotSize.DecimalAmount,
                                              PurchasePrice.DecimalAmount,
                                              ClosingDate?.Date,
                                              PropertyIncomeProdecing.IsYesSelected,
                                              PropertyIncomeProdecing.IsYesSelected ? OccupiedAsPrincipalResidencePercent.Percentage : decimal.Zero,
                                              CoOwnedWithSomeOneElse.IsYesSelected,
                                              CoOwnedWithSomeOneElse.IsYesSelected ? OwnedPercent.Percentage : decimal.Zero,
                                              purchaserNames,
                                              nextStep);
        }

        /// <summary>
        /// Saves partial input without validating so it survives going back; the move profile is
        /// not updated on this path.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;
                UpdateGeneralInfo(nextStep: _pageNodeManager.PreviousStep);
                await SaveDraft();

                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Validation is switched on first so the whole-form pass below can set error text even if
        /// a refresh left it off.
        /// </summary>
        protected override async Task OnNext()
        {
            try
            {
                IsBusy = true;
                _canValidate = true;
                // An empty name selects the branch for every field, so all messages are refreshed
                // at once.
                ValidateEligibility(string.Empty);

                // Returning inside try still runs the finally block, so IsBusy is cleared when
                // validation fails.
                if (!IsValid)
                {
                    return;
                }

                UpdateGeneralInfo(nextStep: _pageNodeManager.NextStep);
                // The bool result is not checked, so the draft is saved and navigation continues
                // whatever the service call returns.
                await UpdateMoveProfile();
                await SaveDraft();

                await _pageNodeManager.Next(this, _parameter, true);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region Validations
        /// <summary>
        /// Validate runs every rule; on failure only the named field's message is looked up in
        /// ValidationErrors and assigned, or all five when the name is empty, while success clears
        /// all five. The base method runs in every case, even when _canValidate is false.
        /// </summary>
        protected override void ValidateEligibility(string propertyName)
        {
            if (_canValidate)
            {
                if (!Validate())
                {
                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(LotSize)))
                    {
                        var lotSizeErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(LotSize)));
                        LotSize.ErrorMessage = lotSizeErrorMessage.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(PurchasePrice)))
                    {
                        var purchasePriceErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(PurchasePrice)));
                        PurchasePrice.ErrorMessage = purchasePriceErrorMessage.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(OwnedPercent)))
                    {
                        var ownedPercentErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(OwnedPercent)));
                        OwnedPercent.ErrorMessage = ownedPercentErrorMessage.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(OccupiedAsPrincipalResidencePercent)))
                    {
                        var occupiedAsPrincipalResidencePercentErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(OccupiedAsPrincipalResidencePercent)));
                        OccupiedAsPrincipalResidencePercent.ErrorMessage = occupiedAsPrincipalResidencePercentErrorMessage.Value;
                    }

                    if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(ClosingDate)))
                    {
                        var closingDateErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(ClosingDate)));
                        ClosingDate.DateErrorMessage = closingDateErrorMessage.Value;
                    }
                }
                else
                {
                    LotSize.ErrorMessage = string.Empty;
                    PurchasePrice.ErrorMessage = string.Empty;
                    OwnedPercent.ErrorMessage = string.Empty;
                    OccupiedAsPrincipalResidencePercent.ErrorMessage = string.Empty;
                    ClosingDate.DateErrorMessage = string.Empty;
                }

                // Runs whether or not the other rules passed, so purchaser rows are updated even
                // when an unrelated field is the one failing.
                if (string.IsNullOrEmpty(propertyName) || propertyName.Equals(nameof(Purchasers)))
                {
                    var purchasersErrorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(nameof(Purchasers)));
                    foreach (var purchaser in Purchasers)
                    {
                        // Only blank names get the shared Purchasers message; filled rows are
                        // cleared, so one blank row out of three shows a single error.
                        if (_canValidate && string.IsNullOrWhiteSpace(purchaser.PurchaserName.StringAmount))
                        {
                            purchaser.PurchaserName.ErrorMessage = purchasersErrorMessage.Value;
                        }
                        else
                        {
                            purchaser.PurchaserName.ErrorMessage = string.Empty;
                        }
                    }
                }
            }

            base.ValidateEligibility(propertyName);
        }

        private void Purchasers_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ValidateEligibility(nameof(Purchasers));
        }

        /// <summary>
        /// Reports these six field names as validation-relevant, in addition to any names the base
        /// class reports.
        /// </summary>
        protected override bool ValidationPropertyChanged(string propertyName)
        {
            return base.ValidationPropertyChanged(propertyName) || propertyName.Equals(nameof(LotSize)) || propertyName.Equals(nameof(PurchasePrice))
                || propertyName.Equals(nameof(OwnedPercent)) || propertyName.Equals(nameof(OccupiedAsPrincipalResidencePercent)) || propertyName.Equals(nameof(ClosingDate))
                || propertyName.Equals(nameof(Purchasers));
        }

        /// <summary>
        /// Several rules can share one key, such as the two bounds on OwnedPercent, and Validate
        /// reports both under that key.
        /// </summary>
        public override void AddValidationRules()
        {
            base.AddValidationRules();

            // A lot size is always required to be positive: 0.5 passes and 0 fails.
            Validator.AddRule(nameof(LotSize), () => RuleResult.Assert(LotSize.DecimalAmount > 0, TextSource.GetText("VALUE_MUSTBE_GREATER_THAN0")));
            Validator.AddRule(nameof(PurchasePrice), () => RuleResult.Assert(PurchasePrice.DecimalAmount > 0, TextSource.GetText("ADVANCES_POSITIVENUMBER")));
            // The percentage bounds apply unless No is explicitly chosen, so with neither answer
            // chosen they still hold: co-owned Yes with 0 fails the second rule and with 150 fails
            // the first.
            Validator.AddRule(nameof(OwnedPercent), () => RuleResult.Assert(OwnedPercent.Percentage <= 100 || CoOwnedWithSomeOneElse.IsNoSelected, TextSource.GetText("PERCENT_SHOULD_NOT_EXCEED100")));
            Validator.AddRule(nameof(OwnedPercent), () => RuleResult.Assert(OwnedPercent.Percentage > 0 || CoOwnedWithSomeOneElse.IsNoSelected, TextSource.GetText("VALUE_MUSTBE_GREATER_THAN0")));
            Validator.AddRule(nameof(OccupiedAsPrincipalResidencePercent), () => RuleResult.Assert(OccupiedAsPrincipalResidencePercent.Percentage > 0 || PropertyIncomeProdecing.IsNoSelected, TextSource.GetText("VALUE_MUSTBE_GREATER_THAN0")));
            Validator.AddRule(nameof(OccupiedAsPrincipalResidencePercent), () => RuleResult.Assert(OccupiedAsPrincipalResidencePercent.Percentage <= 100 || PropertyIncomeProdecing.IsNoSelected, TextSource.GetText("PERCENT_SHOULD_NOT_EXCEED100")));
            Validator.AddRule(nameof(ClosingDate), () => RuleResult.Assert(ClosingDate.Date != null, TextSource.GetText("CLOSING_DATE_REQUIRED")));
            // With co-owned not set to No every name must contain non-whitespace text; one blank
            // row makes the whole rule fail.
            Validator.AddRule(nameof(Purchasers), () => RuleResult.Assert(!Purchasers.Where((p) => string.IsNullOrWhiteSpace(p.PurchaserName.StringAmount)).Any() || CoOwnedWithSomeOneElse.IsNoSelected, TextSource.GetText("PURCHASER_NAME_REQUIRED")));
        }
        #endregion

        #region Service
        /// <summary>
        /// Edits the move profile cached at refresh in place and sends the whole object; without
        /// DestinationPropertyInfo the profile is sent with no field changes.
        /// </summary>
        private async Task<bool> UpdateMoveProfile()
        {
            DestinationPropertyInfo destinationPropertyInfo = _moveProfile?.MoveDetails?.DestinationPropertyInfo;
            if (destinationPropertyInfo != null)
            {
                destinationPropertyInfo.SizeInAcres = LotSize.DecimalAmount;
                destinationPropertyInfo.PurchasePrice = PurchasePrice.DecimalAmount;
                // Mirrors UpdateGeneralInfo, zeroing each percentage whose controlling answer is
                // not Yes, so the draft and the profile hold the same values.
                destinationPropertyInfo.OwnedPercent = CoOwnedWithSomeOneElse.IsYesSelected ? OwnedPercent.Percentage : decimal.Zero;
                destinationPropertyInfo.IsPropertyCoOwned = CoOwnedWithSomeOneElse.IsYesSelected;
                destinationPropertyInfo.IncomeProducing = PropertyIncomeProdecing.IsYesSelected;
                destinationPropertyInfo.OccupiedAsPrincipalResidencePercent = PropertyIncomeProdecing.IsYesSelected ? OccupiedAsPrincipalResidencePercent.Percentage : decimal.Zero;
                destinationPropertyInfo.ClosingDate = ClosingDate?.Date;
            }

            await LaunchServAction(() => _moveProfileService.UpdateMoveProfile(AppSettings.CurrentMove.MoveId, _moveProfile), false);

            // Reports the success flag that LaunchServAction leaves after the update call.
            return ServiceSucceeded;
        }

        #endregion

        /// <summary>
        /// The title comes from the draft's LongName and is null when no parameter or draft state
        /// is given; the base Prepare stores the parameter that HPDraftState later reads.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            Title = parameter?.DraftState?.LongName;

            base.Prepare(parameter);
        }
    }
}
