/*
 * Builds the ordered page nodes of a claim flow driven by TDRADraftState, with the selected claim
 * type set to HomeExpenses. The constructor creates the draft state for the draft's move id,
 * refreshes its user flow state and expenses from the draft, and calls SetIsInternational.
 * BuildPageNodes lays out type, category, eligibility and overview nodes. Once the saved step is
 * past the overview, the overview holds one page per chosen draServices flag, followed by the
 * other-expense and submit nodes.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.TDRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TDRAExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class TDRAFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// The claim type is set on the passed parameter before the draft state exists. DraftState
        /// must then be assigned before the refresh calls, and SetIsInternational runs only after
        /// both refreshes.
        /// </summary>
        public TDRAFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            parameter.SelectedClaimType = ClaimTypes.HomeExpenses;
            DraftState = new TDRADraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            SetIsInternational();
        }

        /// <summary>
        /// When IsStepAfterViewModelType reports false for the overview, four nodes are returned
        /// and the overview has no children. When it reports true, six are returned, with other
        /// expense and submit last.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            var currentStep = DraftState.UserFlowState.step;
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(TDRAEligibilityViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            if (DraftState.IsStepAfterViewModelType(typeof(TDRAOverviewViewModel), currentStep))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(TDRASubmitClaimViewModel))));
            }
            return pageNodes;
        }

        /// <summary>
        /// The overview's child pages are added only past the overview step, using the same test
        /// that BuildPageNodes uses for the closing nodes, so children and closing nodes appear
        /// together.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var currentStep = DraftState.UserFlowState.step;
            var overViewPageNode = new PageNode(DraftState.GetClaimStep(typeof(TDRAOverviewViewModel)));
            if (DraftState.IsStepAfterViewModelType(typeof(TDRAOverviewViewModel), currentStep))
            {
                overViewPageNode.AddPagesInCurrentPage(GetTDRAExpensesSteps());               
            }
            return overViewPageNode;
        }

        /// <summary>
        /// Adds one step for each true draServices flag, in the fixed order mi, pi, rmp, tps, ut,
        /// pm. For example, ut and mi true gives mortgage interest first, then utilities. With no
        /// flag set the list is empty.
        /// </summary>
        private List<ClaimStep> GetTDRAExpensesSteps()
        {
            var tdraSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.draServices.mi)
            {
                tdraSteps.Add(DraftState.GetClaimStep(typeof(MortgageInterestViewModel)));
            }
            if (DraftState.UserFlowState.details.draServices.pi)
            {
                tdraSteps.Add(DraftState.GetClaimStep(typeof(PropertyInsuranceViewModel)));
            }
            if (DraftState.UserFlowState.details.draServices.rmp)
            {
                tdraSteps.Add(DraftState.GetClaimStep(typeof(RentalMobilePadViewModel)));
            }
            if (DraftState.UserFlowState.details.draServices.tps)
            {
                tdraSteps.Add(DraftState.GetClaimStep(typeof(TaxesPropertySchoolViewModel)));
            }
            if (DraftState.UserFlowState.details.draServices.ut)
            {
                tdraSteps.Add(DraftState.GetClaimStep(typeof(UtilitiesViewModel)));
            }
            if (DraftState.UserFlowState.details.draServices.pm)
            {
                tdraSteps.Add(DraftState.GetClaimStep(typeof(PropertyMaintenanceViewModel)));
            }
            return tdraSteps;
        }
    }
}
