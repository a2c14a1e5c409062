/*
 * Builds the ordered list of claim pages for the RTFS return-trip flow from the step and choices
 * saved in a claim draft. The constructor sets the parameter's claim type to return trips, creates
 * an RTFSDraftState for the draft's move, refreshes its flow state and expenses, and copies the
 * travel dates, all before BuildPageNodes is called. BuildPageNodes lays out fixed pages for claim
 * type, category, eligibility, travellers and overview. CreateOverviewPageNode then nests expense
 * pages under the overview, chosen from the details flags for destination, on-site, carrier, fees,
 * lodging and meals. Pages inside and after the overview appear only once the saved step is past
 * the overview.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTFS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    /// <summary>
    /// Return trip (RTFS) flow builder class.
    /// </summary>
    public class RTFSFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RTFSFlowBuilder"/> class.
        /// </summary>
        /// <param name="claimDraft">Claim draft object.</param>
        /// <param name="parameter">Claim flow parameter.</param>    
        public RTFSFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            // Overwrites whatever claim type the incoming parameter held with ReturnTrips, before
            // any draft state exists.
            parameter.SelectedClaimType = ClaimTypes.ReturnTrips;
            // BuildPageNodes and every helper below read DraftState.UserFlowState, and both
            // refresh calls are given claimDraft. The state is therefore created and refreshed
            // here in the constructor, before any page node can be built.
            DraftState = new RTFSDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();

            // Dates are copied only when both start and end have values. If just one is set,
            // Parameter keeps the StartDate and EndDate it already had, so a half-filled range is
            // never written.
            if (TravelDraftState.TravelStart.HasValue)
            {
                if (TravelDraftState.TravelEnd.HasValue)
                {
                    Parameter.StartDate = TravelDraftState.TravelStart.Value;
                    Parameter.EndDate = TravelDraftState.TravelEnd.Value;
                }
            }

            // Runs last, after the draft state is refreshed and the dates are copied.
            SetIsInternational();
        }

        /// <summary>
        /// Builds the page nodes.
        /// </summary>
        /// <returns>List of page nodes.</returns>
        public override List<PageNode> BuildPageNodes()
        {
            // List order is page order: four fixed pages, then the overview node with its nested
            // pages, then possibly other expense and submit. draftClaimStep is the step saved in
            // the draft. Example: if IsStepAfterViewModelType returns false for the overview type,
            // five nodes are returned; if it returns true, seven are.
            var pageNodes = new List<PageNode>();
            var draftClaimStep = DraftState.UserFlowState.step;

            // Claimtype page
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));

            // Claimcategory page
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));

            // Eligibility page
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RtfsEligibilityViewModel))));

            // Travellers page
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(TravellersViewModel))));

            // Overview page
            pageNodes.Add(CreateOverviewPageNode());

            // Check if we have other expense / submit step
            if (DraftState.IsStepAfterViewModelType(typeof(RtfsOverviewViewModel), draftClaimStep))
            {
                // Other expense page
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));

                // Submit page
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RtfsSubmitClaimViewModel))));
            }

            return pageNodes;
        }

        /// <summary>
        /// Starts from the overview step. When the saved step is not after the overview, the node
        /// holds that step alone. Otherwise child pages are attached in a fixed order: destination
        /// and on-site pages, carrier sub-pages, parking/tolls/gas sub-pages, lodging, then exactly
        /// one meals page. The same check as in BuildPageNodes is repeated here, so both agree on
        /// whether the flow is past the overview.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var draftClaimStep = DraftState.UserFlowState.step;
            var pageNode = new PageNode(DraftState.GetClaimStep(typeof(RtfsOverviewViewModel)));

            if (DraftState.IsStepAfterViewModelType(typeof(RtfsOverviewViewModel), draftClaimStep))
            {
                pageNode.AddPagesInCurrentPage(GetToDestinationAndOnSiteSteps());

                // Check if user selected carrier as 'to' type
                if (DraftState.UserFlowState.details.toDestination == ToDestination.ct
                    && DraftState.UserFlowState.details.toCarrier != null)
                {
                    // This block runs only for a carrier destination with a non-null toCarrier, so
                    // the flag reads below never touch a missing object. Each set flag adds one
                    // page, in the order checked.
                    var steps = new List<ClaimStep>();

                    if (DraftState.UserFlowState.details.toCarrier.pp)
                    {
                        // The pp flag adds the private-vehicle passenger page; pv and pt each
                        // add one of the next two pages.
                        steps.Add(DraftState.GetClaimStep(typeof(PmvpComCarrierExpenseViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.pv)
                    {
                        steps.Add(DraftState.GetClaimStep(typeof(PmvComCarrierExpenseViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.pt)
                    {
                        steps.Add(DraftState.GetClaimStep(typeof(PublicTransportationComCarrierViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.ts)
                    {
                        steps.Add(DraftState.GetClaimStep(typeof(TaxiServiceComCarrierViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.ot)
                    {
                        steps.Add(DraftState.GetClaimStep(typeof(OtherTranComCarrierViewModel)));
                    }

                    // AddPagesToStep is called only with a non-empty list, and the
                    // CarrierTravelViewModel step is its second argument.
                    // GetToDestinationAndOnSiteSteps adds that same step for a carrier
                    // destination. Example: with pp and ts set, the list is PmvpComCarrierExpense,
                    // then TaxiServiceComCarrier.
                    if (steps.Any())
                    {
                        pageNode.AddPagesToStep(
                            steps,
                            DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
                    }
                }                

                // Miscelaneus
                // Here we add steps that are not relevant to the 'to site', 'onsite' and 'Transportation'
                // That are: Fees - parking, tonls, gas
                // Private vehicle
                // Lodging
                // Meals
                var additionalFeesSteps = GetAdditionalFeesSteps();
                // Parking, tolls and gas pages go with the AdditionalFeesViewModel step, which
                // GetToDestinationAndOnSiteSteps adds for an on-site rental car or a
                // private-vehicle or rental-car destination. If no fee flag is set, the list is
                // empty and the call is skipped.
                if (additionalFeesSteps.Any())
                {
                    pageNode.AddPagesToStep(
                        additionalFeesSteps,
                        DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }               
                
                // Add Lodging
                pageNode.AddPagesInCurrentPage(GetLodgingSteps());                

                // Mels and Incid
                var mealsAndIncidentalsSteps = new List<ClaimStep>();
                // Exactly one meals page is added whenever the flow is past the overview: the
                // full-meals page when fullMeals is true, otherwise the custom page.
                if (DraftState.UserFlowState.details.fullMeals)
                {
                    mealsAndIncidentalsSteps.Add(DraftState.GetClaimStep(typeof(MealsAndIncViewModel)));
                }
                else
                {
                    mealsAndIncidentalsSteps.Add(DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
                }

                pageNode.AddPagesInCurrentPage(mealsAndIncidentalsSteps);
            }

            return pageNode;
        }

        /// <summary>
        /// Collects destination steps, then on-site steps, then the fee-entry step. toDestination
        /// holds a single value, so at most one of the three destination branches can match, while
        /// the on-site flags are independent. Example: toDestination pv with onSite.rc and
        /// onSite.pt set gives PmvToDestExpense, RentalCarOnSiteExpense,
        /// PublicTransportationOnSite, AdditionalFees.
        /// </summary>
        private List<ClaimStep> GetToDestinationAndOnSiteSteps()
        {
            var steps = new List<ClaimStep>();           

            // Carrier step - Airport ticket, train ticket, other ticket
            if (DraftState.UserFlowState.details.toDestination == ToDestination.ct)
            {
                // A carrier destination adds two steps, carrier type first and then carrier
                // travel. The carrier travel step is the one CreateOverviewPageNode passes along
                // with the carrier sub-pages.
                steps.Add(DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));            
            }

            // TO PMV Private vehicle
            if (DraftState.UserFlowState.details.toDestination == ToDestination.pv)
            {
                steps.Add(DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
            }

            // TO Rental Car
            if (DraftState.UserFlowState.details.toDestination == ToDestination.rc)
            {
                steps.Add(DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));
            }

            // When onSite is null, no on-site pages are added. The fee condition below repeats the
            // null test before reading onSite.rc.
            if (DraftState.UserFlowState.details.onSite != null)
            {
                // On site rental car
                if (DraftState.UserFlowState.details.onSite.rc)
                {
                    steps.Add(DraftState.GetClaimStep(typeof(RentalCarOnSiteExpenseViewModel)));
                }

                // On Site public transportation
                if (DraftState.UserFlowState.details.onSite.pt)
                {
                    steps.Add(DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
                }

                // On site taxi service
                if (DraftState.UserFlowState.details.onSite.ts)
                {
                    steps.Add(DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
                }

                // On site other transportation
                if (DraftState.UserFlowState.details.onSite.ot)
                {
                    steps.Add(DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));
                }

                // On site private vehicle
                if (DraftState.UserFlowState.details.onSite.pp)
                {
                    steps.Add(DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
                }
            }

            // Aditional fees
            if ((DraftState.UserFlowState.details.onSite != null && DraftState.UserFlowState.details.onSite.rc)
                || DraftState.UserFlowState.details.toDestination == ToDestination.pv
                || DraftState.UserFlowState.details.toDestination == ToDestination.rc)
            {
                // The three conditions are joined with OR, so AdditionalFees is added only once
                // even when several hold. Example: a private-vehicle destination plus an on-site
                // rental car still gives one AdditionalFees step.
                steps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
            }

            return steps;
        }

        /// <summary>
        /// Returns parking, tolls and gas steps, in that order, one for each fee flag that is set.
        /// If none is set the list is empty, and CreateOverviewPageNode then skips attaching it.
        /// </summary>
        private List<ClaimStep> GetAdditionalFeesSteps()
        {
            var additionalFeesSteps = new List<ClaimStep>();

            // Parking
            if (DraftState.UserFlowState.details.fees.pa)
            {
                additionalFeesSteps.Add(DraftState.GetClaimStep(typeof(ParkingExpenseViewModel)));
            }

            // Tolls
            if (DraftState.UserFlowState.details.fees.to)
            {
                additionalFeesSteps.Add(DraftState.GetClaimStep(typeof(TollsExpenseViewModel)));
            }

            // Gas
            if (DraftState.UserFlowState.details.fees.ga)
            {
                additionalFeesSteps.Add(DraftState.GetClaimStep(typeof(GasExpenseViewModel)));
            }

            return additionalFeesSteps;
        }

        /// <summary>
        /// Returns commercial lodging, recreational vehicle and private lodging steps in that
        /// order, one per set flag. An empty list is still passed to AddPagesInCurrentPage.
        /// </summary>
        private List<ClaimStep> GetLodgingSteps()
        {
            var lodgingSteps = new List<ClaimStep>();

            // Commercial lodging
            if (DraftState.UserFlowState.details.lodging.co)
            {
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
            }

            // Recreational vehicle
            if (DraftState.UserFlowState.details.lodging.rv)
            {
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(RecVehicleViewModel)));
            }

            // Private lodging
            if (DraftState.UserFlowState.details.lodging.pr)
            {
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));
            }

            return lodgingSteps;
        }    
    }
}
