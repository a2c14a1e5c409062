/*
 * Builds the ordered page nodes of a claim flow driven by SETDraftState. The constructor creates
 * and refreshes the draft state from the draft, copies the travel start and end dates into the
 * flow parameter when both exist, and calls SetIsInternational. BuildPageNodes lays out type,
 * category, eligibility and overview nodes. Once the saved step is past the overview, it fills the
 * overview with transportation, fee, lodging and meal pages chosen from the user flow details, and
 * then adds the other-expense and submit nodes.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.AdditionalFees;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Airline;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.CommLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SET;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Gas;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MealsAndIncidentals;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Parking;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmvp;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.PrivateLodging;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RecreationalVehicle;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TaxiService;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Tolls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.PublicTransportation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class SETFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// DraftState is created and refreshed before TravelDraftState is read below, so the dates
        /// come from the state just refreshed from this draft.
        /// </summary>
        public SETFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            DraftState = new SETDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            // The dates are copied only when both TravelStart and TravelEnd have values. If either
            // is missing, Parameter keeps the dates it already had, so a start date is never
            // copied without its end date.
            if(TravelDraftState.TravelStart != null)
            {
                if(TravelDraftState.TravelEnd != null)
                {
                    Parameter.StartDate = TravelDraftState.TravelStart.Value;
                    Parameter.EndDate = TravelDraftState.TravelEnd.Value;
                }
            }
            SetIsInternational();
        }

       
        /// <summary>
        /// Same layout as the other flow builders. When IsStepAfterViewModelType reports false for
        /// the overview, the list holds four nodes. When it reports true, it holds six, with other
        /// expense and submit last.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            var currentStep = DraftState.UserFlowState.step;
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(SetEligibilityViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            if (DraftState.IsStepAfterViewModelType(typeof(SetOverviewViewModel), currentStep))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(SetSubmitClaimViewModel))));
            }
            return pageNodes;
        }

        /// <summary>
        /// Fills the overview in a fixed order: transportation steps, fee steps attached to the
        /// additional-fees step, lodging steps, then one meal step. All of this happens only when
        /// the saved step is past the overview; otherwise the node is returned without children.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var currentStep = DraftState.UserFlowState.step;
            var overViewPageNode = new PageNode(DraftState.GetClaimStep(typeof(SetOverviewViewModel)));
            if (DraftState.IsStepAfterViewModelType(typeof(SetOverviewViewModel), currentStep))
            {
                overViewPageNode.AddPagesInCurrentPage(GetTransportationModesSteps());
                var additionalFeesSteps = GetAdditionalFeesSteps();
                // AddPagesToStep is called only when at least one fee flag is set, so an empty fee
                // list is never attached. The fee steps hang under the additional-fees step, which
                // GetTransportationModesSteps adds only when pv or rc is set.
                if (additionalFeesSteps.Any())
                {
                    overViewPageNode.AddPagesToStep(additionalFeesSteps, DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }
                overViewPageNode.AddPagesInCurrentPage(GetLodgingSteps());
                // Exactly one meal step is always added: the full-meals page when fullMeals is
                // true, otherwise the custom meals page.
                List<ClaimStep> mealSteps = new List<ClaimStep>();
                if (DraftState.UserFlowState.details.fullMeals)
                {
                    mealSteps.Add(DraftState.GetClaimStep(typeof(MealsAndIncViewModel)));
                }
                else
                {
                    mealSteps.Add(DraftState.GetClaimStep(typeof(MealsAndIncCustomViewModel)));
                }
                overViewPageNode.AddPagesInCurrentPage(mealSteps);
            }

            return overViewPageNode;
        }

        /// <summary>
        /// Returns an empty list when onSite is null; the flags are read only after that check.
        /// Each true flag adds its page in the fixed order al, rc, pt, ts, ot, pp, pv. That order
        /// is the order the pages are given to the overview node.
        /// </summary>
        private List<ClaimStep> GetTransportationModesSteps()
        {
            var transportationSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.onSite != null)
            {
                if (DraftState.UserFlowState.details.onSite.al)
                {
                    transportationSteps.Add(DraftState.GetClaimStep(typeof(AirlineExpenseViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.rc)
                {
                    transportationSteps.Add(DraftState.GetClaimStep(typeof(SetRentalCarViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.pt)
                {
                    transportationSteps.Add(DraftState.GetClaimStep(typeof(PublicTransportationOnSiteViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.ts)
                {
                    transportationSteps.Add(DraftState.GetClaimStep(typeof(TaxiServiceOnSiteViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.ot)
                {
                    transportationSteps.Add(DraftState.GetClaimStep(typeof(OtherTranOnSiteViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.pp)
                {
                    transportationSteps.Add(DraftState.GetClaimStep(typeof(PmvpOnSiteExpenseViewModel)));
                }
                if (DraftState.UserFlowState.details.onSite.pv)
                {
                    transportationSteps.Add(DraftState.GetClaimStep(typeof(PmvToDestExpenseViewModel)));
                }
                // The two flags are tested together, so the additional-fees step is added once and
                // placed after every mode step. For example, pv and rc both true still gives one
                // additional-fees step, and pv true with rc false still gives one.
                if(DraftState.UserFlowState.details.onSite.pv || DraftState.UserFlowState.details.onSite.rc)
                {
                    transportationSteps.Add(DraftState.GetClaimStep(typeof(AdditionalFeesViewModel)));
                }
            }
            return transportationSteps;
        }


        /// <summary>
        /// Adds one step for each true fee flag, in the order pa, to, ga. For example, only ga true
        /// gives a single gas step. With none set the list is empty, and CreateOverviewPageNode
        /// then skips attaching it.
        /// </summary>
        private List<ClaimStep> GetAdditionalFeesSteps()
        {
            var feesSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.fees.pa)
            {
                feesSteps.Add(DraftState.GetClaimStep(typeof(ParkingExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.fees.to)
            {
                feesSteps.Add(DraftState.GetClaimStep(typeof(TollsExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.fees.ga)
            {
                feesSteps.Add(DraftState.GetClaimStep(typeof(GasExpenseViewModel)));
            }

            return feesSteps;
        }

        /// <summary>
        /// Adds one step for each true lodging flag, in the order co, rv, pr. With none set,
        /// AddPagesInCurrentPage receives an empty list.
        /// </summary>
        private List<ClaimStep> GetLodgingSteps()
        {
            var lodgingSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.lodging.co)
            {
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(CommLodgingExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.lodging.rv)
            {
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(RecVehicleViewModel)));
            }
            if (DraftState.UserFlowState.details.lodging.pr)
            {
                lodgingSteps.Add(DraftState.GetClaimStep(typeof(PrivateLodgingViewModel)));
            }
            return lodgingSteps;
        }
    }
}
