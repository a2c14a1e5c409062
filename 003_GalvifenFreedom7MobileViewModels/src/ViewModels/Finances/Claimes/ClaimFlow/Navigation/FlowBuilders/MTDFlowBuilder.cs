/*
 * Builds the page tree for a travel claim draft. The constructor sets the claim type to Travel,
 * creates an MTDDraftState for the draft's move, refreshes its user flow state and expenses, and
 * copies the saved travel dates into the parameter. BuildPageNodes lays out four fixed pages and a
 * travel overview node. Once the saved step is past the overview, CreateOverviewPageNode fills
 * that node from the flags in UserFlowState.details through the private Get...Steps helpers, and
 * the other-expense and submit pages are appended. Each step object comes from
 * DraftState.GetClaimStep, keyed by a view model type.
 */
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Baggage;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CarrierTravel;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommDepCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MTD;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Ferry;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PetBoarding;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalCar;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Travellers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TptDependentCare;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.FinanceModels;
using Galvifen.Freedom7.Web.Finance1Models;
using ClaimStep = Galvifen.Freedom7.Web.Finance1Models.ClaimStep;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class MTDFlowBuilder : FlowBuilder
    {
        public MTDFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            parameter.SelectedClaimType = ClaimTypes.Travel;
            DraftState = new MTDDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            // Dates are copied only when both ends are set. A draft with only a start date leaves
            // Parameter.StartDate and EndDate as they were.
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
        /// Yields five nodes in this order: claim type, category, eligibility, travellers and the
        /// overview. When the saved step is past the overview, other expense and submit follow, for
        /// seven. The overview's children are decided in CreateOverviewPageNode, not here.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            var pageNodes = new List<PageNode>();
            var claimStep = DraftState.UserFlowState.step;
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(MtdEligibilityViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(TravellersViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            if (DraftState.IsStepAfterViewModelType(typeof(MtdOverviewViewModel), claimStep))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(MtdSubmitClaimViewModel))));
            }

            return pageNodes;
        }

		/// <summary>
		/// Returns a bare overview node until the saved step is past it. After that the node gains
		/// groups in a fixed order: destination travel, the isPmvShipped transport modes, carrier
		/// sub-pages, additional-fee sub-pages, lodging with its commercial sub-pages, meals,
		/// dependant care with its type-specific page, pet services, and excess baggage.
		/// AddPagesInCurrentPage receives groups for the node itself. AddPagesToStep receives new
		/// pages together with an earlier step as their target: carrier travel, additional fees,
		/// commercial lodging ask, or type of care.
		/// </summary>
		private PageNode CreateOverviewPageNode()
        {
            var step = DraftState.UserFlowState.step;
            var pageNode = new PageNode(DraftState.GetClaimStep(typeof(MtdOverviewViewModel)));
            if (DraftState.IsStepAfterViewModelType(typeof(MtdOverviewViewModel), step))
            {
                pageNode.AddPagesInCurrentPage(GetToDestinationSteps());
                // Transport mode pages are added only when isPmvShipped is set.
                // GetTransportationModesSteps returns nothing anyway when details.onSite is null.
                if (DraftState.UserFlowState.details.isPmvShipped)
                {
                    pageNode.AddPagesInCurrentPage(GetTransportationModesSteps());
                }
                // Carrier sub-pages apply only to an OnSite destination, the same case in which
                // GetToDestinationSteps added the carrier travel step they are attached to. The
                // null check on toCarrier guards the flag reads below. With pp and ts set, the
                // list is the PmvpComCarrierExpense and TaxiServiceComCarrier steps in that order;
                // with no flag set, nothing is attached.
                if (DraftState.UserFlowState.details.toDestination == ToDestination.OnSite && DraftState.UserFlowState.details.toCarrier != null)
                {
                    var claimSteps = new List<ClaimStep>();
                    if (DraftState.UserFlowState.details.toCarrier.pp)
                    {
                        claimSteps.Add(DraftState.GetClaimStep(typeof(PmvpComCarrierExpenseViewModel)));
                    }
                    if (DraftState.UserFlowState.details.toCarrier.pt)
                    {
                        claimSteps.Add(DraftState.GetClaimStep(typeof(PublicTransportationComCarrierViewModel)));
                    }
                    if (DraftState.UserFlowState.details.toCarrier.ts)
                    {
                        claimSteps.Add(DraftState.GetClaimStep(typeof(TaxiServiceComCarrierViewModel)));
                    }
                    if (DraftState.UserFlowState.details.toCarrier.ot)
                    {
                        claimSteps.Add(DraftState.GetClaimStep(typeof(OtherTranComCarrierViewModel)));
                    }
                    if (DraftState.UserFlowState.details.toCarrier.pv)
                    {
                        claimSteps.Add(DraftState.GetClaimStep(typeof(PmvComCarrierExpenseViewModel)));
                    }
                    if (claimSteps.Any())
                    {
                        pageNode.AddPagesToStep(claimSteps, DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
                    }
                }
                // Fee sub-pages target the additional fees step. GetToDestinationSteps adds that
                // step for a Home destination, and GetTransportationModesSteps adds it when rc is
                // set. An empty fee list adds nothing.
                var additionalFeesSteps = GetAdditionalFeesSteps();
                if (additionalFeesSteps.Any())
                {
                    pageNode.AddPagesToStep(additionalFeesSteps, DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }
                pageNode.AddPagesInCurrentPage(GetLodgingSteps());
                // Repeats the co and HasDependents test from GetLodgingSteps, so these expense
                // pages are attached only when the commercial lodging ask step was added. With
                // separateRoom, both the lodging and the dependant lodging expense steps go under
                // it; otherwise only the lodging expense step does. Without dependents,
                // GetLodgingSteps has already added the expense step directly.
                if (DraftState.UserFlowState.details.lodging.co && Parameter.HasDependents)
                {
                    var claimSteps = new List<ClaimStep>();
                    if (DraftState.UserFlowState.details.separateRoom)
                    {
                        claimSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                        claimSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingDepExpenseViewModel)));
                    }
                    else
                    {
                        claimSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                    }
                    pageNode.AddPagesToStep(claimSteps, DraftState.GetClaimStep(typeof(CommLodgingAskViewModel)));
                }
                // Exactly one meals step is added whenever the overview is expanded: the full
                // meals page when fullMeals is true, otherwise the custom page.
                var claimIndecidentalSteps = new List<ClaimStep>();
                if (DraftState.UserFlowState.details.fullMeals)
                {
                    claimIndecidentalSteps.Add(DraftState.GetClaimStep(typeof(MealsAndIncViewModel)));
                }
                else
                {
                    claimIndecidentalSteps.Add(DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
                }

                pageNode.AddPagesInCurrentPage(claimIndecidentalSteps);
                // Type of care is added on the dependantCare flag. The branch below targets that
                // step with CommDepCare for co or PrivateDependentCare for pr; a null or any other
                // depCareType attaches nothing.
                if (DraftState.UserFlowState.details.dependantCare)
                {
                    var claimSteps = new List<ClaimStep>();
                    claimSteps.Add(DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
                    pageNode.AddPagesInCurrentPage(claimSteps);
                }
                if (DraftState.UserFlowState.details.depCareType != null && DraftState.UserFlowState.details.depCareType == DependantCareType.co)
                {
                    var claimSteps = new List<ClaimStep>();
                    claimSteps.Add(DraftState.GetClaimStep(typeof(CommDepCareViewModel)));
                    pageNode.AddPagesToStep(claimSteps, DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
                }
                else if (DraftState.UserFlowState.details.depCareType != null && DraftState.UserFlowState.details.depCareType == DependantCareType.pr)
                {
                    var claimSteps = new List<ClaimStep>();
                    claimSteps.Add(DraftState.GetClaimStep(typeof(PrivateDependentCareViewModel)));
                    pageNode.AddPagesToStep(claimSteps, DraftState.GetClaimStep(typeof(TypeOfCareViewModel)));
                }
                // Shipment comes before boarding when both flags are set, and the group is skipped
                // when neither is.
                var serviceSteps = new List<ClaimStep>();
                if (DraftState.UserFlowState.details.petServices.sh)
                {
                    serviceSteps.Add(DraftState.GetClaimStep(typeof(PetShipmentViewModel)));
                }

                if (DraftState.UserFlowState.details.petServices.bo)
                {
                    serviceSteps.Add(DraftState.GetClaimStep(typeof(PetBoardingViewModel)));
                }

                if (serviceSteps.Any())
                {
                    pageNode.AddPagesInCurrentPage(serviceSteps);
                }

                // Excess baggage is the last group, added only when baggageService is set.
                if (DraftState.UserFlowState.details.baggageService)
                {
                    var claimSteps = new List<ClaimStep>();
                    claimSteps.Add(DraftState.GetClaimStep(typeof(ExcessBaggageViewModel)));
                    pageNode.AddPagesInCurrentPage(claimSteps);
                }
            }
            return pageNode;
        }

        /// <summary>
        /// Gives the first overview group from toDestination. OnSite yields carrier type then
        /// carrier travel, Home yields the destination expense then additional fees, and any other
        /// value yields an empty list.
        /// </summary>
        private List<ClaimStep> GetToDestinationSteps()
        {
            var claimSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.toDestination == ToDestination.OnSite)
            {
                claimSteps.Add(DraftState.GetClaimStep(typeof(CarrierTypeViewModel)));
                claimSteps.Add(DraftState.GetClaimStep(typeof(CarrierTravelViewModel)));
            }
            else if (DraftState.UserFlowState.details.toDestination == ToDestination.Home)
            {
                claimSteps.Add(DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
                claimSteps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
            }

            return claimSteps;
        }

        /// <summary>
        /// Steps come in a fixed order whatever was selected: rental car, public transportation,
        /// taxi, other, then the pp page. When rc is set, additional fees is also appended at the
        /// end. For example, with rc and ts set the result is rental car, taxi, additional fees. A
        /// null onSite gives an empty list.
        /// </summary>
        private List<ClaimStep> GetTransportationModesSteps()
        {
            var claimSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.onSite != null)
            {
                if (DraftState.UserFlowState.details.onSite.rc)
                {
                    claimSteps.Add(DraftState.GetClaimStep(typeof(RentalCarOnSiteExpenseViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.pt)
                {
                    claimSteps.Add(DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.ts)
                {
                    claimSteps.Add(DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.ot)
                {
                    claimSteps.Add(DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.pp)
                {
                    claimSteps.Add(DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.rc)
                {
                    claimSteps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }
            }
            return claimSteps;
        }

        /// <summary>
        /// The order is parking, tolls, ferry; for example, pa and fe set give parking then ferry.
        /// The result feeds AddPagesToStep under the additional fees step.
        /// </summary>
        private List<ClaimStep> GetAdditionalFeesSteps()
        {
            var claimSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.fees.pa)
            {
                claimSteps.Add(DraftState.GetClaimStep(typeof(ParkingExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.fees.to)
            {
                claimSteps.Add(DraftState.GetClaimStep(typeof(TollsExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.fees.fe)
            {
                claimSteps.Add(DraftState.GetClaimStep(typeof(FerryExpenseViewModel)));
            }
            return claimSteps;
        }

        /// <summary>
        /// The commercial branch picks one step: the ask page when the parameter has dependents, or
        /// the expense page otherwise. CreateOverviewPageNode attaches the ask page's sub-pages
        /// later. The recreational vehicle and private lodging steps follow in that order and can
        /// be combined with the commercial one.
        /// </summary>
        private List<ClaimStep> GetLodgingSteps()
        {
            var claimSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.lodging.co)
            {
                if (Parameter.HasDependents)
                {
                    claimSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingAskViewModel)));
                }
                else
                {
                    claimSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
                }
            }
            if (DraftState.UserFlowState.details.lodging.rv)
            {
                claimSteps.Add(DraftState.GetClaimStep(typeof(RecVehicleViewModel)));
            }
            if (DraftState.UserFlowState.details.lodging.pr)
            {
                claimSteps.Add(DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));
            }
            return claimSteps;
        }
    }
}
