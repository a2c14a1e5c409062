using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// The claim flow's pages as PageNodeManager holds them: a draft reopened through LoadDraft
    /// (its flow builder picks the pages), then Next, Back and the page edits the flow screens make.
    /// </summary>
    public class ClaimFlowNavigationTests : IDisposable
    {
        private readonly List<IMvxViewModel> _opened = new List<IMvxViewModel>();
        private readonly List<IMvxViewModel> _closed = new List<IMvxViewModel>();
        private readonly ClaimFlowParameter _parameter = new ClaimFlowParameter { MoveId = 1 };
        private readonly IMvxNavigationService _navigator;
        private readonly MoveChooserItem _move;

        public ClaimFlowNavigationTests()
        {
            // Signed in, so the screens still open from earlier tests keep their session.
            AppSession.SignIn().GetAwaiter().GetResult();
            _navigator = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            _navigator.DidNavigate += Opened;
            _navigator.DidClose += Closed;
            // The draft states build the claim's origin and destination from the current move.
            _move = AppSettings.CurrentMove;
            AppSettings.CurrentMove = new MoveChooserItem { MoveId = 1, OriginCountry = "Canada", OriginProvince = "ON", DestinationCountry = "Canada", DestinationProvince = "QC" };
        }

        public void Dispose()
        {
            _navigator.DidNavigate -= Opened;
            _navigator.DidClose -= Closed;
            AppSettings.CurrentMove = _move;
        }

        private void Opened(object sender, NavigateEventArgs e) => _opened.Add(e.ViewModel);

        private void Closed(object sender, NavigateEventArgs e) => _closed.Add(e.ViewModel);

        /// <summary>
        /// A draft of the given flow (user flow id) saved at its step opens that step's screen;
        /// the pages from there on are walked with Next, without opening screens.
        /// </summary>
        [Theory]
        [InlineData(23, "{'step':'MVG_MVG_2'}", "MovementGrantViewModel", 2, "MVG_MVG_2")]
        [InlineData(26, "{'step':'RPP_REI_5'}", "RealEstateIncentiveViewModel", 3, "RPP_REI_5 OTHER_EXPENSES REVIEW_0_0")]
        // A move to destination by the member's own vehicle from home, and an unaccompanied trip
        // whose baggage goes on the transit time allotment.
        [InlineData(28, "{'step':'MTD_PMV_TO_DEST','details':{'toDestination':'Home','onSite':{},'lodging':{}}}", "PmvToDestExpenseViewModel", 6, "MTD_PMV_TO_DEST ADDITIONAL_FEES MEALS_INC_TE OTHER_EXPENSES MTD_SUBMIT_CLAIM")]
        [InlineData(20, "{'step':'UatBaggageAsk','details':{'unaccompaniedBaggage':true,'unaccompaniedBaggageType':'TRANSIT_TIME_ALLOTMENT','onSite':{},'lodging':{}}}", "BaggageAskViewModel", 7, "UatBaggageAsk UatPersonalShippingExpense UatOtherExpense UatSubmitClaim")]
        // Sundry: before its overview is passed the flow ends there; after it, the ticked pages
        // (in the builder's fixed order, not the lookup's), other expenses and submit follow.
        [InlineData(6, "{'step':'ClaimType'}", "ClaimTypeViewModel", 1, "ClaimType ClaimCategory SundrySpecialized")]
        [InlineData(6, "{'step':'AutomatedTellerMachine','details':{'sundryExpenses':{'cc':true,'atm':true}}}", "AutomatedTellerMachineViewModel", 4,
            "AutomatedTellerMachine CratingCharges SSOther SSSummary")]
        // Rental expenses: the overview comes once.
        [InlineData(5, "{'step':'RE_GENERAL_ELIGIBILITY'}", "GeneralEligibilityHomeownerViewModel", 2, "RE_GENERAL_ELIGIBILITY RE_OVERVIEW")]
        // Return trip assist and finalize sale: the private vehicle carrier page follows its own
        // answer (pv), not public transportation (pt).
        [InlineData(14, "{'step':'SelectCarrierTravel','details':{'toDestination':'ct','toCarrier':{'pv':true},'onSite':{},'lodging':{}}}", "CarrierTravelViewModel", 7, "SelectCarrierTravel PmvComCarrierList MealsIncidentalsCustom AllowableList SubmitClaim")]
        [InlineData(16, "{'step':'CarrierTravel','details':{'toDestination':'ct','toCarrier':{'pv':true},'onSite':{},'lodging':{}}}", "CarrierTravelViewModel", 8, "CarrierTravel To_PMV_ComCarrier To_MealsIncidentalsCustom To_OtherExpense Submit_RTFS")]
        // Trips saved past their overview without an on-site block open as having none.
        [InlineData(11, "{'step':'DitPmvToDest','details':{'toDestination':'pv','lodging':{},'fullMeals':true}}", "PmvToDestExpenseViewModel", 7, "DitPmvToDest DitAdditionalFees DitMealsAndIncidentals DitOtherExpense DitReviewSubmit")]
        [InlineData(12, "{'step':'HHT_TravelCredit_ToDest_PersonallyOwnedVehicle','details':{'toDestination':'pv','lodging':{},'fullMeals':true}}", "PmvToDestExpenseViewModel", 7,
            "HHT_TravelCredit_ToDest_PersonallyOwnedVehicle HHT_AdditionalFees HHT_TravelCredit_Meals_Entry HHT_TravelCredit_OtherExpense HHT_SubmitClaim")]
        [InlineData(14, "{'step':'PmvLocalCarrierList','details':{'toDestination':'pv','lodging':{},'fullMeals':true}}", "PmvToDestExpenseViewModel", 5, "PmvLocalCarrierList RentalCarAdditionalFees MealsAndIncidentals AllowableList SubmitClaim")]
        // Vehicle: the documentation overview comes once, with the shipping overview under it.
        [InlineData(9, "{'step':'vsddl','details':{'vehicleDocumentation':{'dlpf':true},'vehicleShippingStorage':{}}}", "DriverLicenseExpenseViewModel", 5, "vsddl vsother vssu")]
        public async Task DraftOpensItsStepAndKeepsTheFlowsPageOrder(int userFlowId, string state, string openedScreen, int pageNumber, string pagesFromThere)
        {
            var manager = await LoadDraft(userFlowId, state);

            Assert.Equal(openedScreen, Assert.Single(_opened).GetType().Name);
            Assert.Equal(pageNumber, manager.CurrentPageNumber);
            var steps = new List<ClaimStep> { manager.CurrentStep };
            while (manager.CurrentPageNumber < manager.NumberOfPages)
            {
                await manager.Next(null, _parameter, false);
                steps.Add(manager.CurrentStep);
            }
            Assert.Equal(pagesFromThere, string.Join(" ", steps));
            await Assert.ThrowsAsync<Exception>(() => manager.Next(null, _parameter, false));
        }

        /// <summary>
        /// A draft saved without details, which GetOverviewData reads as nothing chosen, keeps
        /// what its overview saves.
        /// </summary>
        [Theory]
        [InlineData(9, "vsdco", "IsDriversLicenseSelected")]
        [InlineData(6, "SundrySpecialized", "IsAutomatedTellerChargesSelected")]
        [InlineData(7, "TDRAOverview", "IsMortgageInterestSelected")]
        [InlineData(21, "rtdraOverviewState", "IsMortgageInterestSelected")]
        [InlineData(24, "SEEOverview", "IsCopyTransmittalSelected")]
        [InlineData(5, "RE_OVERVIEW", "IsCleaningAtOriginSelected")]
        [InlineData(2, "FCOverview", "IsPassportPhotoSelected")]
        [InlineData(8, "PT_U_2", "IsHydroSelected")]
        [InlineData(28, "MTD_OVERVIEW", "IsReceiveMealAllowanceSelected")]
        public async Task AnOverviewSavedOnADraftWithoutDetailsKeepsItsChoices(int userFlowId, string step, string choice)
        {
            await LoadDraft(userFlowId, "{'step':'" + step + "'}");
            var chosen = new OverviewDataModel();
            typeof(OverviewDataModel).GetProperty(choice).SetValue(chosen, true);

            _parameter.DraftState.UpdateOverview(chosen);

            Assert.True((bool)typeof(OverviewDataModel).GetProperty(choice).GetValue(_parameter.DraftState.GetOverviewData()));
        }

        [Fact]
        public async Task NextOpensTheNextScreenAndBackClosesItAgain()
        {
            var manager = await LoadDraft(6, "{'step':'ClaimType'}");

            await manager.Next(_opened[0], _parameter);

            Assert.Equal("ClaimCategoryViewModel", _opened[1].GetType().Name);
            Assert.Equal((ClaimStep.ClaimCategory, ClaimStep.ClaimType, ClaimStep.SundrySpecialized, 2), (manager.CurrentStep, manager.PreviousStep, manager.NextStep, manager.CurrentPageNumber));

            await manager.Back(_opened[1], _parameter);

            Assert.Same(_opened[1], Assert.Single(_closed));
            Assert.Equal(2, _opened.Count);
            Assert.Equal((ClaimStep.ClaimType, 1), (manager.CurrentStep, manager.CurrentPageNumber));
        }

        /// <summary>
        /// A screen's answer adds pages under it or clears them (skipping them); an overview
        /// replaces every page after it.
        /// </summary>
        [Fact]
        public async Task PagesAddedClearedAndReplacedAfterTheCurrentPage()
        {
            var manager = await LoadDraft(26, "{'step':'CAT_TRA_3'}");

            manager.AddPagesInCurrentPage(new[] { ClaimStep.CratingCharges, ClaimStep.SITCosts });
            Assert.Equal((ClaimStep.CratingCharges, 7), (manager.NextStep, manager.NumberOfPages));
            await manager.Next(null, _parameter, false);
            Assert.Equal((ClaimStep.CratingCharges, ClaimStep.SITCosts, 3), (manager.CurrentStep, manager.NextStep, manager.CurrentPageNumber));

            await manager.Next(null, _parameter, false);
            await manager.Next(null, _parameter, false);
            Assert.Equal((ClaimStep.RPP_REI_5, 5), (manager.CurrentStep, manager.CurrentPageNumber));

            manager.ClearPagesAtCurrentPage();
            manager.RemovePagesAfterCurrentPage();
            manager.AddPagesToRoot(new[] { ClaimStep.SSSummary });
            Assert.Equal((ClaimStep.SSSummary, 6), (manager.NextStep, manager.NumberOfPages));

            var skipping = await LoadDraft(26, "{'step':'CAT_TRA_3'}");
            skipping.AddPagesInCurrentPage(new[] { ClaimStep.CratingCharges });
            skipping.ClearPagesAtCurrentPage();
            Assert.Equal((ClaimStep.RPP_REI_5, 5), (skipping.NextStep, skipping.NumberOfPages));
        }

        private async Task<PageNodeManager> LoadDraft(int userFlowId, string state)
        {
            _opened.Clear();
            var manager = Mvx.IoCProvider.IoCConstruct<PageNodeManager>();
            await manager.LoadDraft(new ClaimDraft { MoveId = 1, UserFlowId = userFlowId, UserFlowStateJson = state.Replace('\'', '"') }, true, _parameter);
            return manager;
        }
    }
}
