/*
 * Builds the ordered page nodes of a claim flow driven by SEEDraftState. The constructor sets the
 * selected claim type, creates the draft state for the draft's move id, refreshes its user flow
 * state and expenses from the draft, and then calls SetIsInternational. BuildPageNodes reads the
 * saved step and the spouseEmployment flags from that refreshed state. Child expense pages under
 * the overview, and the other-expense and submit pages, appear only once the saved step is past
 * the overview.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SEE;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.SEEExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class SEEFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// The order matters: DraftState must be assigned before the two refresh calls use it, and
        /// both refreshes run before SetIsInternational and before any later BuildPageNodes call
        /// reads UserFlowState.
        /// </summary>
        public SEEFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            parameter.SelectedClaimType = ClaimTypes.Other; //SEE is a Other Expense type
            DraftState = new SEEDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            SetIsInternational();
        }

        /// <summary>
        /// Returns the top-level nodes in flow order. For example, when IsStepAfterViewModelType
        /// reports false for the overview, the list holds four nodes: type, category, eligibility,
        /// and an overview with no children. When it reports true, the list holds six nodes, ending
        /// with other expense and submit.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            var currentStep = DraftState.UserFlowState.step;
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(SEEEligibilityViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            if (DraftState.IsStepAfterViewModelType(typeof(SEEOverviewViewModel), currentStep))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(SEESubmitClaimViewModel))));
            }
            return pageNodes;
        }

        /// <summary>
        /// Creates the overview node and attaches the selected expense pages under it only when the
        /// saved step is past the overview; before that the node has no child pages.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var currentStep = DraftState.UserFlowState.step;
            var overViewPageNode = new PageNode(DraftState.GetClaimStep(typeof(SEEOverviewViewModel)));
            if (DraftState.IsStepAfterViewModelType(typeof(SEEOverviewViewModel), currentStep))
            {
                overViewPageNode.AddPagesInCurrentPage(GetSEEExpensesSteps());
            }
            return overViewPageNode;
        }

        /// <summary>
        /// Adds one step for each spouseEmployment flag that is true, in the fixed order copy, cv,
        /// reg, and that order is the order handed to the overview node. For example, copy and reg
        /// true with cv false gives two steps. With no flag set the list is empty.
        /// </summary>
        private List<ClaimStep> GetSEEExpensesSteps()
        {
            var seeSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.spouseEmployment.copy)
            {
                seeSteps.Add(DraftState.GetClaimStep(typeof(CopyTransmittalViewModel)));
            }
            if (DraftState.UserFlowState.details.spouseEmployment.cv)
            {
                seeSteps.Add(DraftState.GetClaimStep(typeof(CVPrepViewModel)));
            }
            if (DraftState.UserFlowState.details.spouseEmployment.reg)
            {
                seeSteps.Add(DraftState.GetClaimStep(typeof(RegistrationNPAViewModel)));
            }
            return seeSteps;
        }
    }
}
