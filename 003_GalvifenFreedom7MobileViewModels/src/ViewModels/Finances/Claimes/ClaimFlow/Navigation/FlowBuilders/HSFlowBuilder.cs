/*
 * Builds the ordered list of page nodes for a home-expenses claim draft. The constructor sets the
 * parameter's claim type to HomeExpenses, creates an HSDraftState for the draft's move, and
 * refreshes its user flow state and expenses. BuildPageNodes and CreateOverviewPageNode both read
 * UserFlowState.step from that state, so the refresh has to happen before any node is built. The
 * home sale summary's nested steps, and the pages after it, appear only once the saved step lies
 * past that summary.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseMiscellaneousExpanse;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomeSaleSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SellingCosts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class HSFlowBuilder : FlowBuilder
    {
       
        public HSFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            parameter.SelectedClaimType = ClaimTypes.HomeExpenses;
            DraftState = new HSDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
        }

        /// <summary>
        /// Always returns nine nodes in a fixed order, with the home sale summary ninth. When the
        /// saved step is past the summary, two more follow, miscellaneous expenses and then submit,
        /// for eleven in all.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            var pageNodes = new List<PageNode>();
            var claimStep = DraftState.UserFlowState.step;
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(HomeExpensesGeneralInfoHSViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(MortgageFinancingCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(LegalAndTaxCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(InspectionsCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(SellingCostsCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherServicesCategoryViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            // Uses the step read at the top of this method. A draft whose step is not after the
            // summary gets no trailing pages, so the list ends at the summary node.
            if (DraftState.IsStepAfterViewModelType(typeof(HomeSaleSummaryViewModel), claimStep))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(HPMiscellaneousExpanseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(HSSubmitClaimViewModel))));
            }
            return pageNodes;
        }

        /// <summary>
        /// Makes the home sale summary node and, once the saved step is past it, hands the node the
        /// steps that GetStepsFilterByUserFlow keeps from GetTSPSServices. The cast to HSDraftState
        /// relies on the constructor having created that type. The filtered steps are computed even
        /// when they are not added.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var step = DraftState.UserFlowState.step;
            var pageNode = new PageNode(DraftState.GetClaimStep(typeof(HomeSaleSummaryViewModel)));
            var draftState = DraftState as HSDraftState;
            var coreSteps =
                draftState.GetStepsFilterByUserFlow(draftState.GetTSPSServices());
            if (DraftState.IsStepAfterViewModelType(typeof(HomeSaleSummaryViewModel), step))
            {
                pageNode.AddPagesInCurrentPage(coreSteps);
            }
            return pageNode;
        }
    }
}
