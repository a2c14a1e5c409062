/*
 * Builds the page list for the REI claim flow from a ClaimDraft. The constructor creates an
 * REIDraftState for the draft's MoveId and refreshes its user flow state. BuildPageNodes then
 * looks up one claim step for each page type.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MG;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.OtherExpense;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Rei;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class REIFlowBuilder : FlowBuilder
    {
        public REIFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            DraftState = new REIDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
        }

        /// <summary>
        /// The list is fixed, unlike in the other builders shown here: ClaimType, ClaimCategory,
        /// RealEstateIncentive, OtherExpense and ReiSubmitClaim, in that order. There is no check
        /// of the saved step and there are no nested sub-pages.
        /// </summary>
        public override List<PageNode> BuildPageNodes()
        {
            return new List<PageNode>
            {
                new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))),
                new PageNode(DraftState.GetClaimStep(typeof(ClaimCategoryViewModel))),
                new PageNode(DraftState.GetClaimStep(typeof(RealEstateIncentiveViewModel))),
                new PageNode(DraftState.GetClaimStep(typeof(OtherExpenseViewModel))),
                new PageNode(DraftState.GetClaimStep(typeof(ReiSubmitClaimViewModel))),
            };
        }
    }
}
