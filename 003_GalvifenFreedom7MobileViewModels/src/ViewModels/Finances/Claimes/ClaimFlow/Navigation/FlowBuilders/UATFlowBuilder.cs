/*
 * Builds the ordered page nodes for the UAT claim flow from a saved claim draft. The constructor
 * creates a UATDraftState for the move, refreshes its user flow state and expenses from the draft,
 * and copies the travel dates into the shared parameter. BuildPageNodes then reads the current
 * step and the detail flags of that state. Fixed pages come first, then an overview node whose
 * sub-pages depend on the user's choices. Later pages appear only once the saved step has passed
 * the overview, and each private helper turns one group of flags into claim steps in a fixed
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.UAT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Web.Finance1Models;
using CarrierShippingViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage.CarrierShippingViewModel;
using PersonalShippingViewModel = Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage.PersonalShippingViewModel;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class UATFlowBuilder : FlowBuilder
    {
        #region Constructors

        public UATFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) :
            base(claimDraft, parameter)
        {
            // DraftState is created and refreshed here, before BuildPageNodes or any helper reads
            // its step and detail flags.
            DraftState = new UATDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();

            // Dates are copied into the parameter only when both travel start and end are set; if
            // either is missing, the parameter keeps the dates it already had.
            if (TravelDraftState.TravelStart != null)
            {
                if (TravelDraftState.TravelEnd != null)
                {
                    Parameter.StartDate = TravelDraftState.TravelStart.Value;
                    Parameter.EndDate = TravelDraftState.TravelEnd.Value;
                }
            }

            SetIsInternational();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Build page nodes for claim flow
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            // The step is read once and decides whether the pages after the overview are added.
            ClaimStep step = DraftState.UserFlowState.step;

            // These first three pages and the overview node are added whatever the current step
            // is.
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(UatEligibilityViewModel))));
            pageNodes.Add(CreateOverviewPageNode());

            // Other-expense and submit pages are appended only when the saved step lies after the
            // overview; otherwise the list ends with the overview node.
            if (DraftState.IsStepAfterViewModelType(typeof(UatOverviewViewModel), step))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(UatSubmitClaimViewModel))));
            }

            return pageNodes;
        }

        #endregion


        /// <summary>
        /// The node stays bare until the saved step is past the overview. After that, sub-pages are
        /// added in this order: to-destination steps, carrier transport steps, additional fee
        /// steps, lodging steps, one meals step, then the baggage question and its follow-up.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            ClaimStep step = DraftState.UserFlowState.step;
            PageNode node = new PageNode(DraftState.GetClaimStep(typeof(UatOverviewViewModel)));
            if (DraftState.IsStepAfterViewModelType(typeof(UatOverviewViewModel), step))
            {
                node.AddPagesInCurrentPage(GetToDestinationSteps());

                // Carrier sub-steps need a ct destination and a non-null toCarrier object; each
                // set flag adds the step of its matching view model, in the order pp, pt, ts, ot.
                if (DraftState.UserFlowState.details.toDestination == ToDestination.ct && DraftState.UserFlowState.details.toCarrier != null)
                {
                    List<ClaimStep> toCarrierSteps = new List<ClaimStep>();
                    if (DraftState.UserFlowState.details.toCarrier.pp)
                        toCarrierSteps.Add(DraftState.GetClaimStep(typeof(PmvpComCarrierExpenseViewModel)));
                    if (DraftState.UserFlowState.details.toCarrier.pt)
                        toCarrierSteps.Add(DraftState.GetClaimStep(typeof(PublicTransportationComCarrierViewModel)));
                    if (DraftState.UserFlowState.details.toCarrier.ts)
                        toCarrierSteps.Add(DraftState.GetClaimStep(typeof(TaxiServiceComCarrierViewModel)));
                    if (DraftState.UserFlowState.details.toCarrier.ot)
                        toCarrierSteps.Add(DraftState.GetClaimStep(typeof(OtherTranComCarrierViewModel)));

                    // Carrier steps are attached under the carrier travel step rather than the
                    // overview itself, and nothing is attached when no flag is set.
                    if (toCarrierSteps.Any())
                        node.AddPagesToStep(toCarrierSteps, DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
                }

                // Fee sub-steps are attached under the additional fees step. For a pv destination,
                // GetToDestinationSteps puts that step in the overview; for ct it does not.
                List<ClaimStep> additionalFees = GetAdditionalFeesSteps();
                if (additionalFees.Any())
                {
                    node.AddPagesToStep(additionalFees, DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }

                node.AddPagesInCurrentPage(GetLodgingSteps());

                List<ClaimStep> animc = new List<ClaimStep>();
                // Exactly one meals step is added: the full-meals page when fullMeals is true,
                // otherwise the custom page.
                if (DraftState.UserFlowState.details.fullMeals)
                    animc.Add(DraftState.GetClaimStep(typeof(MealsAndIncViewModel)));
                else
                    animc.Add(DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
                node.AddPagesInCurrentPage(animc);

                // Once past the overview, the baggage question page is always added; only its
                // follow-up depends on the answer.
                var unaccompaniedBaggageAsk = DraftState.GetClaimStep(typeof(BaggageAskViewModel));
                node.AddPagesInCurrentPage(new[] { unaccompaniedBaggageAsk });
                if (DraftState.UserFlowState.details.unaccompaniedBaggage)
                {
                    List<ClaimStep> unaccompaniedBaggage = new List<ClaimStep>();

                    // TRANSIT_TIME_ALLOTMENT leads to the personal shipping page and cc to the
                    // carrier shipping page; any other type adds nothing, so the Any check below
                    // skips the attach.
                    if (DraftState.UserFlowState.details.unaccompaniedBaggageType == UnaccompaniedBaggageType.TRANSIT_TIME_ALLOTMENT)
                    {
                        unaccompaniedBaggage.Add(DraftState.GetClaimStep(typeof(PersonalShippingViewModel)));
                    }
                    else if (DraftState.UserFlowState.details.unaccompaniedBaggageType == UnaccompaniedBaggageType.cc)
                    {
                        unaccompaniedBaggage.Add(DraftState.GetClaimStep(typeof(CarrierShippingViewModel)));
                    }

                    if (unaccompaniedBaggage.Any())
                        node.AddPagesToStep(unaccompaniedBaggage, unaccompaniedBaggageAsk);
                }

            }
            return node;
        }

        /// <summary>
        /// Get steps for "To destination" screen
        /// </summary>
        private List<ClaimStep> GetToDestinationSteps()
        {
            // A ct destination gives carrier type then carrier travel; pv gives the vehicle
            // expense step then the additional fees step; any other value returns an empty list.
            var steps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.toDestination == ToDestination.ct)
            {
                steps.Add(DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                steps.Add(DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }
            else if ( DraftState.UserFlowState.details.toDestination == ToDestination.pv )
            {
                steps.Add(DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
            }
            // Only pv destinations get the additional fees step here, placed after the vehicle
            // expense step; CreateOverviewPageNode attaches the chosen fee sub-steps under it.
            if (DraftState.UserFlowState.details.toDestination == ToDestination.pv)
            {
                steps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
            }
            return steps;
        }

        /// <summary>
        /// Get steps for "Additional fees" screen
        /// </summary>
        private List<ClaimStep> GetAdditionalFeesSteps()
        {
            // Adds one step per set fee flag, in the order pa, to, ga; with no flag set the list
            // is empty and the caller attaches nothing.
            var steps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.fees.pa)
                steps.Add(DraftState.GetClaimStep(typeof(ParkingExpenseViewModel)));
            if (DraftState.UserFlowState.details.fees.to)
                steps.Add(DraftState.GetClaimStep(typeof(TollsExpenseViewModel)));
            if (DraftState.UserFlowState.details.fees.ga)
                steps.Add(DraftState.GetClaimStep(typeof(GasExpenseViewModel)));

            return steps;
        }

        /// <summary>
        /// Get steps for "Lodging" screen
        /// </summary>
        private List<ClaimStep> GetLodgingSteps()
        {
            // Adds one step per set lodging flag, in the order co, rv, pr; with no flag set the
            // list is empty.
            var steps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.lodging.co)
                steps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
            if (DraftState.UserFlowState.details.lodging.rv)
                steps.Add(DraftState.GetClaimStep(typeof(RecVehicleViewModel)));
            if (DraftState.UserFlowState.details.lodging.pr)
                steps.Add(DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));

            return steps;
        }
    }
}
