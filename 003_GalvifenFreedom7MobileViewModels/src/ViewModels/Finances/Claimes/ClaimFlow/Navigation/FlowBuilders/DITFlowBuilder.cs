/*
 * Builds the ordered tree of claim steps (PageNodes) that drives navigation for a DIT claim draft,
 * based on the choices saved in the draft's user flow state. The constructor loads a DITDraftState
 * for the draft's move, refreshes its flow state and expenses, and copies travel dates and derived
 * flags into Parameter. BuildPageNodes emits the fixed leading steps, then an overview node, then
 * the closing steps. The overview's child steps and the closing steps appear only once the current
 * step is past the overview. Private helpers each turn one group of flags in UserFlowState.details
 * into an ordered ClaimStep list, which CreateOverviewPageNode hangs on the overview itself or
 * beneath an anchor step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.DIT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PhoneFaxInternet;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherConsiderations;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class DITFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// The body runs after the base constructor, so DraftState is replaced here before anything
        /// reads it.
        /// </summary>
        public DITFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            // The state must be created and then refreshed from the draft before the lines below
            // read UserFlowState.details. The flags copied into Parameter come from that refreshed
            // state.
            DraftState = new DITDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            // Dates are copied only when both ends are known, so a trip with a start but no end
            // leaves Parameter's existing dates untouched.
            if (TravelDraftState.TravelStart != null)
                if (TravelDraftState.TravelEnd != null)
                {
                    Parameter.StartDate = TravelDraftState.TravelStart.Value;
                    Parameter.EndDate = TravelDraftState.TravelEnd.Value;
                }
            // The flag is true when a rental car is used to reach the destination or on site, for
            // example toDestination rc with onSite null. This is the same condition that adds
            // AdditionalFees first in GetDestinationAndOnSiteSteps.
            Parameter.AddRentalCarFees = (DraftState.UserFlowState.details.toDestination == ToDestination.rc || DraftState.UserFlowState.details.onSite?.rc == true);
            // Counts as true only if at least one traveller has Type 1. A null travellers list
            // gives null, which fails the == true test, so it yields false.
            Parameter.HasDependents = DraftState.UserFlowState.details.travellers?.Any(x => x.Type == 1) == true;
            SetIsInternational();
        }

        /// <summary>
        /// Produces the top-level sequence. Up to and including the overview there are six nodes.
        /// Once the current step is past the overview, OtherExpense and Submit are appended, giving
        /// eight.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            var pageNodes = new List<PageNode>();
            var currentStep = DraftState.UserFlowState.step;

            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(EligibilityViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherConsViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(Travellers.TravellersViewModel))));
            // The overview node carries the expense steps as children, so it is built separately
            // in CreateOverviewPageNode.
            pageNodes.Add(CreateOverviewPageNode());

            // Uses the same test as CreateOverviewPageNode, so the closing steps and the
            // overview's children appear together.
            if (DraftState.IsStepAfterViewModelType(typeof(DitOverviewViewModel), currentStep))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(DitSubmitClaimViewModel))));
            }

            return pageNodes;
        }

        /// <summary>
        /// Returns the overview node. It stays bare until the current step is past the overview,
        /// and after that it gains child steps in a fixed order: transport, carrier means, fees,
        /// lodging, meals, dependant care, pet boarding, then communication services.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var currentStep = DraftState.UserFlowState.step;

            var overviewPage = new PageNode(DraftState.GetClaimStep(typeof(DitOverviewViewModel)));
            if (DraftState.IsStepAfterViewModelType(typeof(DitOverviewViewModel), currentStep))
            {
                // This list contains CarrierTravel and AdditionalFees when they apply. The calls
                // below use those steps as anchors for their sub-steps.
                overviewPage.AddPagesInCurrentPage(GetDestinationAndOnSiteSteps());
                // The toCarrier null check guards the flag reads. For example, pp and pt set gives
                // PmvpComCarrier then PublicTransportationComCarrier under CarrierTravel.
                if (DraftState.UserFlowState.details.toDestination == ToDestination.ct && DraftState.UserFlowState.details.toCarrier != null)
                {
                    var toCarrierMeans = new List<ClaimStep>();

                    if (DraftState.UserFlowState.details.toCarrier.pp)
                        toCarrierMeans.Add(DraftState.GetClaimStep(typeof(PmvpComCarrierExpenseViewModel)));
                    if (DraftState.UserFlowState.details.toCarrier.pv)
                        toCarrierMeans.Add(DraftState.GetClaimStep(typeof(PmvComCarrierExpenseViewModel)));
                    if (DraftState.UserFlowState.details.toCarrier.pt)
                        toCarrierMeans.Add(DraftState.GetClaimStep(typeof(PublicTransportationComCarrierViewModel)));
                    if (DraftState.UserFlowState.details.toCarrier.ts)
                        toCarrierMeans.Add(DraftState.GetClaimStep(typeof(TaxiServiceComCarrierViewModel)));
                    if (DraftState.UserFlowState.details.toCarrier.ot)
                        toCarrierMeans.Add(DraftState.GetClaimStep(typeof(OtherTranComCarrierViewModel)));

                    // An empty list is not attached, so CarrierTravel gets no sub-steps when no
                    // carrier means is chosen.
                    if (toCarrierMeans.Any())
                        overviewPage.AddPagesToStep(toCarrierMeans, DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
                }

                // Parking, tolls and gas steps go under the AdditionalFees step.
                // GetDestinationAndOnSiteSteps adds that step only when a rental car or private
                // vehicle is used.
                var additionalFees = GetAdditionalFeesSteps();
                if (additionalFees.Any())
                    overviewPage.AddPagesToStep(additionalFees, DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));

                overviewPage.AddPagesInCurrentPage(GetLodgingSteps());
                // Matches GetLodgingSteps. With dependents, CommLodgingAsk is the page in the main
                // sequence, and the expense pages are nested beneath it here.
                if (DraftState.UserFlowState.details.lodging.co && Parameter.HasDependents)
                {
                    var commLodgingSteps = new List<ClaimStep>();

                    // A separate room adds a second expense page for dependents. Otherwise a
                    // single commercial lodging expense page covers the stay.
                    if(DraftState.UserFlowState.details.separateRoom)
                    {
                        commLodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                        commLodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingDepExpenseViewModel)));
                    }
                    else
                    {
                        commLodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                    }

                    overviewPage.AddPagesToStep(commLodgingSteps, DraftState.GetClaimStep(typeof(CommLodgingAskViewModel)));
                }
                
                var mealsIncSteps = new List<ClaimStep>();
                // Custom meals is chosen when the travel state requests the override or full meals
                // was not selected. A null TravelDraftState counts as no override.
                if ((TravelDraftState?.OverrideAndNavigateToCustomMeals ?? false) || !DraftState.UserFlowState.details.fullMeals)
                    mealsIncSteps.Add(DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
                else
                    mealsIncSteps.Add(DraftState.GetClaimStep(typeof(MealsAndIncViewModel)));
                overviewPage.AddPagesInCurrentPage(mealsIncSteps);

                // TypeOfCare is the anchor for the commercial or private care pages attached
                // below.
                if (DraftState.UserFlowState.details.dependantCare)
                {
                    var typeOfCareSteps = new List<ClaimStep>();
                    typeOfCareSteps.Add(DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));

                    overviewPage.AddPagesInCurrentPage(typeOfCareSteps);
                }

                // Each care type adds its own provider page followed by TptArrange, which then
                // serves as the anchor for the transport page further down.
                if (DraftState.UserFlowState.details.depCareType == DependantCareType.co)
                {
                    var commercialAreaSteps = new List<ClaimStep>();

                    commercialAreaSteps.Add(DraftState.GetClaimStep(typeof(CommDepCareViewModel)));
                    commercialAreaSteps.Add(DraftState.GetClaimStep(typeof(TptArrangeViewModel)));

                    overviewPage.AddPagesToStep(commercialAreaSteps, DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
                }
                else if (DraftState.UserFlowState.details.depCareType == DependantCareType.pr)
                {
                    var privateAreaSteps = new List<ClaimStep>();

                    privateAreaSteps.Add(DraftState.GetClaimStep(typeof(PrivateDependentCareViewModel)));
                    privateAreaSteps.Add(DraftState.GetClaimStep(typeof(TptArrangeViewModel)));

                    overviewPage.AddPagesToStep(privateAreaSteps, DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
                }

                // The transport page attaches under TptArrange, which is only added by one of the
                // two care-type branches above.
                if (DraftState.UserFlowState.details.depCareTransport)
                {
                    var tptDependentCareSteps = new List<ClaimStep>();

                    tptDependentCareSteps.Add(DraftState.GetClaimStep(typeof(TptDependentCareViewModel)));

                    overviewPage.AddPagesToStep(tptDependentCareSteps, DraftState.GetClaimStep(typeof(TptArrangeViewModel)));
                }

                // Pet boarding and communication services are independent single pages that go
                // directly on the overview.
                if (DraftState.UserFlowState.details.petBoarding)
                {
                    var petBoardingSteps = new List<ClaimStep>();
                    petBoardingSteps.Add(DraftState.GetClaimStep(typeof(PetBoardingViewModel)));

                    overviewPage.AddPagesInCurrentPage(petBoardingSteps);
                }

                if (DraftState.UserFlowState.details.commServices)
                {
                    var comServicesSteps = new List<ClaimStep>();
                    comServicesSteps.Add(DraftState.GetClaimStep(typeof(PhoneFaxIntViewModel)));

                    overviewPage.AddPagesInCurrentPage(comServicesSteps);
                }
            }

            return overviewPage;
        }

        /// <summary>
        /// Each lodging kind selected adds one page, in the order commercial, recreational vehicle,
        /// private. Commercial lodging becomes CommLodgingAsk when there are dependents and
        /// CommLodgingExpense otherwise. No selection gives an empty list.
        /// </summary>
        private List<ClaimStep> GetLodgingSteps()
        {
            var lodgingSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.lodging.co)
            {
                if(Parameter.HasDependents)
                {
                    lodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingAskViewModel)));
                }
                else
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.lodging.rv)
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(RecVehicleViewModel)));
            if (DraftState.UserFlowState.details.lodging.pr)
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));

            return lodgingSteps;
        }

        /// <summary>
        /// Builds the transport pages in order: the way to the destination, then each on-site
        /// means, then at most one AdditionalFees page. For example, toDestination rc with onSite
        /// pv gives RentalCarToDest, PmvOnSite, AdditionalFees.
        /// </summary>
        private List<ClaimStep> GetDestinationAndOnSiteSteps()
        {
            var stepsList = new List<ClaimStep>();

            // A commercial carrier contributes two pages, CarrierType and CarrierTravel. The
            // latter is the anchor for the carrier-means sub-steps. Private vehicle or rental car
            // contributes a single expense page.
            if (DraftState.UserFlowState.details.toDestination == ToDestination.ct)
            {
                stepsList.Add(DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                stepsList.Add(DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }
            else if (DraftState.UserFlowState.details.toDestination == ToDestination.pv)
                stepsList.Add(DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
            else if (DraftState.UserFlowState.details.toDestination == ToDestination.rc)
                stepsList.Add(DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));

            // onSite may be null. The ?. operator makes each test null, which is not == true, so
            // no on-site pages are added.
            if (DraftState.UserFlowState.details.onSite?.rc == true)
               stepsList.Add(DraftState.GetClaimStep(typeof(RentalCarOnSiteExpenseViewModel)));
            if (DraftState.UserFlowState.details.onSite?.pv == true)
                stepsList.Add(DraftState.GetClaimStep(typeof(PmvOnSiteExpenseViewModel)));
            if (DraftState.UserFlowState.details.onSite?.pp == true)
                stepsList.Add(DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
            if (DraftState.UserFlowState.details.onSite?.ts == true)
               stepsList.Add(DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
            if (DraftState.UserFlowState.details.onSite?.pt == true)
                stepsList.Add(DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
            if (DraftState.UserFlowState.details.onSite?.ot == true)
                stepsList.Add(DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));

            // Either branch adds AdditionalFees once. The else-if keeps it from being added twice
            // when both a rental car and a private vehicle are used.
            if (DraftState.UserFlowState.details.toDestination == ToDestination.rc || DraftState.UserFlowState.details.onSite?.rc == true)
                stepsList.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
            else if (DraftState.UserFlowState.details.onSite?.pv == true || DraftState.UserFlowState.details.toDestination == ToDestination.pv)
                stepsList.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));

            return stepsList;
        }

        /// <summary>
        /// Order is parking, tolls, gas. An empty result tells the caller to skip attaching
        /// anything under AdditionalFees.
        /// </summary>
        private List<ClaimStep> GetAdditionalFeesSteps()
        {
            var afSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.fees.pa)
                afSteps.Add(DraftState.GetClaimStep(typeof(ParkingExpenseViewModel)));
            if (DraftState.UserFlowState.details.fees.to)
                afSteps.Add(DraftState.GetClaimStep(typeof(TollsExpenseViewModel)));
            if (DraftState.UserFlowState.details.fees.ga)
                afSteps.Add(DraftState.GetClaimStep(typeof(GasExpenseViewModel)));

            return afSteps;
        }
    }
}
