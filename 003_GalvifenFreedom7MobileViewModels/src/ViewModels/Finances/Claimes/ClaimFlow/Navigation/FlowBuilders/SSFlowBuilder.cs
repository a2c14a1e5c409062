/*
 * Builds the ordered page nodes of a claim flow driven by SSDraftState, which has no eligibility
 * page. The constructor sets the selected claim type to Other, creates the draft state for the
 * draft's move id, refreshes its user flow state and expenses, and calls SetIsInternational.
 * BuildPageNodes lists type, category and overview nodes. Once the saved step is past the
 * overview, the overview gets one child page per chosen sundry expense, and the other-expense and
 * submit nodes are added.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SS;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MedicalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Sundry;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class SSFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// Same sequence as the other builders: DraftState is created before both refreshes use it,
        /// and SetIsInternational runs last, on the refreshed state.
        /// </summary>
        public SSFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            parameter.SelectedClaimType = ClaimTypes.Other;
            DraftState = new SSDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            SetIsInternational();
        }

        /// <summary>
        /// Unlike the other flows, no eligibility node is added, so the list holds three nodes
        /// while the saved step is not past the overview and five once it is. The overview is
        /// always third.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            var currentStep = DraftState.UserFlowState.step;
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            if (DraftState.IsStepAfterViewModelType(typeof(SSOverviewViewModel), currentStep))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(SSSubmitClaimViewModel))));
            }
            return pageNodes;
        }

        /// <summary>
        /// Attaches the sundry expense pages to the overview only when the saved step is past the
        /// overview, so an earlier draft shows the overview with no child pages.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var currentStep = DraftState.UserFlowState.step;
            var overViewPageNode = new PageNode(DraftState.GetClaimStep(typeof(SSOverviewViewModel)));
            if (DraftState.IsStepAfterViewModelType(typeof(SSOverviewViewModel), currentStep))
            {
                overViewPageNode.AddPagesInCurrentPage(GetSSExpensesSteps());
            }
            return overViewPageNode;
        }

        /// <summary>
        /// Checks the seven sundryExpenses flags in a fixed order: caa, atm, ca, cc, tmd, oc, sc.
        /// Each true flag adds its page, and the pages keep that order. For example, atm and sc
        /// true gives two steps, ATM first. With all flags false the list is empty.
        /// </summary>
        private List<ClaimStep> GetSSExpensesSteps()
        {
            var ssSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.sundryExpenses.caa)
            {
                ssSteps.Add(DraftState.GetClaimStep(typeof(AntiquesAppraisalViewModel)));
            }
            if (DraftState.UserFlowState.details.sundryExpenses.atm)
            {
                ssSteps.Add(DraftState.GetClaimStep(typeof(AutomatedTellerMachineViewModel)));
            }
            if (DraftState.UserFlowState.details.sundryExpenses.ca)
            {
                ssSteps.Add(DraftState.GetClaimStep(typeof(ChangeOfAddressViewModel)));
            }
            if (DraftState.UserFlowState.details.sundryExpenses.cc)
            {
                ssSteps.Add(DraftState.GetClaimStep(typeof(CratingChargesViewModel)));
            }
            if (DraftState.UserFlowState.details.sundryExpenses.tmd)
            {
                ssSteps.Add(DraftState.GetClaimStep(typeof(TransferMedicalExpenseViewModel)));
            }
            if (DraftState.UserFlowState.details.sundryExpenses.oc)
            {
                ssSteps.Add(DraftState.GetClaimStep(typeof(OverweightCostsViewModel)));
            }
            if (DraftState.UserFlowState.details.sundryExpenses.sc)
            {
                ssSteps.Add(DraftState.GetClaimStep(typeof(SITCostsViewModel)));
            }
            return ssSteps;
        }
    }
}
