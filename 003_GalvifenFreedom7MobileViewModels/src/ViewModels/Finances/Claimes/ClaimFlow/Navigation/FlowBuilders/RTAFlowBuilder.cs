/*
 * Builds the navigation page nodes for the return trip claim flow from a saved ClaimDraft. The
 * constructor sets the parameter's claim type to ReturnTrips, creates and refreshes an
 * RTADraftState, and may copy the travel dates into Parameter. BuildPageNodes then adds the fixed
 * opening pages and an overview node. CreateOverviewPageNode nests to-destination, carrier, fee,
 * lodging and meals steps under that overview, each chosen from flags in
 * DraftState.UserFlowState.details. The overview sub-pages, OtherExpense and RtaSubmitClaim all
 * appear only once the saved step passes the RtaOverview check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class RTAFlowBuilder : FlowBuilder
    {
        public RTAFlowBuilder(ClaimDraft claimDraft,
            ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            // The claim type is set on the incoming parameter before the draft state is built,
            // overwriting any earlier selection with ReturnTrips.
            parameter.SelectedClaimType = ClaimTypes.ReturnTrips;
            DraftState = new RTADraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            // The dates are copied into Parameter only when both TravelStart and TravelEnd are
            // set. If either one is null, StartDate and EndDate are left unchanged.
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

        /// <summary>
        /// ClaimType, ClaimCategory, RtaEligibility and the overview node are always added.
        /// OtherExpense and RtaSubmitClaim follow only when the saved step passes the RtaOverview
        /// check, the same gate that fills the overview's sub-pages.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            var step = DraftState.UserFlowState.step;
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RtaEligibilityViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            if (DraftState.IsStepAfterViewModelType(typeof(RtaOverviewViewModel), step))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RtaSubmitClaimViewModel))));
            }

            return pageNodes;
        }

        /// <summary>
        /// If the saved step does not pass the RtaOverview check, the node is returned with no
        /// sub-pages. Otherwise sub-pages are added in this order: to-destination steps, carrier
        /// expense steps, fee steps, lodging steps, then one meals step.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var step = DraftState.UserFlowState.step;
            var overviewPageNode =
                new PageNode(DraftState.GetClaimStep(typeof(RtaOverviewViewModel)));

            if (DraftState.IsStepAfterViewModelType(typeof(RtaOverviewViewModel), step))
            {
                var toDestinationSteps = GetToDestinationSteps();
                overviewPageNode.AddPagesInCurrentPage(toDestinationSteps);

                // Carrier expenses apply only for the ct destination, and toCarrier must be
                // non-null. A null toCarrier skips this block rather than reading its flags.
                if (DraftState.UserFlowState.details.toDestination == ToDestination.ct &&
                    DraftState.UserFlowState.details.toCarrier != null)
                {
                    var carrierExpenses = new List<ClaimStep>();

                    if (DraftState.UserFlowState.details.toCarrier.pp)
                    {
                        carrierExpenses.Add(
                            DraftState.GetClaimStep(typeof(PmvpComCarrierExpenseViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.pv)
                    {
                        carrierExpenses.Add(
                            DraftState.GetClaimStep(typeof(PmvComCarrierExpenseViewModel)));
                    }
                    
                    // The pt flag gates the public transportation carrier page.
                    if (DraftState.UserFlowState.details.toCarrier.pt)
                    {
                        carrierExpenses.Add(
                            DraftState.GetClaimStep(typeof(PublicTransportationComCarrierViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.ts)
                    {
                        carrierExpenses.Add(
                            DraftState.GetClaimStep(typeof(TaxiServiceComCarrierViewModel)));
                    }

                    if (DraftState.UserFlowState.details.toCarrier.ot)
                    {
                        carrierExpenses.Add(
                            DraftState.GetClaimStep(typeof(OtherTranComCarrierViewModel)));
                    }

                    // The carrier expense steps are attached to the CarrierTravel step, which
                    // GetToDestinationSteps adds for ct. If no carrier flag is set, nothing is
                    // attached. Example: with pv and ts set, PmvComCarrierExpense and then
                    // TaxiServiceComCarrier go under CarrierTravel.
                    if (carrierExpenses.Any())
                    {
                        overviewPageNode.AddPagesToStep(carrierExpenses,
                            DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
                    }
                }

                var additionalFeesSteps = GetAdditionalFeesSteps();

                // Fee steps are attached to the AdditionalFees step, which GetToDestinationSteps
                // adds only when onSite.pv is true or the destination is pv. An empty fee list
                // attaches nothing.
                if (additionalFeesSteps.Any())
                {
                    overviewPageNode.AddPagesToStep(additionalFeesSteps,
                        DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }

                var lodgingSteps = GetLodgingSteps();
                overviewPageNode.AddPagesInCurrentPage(lodgingSteps);
                var mealsAndIns = new List<ClaimStep>();
                // Exactly one meals step is added: MealsAndInc when fullMeals is true, otherwise
                // MealsAndIncCustom.
                if (DraftState.UserFlowState.details.fullMeals)
                    mealsAndIns.Add(
                        DraftState.GetClaimStep(typeof(MealsAndIncViewModel)));
                else
                    mealsAndIns.Add(
                        DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));

                overviewPageNode.AddPagesInCurrentPage(mealsAndIns);
            }

            return overviewPageNode;
        }

        /// <summary>
        /// Maps toDestination to its pages. ct gives CarrierType then CarrierTravel, pv gives
        /// PmvToDestExpense, and rc gives RentalCarToDestExpense. Any other value adds nothing from
        /// this chain.
        /// </summary>
        private List<ClaimStep> GetToDestinationSteps()
        {
            List<ClaimStep> toDestSteps = new List<ClaimStep>();

            if (DraftState.UserFlowState.details.toDestination == ToDestination.ct)
            {
                toDestSteps.Add(DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                toDestSteps.Add(DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }

            else if (DraftState.UserFlowState.details.toDestination == ToDestination.pv)
                toDestSteps.Add(DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));

            else if (DraftState.UserFlowState.details.toDestination == ToDestination.rc)
                toDestSteps.Add(DraftState.GetClaimStep(typeof(RentalCarToDestExpenseViewModel)));

            // The null-conditional makes a missing onSite count as false. Example: toDestination
            // pv returns [PmvToDestExpense, AdditionalFees]. toDestination rc with onSite.pv true
            // returns [RentalCarToDestExpense, AdditionalFees], while rc with onSite null returns
            // only [RentalCarToDestExpense].
            if (DraftState.UserFlowState.details.onSite?.pv == true ||
                DraftState.UserFlowState.details.toDestination == ToDestination.pv)
                toDestSteps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));

            return toDestSteps;
        }

        /// <summary>
        /// Returns Parking, Tolls and Gas steps for the set pa, to and ga flags, in that order.
        /// Unlike onSite, details.fees is read without a null check, so it must be non-null when
        /// this is called.
        /// </summary>
        private List<ClaimStep> GetAdditionalFeesSteps()
        {
            List<ClaimStep> additionalFeesSteps = new List<ClaimStep>();

            if (DraftState.UserFlowState.details.fees.pa)
                additionalFeesSteps.Add(
                    DraftState.GetClaimStep(typeof(ParkingExpenseViewModel)));

            if (DraftState.UserFlowState.details.fees.to)
                additionalFeesSteps.Add(DraftState.GetClaimStep(typeof(TollsExpenseViewModel)));

            if (DraftState.UserFlowState.details.fees.ga)
                additionalFeesSteps.Add(DraftState.GetClaimStep(typeof(GasExpenseViewModel)));

            return additionalFeesSteps;
        }

        /// <summary>
        /// Returns lodging steps for the set co, rv and pr flags, in that order. details.lodging
        /// must be non-null, and if no flag is set the list is empty.
        /// </summary>
        private List<ClaimStep> GetLodgingSteps()
        {
            List<ClaimStep> lodgingSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.lodging.co)
                lodgingSteps.Add(
                    DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));

            if (DraftState.UserFlowState.details.lodging.rv)
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(RecVehicleViewModel)));

            if (DraftState.UserFlowState.details.lodging.pr)
                lodgingSteps.Add(
                    DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));

            return lodgingSteps;
        }
    }
}
