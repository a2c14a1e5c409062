/*
 * Builds the page list for the utilities claim flow. The constructor forces the parameter's claim
 * type to Other, then creates and refreshes a UtilitiesDraftState for the move before
 * BuildPageNodes reads its step. Fixed pages come first, then the overview node. The overview's
 * expense sub-pages and the trailing other-expense and submit pages appear only after the saved
 * step has passed the overview.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Utilities;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.UtilitiesExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class UtilitiesFlowBuilder : FlowBuilder
    {
        public UtilitiesFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) :
            base(claimDraft, parameter)
        {
            // The claim type on the shared parameter is overwritten with Other whatever the caller
            // passed in.
            parameter.SelectedClaimType = ClaimTypes.Other;
            DraftState = new UtilitiesDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();

            SetIsInternational();
        }

        /// <summary>
        /// Build page nodes for claim flow
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            ClaimStep step = DraftState.UserFlowState.step;

            // There is no destination branching here; the only choice-dependent part is the
            // overview's sub-pages.
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(UtilitiesEligibilityViewModel))));
            pageNodes.Add(CreateOverviewPageNode());

            // The same past-overview check gates the overview's sub-pages in
            // CreateOverviewPageNode, so the expense pages and these trailing pages appear
            // together.
            if (DraftState.IsStepAfterViewModelType(typeof(UtilitiesOverviewViewModel), step))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(UtilitiesSubmitClaimViewModel))));
            }

            return pageNodes;
        }
        private PageNode CreateOverviewPageNode()
        {
            var step = DraftState.UserFlowState.step;
            var node = new PageNode(DraftState.GetClaimStep(typeof(UtilitiesOverviewViewModel)));
            // Before the saved step passes the overview, the node has no sub-pages.
            if (DraftState.IsStepAfterViewModelType(typeof(UtilitiesOverviewViewModel), step))
            {
                node.AddPagesInCurrentPage(GetUSExpensesSteps());
            }
            return node;
        }

        /// <summary>
        /// Get steps for "USExpenses" screen
        /// </summary>
        private List<ClaimStep> GetUSExpensesSteps()
        {
            // Steps are grouped by category, and a type flag counts only when its category flag is
            // set; with hwg false, the wc, hc, ec and gc flags are ignored. Example: hwg true with
            // wc and gc set, pit false, and ot true with al set gives water, gas utility, then
            // alarm.
            var steps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.usCategories.hwg)
            {
                if (DraftState.UserFlowState.details.usHydroWaterGasExpenseTypes.wc)
                    steps.Add(DraftState.GetClaimStep(typeof(WaterExpenseViewModel)));
                if (DraftState.UserFlowState.details.usHydroWaterGasExpenseTypes.hc)
                    steps.Add(DraftState.GetClaimStep(typeof(HydroExpenseViewModel)));
                if (DraftState.UserFlowState.details.usHydroWaterGasExpenseTypes.ec)
                    steps.Add(DraftState.GetClaimStep(typeof(ElectricalExpenseViewModel)));
                if (DraftState.UserFlowState.details.usHydroWaterGasExpenseTypes.gc)
                    steps.Add(DraftState.GetClaimStep(typeof(GasUtilityExpenseViewModel)));
            }
            // Within this category the order is cs, ic, tc, and all of them follow any hydro,
            // water and gas steps.
            if (DraftState.UserFlowState.details.usCategories.pit)
            {
                if (DraftState.UserFlowState.details.usPhoneInternetTvExpenseTypes.cs)
                    steps.Add(DraftState.GetClaimStep(typeof(CableExpenseViewModel)));
                if (DraftState.UserFlowState.details.usPhoneInternetTvExpenseTypes.ic)
                    steps.Add(DraftState.GetClaimStep(typeof(InternetExpenseViewModel)));
                if (DraftState.UserFlowState.details.usPhoneInternetTvExpenseTypes.tc)
                    steps.Add(DraftState.GetClaimStep(typeof(TelephoneExpenseViewModel)));
            }
            // The other category comes last, hot tub before alarm; with no category set the method
            // returns an empty list.
            if (DraftState.UserFlowState.details.usCategories.ot)
            {
                if (DraftState.UserFlowState.details.usOtherExpenses.htc)
                    steps.Add(DraftState.GetClaimStep(typeof(HotTubExpenseViewModel)));
                if (DraftState.UserFlowState.details.usOtherExpenses.al)
                    steps.Add(DraftState.GetClaimStep(typeof(AlarmExpenseViewModel)));
            }

            return steps;
        }
    }
}
