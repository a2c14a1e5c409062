/*
 * Builds the ordered claim pages for the RTLTS return-trip flow from the step and choices saved in
 * a claim draft. The constructor sets the parameter's claim type to return trips, creates an
 * RTLTSDraftState for the draft's move, refreshes its flow state and expenses, and copies the
 * travel dates. BuildPageNodes returns fixed claim type, category, eligibility and overview pages,
 * with no travellers page. It adds other expense and submit pages only once the saved step is past
 * the overview. CreateOverviewPageNode nests pages under the overview, with destination and
 * on-site steps gathered by two separate helpers, followed by carrier, fee, lodging and meal
 * pages.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTLTS;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    /// <summary>
    /// Return trip flow builder class.
    /// </summary>
    public class RTLTSFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RTLTSFlowBuilder"/> class.
        /// </summary>
        /// <param name="claimDraft">Claim draft object.</param>
        /// <param name="parameter">Claim flow parameter.</param>    
        public RTLTSFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            // Replaces the incoming parameter's claim type with ReturnTrips before the draft state
            // is built.
            parameter.SelectedClaimType = ClaimTypes.ReturnTrips;
            // The draft state is keyed by the draft's MoveId and refreshed from the same
            // claimDraft. Every method below reads DraftState.UserFlowState, so this setup has to
            // finish in the constructor first.
            DraftState = new RTLTSDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();

            // Both dates must be present before either is copied. A draft with only a start date
            // leaves Parameter's dates unchanged.
            if (TravelDraftState.TravelStart.HasValue)
            {
                if (TravelDraftState.TravelEnd.HasValue)
                {
                    Parameter.StartDate = TravelDraftState.TravelStart.Value;
                    Parameter.EndDate = TravelDraftState.TravelEnd.Value;
                }
            }

            // Called after the state and dates are set, as the constructor's final step.
            SetIsInternational();
        }

        /// <summary>
        /// Builds the page nodes.
        /// </summary>
        /// <returns>List of page nodes.</returns>
        public override List<PageNode> BuildPageNodes()
        {
            // Builds the pages in display order. Example: if IsStepAfterViewModelType reports the
            // saved step is not after RtltsOverviewViewModel, four nodes are returned; otherwise
            // six, ending with other expense and submit.
            var pageNodes = new List<PageNode>();
            var draftClaimStep = DraftState.UserFlowState.step;

            // Claimtype page
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));

            // Claimcategory page
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));

            // Eligibility page
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RtltsEligibilityViewModel))));

            // Overview page
            pageNodes.Add(CreateOverviewPageNode());

            // Check if we have other expense / submit step
            if (DraftState.IsStepAfterViewModelType(typeof(RtltsOverviewViewModel), draftClaimStep))
            {
                // Other expense page
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));

                // Submit page
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RtltsSubmitClaimViewModel))));
            }

            return pageNodes;
        }

        /// <summary>
        /// Returns the overview step alone unless the saved step is after the overview. Once past
        /// it, pages are attached in this order: destination steps, on-site steps, carrier
        /// sub-pages, parking/tolls/gas sub-pages, lodging, and one meals page.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var draftClaimStep = DraftState.UserFlowState.step;
            var pageNode = new PageNode(DraftState.GetClaimStep(typeof(RtltsOverviewViewModel)));

            if (DraftState.IsStepAfterViewModelType(typeof(RtltsOverviewViewModel), draftClaimStep))
            {
                // Destination steps are added before on-site steps, and that order fixes the order
                // of these pages within the overview.
                pageNode.AddPagesInCurrentPage(GetToDestinationSteps());
                pageNode.AddPagesInCurrentPage(GetTransportationModesSteps());

                // Check if user selected carrier as 'to' type
                if (DraftState.UserFlowState.details.toDestination == ToDestination.ct
                    && DraftState.UserFlowState.details.toCarrier != null)
                {
                    // Reached only for a carrier destination with toCarrier present, which keeps
                    // the flag reads safe from a null toCarrier. Each set flag of pp, pt, ts, ot
                    // and rc adds one page, in that order.
                    var steps = new List<ClaimStep>();

                    if (DraftState.UserFlowState.details.toCarrier.pp)
                    {
                        steps.Add(DraftState.GetClaimStep(typeof(PmvpComCarrierExpenseViewModel)));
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

                    if (DraftState.UserFlowState.details.toCarrier.rc)
                    {
                        steps.Add(DraftState.GetClaimStep(typeof(RentalCarComCarrierViewModel)));
                    }
                    
                    // An empty list is never passed on. Non-empty carrier sub-pages go to
                    // AddPagesToStep with the CarrierTravelViewModel step, which
                    // GetToDestinationSteps adds for a carrier destination. Example: pt and rc set
                    // gives PublicTransportationComCarrier, then RentalCarComCarrier.
                    if (steps.Any())
                    {
                        pageNode.AddPagesToStep(
                            steps,
                            DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
                    }
                }

                // Here we add steps that are not relevant to the 'to site', 'onsite' and 'Transportation'
                // That are: Fees - parking, tonls, gas
                // Private vehicle
                // Lodging
                // Meals
                var additionalFeesSteps = GetAdditionalFeesSteps();
                // Fee sub-pages are attached alongside the AdditionalFeesViewModel step, which the
                // destination and on-site helpers add for a rental car. When no fee flag is set,
                // nothing is attached.
                if (additionalFeesSteps.Any())
                {
                    pageNode.AddPagesToStep(
                        additionalFeesSteps,
                        DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }              

                // Add Lodging
                pageNode.AddPagesInCurrentPage(GetLodgingSteps());

                // Meals and Incid
                var mealsAndIncidentalsSteps = new List<ClaimStep>();
                // Exactly one of the two meals pages is added: MealsAndInc when fullMeals is true,
                // MealsAndIncCustom otherwise.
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
        /// toDestination holds one value, so at most one branch runs. A carrier destination yields
        /// carrier type and carrier travel; a rental car destination yields the rental car page
        /// plus AdditionalFees. Any other value gives an empty list.
        /// </summary>
        private List<ClaimStep> GetToDestinationSteps()
        {
            var steps = new List<ClaimStep>();

            // Carrier step - Airport ticket, train ticket, other ticket
            if (DraftState.UserFlowState.details.toDestination == ToDestination.ct)
            {
                steps.Add(DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }

            // TO Rental Car
            if (DraftState.UserFlowState.details.toDestination == ToDestination.rc)
            {
                steps.Add(DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));
                steps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
            }

            return steps;
        }

        /// <summary>
        /// Returns nothing when onSite is null. Otherwise each set flag adds its page in the order
        /// rc, pt, ts, ot, pp. Example: rc and ts set gives RentalCarOnSiteExpense,
        /// TaxiServiceOnSite, then AdditionalFees.
        /// </summary>
        private List<ClaimStep> GetTransportationModesSteps()
        {
            var steps = new List<ClaimStep>();
            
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

                // Aditional fees
                if (DraftState.UserFlowState.details.onSite.rc)
                {
                    // AdditionalFees is added last and only for an on-site rental car, after all
                    // on-site mode pages.
                    steps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }
            }            

            return steps;
        }

        /// <summary>
        /// Returns parking, tolls and gas steps, in that order, for each set fee flag. An empty
        /// result makes CreateOverviewPageNode skip attaching the fee sub-pages.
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
        /// Returns commercial lodging, recreational vehicle and private lodging steps for each set
        /// flag, in that order. The list may be empty and is still passed to AddPagesInCurrentPage.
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
