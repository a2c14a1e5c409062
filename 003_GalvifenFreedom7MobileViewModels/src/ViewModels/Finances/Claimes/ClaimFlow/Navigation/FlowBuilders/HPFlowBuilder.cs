/*
 * Builds the page list for the home-purchase claim flow. The constructor forces the claim type to
 * home expenses and loads an HPDraftState from the draft. BuildPageNodes then lists seven fixed
 * category pages and a summary node. Once the saved step is past the summary, the summary gets the
 * TSPS service steps filtered by the user's flow, and the miscellaneous-expense and submit pages
 * are appended. Unlike the HHT builder, it does not compute the international flag.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HHT;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HP;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MortgageAndFinancing;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.LegalAndTax;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Inspecetions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherServices;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseSummary;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseMiscellaneousExpanse;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;
using Galvifen.Freedom7.Web.Finance1Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class HPFlowBuilder : FlowBuilder
    {
        public HPFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            // This is set on the argument, which the base constructor has already stored as
            // Parameter.
            parameter.SelectedClaimType = ClaimTypes.HomeExpenses;
            DraftState = new HPDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
            DraftState.RefreshFlowExpenses();
        }

        public override List<PageNode> BuildPageNodes()
        {
            var pages = new List<PageNode>();
            var step = DraftState.UserFlowState.step;

            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(HomeExpensesGeneralInfoHPViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(MortgageFinancingCategoryViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(LegalAndTaxCategoryViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(InspectionsCategoryViewModel))));
            pages.Add(new PageNode(DraftState.GetClaimStep(typeof(OtherServicesCategoryViewModel))));
            
            pages.Add(CreateOverviewPageNode());

            // The last two pages appear only after the saved step has passed the summary. For
            // example, a draft still on a category page yields eight nodes, and one past the
            // summary yields ten.
            if (DraftState.IsStepAfterViewModelType(typeof(HomePurchaseSummaryViewModel), step))
            {
                pages.Add(new PageNode(DraftState.GetClaimStep(typeof(HPMiscellaneousExpanseViewModel))));
                pages.Add(new PageNode(DraftState.GetClaimStep(typeof(HPSubmitClaimViewModel))));
            }
            return pages;
        }

        private PageNode CreateOverviewPageNode()
        {
            var step = DraftState.UserFlowState.step;

            var pageNode = new PageNode(DraftState.GetClaimStep(typeof(HomePurchaseSummaryViewModel)));

            // The cast always succeeds because this class's constructor sets DraftState to an
            // HPDraftState. The filtered steps are computed even when they end up unused.
            var hpDraftState = DraftState as HPDraftState;
            var steps = hpDraftState.GetStepsFilterByUserFlow(hpDraftState.GetTSPSServices());

            if (DraftState.IsStepAfterViewModelType(typeof(HomePurchaseSummaryViewModel), step))
            {
                pageNode.AddPagesInCurrentPage(steps);
            }

            return pageNode;
        }
    }
}
