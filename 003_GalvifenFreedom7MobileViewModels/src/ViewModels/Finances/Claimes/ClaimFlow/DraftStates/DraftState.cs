/*
 * Keeps one claim draft's user-flow state for a move and converts between that state and the page
 * models of the claim wizard. Get methods turn saved expenses, pmvs and details into page models.
 * Update methods write edited models back, usually also setting UserFlowState.step and recording
 * in _expensesFlow or _pmvsFlow which expense types were confirmed. Choice methods remove types
 * from those lists, and RemoveUnusedExpenses later deletes saved entries whose type is in neither.
 * The ClaimDraft getter serializes UserFlowState to JSON on every read, and RefreshUserFlowState
 * reverses this when a saved draft is loaded. Derived states must supply the step order, names and
 * category id, and many methods are virtual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels;
using ExpenseType = Galvifen.Freedom7.Web.Finance1Models.ExpenseType;
using ClaimDraftUserFlowState = Galvifen.Freedom7.Web.Finance1Models.ClaimDraftUserFlowState;
using ClaimDetails = Galvifen.Freedom7.Web.Finance1Models.ClaimDetails;
using Transportation = Galvifen.Freedom7.Web.Finance1Models.Transportation;
using Lodging = Galvifen.Freedom7.Web.Finance1Models.Lodging;
using ClaimReceipt = Galvifen.Freedom7.Web.Finance1Models.ClaimReceipt;
using ClaimDocument = Galvifen.Freedom7.Web.Finance1Models.ClaimDocument;
using PmvDraft = Galvifen.Freedom7.Web.Finance1Models.PmvDraft;
using DictionaryItem = Galvifen.Freedom7.Mobile.Services.DTO.Dictionary.DictionaryItem;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates {
    public abstract class DraftState {
        /// <summary>
        /// Shared by the ClaimDraft getter and RefreshUserFlowState so JSON is written and read the
        /// same way: null members are omitted, dates are written as ISO 8601 text, and enums go out
        /// as their names through the StringEnumConverter added in the constructor.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        /// <summary>
        /// Expense types confirmed in this session. The Update methods keep each type once by
        /// removing it before adding it again. Choice methods call RemoveExpenseFromFlow, and
        /// RemoveUnusedExpenses then deletes saved expenses whose type is in neither this list nor
        /// _pmvsFlow. RefreshFlowExpenses rebuilds both lists from saved state.
        /// </summary>
        protected List<ExpenseType> _expensesFlow = new List<ExpenseType>();
        /// <summary>
        /// Plays the same role as _expensesFlow for entries in UserFlowState.pmvs; UpdatePmvs keeps
        /// it current.
        /// </summary>
        protected List<ExpenseType> _pmvsFlow = new List<ExpenseType>();
        /// <summary>
        /// Backing draft for the ClaimDraft property; its UserFlowStateJson is rewritten from
        /// UserFlowState on each read of that property.
        /// </summary>
        private ClaimDraft _claimDraft = new ClaimDraft();

        /// <summary>
        /// Working state of the wizard. Only RefreshUserFlowState replaces the whole object; every
        /// other member edits it in place.
        /// </summary>
        public ClaimDraftUserFlowState UserFlowState { get; private set; } = new ClaimDraftUserFlowState();
        /// <summary>
        /// Expression-bodied, so the MvvmCross container is asked for the service on every access
        /// rather than once.
        /// </summary>
        protected IClaimService _claimService => Mvx.IoCProvider.Resolve<IClaimService>();
        /// <summary>
        /// Each access builds a new binder. The date-range getter uses it to turn header keys into
        /// display text, and ToYesNo uses it for its two keys.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        public abstract int GetAttachmentsCount();

        /// <summary>
        /// Sets up the serializer and a fresh state with status Draft for the move. Origin and
        /// destination come from the current move in AppSettings as "city, province", so city A and
        /// province B give "A, B". The creation time is taken in UTC.
        /// </summary>
        public DraftState(int moveId) {
            _jsonSerializerSettings = new JsonSerializerSettings {
                NullValueHandling = NullValueHandling.Ignore,
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                Converters = new List<JsonConverter>()
            };

            // Converters starts as an empty list, so this converter has to be added here. Without
            // it, enums would be written as numbers.
            _jsonSerializerSettings.Converters.Add(new StringEnumConverter());

            // Setting MoveId through the ClaimDraft property runs its getter first, which
            // serializes the still-default UserFlowState. That JSON is rewritten on the next read
            // anyway.
            ClaimDraft.MoveId = moveId;

            UserFlowState.moveId = moveId;
            UserFlowState.details = new ClaimDetails {
                origin = $"{AppSettings.CurrentMove.OriginCity}, {AppSettings.CurrentMove.OriginProvince}",
                destination =
                    $"{AppSettings.CurrentMove.DestinationCity}, {AppSettings.CurrentMove.DestinationProvince}"
            };
            UserFlowState.created = DateTimeOffset.UtcNow.UtcDateTime;
            UserFlowState.status = "Draft";
        }

        public abstract ClaimStep StartingPageForProgressBar { get; }

        public abstract string ShortName { get; }
        public abstract string LongName { get; }
        public abstract int ExpenseCategoryId { get; }

        /// <summary>
        /// Ordered pairs of page view-model type and claim step that define the flow. The lookups
        /// below use the first pair that matches, and IsStepAfterViewModelType compares positions
        /// in this order.
        /// </summary>
        public abstract List<KeyValuePair<Type, ClaimStep>> OrderedStepsLookup { get; }

        /// <summary>
        /// Fills DocumentFolderId and DocumentFileCategoryId from the document service. Each lookup
        /// runs only while its value is still null and a move id is given. A lookup that finds
        /// nothing leaves the value null, so a later call tries again.
        /// </summary>
        public async Task SetupUploadDocumentFolder(int? moveId) {

            //Folder...
            var documentService = Mvx.IoCProvider.Resolve<IDocumentService>();
            if (DocumentFolderId == null && moveId.HasValue) {
                var folders = await documentService.GetFolders(moveId.Value);
                // Folder names are compared after ToLower, so "Origin" and "ORIGIN" both match.
                // When no such folder exists, the first folder not named like the excluded upload
                // folder is used: for folders "Docs" and "Destination" with no origin folder,
                // "Docs" is picked.
                var folder = folders.FirstOrDefault(p => p.Name.ToLower() == "origin");
                if (folder == null) {
                    folder = folders.FirstOrDefault(p => p.Name.ToLower() != "galvifen upload");
                }
                DocumentFolderId = folder?.FolderId;
            }

            //Cat...
            if (DocumentFileCategoryId == null && moveId.HasValue) {
                var categories = await documentService.GetFileCategories(moveId.Value);
                // The category whose name matches LongName, ignoring case, becomes the upload
                // category. With no match the id stays null.
                var category = categories.FirstOrDefault(p => p.Name.ToLower() == LongName.ToLower());
                DocumentFileCategoryId = category?.FileCategoryId;
            }
        }

        public virtual string UploadSyncSelectClaimCategoryId { get; set; }

        public virtual int UploadSyncSelectFolderId { get; set; }

        public virtual bool RedirectUploadToDocumentRepo { get; set; }

        public virtual bool ShowReceiptsRepo { get; set; }

        public virtual bool ShowDocumentsRepo { get; set; }

        /// <summary>
        /// Null means not looked up yet or not found; SetupUploadDocumentFolder fills it only while
        /// it is null.
        /// </summary>
        public virtual int? DocumentFolderId { get; set; }

        public virtual string DocumentFileCategoryId { get; set; }

        /// <summary>
        /// Midnight of the UTC calendar day of the travel start. It is null when the state, its
        /// details or the start are missing. TravelEnd does the same for the end.
        /// </summary>
        public DateTimeOffset? TravelStart => UserFlowState?.details?.start?.UtcDateTime.Date;

        public DateTimeOffset? TravelEnd => UserFlowState?.details?.end?.UtcDateTime.Date;

        /// <summary>
        /// Page types paired with a fixed child count, here 2 and 1. The method is virtual, so a
        /// derived state can return a different list.
        /// </summary>
        public virtual List<KeyValuePair<Type, int>> PagesWithFixedNumberOfChildren() {
            return new List<KeyValuePair<Type, int>> {
                new KeyValuePair<Type, int> (typeof(TypeOfCareViewModel), 2),
                new KeyValuePair<Type, int> (typeof(BaggageAskViewModel), 1)
            };
        }

        /// <summary>
        /// Checks if a flow contains given ViewModel type:
        /// Example: vm.HasClaimStep(typeof(MaximumYearlyEligibilityViewModel));
        /// </summary>
        public bool HasClaimStep(Type typeOfVm) {
            return OrderedStepsLookup.Any(x => x.Key.Equals(typeOfVm));
        }

        /// <summary>
        /// Gets first claim step for given ViewModel type:
        /// Example: vm.GetClaimStep(typeof(TouringAdditionalRemarksViewModel));
        /// </summary>
        public ClaimStep GetClaimStep(Type typeOfVm) {
            // First throws when the type is absent, so callers not sure the page is in this flow
            // should check HasClaimStep first.
            return OrderedStepsLookup.First(x => x.Key.Equals(typeOfVm)).Value;
        }

        /// <summary>
        /// Gets ViewModel type for given Claim step:
        /// Example: vm.GetTypeOfViewModel(ClaimStep.Receipts);
        /// </summary>
        public Type GetTypeOfViewModel(ClaimStep claimStep) {
            // Returns the type of the first pair holding this step. Like GetClaimStep, it throws
            // when no pair matches.
            return OrderedStepsLookup.First(x => x.Value.Equals(claimStep)).Key;
        }

        /// <summary>
        /// Tells whether claimStep comes later in OrderedStepsLookup than the page type, and
        /// returns false when either is missing. For pairs (A, S1), (B, S2), (C, S3): type A with
        /// step S3 gives indexes 0 and 2 and returns true. Type C with step S1 returns false, and
        /// so does B with its own step S2.
        /// </summary>
        public bool IsStepAfterViewModelType(Type viewModelType, ClaimStep claimStep) {

            if (!OrderedStepsLookup.Any(x => x.Key == viewModelType)
                || !OrderedStepsLookup.Any(x => x.Value == claimStep)) {
                return false;
            }


            var viewModelStep = OrderedStepsLookup.First(x => x.Key == viewModelType);
            var claimStepLookup = OrderedStepsLookup.First(x => x.Value == claimStep);

            // IndexOf finds the first pair equal to the one found above, which is that same first
            // match. Duplicates later in the list never count.
            var viewModelTypeStepIndex = this.OrderedStepsLookup.IndexOf(viewModelStep);
            var claimStepIndex = this.OrderedStepsLookup.IndexOf(claimStepLookup);

            bool isAfter = claimStepIndex > viewModelTypeStepIndex;
            return isAfter;
        }


        /// <summary>
        /// Loads a saved draft. The draft becomes the backing draft, and its JSON is parsed with
        /// the same settings the getter uses, replacing UserFlowState. The flow lists are not
        /// touched; call RefreshFlowExpenses to rebuild them.
        /// </summary>
        public void RefreshUserFlowState(ClaimDraft c) {
            this.ClaimDraft = c;
            UserFlowState = JsonConvert.DeserializeObject<ClaimDraftUserFlowState>(c.UserFlowStateJson, _jsonSerializerSettings);
        }

        /// <summary>
        /// Rebuilds both flow lists from the types in saved expenses and pmvs, each type once.
        /// Expenses typed Parking, Parking and Toll give an _expensesFlow of Parking, Toll. A null
        /// or empty saved list leaves the matching flow list empty.
        /// </summary>
        public void RefreshFlowExpenses() {
            _expensesFlow.Clear();
            _pmvsFlow.Clear();

            if (UserFlowState.expenses?.Any() == true) {
                foreach (var exType in UserFlowState.expenses.Select(x => x.type).Distinct()) {
                    _expensesFlow.Add(exType);
                }
            }

            if (UserFlowState.pmvs?.Any() == true) {
                foreach (var pmvType in UserFlowState.pmvs.Select(x => x.type).Distinct()) {
                    _pmvsFlow.Add(pmvType);
                }
            }
        }

        /// <summary>
        /// Each read serializes the current UserFlowState into the draft, so callers always get
        /// JSON that matches the state. The setter only swaps the backing draft and leaves
        /// UserFlowState as it is; use RefreshUserFlowState to load both.
        /// </summary>
        public ClaimDraft ClaimDraft {
            get {
                _claimDraft.UserFlowStateJson = JsonConvert.SerializeObject(UserFlowState, _jsonSerializerSettings);
                return _claimDraft;
            }
            set {
                _claimDraft = value;
            }
        }

        /// <summary>
        /// The base version copies the travel dates as UTC calendar days and leaves IsHomeOwner
        /// null. It reads details directly, so details must be set.
        /// </summary>
        public virtual EligibilityModel GetEligibilityModel() {
            var eligibilityModel = new EligibilityModel() {
                StartDate = UserFlowState.details.start?.UtcDateTime.Date,
                EndDate = UserFlowState.details.end?.UtcDateTime.Date,
                IsHomeOwner = null
            };

            return eligibilityModel;
        }

        /// <summary>
        /// Writes the eligibility answers back. A null model is ignored, and each null member
        /// leaves the stored value unchanged. Dates are stored as the UTC calendar day: a time of
        /// 01:00 at offset +02:00 is 23:00 UTC on the previous day and is saved as that earlier
        /// date.
        /// </summary>
        public virtual void UpdateEligibility(EligibilityModel model) {
            if (model == null) {
                return;
            }

            if (model.NextStep != null) {
                UserFlowState.step = model.NextStep.Value;
            }

            if (model.StartDate != null) {
                UserFlowState.details.start = model.StartDate.Value.UtcDateTime.Date;
            }

            if (model.EndDate != null) {
                UserFlowState.details.end = model.EndDate.Value.UtcDateTime.Date;
            }

            // The draft name is LongName followed by both dates as day-month-year joined by " - ".
            // If either date is missing, only LongName is used, even when the other date was
            // stored above.
            if (model.StartDate != null && model.EndDate != null) {
                UserFlowState.name = $"{this.LongName} {model.StartDate?.UtcDateTime.Date.ToString("dd-MM-yyyy")} - {model.EndDate?.UtcDateTime.Date.ToString("dd-MM-yyyy")}";
            } else {
                UserFlowState.name = this.LongName;
            }


            // ShortName decides which address fields receive the model's addresses. "FC" writes
            // only destinationAddress. "US" writes destinAddress plus either originAddress or,
            // when no origin is given, primaryAddress. Every other state writes addressDetails.
            if (this.ShortName == "FC") {
                UserFlowState.details.destinationAddress = model.AddressDetails;
            } else if (this.ShortName == "US") {
                UserFlowState.details.destinAddress = model.DestinationAddressDetails;
                if (model.OriginAddressDetails != null) {
                    UserFlowState.details.originAddress = model.OriginAddressDetails;
                } else {
                    UserFlowState.details.primaryAddress = model.AddressDetails;
                }
            } else {
                UserFlowState.details.addressDetails = model.AddressDetails;
            }
        }

        /// <summary>
        /// Replaces all saved meal allowances with copies of the given rows. When
        /// overseasMealZoneId is non-empty, the copied IsInt flags are recomputed: a meal counts as
        /// international exactly when its zone id equals that value. With breakfast in that zone
        /// and lunch and dinner elsewhere, only IsIntBreakfast ends true. With the default empty
        /// value, the incoming flags are kept.
        /// </summary>
        public void SetMealsAndAllowances(IEnumerable<Services.DTO.Finance.Claims.ClaimMealAllowancesModel> ma, string overseasMealZoneId = "") {
            UserFlowState.mealAllowances = new List<ClaimMealAllowancesModel_web>();
            foreach (var m in ma) {
                var mTemp = new ClaimMealAllowancesModel_web {
                    Date = m.Date,
                    IsMember = m.IsMember,
                    IsSpouse = m.IsSpouse,
                    NumberOfDepentants = m.NumberOfDepentants,
                    MaxNumberOfDepentants = m.MaxNumberOfDepentants,
                    BreakfastMealZoneId = m.BreakfastMealZoneId,
                    LunchMealZoneId = m.LunchMealZoneId,
                    DinnerMealZoneId = m.DinnerMealZoneId,
                    IncidentalAmountZoneId = m.IncidentalAmountZoneId,
                    MiscellaneousAmountZoneId = m.MiscellaneousAmountZoneId,
                    IsMemberDisabled = m.IsMemberDisabled,
                    IsSpouseDisabled = m.IsSpouseDisabled,
                    NumberOfDepentantsDisabled = m.NumberOfDepentantsDisabled,
                    BreakfastRate = m.BreakfastRate,
                    LunchRate = m.LunchRate,
                    DinnerRate = m.DinnerRate,
                    MealAmount = m.MealAmount,
                    ShowIncidentalAmount = m.ShowIncidentalAmount,
                    IncidentalAmount = m.IncidentalAmount,
                    ShowMiscellaneousAmount = m.ShowMiscellaneousAmount,
                    MiscellaneousAmount = m.MiscellaneousAmount,
                    BreakfastMealCountry = m.BreakfastMealCountry,
                    BreakfastMealCity = m.BreakfastMealCity,
                    LunchMealCountry = m.LunchMealCountry,
                    LunchMealCity = m.LunchMealCity,
                    DinnerMealCountry = m.DinnerMealCountry,
                    DinnerMealCity = m.DinnerMealCity,
                    IsIntBreakfast = m.IsIntBreakfast,
                    IsIntLunch = m.IsIntLunch,
                    IsIntDinner = m.IsIntDinner
                };

                if (!string.IsNullOrEmpty(overseasMealZoneId)) {
                    mTemp.IsIntBreakfast = mTemp.BreakfastMealZoneId == overseasMealZoneId;
                    mTemp.IsIntLunch = mTemp.LunchMealZoneId == overseasMealZoneId;
                    mTemp.IsIntDinner = mTemp.DinnerMealZoneId == overseasMealZoneId;
                } 

                UserFlowState.mealAllowances.Add(mTemp);
            }
        }

        /// <summary>
        /// An iterator, so the state is read only when the result is enumerated, not when the
        /// method is called. This mapping does not set rates, IsInt flags or disabled flags on the
        /// page models.
        /// </summary>
        public IEnumerable<TravelDateMealModel> GetMealsAndAllowances() {
            //If mealAllowances is null that means that api for whatever reason haven't calculated it by default
            //in those case, api should have flag IsMealCalculated to show different messages
            if (UserFlowState?.mealAllowances == null) {
                // Callers get a sequence holding one null item rather than an empty sequence and
                // must check for it.
                yield return null;
                yield break;
            }

            foreach (var m in UserFlowState.mealAllowances) {
                // The nested initializers without new fill the meal sub-models that
                // TravelDateMealModel already holds. new DateTimeOffset(DateTime) takes its offset
                // from the DateTime Kind: zero for UTC values, the local offset otherwise.
                yield return new TravelDateMealModel() {
                    Date = new DateTimeOffset(m.Date),
                    IsMemberSelected = m.IsMember,
                    IsSpouseSelected = m.IsSpouse,
                    NumberOfDependents = m.NumberOfDepentants,
                    BreakfastModel = {
                        MealZoneId = m.BreakfastMealZoneId,
                        ValidCountry = {Country = m.BreakfastMealCountry},
                        ValidCity = {City = m.BreakfastMealCity}
                    },
                    LunchModel = {
                        MealZoneId = m.LunchMealZoneId,
                        ValidCountry = {Country = m.LunchMealCountry},
                        ValidCity = {City = m.LunchMealCity}
                    },
                    DinnerModel = {
                        MealZoneId = m.DinnerMealZoneId,
                        ValidCountry = {Country = m.DinnerMealCountry},
                        ValidCity = {City = m.DinnerMealCity}
                    },
                    IncidentalAmountZoneId = m.IncidentalAmountZoneId,
                    MiscAmountZoneId = m.MiscellaneousAmountZoneId,
                    MealAmount = m.MealAmount,
                    IncidentalsAmount = m.IncidentalAmount,
                    MiscellaneousAmount = m.MiscellaneousAmount,
                };
            }
        }

        /// <summary>
        /// True when any selected traveller has the member type. Unselected rows and a missing
        /// travellers list count as not travelling. The next two methods apply the same test to a
        /// dependant id and to the spouse type.
        /// </summary>
        public bool IsMemberTravelling() {
            if (UserFlowState?.details?.travellers == null) {
                return false;
            }

            return UserFlowState.details.travellers
                .Any(x => (Fin1PersonDataType)x.Type == Fin1PersonDataType.Member && x.selected);
        }

        public bool IsDependantTravellingWith(int dependantId) {
            if (UserFlowState?.details?.travellers == null) {
                return false;
            }

            return UserFlowState.details.travellers
                .Any(x => x.DependantId == dependantId && x.selected);
        }

        public bool IsSpouseTravellingWith() {
            if (UserFlowState?.details?.travellers == null) {
                return false;
            }

            return UserFlowState.details.travellers
                .Any(x => (Fin1PersonDataType)x.Type == Fin1PersonDataType.Spouse && x.selected);
        }

        /// <summary>
        /// Rebuilds the traveller list from the dependents given, creating the list when missing,
        /// so the travelling checks and the NumberOf counts see the new selection. A traveller is
        /// selected when the Yes answer of WentOnHouseHuntingTrip is chosen. details must already
        /// exist.
        /// </summary>
        public virtual void UpdateTravellers(List<DependentViewModel> dependents, ClaimStep? nextStep = null) {
            if(nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.details.travellers == null) {
                UserFlowState.details.travellers = new List<TravellersDetailSummary>();
            }

            // Clearing rather than merging drops travellers no longer passed in; the new order
            // follows the dependents list.
            UserFlowState.details.travellers.Clear();
            foreach (var v in dependents) {
                var t = new TravellersDetailSummary() {
                    Name = v.FullName,
                    Type = v.Model.Type,
                    selected = v.WentOnHouseHuntingTrip.IsYesSelected,
                    DependantId = v.Dependent?.DependentId
                };

                if ((Fin1PersonDataType)t.Type == Fin1PersonDataType.Dependents) {
                    t.DependantId = v.Dependent?.DependentId;
                }

                UserFlowState.details.travellers.Add(t);
            }
        }

        /// <summary>
        /// Does nothing in the base class; it is virtual so a derived state can act on the move
        /// profile.
        /// </summary>
        public virtual void UpdateTravellersIfNeeded(Services.DTO.MoveProfile.MoveProfile moveProfile) {
        }

        /// <summary>
        /// Builds the overview flags from details and leaves them all false when details is
        /// missing. The onSite and lodging flags, including their None flags, are read only when
        /// those objects exist. A stored noOnsiteTransport or noLodging therefore stays false here
        /// while the matching object is null.
        /// </summary>
        public virtual OverviewDataModel GetOverviewData() {
            OverviewDataModel data = new OverviewDataModel();
            if (UserFlowState.details == null) {
                return data;
            }

            // At most one travel-mode flag comes out true, because toDestination holds a single
            // value.
            data.IsTravelModeCommercialTransportationSelected =
                UserFlowState.details.toDestination == ToDestination.ct;
            data.IsTravelModePmvSelected = UserFlowState.details.toDestination == ToDestination.pv;
            data.IsTravelModeRentalCarSelected = UserFlowState.details.toDestination == ToDestination.rc;

            if (UserFlowState.details.onSite != null) {
                data.IsTransportModeAirlineSelected = UserFlowState.details.onSite.al;
                data.IsTransportModeRentalCarSelected = UserFlowState.details.onSite.rc;
                data.IsTransportModePmvPassengerSelected = UserFlowState.details.onSite.pp;
                data.IsTransportModePmvSelected = UserFlowState.details.onSite.pv;
                data.IsTransportModePublicTransportationSelected = UserFlowState.details.onSite.pt;
                data.IsTransportModeTaxiServiceSelected = UserFlowState.details.onSite.ts;
                data.IsTransportModeOtherSelected = UserFlowState.details.onSite.ot;
                data.IsTransportModeNoneSelected = UserFlowState.details.noOnsiteTransport;
            }

            if (UserFlowState.details.lodging != null) {
                data.IsLodgingCommercialSelected = UserFlowState.details.lodging.co;
                data.IsLodgingRecreationalVehicleSelected = UserFlowState.details.lodging.rv;
                data.IsLodgingPrivateSelected = UserFlowState.details.lodging.pr;
                data.IsLodgingNoneSelected = UserFlowState.details.noLodging;
            }

            data.IsReceiveMealAllowanceSelected = UserFlowState.details.fullMeals;
            data.IsModifiedTravelDatesSelected = UserFlowState.details.datesModified;
            data.IsUsedDependentCareSelected = UserFlowState.details.dependantCare;
            data.IsUsedPetBoardingServicesSelected = UserFlowState.details.petBoarding;
            data.IsUsedPhoneFaxIntServicesSelected = UserFlowState.details.commServices;

            return data;
        }

        /// <summary>
        /// Fills in empty details, onSite and lodging objects first, because every flag below is
        /// written unconditionally.
        /// </summary>
        public virtual void UpdateOverview(OverviewDataModel overviewDataModel, ClaimStep? nextStep = null) {
            if(nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.details == null) {
                UserFlowState.details = new ClaimDetails();
            }

            if (UserFlowState.details.onSite == null) {
                UserFlowState.details.onSite = new Transportation();
            }

            if (UserFlowState.details.lodging == null) {
                UserFlowState.details.lodging = new Lodging();
            }

            // The travel mode is set in order: commercial, then Pmv, then rental car, so a later
            // true flag wins. With commercial and rental car both true, the stored value is rc.
            // When no mode flag is true, toDestination keeps its old value.
            if (overviewDataModel.IsTravelModeCommercialTransportationSelected) {
                UserFlowState.details.toDestination = ToDestination.ct;
            }
            else
            {
                // Leaving the commercial mode resets every stored toCarrier flag. It also deletes
                // the saved to-destination, to-residence and rental-car travel expenses and the
                // OtherPurposePmv entries, so old carrier answers don't survive. This branch
                // expects expenses and pmvs to be non-null whenever toCarrier exists.
                if (UserFlowState.details.toCarrier != null)
                {
                    UserFlowState.details.toCarrier.ot =
                        UserFlowState.details.toCarrier.pp =
                            UserFlowState.details.toCarrier.pt =
                                UserFlowState.details.toCarrier.pv = UserFlowState.details.toCarrier.ts = UserFlowState.details.toCarrier.rc = false;
                    UserFlowState.expenses.RemoveAll((ex) => ex.type == ExpenseType.NonTaxiedTravelToDestination ||
                                                             ex.type == ExpenseType.TaxiedTravelToDestination ||
                                                             ex.type == ExpenseType.NonTaxiedTravelToResidence ||
                                                             ex.type == ExpenseType.TaxiedTravelToResidence ||
                                                             ex.type == ExpenseType.RentalCarToDestination);
                    UserFlowState.pmvs.RemoveAll((ex) => ex.type == ExpenseType.OtherPurposePmv);
                }
            }

            if (overviewDataModel.IsTravelModePmvSelected) {
                UserFlowState.details.toDestination = ToDestination.pv;
            }

            if (overviewDataModel.IsTravelModeRentalCarSelected) {
                UserFlowState.details.toDestination = ToDestination.rc;
            }

            // Unlike the travel mode, every transport, lodging and service flag below is
            // overwritten from the model, so false answers clear earlier true ones.
            UserFlowState.details.onSite.al = overviewDataModel.IsTransportModeAirlineSelected;
            UserFlowState.details.onSite.rc = overviewDataModel.IsTransportModeRentalCarSelected;
            UserFlowState.details.onSite.pp = overviewDataModel.IsTransportModePmvPassengerSelected;
            UserFlowState.details.onSite.pv = overviewDataModel.IsTransportModePmvSelected;
            UserFlowState.details.onSite.pt = overviewDataModel.IsTransportModePublicTransportationSelected;
            UserFlowState.details.onSite.ts = overviewDataModel.IsTransportModeTaxiServiceSelected;
            UserFlowState.details.onSite.ot = overviewDataModel.IsTransportModeOtherSelected;
            UserFlowState.details.noOnsiteTransport = overviewDataModel.IsTransportModeNoneSelected;

            UserFlowState.details.lodging.co = overviewDataModel.IsLodgingCommercialSelected;
            UserFlowState.details.lodging.rv = overviewDataModel.IsLodgingRecreationalVehicleSelected;
            UserFlowState.details.lodging.pr = overviewDataModel.IsLodgingPrivateSelected;
            UserFlowState.details.noLodging = overviewDataModel.IsLodgingNoneSelected;

            UserFlowState.details.fullMeals = overviewDataModel.IsReceiveMealAllowanceSelected;
            UserFlowState.details.datesModified = overviewDataModel.IsModifiedTravelDatesSelected;
            UserFlowState.details.dependantCare = overviewDataModel.IsUsedDependentCareSelected;
            UserFlowState.details.petBoarding = overviewDataModel.IsUsedPetBoardingServicesSelected;
            // The pet service flags go into the existing petServices object; unlike onSite and
            // lodging, it is not created in this method.
            UserFlowState.details.petServices.sh = overviewDataModel.IsUsedPetShippingServicesServiceSelected;
            UserFlowState.details.petServices.bo = overviewDataModel.IsUsedPetBoardingServicesServiceSelected;
            UserFlowState.details.noPetServices = overviewDataModel.IsPetServicesNoneSelected;
            UserFlowState.details.commServices = overviewDataModel.IsUsedPhoneFaxIntServicesSelected;
            UserFlowState.details.unaccompaniedBaggage = overviewDataModel.HasUnaccompaniedBaggage;
            UserFlowState.details.baggageService = overviewDataModel.HasExcessBaggage;
        }

        /// <summary>
        /// Empties both flow lists without touching saved expenses. A RemoveUnusedExpenses call
        /// after this one would delete every saved expense and pmv.
        /// </summary>
        public void ClearAllExpensesFlow() {
            _expensesFlow.Clear();
            _pmvsFlow.Clear();
        }

        /// <summary>
        /// Deletes saved expenses and pmvs whose type appears in neither flow list. With
        /// _expensesFlow holding Parking and saved expenses of Parking and Toll, the Toll entries
        /// go. Both saved lists must be non-null.
        /// </summary>
        public void RemoveUnusedExpenses() {
            this.UserFlowState.expenses.RemoveAll(x => !this._expensesFlow.Any(xf => xf == x.type) && !this._pmvsFlow.Any(pf => pf == x.type));
            this.UserFlowState.pmvs.RemoveAll(x => !this._expensesFlow.Any(xf => xf == x.type) && !this._pmvsFlow.Any(pf => pf == x.type));
        }

        /// <summary>
        /// Drops every occurrence of the type from both lists. Saved expenses stay until
        /// RemoveUnusedExpenses runs, and an Update call that saves rows of the type adds it back.
        /// </summary>
        public void RemoveExpenseFromFlow(ExpenseType expenseType) {
            _expensesFlow.RemoveAll(x => x == expenseType);
            _pmvsFlow.RemoveAll(x => x == expenseType);
        }

        /// <summary>
        /// Reads the single-choice carrier from commCarrierType. The next method reads the
        /// multi-choice commCarrier flags instead and returns all false when none were saved.
        /// </summary>
        public CarrierTypeModel GetCarrierTypeData() {
            CarrierTypeModel model = new CarrierTypeModel();
            model.Air = UserFlowState.details.commCarrierType == CommercialCarrierType.ai;
            model.Train = UserFlowState.details.commCarrierType == CommercialCarrierType.tr;
            model.QueenMary = UserFlowState.details.commCarrierType == CommercialCarrierType.qm;
            return model;
        }

        public CarrierTypeModel GetCarrierTypeDatas() {
            CarrierTypeModel model = new CarrierTypeModel();
            if (UserFlowState.details.commCarrier != null) {
                model.Air = UserFlowState.details.commCarrier.ai;
                model.Train = UserFlowState.details.commCarrier.tr;
                model.QueenMary = UserFlowState.details.commCarrier.qm;
            }
            return model;
        }

        /// <summary>
        /// With IsMultiSelect, a new commCarrier replaces the old one and the method returns,
        /// leaving commCarrierType untouched. Otherwise the first true flag in the order Air,
        /// Train, QueenMary sets commCarrierType: Air and Train both true store ai. With no true
        /// flag, the previous value is kept.
        /// </summary>
        public virtual void UpdateCarrierType(CarrierTypeModel data, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (data.IsMultiSelect) {
                UserFlowState.details.commCarrier = new CommCarrier();
                UserFlowState.details.commCarrier.ai = data.Air;
                UserFlowState.details.commCarrier.tr = data.Train;
                UserFlowState.details.commCarrier.qm = data.QueenMary;
                return;
            }

            if (data.Air) {
                UserFlowState.details.commCarrierType = CommercialCarrierType.ai;
            } else if (data.Train) {
                UserFlowState.details.commCarrierType = CommercialCarrierType.tr;
            } else if (data.QueenMary) {
                UserFlowState.details.commCarrierType = CommercialCarrierType.qm;
            }
        }

        /// <summary>
        /// Returns all-false flags when no toCarrier was saved.
        /// </summary>
        public virtual CarrierTravelModel GetCarrierTravelData() {
            var model = new CarrierTravelModel();

            if (UserFlowState.details.toCarrier == null) {
                return model;
            }

            model.PublicTransportation = UserFlowState.details.toCarrier.pt;
            model.TaxiService = UserFlowState.details.toCarrier.ts;
            model.Pmv = UserFlowState.details.toCarrier.pv;
            model.PmvPassenger = UserFlowState.details.toCarrier.pp;
            model.Other = UserFlowState.details.toCarrier.ot;
            model.RentalCar = UserFlowState.details.toCarrier.rc;

            return model;
        }

        /// <summary>
        /// Creates toCarrier on first use and overwrites all its flags. The six travel expense
        /// types listed are then removed from the flow, so their saved entries are dropped at
        /// RemoveUnusedExpenses unless saved again through an Update method.
        /// </summary>
        public virtual void UpdateCarrierTravel(CarrierTravelModel model, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.details.toCarrier == null) {
                UserFlowState.details.toCarrier = new Carrier();
            }

            UserFlowState.details.toCarrier.pt = model.PublicTransportation;
            UserFlowState.details.toCarrier.ts = model.TaxiService;
            UserFlowState.details.toCarrier.pv = model.Pmv;
            UserFlowState.details.toCarrier.pp = model.PmvPassenger;
            UserFlowState.details.toCarrier.ot = model.Other;
            UserFlowState.details.toCarrier.rc = model.RentalCar;

            RemoveExpenseFromFlow(ExpenseType.TaxiedTravelToDestination);
            RemoveExpenseFromFlow(ExpenseType.NonTaxiedTravelToDestination);
            RemoveExpenseFromFlow(ExpenseType.OtherPurposePmv);
            RemoveExpenseFromFlow(ExpenseType.TaxiedTravelToResidence);
            RemoveExpenseFromFlow(ExpenseType.NonTaxiedTravelToResidence);
            RemoveExpenseFromFlow(ExpenseType.RentalCarToDestination);
        }

        /// <summary>
        /// Turns the saved expenses of one type into page models through SetExpenseDetailsModel, in
        /// saved order. A missing expenses list gives an empty result. The getters below follow the
        /// same pattern and add the fields of their own model.
        /// </summary>
        public virtual IEnumerable<ExpenseDetailsModel> GetExpenses(ExpenseType expenseType) {
            List<ExpenseDetailsModel> expenses = new List<ExpenseDetailsModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {

                ExpenseDetailsModel e = new ExpenseDetailsModel();

                SetExpenseDetailsModel(e, expense);
                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// Location, description, address and the two extra dates go into ReBaseExpenseModel.
        /// SetExpenseDetailsModel also fills the general ExpenseModel with the same location and
        /// description. AddExpenses reads these values back from ReBaseExpenseModel.
        /// </summary>
        public virtual IEnumerable<REExpenseModel> GetREExpenses(ExpenseType expenseType) {
            List<REExpenseModel> expenses = new List<REExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {
                var e = new REExpenseModel();
                e.ReBaseExpenseModel.Location = expense.location;
                e.ReBaseExpenseModel.Description = expense.description;
                e.ReBaseExpenseModel.Address = expense.address;
                e.ReBaseExpenseModel.LoadDate.Date = expense.date1;
                e.ReBaseExpenseModel.CleanDate.Date = expense.date2;

                SetExpenseDetailsModel(e, expense);
                expenses.Add(e);
            }
            return expenses;
        }

        public virtual IEnumerable<DateRangeExpenseDetailsModel> GetDateRangeExpenses(ExpenseType expenseType) {
            List<DateRangeExpenseDetailsModel> expenses = new List<DateRangeExpenseDetailsModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {
                var e = new DateRangeExpenseDetailsModel();
                // Headers come from text keys that the ToStartDateHeader and ToEndDateHeader
                // extensions derive from the expense type, looked up through TextSource.
                e.StartHeader = TextSource.GetText(expenseType.ToStartDateHeader());
                e.EndHeader = TextSource.GetText(expenseType.ToEndDateHeader());

                SetExpenseDetailsModel(e, expense);
                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// The saved description feeds both ExpenseModel.Comment, through SetExpenseDetailsModel,
        /// and the comments field. On save, AddExpenses takes the comments field.
        /// </summary>
        public virtual IEnumerable<CommentsExpenseDetailsModel> GetOtherExpenses(ExpenseType expenseType = ExpenseType.other) {
            List<CommentsExpenseDetailsModel> expenses = new List<CommentsExpenseDetailsModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {
                var e = new CommentsExpenseDetailsModel();
                SetExpenseDetailsModel(e, expense);
                e.CommentsExpenseModel.ValidComments.Comments = expense.description;

                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// For this model the saved description holds the company name, and AddExpenses writes it
        /// back from the same field.
        /// </summary>
        public virtual IEnumerable<CompanyExpenseDetailsModel> GetSEEExpenses(ExpenseType expenseType) {
            List<CompanyExpenseDetailsModel> expenses = new List<CompanyExpenseDetailsModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {
                var e = new CompanyExpenseDetailsModel();
                SetExpenseDetailsModel(e, expense);
                e.CompanyExpenseModel.Company.CompanyName = expense.description;

                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// Selects the location option whose Title equals the saved location; with no match,
        /// nothing is selected. AddExpenses saves the selected Title, so the location round-trips
        /// only while the option titles stay the same.
        /// </summary>
        public virtual IEnumerable<CommDepCareExpenseModel> GetCommDepCareExpenses() {
            List<CommDepCareExpenseModel> expenses = new List<CommDepCareExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == ExpenseType.CommDepCare).ToList()) {
                var e = new CommDepCareExpenseModel();
                SetExpenseDetailsModel(e, expense);
                if (e.CommDepCareBaseExpenseModel.Locations.Selectables.Any(x => x.Title == expense.location)) {
                    e.CommDepCareBaseExpenseModel.Locations.Selectables.First(x => x.Title == expense.location)
                        .Select();
                }
                expenses.Add(e);
            }
            return expenses;
        }

        public virtual IEnumerable<RecVehicleExpenseModel> GetRvExpenses() {
            List<RecVehicleExpenseModel> expenses = new List<RecVehicleExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == ExpenseType.ReceationalVehicle).ToList()) {
                var e = new RecVehicleExpenseModel();
                SetExpenseDetailsModel(e, expense);
                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// The travel origin is shown as the expense location and the destination in its own field;
        /// UpdateTptDepCareExpenses writes both back.
        /// </summary>
        public virtual IEnumerable<TptDependentCareExpenseModel> GetTptDepCareExpenses() {
            List<TptDependentCareExpenseModel> expenses = new List<TptDependentCareExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == ExpenseType.TravelToDepCareProvider).ToList()) {
                var e = new TptDependentCareExpenseModel();
                SetExpenseDetailsModel(e, expense);
                e.ExpenseModel.ValidLocation.Location = expense.origin;
                e.TptDepCareBaseModel.ValidDestination.Destination = expense.destination;
                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// Location shows the saved origin, replacing what SetExpenseDetailsModel put there,
        /// because UpdateRenatalCarExpenses saves the pickup place in origin and skips location.
        /// </summary>
        public virtual IEnumerable<RentalCarExpenseModel> GetRentalCarExpenses(ExpenseType expenseType) {
            List<RentalCarExpenseModel> expenses = new List<RentalCarExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {
                var e = new RentalCarExpenseModel();
                SetExpenseDetailsModel(e, expense);
                e.ExpenseModel.ValidLocation.Location = expense.origin;
                e.ValidReturnLocation.Location = expense.destination;
                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// count is a decimal in the draft and becomes the distance as a double, so a count of 12.5
        /// shows 12.5. AddExpenses converts it back to decimal.
        /// </summary>
        public virtual IEnumerable<TravelPmvDepotExpenseModel> GetTravelPMVDepotExpenses(ExpenseType expenseType) {
            List<TravelPmvDepotExpenseModel> expenses = new List<TravelPmvDepotExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {
                var e = new TravelPmvDepotExpenseModel();
                SetExpenseDetailsModel(e, expense);
                e.ValidDistanceDriven.DistanceDriven = Convert.ToDouble(expense.count);
                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// date holds the day the vehicle went into storage and date1 the start of the range.
        /// SetExpenseDetailsModel skips its date fallback for this type, and the start is then set
        /// from date1 here.
        /// </summary>
        public virtual IEnumerable<PmvCommStorageExpenseModel> GetPmvCommStorageExpenses(ExpenseType expenseType) {
            List<PmvCommStorageExpenseModel> expenses = new List<PmvCommStorageExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {
                var e = new PmvCommStorageExpenseModel();
                SetExpenseDetailsModel(e, expense);
                e.DateIntoStorage.Date = expense.date;
                e.ExpenseModel.ValidDateRange.StartDate = expense.date1;
                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// Uses the HP mapper, which copies only quantity, amount, location and comment, so dates
        /// and receipts are not shown. Location is then replaced by the saved origin, matching
        /// UpdateExpensesHP.
        /// </summary>
        public virtual IEnumerable<HomePurchaseExpenseModel> GetHomePurchaseExpenses(ExpenseType expenseType) {
            List<HomePurchaseExpenseModel> expenses = new List<HomePurchaseExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {
                var e = new HomePurchaseExpenseModel();
                SetExpenseHPDetailsModel(e, expense);
                e.ExpenseModel.ValidLocation.Location = expense.origin;
                e.ValidReturnLocation.Location = expense.destination;
                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// Builds the pmv model for one type. Only the list that fits the type is created; the
        /// other lists keep PmvDtoModel's defaults. Province and Vehicle are overwritten for each
        /// row, so with several rows the last row's values remain.
        /// </summary>
        public virtual PmvDtoModel GetPmvs(ExpenseType expenseType) {

            PmvDtoModel pmvs = new PmvDtoModel();

            if (expenseType == ExpenseType.PmvTravelToDestination) {
                pmvs.PmvDestExpenses = new List<PmvToDestExpenseDetailsModel>();
            } else {
                if (expenseType == ExpenseType.OtherPurposePmv) {
                    pmvs.PmvCarrierExpenses = new List<PmvCarrierExpenseDetailsModel>();
                } else {
                    pmvs.PmvExpenses = new List<PmvExpenseDetailsModel>();
                }
            }

            if (UserFlowState.pmvs == null) {
                return pmvs;
            }


            foreach (var pmv in UserFlowState.pmvs.Where((x) => x.type == expenseType).ToList()) {
                if (expenseType == ExpenseType.PmvTravelToDestination) {
                    var e = new PmvToDestExpenseDetailsModel();
                    // start is used when present and not the default value; otherwise date is used
                    // under the same test. UpdatePmvs saves carrier rows in date and the other
                    // rows in start, so both forms load.
                    if (pmv.start?.UtcDateTime.Date != null && pmv.start != default(DateTimeOffset)) {
                        e.ExpenseModel.ValidDateRange.StartDate = pmv.start;
                    } else if (pmv.date != null && pmv.date != default(DateTimeOffset)) {
                        e.ExpenseModel.ValidDateRange.StartDate = pmv.date;
                    }

                    e.ExpenseModel.ValidDateRange.EndDate = pmv.end;
                    e.ExpenseModel.ValidLocation.Location = pmv.location;
                    e.ExpenseReceiptModel.LostReceipt = pmv.lostReceipt;
                    e.Promiles = pmv.mileage;
                    // lostReceipt was already copied above; receipts are attached only when the
                    // row is not marked lost.
                    if (pmv.lostReceipt) {
                        e.ExpenseReceiptModel.LostReceipt = true;
                    } else {
                        if (pmv.receipts != null) {
                            foreach (ClaimReceipt cr in pmv.receipts) {
                                var r = new ReceiptItemModel() {
                                    Filename = cr.fileName,
                                    ReceiptId = cr.receiptId
                                };
                                e.ExpenseReceiptModel.AttachReceipt(r);
                            }
                        }
                    }

                    pmvs.Province = pmv.province;
                    pmvs.Vehicle = pmv.vehicleType;
                    pmvs.PmvDestExpenses.Add(e);
                } else if (expenseType == ExpenseType.OtherPurposePmv) {
                    var e = new PmvCarrierExpenseDetailsModel();
                    if (pmv.start?.UtcDateTime.Date != null && pmv.start != default(DateTimeOffset)) {
                        e.ExpenseModel.ValidDateRange.StartDate = pmv.start;
                    } else if (pmv.date != null && pmv.date != default(DateTimeOffset)) {
                        e.ExpenseModel.ValidDateRange.StartDate = pmv.date;
                    }

                    e.ExpenseModel.ValidLocation.Location = pmv.location;
                    e.ExpenseReceiptModel.LostReceipt = pmv.lostReceipt;
                    if (pmv.lostReceipt) {
                        e.ExpenseReceiptModel.LostReceipt = true;
                    } else {
                        if (pmv.receipts != null) {
                            foreach (ClaimReceipt cr in pmv.receipts) {
                                var r = new ReceiptItemModel() {
                                    Filename = cr.fileName,
                                    ReceiptId = cr.receiptId
                                };
                                e.ExpenseReceiptModel.AttachReceipt(r);
                            }
                        }
                    }

                    pmvs.Province = pmv.province;
                    pmvs.Vehicle = pmv.vehicleType;
                    // The carrier variant has no end date and keeps the mileage in its carrier
                    // sub-model.
                    e.PmvCarrierExpenseModel.ValidDistanceDriven.DistanceDriven = pmv.mileage;
                    pmvs.PmvCarrierExpenses.Add(e);
                } else {
                    var e = new PmvExpenseDetailsModel();
                    if (pmv.start?.UtcDateTime.Date != null && pmv.start != default(DateTimeOffset)) {
                        e.ExpenseModel.ValidDateRange.StartDate = pmv.start;
                    } else if (pmv.date != null && pmv.date != default(DateTimeOffset)) {
                        e.ExpenseModel.ValidDateRange.StartDate = pmv.date;
                    }

                    e.ExpenseModel.ValidDateRange.EndDate = pmv.end;
                    e.ExpenseModel.ValidLocation.Location = pmv.location;
                    e.ExpenseReceiptModel.LostReceipt = pmv.lostReceipt;
                    e.PmvExpenseModel.ValidDistanceDriven.DistanceDriven = pmv.mileage;
                    if (pmv.lostReceipt) {
                        e.ExpenseReceiptModel.LostReceipt = true;
                    } else {
                        if (pmv.receipts != null) {
                            foreach (ClaimReceipt cr in pmv.receipts) {
                                var r = new ReceiptItemModel() {
                                    Filename = cr.fileName,
                                    ReceiptId = cr.receiptId
                                };
                                e.ExpenseReceiptModel.AttachReceipt(r);
                            }
                        }
                    }
                    pmvs.Province = pmv.province;
                    pmvs.Vehicle = pmv.vehicleType;
                    pmvs.PmvExpenses.Add(e);
                }
            }
            return pmvs;
        }

        /// <summary>
        /// Replaces all saved pmvs of model.ExpenseType with rows from whichever of the three lists
        /// are non-null. The type enters _pmvsFlow only if some list has rows. An empty submission
        /// still deletes the saved rows but leaves the flow as it was.
        /// </summary>
        public virtual void UpdatePmvs(PmvDtoModel model, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.pmvs == null) {
                UserFlowState.pmvs = new List<PmvDraft>();
            }

            if (model.PmvDestExpenses?.Any() == true
                || model.PmvExpenses?.Any() == true
                || model.PmvCarrierExpenses?.Any() == true) {
                _pmvsFlow.RemoveAll(x => x == model.ExpenseType);
                _pmvsFlow.Add(model.ExpenseType);
            }

            UserFlowState.pmvs.RemoveAll(x => x.type == model.ExpenseType);


            if (model.PmvExpenses != null) {

                foreach (var e in model.PmvExpenses) {
                    // Each row carries the province and vehicle of the whole model, together with
                    // their formatted texts.
                    PmvDraft p = new PmvDraft() {
                        location = e.ExpenseModel.ValidLocation.Location,
                        type = model.ExpenseType,
                        lostReceipt = e.ExpenseReceiptModel.LostReceipt,
                        receipts = e.ExpenseReceiptModel.AttachedReceipts.Select(
                            x => new ClaimReceipt() {
                                fileName = x.Filename, receiptId = x.ReceiptId
                            }).ToList(),
                        province = model.Province,
                        vehicleType = model.Vehicle,
                        provinceFormatted = model.ProvinceFormatted,
                        vehicleTypeFormatted = model.VehicleFormatted
                    };

                    if (e.ExpenseModel.ValidDateRange.StartDate != null)
                        p.start = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                    if (e.ExpenseModel.ValidDateRange.EndDate != null)
                        p.end = e.ExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;

                    // The cast to int drops the fraction, so a distance of 12.9 is saved as 12.
                    p.mileage = (int)e.PmvExpenseModel.ValidDistanceDriven.DistanceDriven;
                    p.type = model.ExpenseType;
                    UserFlowState.pmvs.Add(p);
                }
            }

            if (model.PmvDestExpenses != null) {
                foreach (var e in model.PmvDestExpenses) {
                    PmvDraft p = new PmvDraft() {
                        type = model.ExpenseType,
                        lostReceipt = e.ExpenseReceiptModel.LostReceipt,
                        receipts = e.ExpenseReceiptModel.AttachedReceipts.Select(
                             x => new ClaimReceipt() {
                                 fileName = x.Filename,
                                 receiptId = x.ReceiptId
                             }).ToList(),
                        province = model.Province,
                        provinceFormatted = model.ProvinceFormatted,
                        vehicleType = model.Vehicle,
                        vehicleTypeFormatted = model.VehicleFormatted
                    };

                    if (e.ExpenseModel.ValidDateRange.StartDate != null)
                        p.start = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                    if (e.ExpenseModel.ValidDateRange.EndDate != null)
                        p.end = e.ExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;

                    p.mileage = e.Promiles;
                    p.type = model.ExpenseType;
                    UserFlowState.pmvs.Add(p);
                }
            }

            if (model.PmvCarrierExpenses != null) {

                foreach (var e in model.PmvCarrierExpenses) {
                    PmvDraft p = new PmvDraft() {
                        location = e.ExpenseModel.ValidLocation.Location,
                        type = model.ExpenseType,
                        lostReceipt = e.ExpenseReceiptModel.LostReceipt,
                        receipts = e.ExpenseReceiptModel.AttachedReceipts.Select(
                            x => new ClaimReceipt() {
                                fileName = x.Filename, receiptId = x.ReceiptId
                            }).ToList(),
                        province = model.Province,
                        provinceFormatted = model.ProvinceFormatted,
                        vehicleType = model.Vehicle,
                        vehicleTypeFormatted = model.VehicleFormatted
                    };

                    // Carrier rows keep their single date in date, not in start, and store no end.
                    if (e.ExpenseModel.ValidDateRange.StartDate != null)
                        p.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;

                    p.mileage = (int)e.PmvCarrierExpenseModel.ValidDistanceDriven.DistanceDriven;
                    p.type = model.ExpenseType;
                    UserFlowState.pmvs.Add(p);
                }
            }
        }

        /// <summary>
        /// Sets the step, then replaces the saved entries of the type through AddPmvpExpenses.
        /// </summary>
        public virtual void UpdatePmvp(IEnumerable<PmvpExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            AddPmvpExpenses(expenses, expenseType);
        }

        /// <summary>
        /// The fee is kept in the draft's fee field and the new ticket price in amount.
        /// SetExpenseDetailsModel first puts amount into ValidAmount, and the fee then replaces it.
        /// A saved fee of 50 and amount of 400 show 50 as the amount and 400 as the ticket amount.
        /// </summary>
        public virtual IEnumerable<ChangeFeeExpenseModel> GetChangeFeeExpenses() {
            List<ChangeFeeExpenseModel> expenses = new List<ChangeFeeExpenseModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == ExpenseType.FeeToChangeTravelDates).ToList()) {
                var e = new ChangeFeeExpenseModel();
                SetExpenseDetailsModel(e, expense);
                e.ExpenseModel.ValidAmount.Amount = expense.fee;
                e.ChangeFeeBaseExpenseModel.ValidNewTicketAmount.TicketAmount = expense.amount;
                e.ChangeFeeBaseExpenseModel.ReasonForReturn = expense.description;
                e.ExpenseModel.ValidDateRange.StartDate = expense.start;
                e.ExpenseModel.ValidDateRange.EndDate = expense.end;

                expenses.Add(e);
            }
            return expenses;
        }

        /// <summary>
        /// Inverse of GetChangeFeeExpenses. Count and location are not saved, start and end are
        /// each stored when present, and receipts are kept only when the receipt is not marked
        /// lost.
        /// </summary>
        public virtual void UpdateChangeFeeExpenses(IEnumerable<ChangeFeeExpenseModel> expenses, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.expenses == null) {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.FeeToChangeTravelDates);

            if (expenses.Any()) {
                _expensesFlow.RemoveAll(x => x == ExpenseType.FeeToChangeTravelDates);
                _expensesFlow.Add(ExpenseType.FeeToChangeTravelDates);
            }

            foreach (var e in expenses) {
                var expense = new ExpenseDraft() {
                    fee = e.ExpenseModel.ValidAmount.Amount,
                    amount = e.ChangeFeeBaseExpenseModel.ValidNewTicketAmount.TicketAmount,
                    description = e.ChangeFeeBaseExpenseModel.ReasonForReturn,
                };

                if (e.ExpenseModel.ValidDateRange.StartDate != null)
                    expense.start = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                if (e.ExpenseModel.ValidDateRange.EndDate != null)
                    expense.end = e.ExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;

                expense.type = ExpenseType.FeeToChangeTravelDates;
                expense.receipts = new List<ClaimReceipt>();
                if (e.ExpenseReceiptModel.LostReceipt) {
                    expense.lostReceipt = true;
                } else {
                    if (e.ExpenseReceiptModel.AttachedReceipts != null) {
                        foreach (var r in e.ExpenseReceiptModel.AttachedReceipts) {
                            expense.receipts.Add(new ClaimReceipt() {
                                fileName = r.Filename, receiptId = r.ReceiptId
                            });
                        }
                    }
                }

                UserFlowState.expenses.Add(expense);
            }

        }

        /// <summary>
        /// Reads details directly; null means no care type has been stored yet.
        /// </summary>
        public virtual DependantCareType? GetTypeOfCare() {
            return UserFlowState.details.depCareType;
        }

        /// <summary>
        /// Storing a care type removes the purchase-or-repair and commercial care types from the
        /// flow. Their saved expenses are dropped at RemoveUnusedExpenses unless saved again
        /// through an Update method.
        /// </summary>
        public virtual void UpdateTypeOfCare(DependantCareType dependantCareType, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            UserFlowState.details.depCareType = dependantCareType;

            RemoveExpenseFromFlow(ExpenseType.PurchaseOrRepairDepCare);
            RemoveExpenseFromFlow(ExpenseType.CommDepCare);
        }

        /// <summary>
        /// Reads the four fee flags from details.fees, which must exist.
        /// </summary>
        public virtual AdditionalFeesModel GetAdditionalFees() {
            var model = new AdditionalFeesModel();
            var fees = UserFlowState.details.fees;
            model.Parking = fees.pa;
            model.Tolls = fees.to;
            model.Gas = fees.ga;
            model.Ferry = fees.fe;
            return model;
        }

        /// <summary>
        /// Stores the four flags and removes the four fee types from the flow. It also deletes,
        /// right away, the saved expenses of each type whose flag is now false. With Parking true
        /// and Tolls false, Toll entries are deleted now, while Parking entries stay saved but
        /// leave the flow until they are saved again.
        /// </summary>
        public virtual void UpdateAdditionalFees(AdditionalFeesModel fees, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            UserFlowState.details.fees.pa = fees.Parking;
            UserFlowState.details.fees.to = fees.Tolls;
            UserFlowState.details.fees.ga = fees.Gas;
            UserFlowState.details.fees.fe = fees.Ferry;

            RemoveExpenseFromFlow(ExpenseType.Parking);
            RemoveExpenseFromFlow(ExpenseType.Toll);
            RemoveExpenseFromFlow(ExpenseType.Gas);
            RemoveExpenseFromFlow(ExpenseType.Ferry);

            if (!fees.Parking) {
                UserFlowState.expenses.RemoveAll((ex) => ex.type == ExpenseType.Parking);
            }

            if (!fees.Tolls) {
                UserFlowState.expenses.RemoveAll((ex) => ex.type == ExpenseType.Toll);
            }

            if (!fees.Gas) {
                UserFlowState.expenses.RemoveAll((ex) => ex.type == ExpenseType.Gas);
            }

            if (!fees.Ferry) {
                UserFlowState.expenses.RemoveAll((ex) => ex.type == ExpenseType.Ferry);
            }
        }

        /// <summary>
        /// Replaces saved rows by type like AddExpenses. SetExpenseDraft stores the location, and
        /// origin is filled from the same location field.
        /// </summary>
        public virtual void UpdateTptDepCareExpenses(IEnumerable<TptDependentCareExpenseModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.expenses == null) {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

            if (expenses.Any()) {
                _expensesFlow.RemoveAll(x => x == expenseType);
                _expensesFlow.Add(expenseType);
            }

            foreach (var e in expenses) {
                var expense = new ExpenseDraft();
                SetExpenseDraft(e, expense, expenseType);
                expense.origin = e.ExpenseModel.ValidLocation.Location;
                expense.destination = e.TptDepCareBaseModel.ValidDestination.Destination;

                UserFlowState.expenses.Add(expense);
            }
        }

        /// <summary>
        /// Count and location are skipped (both flags false), so count keeps the new draft's
        /// default. The pickup place is saved in origin and the return place in destination.
        /// </summary>
        public virtual void UpdateRenatalCarExpenses(IEnumerable<RentalCarExpenseModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.expenses == null) {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

            if (expenses.Any()) {
                _expensesFlow.RemoveAll(x => x == expenseType);
                _expensesFlow.Add(expenseType);
            }

            foreach (var e in expenses) {
                var expense = new ExpenseDraft();
                SetExpenseDraft(e, expense, expenseType, false, false);
                expense.origin = e.ExpenseModel.ValidLocation.Location;
                expense.destination = e.ValidReturnLocation.Location;

                UserFlowState.expenses.Add(expense);
            }
        }

        /// <summary>
        /// Works like the rental-car save but through SetExpenseDraftHP with quantity and location
        /// off. Only the start date is stored, with no receipts, and the places go to origin and
        /// destination.
        /// </summary>
        public virtual void UpdateExpensesHP(IEnumerable<HomePurchaseExpenseModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null, bool setQuantity = true) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.expenses == null) {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

            if (expenses.Any()) {
                _expensesFlow.RemoveAll(x => x == expenseType);
                _expensesFlow.Add(expenseType);
            }

            foreach (var e in expenses) {
                var expense = new ExpenseDraft();
                SetExpenseDraftHP(e, expense, expenseType, false, false);
                expense.origin = e.ExpenseModel.ValidLocation.Location;
                expense.destination = e.ValidReturnLocation.Location;

                UserFlowState.expenses.Add(expense);
            }
        }

        /// <summary>
        /// Stores whether dependants had a separate room and removes the commercial care lodging
        /// type from the flow.
        /// </summary>
        public virtual void CommLodgingAsk(bool depSeperateRoom, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            UserFlowState.details.separateRoom = depSeperateRoom;

            RemoveExpenseFromFlow(ExpenseType.CommDepCareLodging);
        }

        public virtual bool GetIsDepCareTransport() {
            return UserFlowState.details.depCareTransport;
        }

        /// <summary>
        /// Stores the care transport answer and removes TravelToDepCareProvider from the flow.
        /// </summary>
        public virtual void UpdateCareTransport(bool careTransport, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            UserFlowState.details.depCareTransport = careTransport;

            RemoveExpenseFromFlow(ExpenseType.TravelToDepCareProvider);
        }

        /// <summary>
        /// After SetExpenseDraft, count is replaced by the number of pets and description by the
        /// pet type, so a comment typed on the row is not kept. misc2 is set only for a non-empty
        /// methodOfTravelId.
        /// </summary>
        public virtual void UpdatePetExpenses(int numberOfPets, string typeOfPets, IEnumerable<ExpenseDetailsModel> expenses, ExpenseType expenseType, string methodOfTravelId = null, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            if (UserFlowState.expenses == null) {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

            if (expenses.Any()) {
                _expensesFlow.RemoveAll(x => x == expenseType);
                _expensesFlow.Add(expenseType);
            }

            foreach (var e in expenses) {
                var expense = new ExpenseDraft();
                SetExpenseDraft(e, expense, expenseType);
                expense.count = numberOfPets;
                expense.description = typeOfPets;
                if (!string.IsNullOrEmpty(methodOfTravelId)) {
                    expense.misc2 = methodOfTravelId;
                }

                UserFlowState.expenses.Add(expense);
            }
        }

        public virtual string GetSubmitClaimComment() {
            return UserFlowState.comment;
        }

        /// <summary>
        /// This overload leaves the step unchanged; the overload taking a ClaimStep also sets it.
        /// </summary>
        public virtual void UpdateSubmitClaim(string comment) {
            UserFlowState.comment = comment;
        }

        /// <summary>
        /// Recomputes the claim total from every saved expense amount plus each meal day's meal
        /// amount and, where shown, its incidental and miscellaneous amounts. Expenses of 10 and 20
        /// plus one day with meals 30, shown incidentals 5 and hidden miscellaneous 7 total 65.
        /// pmvs are not counted.
        /// </summary>
        public virtual void UpdateUserFlowStateAmount() {
            decimal amount = 0.0M;
            if (UserFlowState.expenses != null) {
                foreach (var expense in UserFlowState.expenses) {
                    amount += expense.amount;
                }
            }

            if (UserFlowState.mealAllowances != null) {
                foreach (var mealAllowance in UserFlowState.mealAllowances) {
                    if(mealAllowance.ShowIncidentalAmount) {
                        amount += mealAllowance.IncidentalAmount;
                    }

                    if (mealAllowance.ShowMiscellaneousAmount) {
                        amount += mealAllowance.MiscellaneousAmount;
                    }

                    amount += mealAllowance.MealAmount;
                }
            }

            UserFlowState.amount = amount;
        }

        public virtual void UpdateSubmitClaim(string comment, ClaimStep nextStep) {
            UserFlowState.step = nextStep;
            UserFlowState.comment = comment;
        }

        /// <summary>
        /// showTrailer is kept on each saved entry of the type; with mustBeFilled only the filled
        /// (Populated) rows are saved; updateNextStep false leaves the draft's step as it is.
        /// </summary>
        public virtual void UpdateExpenses(IEnumerable<ExpenseDetailsModel> expenses, ExpenseType expenseType, ClaimStep? nextStep = null, bool setQuantity = true, bool showTrailer = false, bool mustBeFilled = false, bool updateNextStep = true) {
            if (nextStep != null && updateNextStep) {
                UserFlowState.step = nextStep.Value;
            }

            // Filtering before AddExpenses means unfilled rows don't count when deciding whether
            // the type joins the flow. Three rows with one populated save one row. With none
            // populated, all saved rows of the type are deleted and the flow is left unchanged.
            // ToList stops the filter from running again on each enumeration.
            if (mustBeFilled) {
                expenses = expenses.Where(x => x.Populated).ToList();
            }

            AddExpenses(expenses, expenseType, setQuantity);
            // Runs after AddExpenses so it covers the rows just saved; if the list was null
            // before, AddExpenses has created it.
            UserFlowState.expenses.Where(x => x.type == expenseType).ToList().ForEach(x => x.showTrailer = showTrailer);
        }

        /// <summary>
        /// The step is required here. SetExpenseDraft stores a lone start in date; the lines below
        /// then also set start, so a row with only a start has both date and start. end is set
        /// whenever present.
        /// </summary>
        public virtual void UpdateRvExpenses(IEnumerable<RecVehicleExpenseModel> expenses, ClaimStep nextStep) {
            UserFlowState.step = nextStep;

            if (UserFlowState.expenses == null) {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == ExpenseType.ReceationalVehicle);

            if (expenses.Any()) {
                _expensesFlow.RemoveAll(x => x == ExpenseType.ReceationalVehicle);
                _expensesFlow.Add(ExpenseType.ReceationalVehicle);
            }

            foreach (var e in expenses) {
                var expense = new ExpenseDraft();
                SetExpenseDraft(e, expense, ExpenseType.ReceationalVehicle);
                expense.location = e.ExpenseModel.ValidLocation.Location;

                if (e.ExpenseModel.ValidDateRange.StartDate != null)
                    expense.start = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                if (e.ExpenseModel.ValidDateRange.EndDate != null)
                    expense.end = e.ExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;

                UserFlowState.expenses.Add(expense);
            }
        }

        /// <summary>
        /// This method and the custom variant below store the comment and the step the same way.
        /// </summary>
        public virtual void UpdateMealsAndIncidentals(string comments, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            UserFlowState.mealComments = comments;
        }

        public virtual void UpdateCustomMealsAndIncidentals(string comments, ClaimStep? nextStep = null) {
            if (nextStep != null) {
                UserFlowState.step = nextStep.Value;
            }

            UserFlowState.mealComments = comments;
        }

        /// <summary>
        /// count holds the distance and description holds the driver name, as AddPmvpExpenses saves
        /// them. The start shown is start when present, otherwise date, and end is copied as is.
        /// Receipts are attached only when the row is not marked lost.
        /// </summary>
        public IEnumerable<PmvpExpenseDetailsModel> GetPmvpExpenses(ExpenseType expenseType) {
            List<PmvpExpenseDetailsModel> expenses = new List<PmvpExpenseDetailsModel>();

            if (UserFlowState?.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == expenseType).ToList()) {

                var item = new PmvpExpenseDetailsModel();
                // The cast to int drops any fraction of the saved count.
                item.PmvpExpenseModel.ValidDistanceDriven.DistanceDriven = (int)expense.count;
                item.ExpenseModel.ValidAmount.Amount = expense.amount;
                item.ExpenseModel.ValidLocation.Location = expense.location;
                item.PmvpExpenseModel.ValidDriversName.DriversName = expense.description;
                item.ExpenseModel.ValidDateRange.StartDate = expense.date;
                item.ExpenseModel.ValidDateRange.StartDate = expense.start;
                item.ExpenseModel.ValidDateRange.EndDate = expense.end;
                if (expense.start != null && expense.start != null) {
                    item.ExpenseModel.ValidDateRange.StartDate = expense.start;
                } else if (expense.date != null && expense.date != null) {
                    item.ExpenseModel.ValidDateRange.StartDate = expense.date;
                }
              
                if (expense.lostReceipt) {
                    item.ExpenseReceiptModel.LostReceipt = true;
                } else if (expense.receipts != null) {
                    foreach (var r in expense.receipts) {
                        var re = new ReceiptItemModel() {
                            Filename = r.fileName,
                            ReceiptId = r.receiptId
                        };
                        item.ExpenseReceiptModel.AttachReceipt(re);
                    }
                }

                expenses.Add(item);
            }

            return expenses;
        }

        /// <summary>
        /// Uses only the shared mapping for the carrier-shipped baggage type.
        /// </summary>
        public IEnumerable<CsBaggageExpenseDetailsModel> GetCarrierShippingBaggageExpenses() {
            List<CsBaggageExpenseDetailsModel> expenses = new List<CsBaggageExpenseDetailsModel>();

            if (UserFlowState.expenses == null) {
                return expenses;
            }

            foreach (var expense in UserFlowState.expenses.Where((x) => x.type == ExpenseType.UnaccompaniedBaggageShippingCarrier).ToList()) {

                var item = new CsBaggageExpenseDetailsModel();
                SetExpenseDetailsModel(item, expense);
                expenses.Add(item);
            }

            return expenses;
        }

        /// <summary>
        /// Replaces saved rows by type for the pmvp model. Saved rows of the type are deleted, the
        /// type joins the flow when rows are given, and each row is rebuilt. Both dates give start
        /// and end, a lone start goes to date, and a lone end is dropped.
        /// </summary>
        private void AddPmvpExpenses(IEnumerable<PmvpExpenseDetailsModel> expenses, ExpenseType expenseType) {
            if (UserFlowState.expenses == null) {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

            if (expenses.Any()) {
                _expensesFlow.RemoveAll(x => x == expenseType);
                _expensesFlow.Add(expenseType);
            }

            foreach (var e in expenses) {
                var expense = new ExpenseDraft {
                    type = expenseType,
                    count = (int)e.PmvpExpenseModel.ValidDistanceDriven.DistanceDriven,
                    amount = e.ExpenseModel.ValidAmount.Amount,
                    location = e.ExpenseModel.ValidLocation.Location,
                    receipts = new List<ClaimReceipt>(),
                    description = e.PmvpExpenseModel.ValidDriversName.DriversName
                };

                if (e.ExpenseModel.ValidDateRange.StartDate != null &&
                    e.ExpenseModel.ValidDateRange.EndDate != null) {
                    expense.start = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                    expense.end = e.ExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;
                } else if (e.ExpenseModel.ValidDateRange.StartDate != null) {
                    expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                }

                if (e.ExpenseReceiptModel.LostReceipt) {
                    expense.lostReceipt = true;
                }
                else {

                    expense.receipts = new List<ClaimReceipt>();
                    if (e.ExpenseReceiptModel.AttachedReceipts != null) {
                        foreach (var r in e.ExpenseReceiptModel.AttachedReceipts) {
                            expense.receipts.Add(new ClaimReceipt() {
                                fileName = r.Filename,
                                receiptId = r.ReceiptId
                            });
                        }
                    }
                }

                UserFlowState.expenses.Add(expense);
            }
        }

        /// <summary>
        /// Shared save path of UpdateExpenses. It deletes saved rows of the type, adds the type to
        /// the flow when rows are given, and rebuilds each row with SetExpenseDraft. The type
        /// checks below are not exclusive and run after that call, so a row matching several
        /// subtypes gets each set of overrides, with later ones winning.
        /// </summary>
        private void AddExpenses(IEnumerable<ExpenseDetailsModel> expenses, ExpenseType expenseType, bool setQuantity = true) {
            if (UserFlowState.expenses == null) {
                UserFlowState.expenses = new List<ExpenseDraft>();
            }

            UserFlowState.expenses.RemoveAll(x => x.type == expenseType);

            if (expenses.Any()) {
                _expensesFlow.RemoveAll(x => x == expenseType);
                _expensesFlow.Add(expenseType);
            }

            foreach (var e in expenses) {
                var expense = new ExpenseDraft();
                SetExpenseDraft(e, expense, expenseType, setQuantity);

                // Date-range rows store start, end and the single date independently, so a row
                // with only an end still keeps it, unlike the generic mapping.
                if (e is DateRangeExpenseDetailsModel dr) {
                    if (dr.DateRangeExpenseModel.ValidDateRange.StartDate != null) expense.start = dr.DateRangeExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                    if (dr.DateRangeExpenseModel.ValidDateRange.EndDate != null) expense.end = dr.DateRangeExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;
                    if (dr.DateRangeExpenseModel.Date.Date != null) expense.date = dr.DateRangeExpenseModel.Date.Date.Value.UtcDateTime.Date;
                }

                // RE rows take their dates from ExpenseModel again, and the load and clean dates,
                // address, location and description from ReBaseExpenseModel. Null values there
                // keep what SetExpenseDraft stored.
                if (e is REExpenseModel re) {
                    if (re.ExpenseModel.ValidDateRange.StartDate != null) expense.start = re.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                    if (re.ExpenseModel.ValidDateRange.EndDate != null) expense.end = re.ExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;
                    if (re.ExpenseModel.Date.Date != null) expense.date = re.ExpenseModel.Date.Date.Value.UtcDateTime.Date;
                    if (re.ReBaseExpenseModel.LoadDate.Date != null) expense.date1 = re.ReBaseExpenseModel.LoadDate.Date.Value.UtcDateTime.Date;
                    if (re.ReBaseExpenseModel.CleanDate.Date != null) expense.date2 = re.ReBaseExpenseModel.CleanDate.Date.Value.UtcDateTime.Date;
                    if (re.ReBaseExpenseModel.Address != null) expense.address = re.ReBaseExpenseModel.Address;
                    if (re.ReBaseExpenseModel.Location != null) expense.location = re.ReBaseExpenseModel.Location;
                    if (re.ReBaseExpenseModel.Description != null) expense.description = re.ReBaseExpenseModel.Description;

                }

                // The comments text and, below, the company name replace the comment that
                // SetExpenseDraft put into description.
                if (e is CommentsExpenseDetailsModel commentsExpense) {
                    expense.description = commentsExpense.CommentsExpenseModel.ValidComments.Comments;
                }

                if (e is CompanyExpenseDetailsModel companyExpense) {
                    expense.description = companyExpense.CompanyExpenseModel.Company.CompanyName;
                }

                // The selected option's Title becomes the location, or null when nothing is
                // selected.
                if (e is CommDepCareExpenseModel commDepCareExpense) {
                    expense.location = commDepCareExpense.CommDepCareBaseExpenseModel?.SelectedLocation?.Title;
                }

                if (e is TravelPmvDepotExpenseModel travelpmvDepotExpense) {
                    expense.count = Convert.ToDecimal(travelpmvDepotExpense.ValidDistanceDriven.DistanceDriven);
                }

                // The storage day and storage start are stored as given, without being cut to the
                // UTC date like the other dates.
                if (e is PmvCommStorageExpenseModel pmvCommStorageExpenseModel) {
                    expense.date = pmvCommStorageExpenseModel.DateIntoStorage.Date;
                    expense.date1 = pmvCommStorageExpenseModel.ExpenseModel.ValidDateRange.StartDate;
                }

                UserFlowState.expenses.Add(expense);
            }
        }

        /// <summary>
        /// Fills the shared parts of a page model from a saved expense. The start shown is start
        /// when present, else date, except for PmvCommStorage, whose date is the storage day. When
        /// both start and date exist, date goes to the separate Date field. Receipts and documents
        /// are attached in saved order, even when lostReceipt is true.
        /// </summary>
        protected void SetExpenseDetailsModel(ExpenseDetailsModel e, ExpenseDraft expense) {
            e.ExpenseModel.Quantity = (int)expense.count;
            e.ExpenseModel.ValidAmount.Amount = expense.amount;
            e.ExpenseModel.ValidLocation.Location = expense.location;
            e.ExpenseModel.Comment = expense.description;

            if (expense.start != null && expense.start != null) {
                e.ExpenseModel.ValidDateRange.StartDate = expense.start;
            } else if (expense.date != null && expense.date != null && expense.type != ExpenseType.PmvCommStorage) {
                e.ExpenseModel.ValidDateRange.StartDate = expense.date;
            }

            if (expense.start != null && expense.start != null) {
                if (expense.date != null && expense.date != null) {
                    e.ExpenseModel.Date.Date = expense.date;
                }
            }

            if (expense.end != null && expense.end != null) {
                e.ExpenseModel.ValidDateRange.EndDate = expense.end;
            }

            e.ExpenseReceiptModel.LostReceipt = expense.lostReceipt;
            if (expense.receipts != null) {
                foreach (ClaimReceipt cr in expense.receipts) {
                    var r = new ReceiptItemModel() {
                        ReceiptId = cr.receiptId,
                        Filename = cr.fileName
                    };
                    e.ExpenseReceiptModel.AttachReceipt(r);
                }
            }
            if (expense.documents != null) {
                foreach (ClaimDocument d in expense.documents) {
                    var r = new DocumentItemModel() {
                        ReceiptId = d.documentId,
                        Filename = d.fileName
                    };
                    e.ExpenseReceiptModel.AttachDocument(r);
                }
            }
        }

        /// <summary>
        /// Copies only quantity, amount, location and comment. count is cut to an int, so 2.7 gives
        /// 2.
        /// </summary>
        protected void SetExpenseHPDetailsModel(HPExpenseDetailsModel e, ExpenseDraft expense) {
            e.ExpenseModel.Quantity = (int)expense.count;
            e.ExpenseModel.ValidAmount.Amount = expense.amount;
            e.ExpenseModel.ValidLocation.Location = expense.location;
            e.ExpenseModel.Comment = expense.description;
        }

        /// <summary>
        /// Fills a saved expense from a page model. Both range dates give start and end, a lone
        /// start goes to date, and a lone end is dropped. A lost receipt sets lostReceipt and
        /// leaves the lists empty. Otherwise IsDocument splits the attachments into documents and
        /// receipts. setQuantity and setLocation let callers that store those values elsewhere skip
        /// them.
        /// </summary>
        private void SetExpenseDraft(ExpenseDetailsModel e, ExpenseDraft expense, ExpenseType expenseType, bool setQuantity = true, bool setLocation = true) {
            expense.type = expenseType;
            if (setQuantity) {
                expense.count = e.ExpenseModel.Quantity;
            }

            expense.amount = e.ExpenseModel.ValidAmount.Amount;
            if (setLocation) {
                expense.location = e.ExpenseModel.ValidLocation.Location;
            }
            expense.receipts = new List<ClaimReceipt>();
            expense.description = e.ExpenseModel.Comment;

            if (e.ExpenseModel.ValidDateRange.StartDate != null && e.ExpenseModel.ValidDateRange.EndDate != null) {
                expense.start = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
                expense.end = e.ExpenseModel.ValidDateRange.EndDate.Value.UtcDateTime.Date;
            } else if (e.ExpenseModel.ValidDateRange.StartDate != null) {
                expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
            }

            if (e.ExpenseReceiptModel.LostReceipt) {
                expense.lostReceipt = true;
            } else {
                expense.receipts = new List<ClaimReceipt>();
                if (e.ExpenseReceiptModel.AttachedReceipts != null) {
                    foreach (var r in e.ExpenseReceiptModel.AttachedReceipts) {
                        if (r.IsDocument) {
                            if (expense.documents == null) {
                                expense.documents = new List<ClaimDocument>();
                            }
                            expense.documents.Add(new ClaimDocument() { 
                                fileName = r.Filename,
                                documentId = r.ReceiptId
                            });
                        } else {
                            expense.receipts.Add(new ClaimReceipt() {
                                fileName = r.Filename,
                                receiptId = r.ReceiptId
                            });
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Home-purchase counterpart of SetExpenseDraft that stores only the start date, with no
        /// receipts and no lost-receipt flag.
        /// </summary>
        private void SetExpenseDraftHP(HPExpenseDetailsModel e, ExpenseDraft expense, ExpenseType expenseType, bool setQuantity = true, bool setLocation = true) {
            expense.type = expenseType;
            if (setQuantity) {
                expense.count = e.ExpenseModel.Quantity;
            }

            expense.amount = e.ExpenseModel.ValidAmount.Amount;
            if (setLocation) {
                expense.location = e.ExpenseModel.ValidLocation.Location;
            }
            expense.receipts = new List<ClaimReceipt>();
            expense.description = e.ExpenseModel.Comment;

            if (e.ExpenseModel.ValidDateRange.StartDate != null) {
                expense.start = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
            } else if (e.ExpenseModel.ValidDateRange.StartDate != null) {
                expense.date = e.ExpenseModel.ValidDateRange.StartDate.Value.UtcDateTime.Date;
            }
        }

        /// <summary>
        /// True when the saved gas flag is set, or rc is chosen as the to-destination mode or among
        /// the on-site modes. A missing fees or onSite object counts as false.
        /// </summary>
        public virtual bool ShowGasFeesOption => UserFlowState.details.fees?.ga == true
                                                 || UserFlowState.details.toDestination == ToDestination.rc
                                                 || UserFlowState.details.onSite?.rc == true;

        /// <summary>
        /// Virtual defaults that a derived state can override.
        /// </summary>
        public virtual bool AskForArrageTpt => true;

        public virtual bool MultiCommercialCarriers => false;

        public virtual bool ShowFerryFeesOption => UserFlowState.details.fees?.fe == true;

        /// <summary>
        /// Matches GetMealsAndAllowances: a null list means the allowances were not calculated,
        /// while an empty list counts as calculated.
        /// </summary>
        public bool IsMealsCalculated() {
            return UserFlowState.mealAllowances != null;
        }

        /// <summary>
        /// Counts selected travellers of the dependents type, and a missing travellers list gives
        /// 0. The spouse and member counts below work the same way.
        /// </summary>
        public int NumberOfDependents()
        {
            return UserFlowState?.details?.travellers?.Count((x) =>
                (Fin1PersonDataType)x.Type == Fin1PersonDataType.Dependents && x.selected) ?? 0;
        }

        public int NumberOfSpouses()
        {
            return UserFlowState?.details?.travellers?.Count((x) =>
                (Fin1PersonDataType)x.Type == Fin1PersonDataType.Spouse && x.selected) ?? 0;
        }

        public int NumberOfMembers()
        {
            return UserFlowState?.details?.travellers?.Count((x) =>
                (Fin1PersonDataType)x.Type == Fin1PersonDataType.Member && x.selected) ?? 0;
        }

        /// <summary>
        /// Highest daily sum of the three meal rates across saved days: days of 10+15+20 and
        /// 12+15+25 give 52. No allowances give 0. The next two methods take the highest incidental
        /// and miscellaneous amounts the same way.
        /// </summary>
        public decimal GetDailyMealsRate()
        {
            if (UserFlowState.mealAllowances?.Any() == true)
            {
                return UserFlowState.mealAllowances?.Max(x => x.BreakfastRate + x.LunchRate + x.DinnerRate) ?? 0;
            }

            return 0;
        }

        public decimal GetDailyIncidentalsRate() {
            if (UserFlowState.mealAllowances?.Any() == true)
            {
                return UserFlowState.mealAllowances?.Max(x => x.IncidentalAmount) ?? 0;
            }

            return 0;
        }

        public decimal GetDailyMiscRate() {

            if (UserFlowState.mealAllowances?.Any() == true)
            {
                return UserFlowState.mealAllowances?.Max(x => x.MiscellaneousAmount) ?? 0;
            }

            return 0;
        }

        /// <summary>
        /// The base version returns an empty sequence; the method is virtual for states that list
        /// expense summaries.
        /// </summary>
        public virtual IEnumerable<IExpenseSummary> GetExpenseSummaries(List<DictionaryItem> provinces, List<DictionaryItem> vehicles) {
            return Enumerable.Empty<IExpenseSummary>();
        }

        public string MealsComment => UserFlowState.mealComments;

        /// <summary>
        /// True when a MemberMisc expense is saved; the formatted property below turns the same
        /// test into yes or no text.
        /// </summary>
        public bool AnyMiscExpenseToAdd => UserFlowState?.expenses?.Any(x => x.type == ExpenseType.MemberMisc) == true;

        public string AnyMiscExpenseToAddFormatted =>
            ToYesNo(UserFlowState?.expenses?.Any(x => x.type == ExpenseType.MemberMisc) == true);

        /// <summary>
        /// Only true gives the yes text; false and null both give the no text.
        /// </summary>
        public string ToYesNo(bool? value) {
            return value == true ? TextSource.GetText("CLAIMS_YESBTN") : TextSource.GetText("_MOBILE_NO");
        }
    }
}
