/*
 * Shows the claim categories for the claim type chosen earlier in the flow, checks the chosen
 * category against the user's move profile, and starts the matching claim draft. Prepare stores
 * the flow parameter, and OnLoad then fills the radio group from that parameter's
 * SelectedClaimType. OnRefresh fetches the move profile and the claim list once and only then
 * enables validation, so eligibility messages appear only after the data the rules read is
 * present. Each button click stores the category and runs the validator. Every rule applies to one
 * category and reads the cached profile through small predicate helpers. OnNext picks or creates
 * the draft state for the category, creates or updates the draft on the server, queues that
 * category's pages and moves forward, while OnBack saves the draft and goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmValidation;
using MvvmCross;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using MvvmCross.Navigation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherConsiderations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HHT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.DIT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MTD;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.UAT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SET;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTFS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTLTS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomeSaleSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.FC;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MG;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Utilities;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Vehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.TDRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTDRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Rei;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SEE;


namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory
{
    /// <summary>
    /// Category-selection page of the claim flow. It uses inherited members such as _parameter,
    /// _pageNodeManager, Validator, ValidationErrors, _canValidate, NextCommand, IsBusy and
    /// SaveDraft, and it overrides the load, refresh, next and back hooks.
    /// </summary>
    public class ClaimCategoryViewModel : ClaimBaseViewModel
    {
        /// <summary>
        /// Holds the text "Error", which is the member name every rule below registers under
        /// through () =&gt; Error, and also the key ValidateCategories searches for. The two match
        /// only because the field's name and its value are the same string.
        /// </summary>
        private string Error = "Error";

        /// <summary>
        /// Move profile cached by OnRefresh. It stays null until it loads, and stays null for good
        /// when no current move is set. Every eligibility helper reads it through null-conditional
        /// access, so a null profile yields false or null rather than an exception.
        /// </summary>
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Lowercase city names. The two disabled-city helpers lowercase the profile city before
        /// comparing exactly, so "Iqaluit" matches but a name with surrounding spaces does not.
        /// </summary>
        private readonly string[] disabledCities = { "goose bay", "iqaluit" };

        /// <summary>
        /// Resolves the service from the container on every access, unlike DataService, which
        /// resolves once and keeps the instance in _claimService.
        /// </summary>
        private IMoveProfileService _moveProfileService => Mvx.IoCProvider.Resolve<IMoveProfileService>();
        private IClaimService _claimService;
        /// <summary>
        /// Claims for the current move, loaded once by OnRefresh and read by
        /// IsPreviouslyReImbursed. The field is null until they are loaded.
        /// </summary>
        List<ClaimListModel> claims;
        /// <summary>
        /// Lazily resolves the claim service on first access, stores it in _claimService and
        /// returns the stored instance afterwards.
        /// </summary>
        public IClaimService DataService => _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>());

        private string _errorMessage = string.Empty;

        /// <summary>
        /// Bound to the view. SetProperty raises property-changed when the value changes, so the
        /// screen updates when validation sets or clears the message.
        /// </summary>
        public string ErrorMessage { get { return _errorMessage; } set {  SetProperty(ref _errorMessage, value); } }

        private RadioGroup<ClaimCategories> _claimCategoryList;
        public RadioGroup<ClaimCategories> ClaimCategoryList { get { return _claimCategoryList; } set { SetProperty(ref _claimCategoryList, value); } }

        /// <summary>
        /// Category from the most recent click. It holds the enum's default value until a click
        /// arrives, and both OnNext and every rule read it.
        /// </summary>
        ClaimCategories _selectedClaimCategory;
        public ClaimCategoryViewModel() : base()
        {
            // The group is created before the handler is attached, so the subscription is on the
            // same instance the category setters fill later.
            ClaimCategoryList = new RadioGroup<ClaimCategories>();

            ClaimCategoryList.ButtonClicked += ClaimCategoryList_ButtonClicked;
        }

        /// <summary>
        /// MvvmCross calls Prepare before the view model is initialised, so _parameter is already
        /// set when OnLoad reads SelectedClaimType.
        /// </summary>
        public override void Prepare(ClaimFlowParameter parameter)
        {
            _parameter = parameter;
        }

        /// <summary>
        /// Runs on each radio selection. It records the category first because the rules read
        /// _selectedClaimCategory, and only then re-validates.
        /// </summary>
        void ClaimCategoryList_ButtonClicked(object sender, ClaimCategories e)
        {
            _selectedClaimCategory = e;
            ValidateCategories();
        }

        /// <summary>
        /// Turns the validator result into the single message shown on screen, then lets the Next
        /// command re-check whether it can run.
        /// </summary>
        void ValidateCategories()
        {
            // _canValidate becomes true only in OnRefresh's finally block. A click made before the
            // fetches finish therefore changes the selection but shows no message.
            if (!_canValidate)
            {
                return;
            }

            // Validate runs all registered rules. Each rule is written as "selected category is
            // not X, or the condition holds", so only rules for the selected category can fail.
            if (!Validate())
            {
                // Takes the first entry whose key equals the value of Error and shows its Value.
                var errorMessage = ValidationErrors.FirstOrDefault(x => x.Key.Equals(Error));
                ErrorMessage = errorMessage.Value;
            }
            else
            {
                // A passing selection clears any message left by an earlier failing choice.
                ErrorMessage = string.Empty;
            }

            // Does nothing when NextCommand is null. Raising CanExecuteChanged makes bound
            // controls query the command again now that the error state may have changed.
            NextCommand?.RaiseCanExecuteChanged();
        }

        protected override Task OnLoad()
        {
            // Buttons are filled before base.OnLoad runs, using the parameter stored in Prepare.
            SetCategoriesForSelectedClaimType();

            return base.OnLoad();
        }
        /// <summary>
        /// Loads the data the eligibility rules read. Both fetches are skipped when
        /// AppSettings.CurrentMove is null, which leaves the profile and claims null. Each fetch is
        /// also skipped once its result is cached, so a later refresh of this instance does not
        /// fetch again.
        /// </summary>
        protected override async Task OnRefresh()
        {
            InitBusyOwner();
            // Busy is set before the awaits so the view shows progress while the services respond.
            IsBusy = true;

            try
            {
                if (AppSettings.CurrentMove != null)
                {
                    if (_moveProfile == null)
                    {
                        // The current move's id selects which profile is fetched. The same id
                        // selects the claim list below.
                        var moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                        _moveProfile = moveProfile;
                    }
                    if (claims == null)
                    {
                        // ToList materialises the returned sequence once, so later Any calls in
                        // IsPreviouslyReImbursed work on the stored list.
                        claims = (await DataService.GetClaimList(AppSettings.CurrentMove.MoveId)).ToList();

                    }
                }
            }
            finally
            {
                // The finally block clears busy and enables validation even when a fetch throws.
                // In that case the exception still propagates, and base.OnRefresh below is not
                // reached.
                IsBusy = false;
                _canValidate = true;
            }

            // Reached only after both fetches complete or are skipped.
            await base.OnRefresh();
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // TryResolve leaves claimFlowController null when no controller is registered, which
            // is why the check follows.
            Mvx.IoCProvider.TryResolve(out IClaimFlowController claimFlowController);
            if (claimFlowController != null)
            {
                // Entering this page marks the flow as not needing a save.
                claimFlowController.IsSaveRequired = false;
            }


        }




        /// <summary>
        /// Commits the chosen category. It reads any existing claim id and saved category, then
        /// swaps in a draft state of the matching type. It then creates a new server draft when the
        /// claim id is 0, or updates the existing one otherwise. Finally it queues the category's
        /// pages after the current page and navigates forward.
        /// </summary>
        protected override async Task OnNext()
        {
            // Stays 0 when there is no saved flow state, and 0 later selects the create path.
            var claimId = 0;
            int claimCategoryId;

            // Both values are read before the switch because the switch may replace
            // _parameter.DraftState with a new object that carries no record of the earlier claim.
            if (_parameter.DraftState?.UserFlowState != null)
            {
                claimId = _parameter.DraftState.UserFlowState.claimId;
                // For a resumed draft the category used in the comparison below comes from the
                // saved draft, not from the current selection.
                claimCategoryId = _parameter.DraftState.ClaimDraft.ClaimCategory;
            }
            else
            {
                claimCategoryId = (int)_selectedClaimCategory;
            }

            IEnumerable<ClaimStep> nextSteps = null;
            // Each case keeps the current draft state when it already has the category's type, so
            // a resumed draft and its entered data survive; otherwise the case starts a fresh
            // state for the move. The step list is built after the assignment because the
            // GetInitialStepsFor methods call GetClaimStep on the state just assigned.
            switch (_selectedClaimCategory)
            {
                case ClaimCategories.HouseHuntingTrip:
                    // Example: resuming with an HHTDraftState and picking House Hunting Trip keeps
                    // that state. Picking House Hunting Trip over a DITDraftState replaces it with
                    // a new HHTDraftState for _parameter.MoveId.
                    _parameter.DraftState = _parameter.DraftState is HHTDraftState ? _parameter.DraftState : new HHTDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForHHT();
                    break;

                case ClaimCategories.DestinationInspectionTrip:
                    _parameter.DraftState = _parameter.DraftState is DITDraftState ? _parameter.DraftState : new DITDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForDIT();
                    break;

                case ClaimCategories.MoveToDestination:
                    _parameter.DraftState = _parameter.DraftState is MTDDraftState ? _parameter.DraftState : new MTDDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForMTD();
                    break;
                case ClaimCategories.UnaccompaniedTravel:
                    _parameter.DraftState = _parameter.DraftState is UATDraftState ? _parameter.DraftState : new UATDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForUAT();
                    break;
                case ClaimCategories.SpousalEmploymentTrip:
                    _parameter.DraftState = _parameter.DraftState is SETDraftState ? _parameter.DraftState : new SETDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForSET();
                    break;
                case ClaimCategories.ReturnTripAssist:
                    _parameter.DraftState = _parameter.DraftState is RTADraftState ? _parameter.DraftState : new RTADraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForRTA();
                    break;
                case ClaimCategories.ReturnTripFinalizeSale:
                    _parameter.DraftState = _parameter.DraftState is RTFSDraftState ? _parameter.DraftState : new RTFSDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForRTFS();
                    break;
                case ClaimCategories.ReturnTripLongTermStorage:
                    _parameter.DraftState = _parameter.DraftState is RTLTSDraftState ? _parameter.DraftState : new RTLTSDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForRTLTS();
                    break;
                case ClaimCategories.HomeExpensesHomePurchase:
                    _parameter.DraftState = _parameter.DraftState is HPDraftState ? _parameter.DraftState : new HPDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForHP();
                    break;
                case ClaimCategories.HomeExpensesHomeSale:
                    _parameter.DraftState = _parameter.DraftState is HSDraftState ? _parameter.DraftState : new HSDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForHS();
                    break;
                case ClaimCategories.ForeignCosts:
                    _parameter.DraftState = _parameter.DraftState is FCDraftState ? _parameter.DraftState : new FCDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForFC();
                    break;
                case ClaimCategories.RealEstateIncentive:
                    _parameter.DraftState = _parameter.DraftState is REIDraftState ? _parameter.DraftState : new REIDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForREI();
                    break;
                case ClaimCategories.SundrySpecialized:
                    _parameter.DraftState = _parameter.DraftState is DraftStates.SS.SSDraftState ? _parameter.DraftState : new DraftStates.SS.SSDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForSS();
                    break;
                case ClaimCategories.Utilities:
                    _parameter.DraftState = _parameter.DraftState is UtilitiesDraftState ? _parameter.DraftState : new UtilitiesDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForUtilities();
                    break;
                case ClaimCategories.Vehicle:
                    _parameter.DraftState = _parameter.DraftState is VehicleDraftState ? _parameter.DraftState : new VehicleDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForVehicle();
                    break;
                case ClaimCategories.SpousalEmploymentExpense:
                    _parameter.DraftState = _parameter.DraftState is SEEDraftState ? _parameter.DraftState : new SEEDraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForSEE();
                    break;
                case ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance:
                    _parameter.DraftState = _parameter.DraftState is TDRADraftState ? _parameter.DraftState : new TDRADraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForTDRA();
                    break;
                case ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance:
                    _parameter.DraftState = _parameter.DraftState is RTDRADraftState ? _parameter.DraftState : new RTDRADraftState(_parameter.MoveId);
                    nextSteps = GetInitialStepsForRTDRA();
                    break;
            }

            try
            {
                // Busy covers the server call and the navigation, and the finally block below
                // clears it.
                IsBusy = true;

                // A claim id of 0 means no draft exists on the server yet, so one is created.
                if (claimId == 0)
                {
                    // Pages queued by any earlier pass through this page are dropped before the
                    // new category's pages are added.
                    _pageNodeManager.ClearPagesAfterCurrentPage();

                    // Goes through DataService, which resolves the claim service on first use.
                    var claimDraft = await DataService.CreateClaimDraft(_parameter.DraftState.ClaimDraft);
                    // The flow state is refreshed from the draft the server returned.
                    _parameter.DraftState.RefreshUserFlowState(claimDraft);

                    // The new id goes into the flow state, so a later pass through OnNext finds a
                    // non-zero id and takes the update path. It is also stored in
                    // AppSettings.CurrentClaimId.
                    _parameter.DraftState.UserFlowState.claimId = claimDraft.Id;
                    AppSettings.CurrentClaimId = claimDraft.Id;
                }
                else
                {
                    // Later pages are cleared only when the selection differs from the saved
                    // draft's category, so confirming the same category keeps the pages already
                    // queued. Example: a draft saved as HomeExpensesHomeSale and resubmitted as
                    // HomeExpensesHomePurchase has its queued pages cleared.
                    if (((int)_selectedClaimCategory) != claimCategoryId)
                    {
                        _pageNodeManager.ClearPagesAfterCurrentPage();
                    }


                    // The id captured before the switch is written to both the flow state and the
                    // draft. This matters when the switch created a fresh draft state, because the
                    // update then still targets the same server claim.
                    _parameter.DraftState.UserFlowState.claimId = claimId;
                    _parameter.DraftState.ClaimDraft.Id = claimId;
                    // The server's returned draft is fed back into the flow state, as on the
                    // create path.
                    var claimDraft = await DataService.UpdateClaimDraft(_parameter.DraftState.ClaimDraft);
                    _parameter.DraftState.RefreshUserFlowState(claimDraft);
                }

                // Queues this category's pages and then moves forward with the updated parameter.
                // The page list must already reflect the new category when Next runs.
                _pageNodeManager.AddPagesToRoot(nextSteps);
                await _pageNodeManager.Next(this, _parameter, true);

            }
            finally
            {
                // Busy is cleared even when creating, updating or navigating throws.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Goes back one page, first saving the draft when one exists so that progress is kept.
        /// </summary>
        protected override async Task OnBack()
        {
            try
            {
                IsBusy = true;

                // Without a draft state, for example before any category was committed, nothing is
                // saved and the page only navigates back.
                if (_parameter?.DraftState != null)
                {
                    // The previous step is recorded before saving, so a resumed draft reopens at
                    // the page the user is returning to.
                    _parameter.DraftState.UserFlowState.step = _pageNodeManager.PreviousStep;
                    await SaveDraft();
                }

                // Navigation happens after the save completes, and busy stays set throughout.
                await _pageNodeManager.Back(this, _parameter);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Fills the radio group for the claim type in the parameter. RentalExpenses and any
        /// unlisted type add nothing and do not clear the group, so no categories are offered for
        /// them.
        /// </summary>
        void SetCategoriesForSelectedClaimType()
        {
            switch (_parameter.SelectedClaimType)
            {
                case ClaimTypes.Travel:
                    SetTravelCategories();
                    break;
                case ClaimTypes.ReturnTrips:
                    SetReturnTripCategories();
                    break;
                case ClaimTypes.HomeExpenses:
                    SetHomeExpensesCategories();
                    break;
                case ClaimTypes.Other:
                    SetOtherCategories();
                    break;
                case ClaimTypes.RentalExpenses:
                    break;
                default:
                    break;
            }
        }

        void SetTravelCategories()
        {
            // ClearButtons runs first so a repeated load replaces the list instead of appending
            // duplicates. The same pattern appears in each setter below.
            ClaimCategoryList.ClearButtons();

            // Each Add takes a localised title, a localised subtitle, the category value that
            // ButtonClicked later reports, and false. Travel offers five categories.
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATHHTTITLE"), TextSource.GetText("CLAIMS_CLAIMCATHHTSUBTITLE"), ClaimCategories.HouseHuntingTrip, false);
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATDITTITLE"), TextSource.GetText("CLAIMS_CLAIMCATDITSUBTITLE"), ClaimCategories.DestinationInspectionTrip, false);
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATMTDTITLE"), TextSource.GetText("CLAIMS_CLAIMCATMTDSUBTITLE"), ClaimCategories.MoveToDestination, false);
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATUTTITLE"), TextSource.GetText("CLAIMS_CLAIMCATUTSUBTITLE"), ClaimCategories.UnaccompaniedTravel, false);
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATSETTITLE"), TextSource.GetText("CLAIMS_CLAIMCATSETSUBTITLE"), ClaimCategories.SpousalEmploymentTrip, false);
        }

        void SetReturnTripCategories()
        {
            ClaimCategoryList.ClearButtons();

            // Return trips offer three categories, and each has its own text keys.
            ClaimCategoryList.Add(TextSource.GetText("TITLE_RETURN_TRIP_ASSIST"), TextSource.GetText("IF_YOU_TRAVEL_DESTINATION_PRIOR_MOVE_DEPENDANTS"), ClaimCategories.ReturnTripAssist, false);
            ClaimCategoryList.Add(TextSource.GetText("RETURN_TRIP_TO_FINALIZE"), TextSource.GetText("IF_YOU_TRAVEL_DESTINATION_PRIOR_SALE_ORIGIN_RESIDENCE"), ClaimCategories.ReturnTripFinalizeSale, false);
            ClaimCategoryList.Add(TextSource.GetText("RETURN_TRIP_TO_LONG_TERM_STORAGE"), TextSource.GetText("SUB_TITLE_IF_YOU_ARE_CROSS_POSTED"), ClaimCategories.ReturnTripLongTermStorage, false);
        }

        void SetHomeExpensesCategories()
        {
            ClaimCategoryList.ClearButtons();

            // Home expenses offer four categories: purchase, sale, reverse dual residence and dual
            // residence assistance.
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATHPTITLE"), TextSource.GetText("CLAIMS_CLAIMCATHPSUBTITLE"), ClaimCategories.HomeExpensesHomePurchase, false);
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATHSTITLE"), TextSource.GetText("CLAIMS_CLAIMCATHSSUBTITLE"), ClaimCategories.HomeExpensesHomeSale, false);
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATRTDRATITLE"), TextSource.GetText("CLAIMS_CLAIMCATRTDRASUBTITLE"), ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance, false);
            ClaimCategoryList.Add(TextSource.GetText("CLAIMS_CLAIMCATTDRATITLE"), TextSource.GetText("CLAIMS_CLAIMCATTDRASUBTITLE"), ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance, false);

        }

        void SetOtherCategories()
        {
            ClaimCategoryList.ClearButtons();

            // Other offers six categories. Only ForeignCosts, RealEstateIncentive,
            // SpousalEmploymentExpense and Utilities among them have eligibility rules below.
            ClaimCategoryList.Add(TextSource.GetText("TITLE_FOREIGN_COST"), TextSource.GetText("SUBTITLE_USE_CATECORY_TO_CLAIM_COST"), ClaimCategories.ForeignCosts, false);
            ClaimCategoryList.Add(TextSource.GetText("SUBTITLE_REAL_ESTATE_INCENTIVE"), TextSource.GetText("SUBTITLE_ELECTED_NOT_TO_SALE"), ClaimCategories.RealEstateIncentive, false);
            ClaimCategoryList.Add(TextSource.GetText("TITLE_SPOUSAL_EMPLOYMNT"), TextSource.GetText("SUBTITLE_SPOUCE_INCURED_COST"), ClaimCategories.SpousalEmploymentExpense, false);
            ClaimCategoryList.Add(TextSource.GetText("TITLE_SUNDRY_SPECIALIZED"), TextSource.GetText("SUBTITLE_CATEGORY_CLAIM_MISCELLANEOUS"), ClaimCategories.SundrySpecialized, false);
            ClaimCategoryList.Add(TextSource.GetText("TITLE_UTILITIES"), TextSource.GetText("SUBTITLE_CATEGORY_CLAIM_CONNECTION_DISCONNECTION_FEE"), ClaimCategories.Utilities, false);
            ClaimCategoryList.Add(TextSource.GetText("MOVEPROFILE_ADDVEHICLEBTN"), TextSource.GetText("SUBTITLE_CATEGORY_CLAIM_COSTS_ASSOCIATED"), ClaimCategories.Vehicle, false);
        }

        /// <summary>
        /// Each GetInitialStepsFor method returns the ordered pages for one category, built through
        /// _parameter.DraftState. It must therefore run after OnNext has assigned the matching
        /// draft state. House Hunting Trip has four pages: eligibility, other considerations,
        /// travellers and its overview.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForHHT()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(EligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(OtherConsViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(TravellersViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(HhtOverviewViewModel)));
            
            return steps;
        }

        /// <summary>
        /// Same four-page shape as House Hunting Trip, sharing the eligibility, other
        /// considerations and travellers pages, and ending in the destination inspection overview.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForDIT()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(EligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(OtherConsViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(TravellersViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(DitOverviewViewModel)));
        
            return steps;
        }

        /// <summary>
        /// Uses its own eligibility page, then the shared travellers page and its overview, for
        /// three pages in total.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForMTD()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(MtdEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(TravellersViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(MtdOverviewViewModel)));
            return steps;
            
        }

        /// <summary>
        /// Two pages: its eligibility page, then its overview. SET, RTA, RTLTS, FC, Utilities,
        /// TDRA, RTDRA and SEE follow the same two-page shape.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForUAT()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(UatEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(UatOverviewViewModel)));
            return steps;
            
        }

        IEnumerable<ClaimStep> GetInitialStepsForSET()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(SetEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(SetOverviewViewModel)));
            return steps;
            
        }

        IEnumerable<ClaimStep> GetInitialStepsForRTA()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(RtaEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(RtaOverviewViewModel)));
            return steps;
            
        }

        IEnumerable<ClaimStep> GetInitialStepsForRTLTS()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(RtltsEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(RtltsOverviewViewModel)));
            return steps;
            
        }

        /// <summary>
        /// Three pages, with the shared travellers page between eligibility and overview, as in
        /// Move to Destination.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForRTFS()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(RtfsEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(TravellersViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(RtfsOverviewViewModel)));
            return steps;
            
        }

        /// <summary>
        /// Home purchase has six pages: general info, mortgage and financing, legal and tax,
        /// inspections, other services, then the purchase summary.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForHP()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(HomeExpensesGeneralInfoHPViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(MortgageFinancingCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(LegalAndTaxCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(Inspecetions.InspectionsCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(OtherServicesCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(HomePurchaseSummaryViewModel)));
            
            return steps;
        }

        /// <summary>
        /// Home sale reuses the purchase category pages with its own general info and summary, and
        /// inserts selling costs before other services, for seven pages.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForHS()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(HomeExpensesGeneralInfoHSViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(MortgageFinancingCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(LegalAndTaxCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(Inspecetions.InspectionsCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(SellingCostsCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(OtherServicesCategoryViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(HomeSaleSummaryViewModel)));            
            
            return steps;
        }

        IEnumerable<ClaimStep> GetInitialStepsForFC()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(FCEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(FCOverviewViewModel)));
            return steps;
        }

        IEnumerable<ClaimStep> GetInitialStepsForUtilities()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(UtilitiesEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(UtilitiesOverviewViewModel)));
            return steps;
        }

        /// <summary>
        /// Vehicle starts directly on its documents overview, a single page.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForVehicle()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(VehicleDocsOverviewViewModel)));
            return steps;
        }

        /// <summary>
        /// Real estate incentive has three pages: its own page, other expenses, then a submit page
        /// instead of an overview.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForREI()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(RealEstateIncentiveViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(OtherExpenseViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(ReiSubmitClaimViewModel)));
            return steps;
        }

        /// <summary>
        /// Sundry specialized has a single overview page.
        /// </summary>
        IEnumerable<ClaimStep> GetInitialStepsForSS()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(SSOverviewViewModel)));
            return steps;
        }

        IEnumerable<ClaimStep> GetInitialStepsForTDRA()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(TDRAEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(TDRAOverviewViewModel)));

            return steps;
        }

        IEnumerable<ClaimStep> GetInitialStepsForRTDRA()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(RTDRAEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(RTDRAOverviewViewModel)));

            return steps;
        }

        IEnumerable<ClaimStep> GetInitialStepsForSEE()
        {
            var steps = new List<ClaimStep>();
            var draftState = _parameter.DraftState;
            steps.Add(draftState.GetClaimStep(typeof(SEEEligibilityViewModel)));
            steps.Add(draftState.GetClaimStep(typeof(SEEOverviewViewModel)));

            return steps;
        }

        #region Eligibility criteria

        /// <summary>
        /// Checks the profile's move type. INIT_ENROLL is not compared by id; it is true only when
        /// BasicInfo.FirstMoveAfterEnrolment is explicitly true. Every other id is compared exactly
        /// with the profile's move type id. A null profile gives false in both branches for a
        /// non-null id.
        /// </summary>
        bool IsMoveType(string moveTypeId)
        {
            if (moveTypeId == MoveType.INIT_ENROLL.Value)
            {
                return _moveProfile?.BasicInfo?.FirstMoveAfterEnrolment == true;
            }
            else
            {
                return _moveProfile?.BasicInfo?.GalvifenMoveTypeId == moveTypeId;
            }
        }
        /// <summary>
        /// True for either REL move type, so the rules treat both as one group.
        /// </summary>
        bool IsMoveTypeRel() => IsMoveType(MoveType.REL10PLUS.Value) || IsMoveType(MoveType.REL10LESS.Value);
        /// <summary>
        /// True only when the vehicles list exists and has at least one entry.
        /// </summary>
        bool IsVehicleInfoPresent() => _moveProfile?.Miscellaneous?.Vehicles != null && _moveProfile.Miscellaneous.Vehicles.Any();
        /// <summary>
        /// A null city gives false, so an unknown origin never counts as one of the disabled
        /// cities.
        /// </summary>
        bool IsDisabledOriginCities() => _moveProfile?.MoveDetails?.OriginCity != null && disabledCities.Any(c => c == _moveProfile.MoveDetails.OriginCity.ToLower());
        bool IsDisabledDestinationCities() => _moveProfile?.MoveDetails?.DestinationCity != null && disabledCities.Any(c => c == _moveProfile.MoveDetails.DestinationCity.ToLower());
        /// <summary>
        /// Only an explicit true counts; null is treated as not renting.
        /// </summary>
        bool IsRentAtOrigin() => _moveProfile?.MoveDetails?.IsRenter == true;
        /// <summary>
        /// Compares the destination intention id with "RENT" exactly, which is case-sensitive.
        /// </summary>
        bool IsRentAtDestination() => _moveProfile?.MoveDetails?.DestinationPropertyInfo?.IntentionId != null && _moveProfile.MoveDetails.DestinationPropertyInfo.IntentionId == "RENT";

        /// <summary>
        /// True when a loaded claim has the given category id, compared as an int, and the Approved
        /// status. It returns false when the claims are not loaded or the list is empty.
        /// </summary>
        bool IsPreviouslyReImbursed(ClaimCategoryId catId)
        {
            var result = false;
            if (claims != null && claims.Any())
            {
                result = claims.Any(c => c.ExpenseCategoryId == (int)catId && c.Status == ClaimStatus.Approved);
            }
            return result;
        }

        //Origin
        bool IsOriginInternational() => _moveProfile?.MoveDetails?.OriginCountry != ProvinceCanadaId;
        /// <summary>
        /// The US check needs the exact code "USA". International origin means any OriginCountry
        /// other than ProvinceCanadaId, so a missing profile or country counts as international.
        /// </summary>
        bool IsOriginInternationalUS() => _moveProfile?.MoveDetails?.OriginCountry == "USA";
        /// <summary>
        /// Example: with OriginCountry null and a non-null ProvinceCanadaId, IsOriginInternational
        /// is true and this returns false.
        /// </summary>
        bool IsDomesticOrigin() => !IsOriginInternational();

        //Destination
        bool IsDestinationInternational() => _moveProfile?.MoveDetails?.DestinationCountry != ProvinceCanadaId;
        /// <summary>
        /// Works like the origin pair: the destination must equal "USA" exactly, and a missing
        /// destination country counts as international.
        /// </summary>
        bool IsDestinationInternationalUS() => _moveProfile?.MoveDetails?.DestinationCountry == "USA";
        bool IsDomesticDestination() => !IsDestinationInternational();

        /// <summary>
        /// Anything but an explicit true gives true, including a missing profile.
        /// </summary>
        bool NoHGE() => _moveProfile?.BasicInfo?.LocatedInThirdLocation != true; //no home goods storage
        /// <summary>
        /// Exact comparison of the home owner intention id with the given code. The home sale rule
        /// passes "SELLPR".
        /// </summary>
        bool IsHomeOwnerIntent(string intent) => _moveProfile?.MoveDetails?.HomeOwnerInfo?.IntentionId == intent;
        /// <summary>
        /// Both the spouse's first and last names must be non-empty; either one missing gives
        /// false.
        /// </summary>
        bool HasSpouseInfo() => !string.IsNullOrEmpty(_moveProfile?.FamilyDetails?.Spouse?.LastName) && !string.IsNullOrEmpty(_moveProfile?.FamilyDetails?.Spouse?.FirstName);
        /// <summary>
        /// Exact comparison of the destination intention id. The home purchase rule passes
        /// "PURRES".
        /// </summary>
        bool IsDestinationIntention(string intent) => _moveProfile?.MoveDetails?.DestinationPropertyInfo?.IntentionId == intent;

        /// <summary>
        /// Registers every eligibility rule under the Error target. Each rule has the form
        /// "selected category is not X, or the condition holds", so it passes for every other
        /// category. A condition written as (!A || !B) fails only when both A and B hold.
        /// </summary>
        public override void AddValidationRules()
        {
            // Base rules are registered first; the category rules are added after them.
            base.AddValidationRules();

            // Fails when reverse temporary dual residence assistance is selected and the move type
            // is UNACCOMPANIED.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_RTDRA_UNACCO")));

            // Example: with the RTDRA category selected, an ISOLATED_POSTING move whose
            // destination city lowercases to an entry of disabledCities makes both parts of the
            // inner OR false. The rule fails and its text becomes the message.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance || (!IsMoveType(MoveType.ISOLATED_POSTING.Value) || !IsDisabledDestinationCities()),
                TextSource.GetText("ELIGIBILITY_RULE_RTDRA_ISOPOS")));

            // Fails for a POSTING move whose destination intention is "RENT". The next rule fails
            // for a POSTING move whose destination country is "USA".
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance || (!IsMoveType(MoveType.POSTING.Value) || !IsRentAtDestination()),
                TextSource.GetText("ELIGIBILITY_RULE_RTDRA_POSTIN")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance || (!IsMoveType(MoveType.POSTING.Value) || !IsDestinationInternationalUS()),
                TextSource.GetText("ELIGIBILITY_RULE_RTDRA_POSTIN_INT")));

            // Fails for an INTERNATIONAL move whose destination is anything but ProvinceCanadaId,
            // including a missing destination.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance || (!IsMoveType(MoveType.INTERNATIONAL.Value) || !IsDestinationInternational()),
                TextSource.GetText("ELIGIBILITY_RULE_RTDRA_INTMOV")));

            // For either REL type, fails when the destination is international. The next rule
            // fails when the user rents at the destination.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance || (!IsMoveTypeRel() || !IsDestinationInternational()),
                TextSource.GetText("ELIGIBILITY_RULE_RTDRA_REL")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesReverseTemporaryDualResidenceAssistance || (!IsMoveTypeRel() || !IsRentAtDestination()),
                TextSource.GetText("ELIGIBILITY_RULE_RTDRA_REL_RENT")));

            // The TDRA rules mirror the RTDRA ones but test the origin side: the origin city,
            // renting at origin, and the origin country.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_TDRA_UNACCO")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance || (!IsMoveType(MoveType.ISOLATED_POSTING.Value) || !IsDisabledOriginCities()),
                TextSource.GetText("ELIGIBILITY_RULE_TDRA_ISOPOS")));


            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance || (!IsMoveType(MoveType.POSTING.Value) || !IsRentAtOrigin()),
                TextSource.GetText("ELIGIBILITY_RULE_TDRA_POSTIN")));

            // Fails for a POSTING move whose origin country is exactly "USA".
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance || (!IsMoveType(MoveType.POSTING.Value) || !IsOriginInternationalUS()),
                TextSource.GetText("ELIGIBILITY_RULE_TDRA_POSTIN_INT")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance || (!IsMoveType(MoveType.INTERNATIONAL.Value) || !IsOriginInternational()),
                TextSource.GetText("ELIGIBILITY_RULE_TDRA_INTMOV")));

            // For either REL type, fails on an international origin. The next rule fails when
            // IsRenter is true.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance || (!IsMoveTypeRel() || !IsOriginInternational()),
                TextSource.GetText("ELIGIBILITY_RULE_TDRA_REL")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesTemporaryDualResidenceAssistance || (!IsMoveTypeRel() || !IsRentAtOrigin()),
                TextSource.GetText("ELIGIBILITY_RULE_TDRA_REL_RENT")));

            // Home sale rules follow: an unaccompanied move fails, then the isolated-posting,
            // posting, international and REL combinations on the origin side.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomeSale || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_HS_UNACCO")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomeSale || (!IsMoveType(MoveType.ISOLATED_POSTING.Value) || !IsDisabledOriginCities()),
                TextSource.GetText("ELIGIBILITY_RULE_HS_ISOPOS")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomeSale || (!IsMoveType(MoveType.POSTING.Value) || !IsRentAtOrigin()),
                TextSource.GetText("ELIGIBILITY_RULE_HS_POSTIN")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomeSale || (!IsMoveType(MoveType.POSTING.Value) || !IsOriginInternationalUS()),
                TextSource.GetText("ELIGIBILITY_RULE_HS_POSTIN_INT")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomeSale || (!IsMoveType(MoveType.INTERNATIONAL.Value) || !IsOriginInternational()),
                TextSource.GetText("ELIGIBILITY_RULE_HS_INTMOV")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomeSale || (!IsMoveTypeRel() || !IsRentAtOrigin()),
                TextSource.GetText("ELIGIBILITY_RULE_HS_REL")));

            // Applies to every move type: any explicit renter at origin fails home sale.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomeSale || !IsRentAtOrigin(),
                TextSource.GetText("ELIGIBILITY_RULE_HS_RENTER")));

            // Passes only when the home owner intention equals "SELLPR". A null profile gives
            // false here, so this rule fails for home sale.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomeSale || IsHomeOwnerIntent("SELLPR"),
                TextSource.GetText("ELIGIBILITY_RULE_HS_NOSELL")));

            // Home purchase rules test the destination side: disabled destination city,
            // destination country "USA", international destination and destination intention.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomePurchase || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_HP_UNACCO")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomePurchase || (!IsMoveType(MoveType.ISOLATED_POSTING.Value) || !IsDisabledDestinationCities()),
                TextSource.GetText("ELIGIBILITY_RULE_HP_ISOPOS")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomePurchase || (!IsMoveType(MoveType.POSTING.Value) || !IsDestinationInternationalUS()),
                TextSource.GetText("ELIGIBILITY_RULE_HP_POSTIN")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomePurchase || (!IsMoveType(MoveType.INTERNATIONAL.Value) || !IsDestinationInternational()),
                TextSource.GetText("ELIGIBILITY_RULE_HP_INTMOV")));

            // Passes only with destination intention "PURRES". As with the home sale intent rule,
            // a missing profile fails it.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.HomeExpensesHomePurchase || IsDestinationIntention("PURRES"),
                TextSource.GetText("ELIGIBILITY_RULE_HP_DESTINT")));

            // Return trip to finalize sale: unaccompanied fails, and so do the isolated-posting
            // origin city, renter at origin and international origin combinations.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ReturnTripFinalizeSale || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_RTFS_UNACCO")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ReturnTripFinalizeSale || (!IsMoveType(MoveType.ISOLATED_POSTING.Value) || !IsDisabledOriginCities()),
                TextSource.GetText("ELIGIBILITY_RULE_RTFS_ISOPOS")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ReturnTripFinalizeSale || (!IsMoveType(MoveType.POSTING.Value) || !IsRentAtOrigin()),
                TextSource.GetText("ELIGIBILITY_RULE_RTFS_POSTIN")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ReturnTripFinalizeSale || (!IsMoveType(MoveType.INTERNATIONAL.Value) || !IsOriginInternational()),
                TextSource.GetText("ELIGIBILITY_RULE_RTFS_INTMOV")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ReturnTripFinalizeSale || (!IsMoveTypeRel() || !IsRentAtOrigin()),
                TextSource.GetText("ELIGIBILITY_RULE_RTFS_REL")));

            // These three rules fail when the move type matches and NoHGE is true, that is, when
            // LocatedInThirdLocation is not explicitly true.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ReturnTripLongTermStorage || (!IsMoveType(MoveType.UNACCOMPANIED.Value) || !NoHGE()),
                TextSource.GetText("ELIGIBILITY_RULE_RTLS_UNACCO")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ReturnTripLongTermStorage || (!IsMoveType(MoveType.POSTING.Value) || !NoHGE()),
                TextSource.GetText("ELIGIBILITY_RULE_RTLS_POSTIN")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ReturnTripLongTermStorage || (!IsMoveTypeRel() || !NoHGE()),
                TextSource.GetText("ELIGIBILITY_RULE_RTLS_REL")));

            // Destination inspection trip has one rule: unaccompanied moves fail.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.DestinationInspectionTrip || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_DIT_UNACCO")));

            // Requires spouse names for a spousal employment trip whatever the move type. The next
            // rule also rejects unaccompanied moves.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.SpousalEmploymentTrip || HasSpouseInfo(),
                TextSource.GetText("ELIGIBILITY_RULE_SET_SPOUSE")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.SpousalEmploymentTrip || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_SET_UNACCO")));

            // Fails for a POSTING move only when both origin and destination are domestic.
            // Example: origin and destination both equal ProvinceCanadaId, so both negated terms
            // are false and the rule fails. One foreign side is enough to pass.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ForeignCosts || (!IsMoveType(MoveType.POSTING.Value) || !IsDomesticOrigin() || !IsDomesticDestination()),
                TextSource.GetText("ELIGIBILITY_RULE_FC_POSTIN")));

            // Same test as the posting rule, for either REL type.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.ForeignCosts || (!IsMoveTypeRel() || !IsDomesticOrigin() || !IsDomesticDestination()),
                TextSource.GetText("ELIGIBILITY_RULE_FC_REL")));

            // Real estate incentive fails for unaccompanied moves and for POSTING moves with a
            // renter at origin.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.RealEstateIncentive || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_IS_UNACCO")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.RealEstateIncentive || (!IsMoveType(MoveType.POSTING.Value) || !IsRentAtOrigin()),
                TextSource.GetText("ELIGIBILITY_RULE_IS_POSTIN")));

            // Utilities has a single rule rejecting unaccompanied moves.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.Utilities || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_US_UNACCO")));

            // Spousal employment expense rejects unaccompanied moves outright. The rules after it
            // require spouse names for specific move types.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.SpousalEmploymentExpense || !IsMoveType(MoveType.UNACCOMPANIED.Value),
                TextSource.GetText("ELIGIBILITY_RULE_SEE_UNACCO")));

            // Spouse names are required for isolated posting, posting, either REL type and,
            // through IsMoveType's special case, a first move after enrolment. Other move types
            // pass without them.
            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.SpousalEmploymentExpense || (!IsMoveType(MoveType.ISOLATED_POSTING.Value) || HasSpouseInfo()),
                TextSource.GetText("ELIGIBILITY_RULE_SEE_ISOPOS")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.SpousalEmploymentExpense || (!IsMoveType(MoveType.POSTING.Value) || HasSpouseInfo()),
                TextSource.GetText("ELIGIBILITY_RULE_SEE_POSTIN")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.SpousalEmploymentExpense || (!IsMoveTypeRel() || HasSpouseInfo()),
                TextSource.GetText("ELIGIBILITY_RULE_SEE_REL")));

            Validator.AddRule(() => Error,
            () => RuleResult.Assert(_selectedClaimCategory != ClaimCategories.SpousalEmploymentExpense || (!IsMoveType(MoveType.INIT_ENROLL.Value) || HasSpouseInfo()),
                TextSource.GetText("ELIGIBILITY_RULE_SEE_ENROLM")));
        }

        #endregion
    }
}
