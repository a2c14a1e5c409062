/*
 * Builds the ordered list of navigation page nodes for the RE claim flow from a saved ClaimDraft.
 * The constructor creates an REDraftState for the draft's MoveId and refreshes it. BuildPageNodes,
 * CreateOverviewPageNode and GetREExpensesSteps then read DraftState.UserFlowState to decide which
 * pages exist. Later pages are added only when IsStepAfterViewModelType passes with the saved step
 * for REOverviewViewModel or TPSPViewModel, so the list depends on how far the saved step has
 * gone.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RE;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Overview;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses.GeneralEligibilityHomeowner;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class REFlowBuilder : FlowBuilder
    {
        /// <summary>
        /// BuildPageNodes and its helpers read DraftState.UserFlowState. The draft state must
        /// therefore be created and refreshed from claimDraft here, before any node is built.
        /// </summary>
        public REFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            DraftState = new REDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
            SetIsInternational();
        }

        /// <summary>
        /// ClaimType, GeneralEligibilityHomeowner and the overview node are always added.
        /// OtherExpense and RESubmitClaim are appended only when the TPSPViewModel check passes
        /// with the saved step. That is the same gate that adds the expense sub-pages in
        /// CreateOverviewPageNode, so both always appear together.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            List<PageNode> pageNodes = new List<PageNode>();
            var step = DraftState.UserFlowState.step;

            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(GeneralEligibilityHomeownerViewModel))));
            pageNodes.Add(CreateOverviewPageNode());
            if (DraftState.IsStepAfterViewModelType(typeof(TPSPViewModel), step))
            {
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))));
                pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(RESubmitClaimViewModel))));
            }

            return pageNodes;
        }

        /// <summary>
        /// Sub-pages are nested in two stages. The TPSP step is added once the saved step passes
        /// the REOverview check. The selected rental expense steps are added once it passes the
        /// TPSP check. Example: a step that passes the REOverview check but not the TPSP check
        /// yields an overview holding only the TPSP page.
        /// </summary>
        private PageNode CreateOverviewPageNode()
        {
            var step = DraftState.UserFlowState.step;
            var rePageNode =
                new PageNode(DraftState.GetClaimStep(typeof(REOverviewViewModel)));

            if (DraftState.IsStepAfterViewModelType(typeof(REOverviewViewModel), step))
            {
                var tspStep = DraftState.GetClaimStep(typeof(TPSPViewModel));
                rePageNode.AddPagesInCurrentPage(new List<ClaimStep>
                    { tspStep });
            }

            if (DraftState.IsStepAfterViewModelType(typeof(TPSPViewModel), step))
            { 
                var expensesSteps = GetREExpensesSteps();
                rePageNode.AddPagesInCurrentPage(expensesSteps);
            }

            return rePageNode;
        }

        /// <summary>
        /// Adds one step for each set rentalExpenses flag, in the fixed order ll, ria, riau, rsaf,
        /// ri, cd, co, cv. If no flag is set it returns an empty list, and the overview gets no
        /// expense pages.
        /// </summary>
        private IEnumerable<ClaimStep> GetREExpensesSteps()
        {
            List<ClaimStep> reExpensesSteps = new List<ClaimStep>();
            if (DraftState.UserFlowState.details.rentalExpenses.ll)
            {
                reExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(LeaseLiabilityExpenseViewModel)));
            }

            if (DraftState.UserFlowState.details.rentalExpenses.ria)
            {
                reExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(RentAdvanceExpenseViewModel)));
            }

            if (DraftState.UserFlowState.details.rentalExpenses.riau)
            {
                reExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(ParkingUtilitiesExpenseViewModel)));
            }

            // The rental search assistance page is added only when rentalExpenses.rsaf is set and
            // tsps.rsaf is not. If both are set, it is skipped.
            if (DraftState.UserFlowState.details.rentalExpenses.rsaf && !DraftState.UserFlowState.details.tsps.rsaf)
            {
                reExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(RentalSearchAssistanceViewModel)));
            }

            if (DraftState.UserFlowState.details.rentalExpenses.ri)
            {
                reExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(RentalInspectionViewModel)));
            }

            if (DraftState.UserFlowState.details.rentalExpenses.cd)
            {
                reExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(CleaningDestinationViewModel)));
            }

            if (DraftState.UserFlowState.details.rentalExpenses.co)
            {
                reExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(CleaningOriginViewModel)));
            }

            if (DraftState.UserFlowState.details.rentalExpenses.cv)
            {
                reExpensesSteps.Add(
                    DraftState.GetClaimStep(typeof(CreditVerificationViewModel)));
            }

            return reExpensesSteps;
        }
    }
}
