/*
 * Builds the navigation page nodes for the RTDRA claim flow from a saved ClaimDraft. The
 * constructor sets the parameter's claim type to HomeExpenses, then creates and refreshes an
 * RTDRADraftState for the draft's MoveId so that BuildPageNodes can read its UserFlowState. The
 * fixed opening pages come first, then an overview node. The overview's expense sub-pages, plus
 * the OtherExpense and RTDRASubmitClaim pages, appear only once the saved step passes the
 * RTDRAOverview check.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTDRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.TDRAExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class RTDRAFlowBuilder : FlowBuilder
    {
        public RTDRAFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft,
            parameter)
        {
            // The claim type is written to the incoming parameter before the draft state exists,
            // overwriting any earlier selection.
            parameter.SelectedClaimType = ClaimTypes.HomeExpenses;
            DraftState = new RTDRADraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            SetIsInternational();
        }

        /// <summary>
        /// ClaimType, ClaimCategory, RTDRAEligibility and the overview node are always added. The
        /// last two pages share the overview node's gate, so a step that does not pass the
        /// RTDRAOverview check yields exactly four nodes.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            var step = DraftState.UserFlowState.step;
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RTDRAEligibilityViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            if (DraftState.IsStepAfterViewModelType(typeof(RTDRAOverviewViewModel), step))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RTDRASubmitClaimViewModel))));
            }

            return pageNodes;
        }

        /// <summary>
        /// The overview node gets expense sub-pages only when the saved step passes the
        /// RTDRAOverview check. Otherwise it is returned on its own.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var step = DraftState.UserFlowState.step;
            var rtdraPageNode =
                new PageNode(DraftState.GetClaimStep(typeof(RTDRAOverviewViewModel)));

            if (DraftState.IsStepAfterViewModelType(typeof(RTDRAOverviewViewModel), step))
            {
                var rtdraExpensesSteps = GetTDRAExpensesSteps();
                rtdraPageNode.AddPagesInCurrentPage(rtdraExpensesSteps);
            }

            return rtdraPageNode;
        }

        /// <summary>
        /// Adds one step for each set draServices flag, in the fixed order mi, pi, rmp, tps, ut,
        /// pm; details.draServices must be non-null. Example: with mi and ut set the result is
        /// [MortgageInterest, Utilities]. With no flag set the list is empty, and the overview gets
        /// no sub-pages.
        /// </summary>
        private List<ClaimStep> GetTDRAExpensesSteps()
        {
            List<ClaimStep> rtdraExpensesSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.draServices.mi)
            {
                rtdraExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(MortgageInterestViewModel)));
            }

            if (DraftState.UserFlowState.details.draServices.pi)
            {
                rtdraExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(PropertyInsuranceViewModel)));
            }

            if (DraftState.UserFlowState.details.draServices.rmp)
            {
                rtdraExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(RentalMobilePadViewModel)));
            }

            if (DraftState.UserFlowState.details.draServices.tps)
            {
                rtdraExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(TaxesPropertySchoolViewModel)));
            }

            if (DraftState.UserFlowState.details.draServices.ut)
            {
                rtdraExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(UtilitiesViewModel)));
            }

            if (DraftState.UserFlowState.details.draServices.pm)
            {
                rtdraExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(PropertyMaintenanceViewModel)));
            }

            return rtdraExpensesSteps;
        }
    }
}
