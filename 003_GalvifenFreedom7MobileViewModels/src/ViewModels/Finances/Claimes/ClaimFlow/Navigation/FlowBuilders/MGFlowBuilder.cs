/*
 * Builds the page list for a draft whose flow uses the movement grant page: a claim type node
 * followed by a movement grant node, with nothing conditional. The constructor creates an
 * MGDraftState for the draft's move and refreshes its user flow state. Unlike the other two
 * builders here, it leaves the parameter's selected claim type unchanged and does not refresh flow
 * expenses.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimCategory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.ClaimType;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MG;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.MovementGrant;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public class MGFlowBuilder : FlowBuilder
    {
        public MGFlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter) : base(claimDraft, parameter)
        {
            DraftState = new MGDraftState(claimDraft.MoveId);
            DraftState.RefreshUserFlowState(claimDraft);
        }

        public override List<PageNode> BuildPageNodes()
        {
            var pageNodes = new List<PageNode>();
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(ClaimTypeViewModel))));
            pageNodes.Add(new PageNode(DraftState.GetClaimStep(typeof(MovementGrantViewModel))));
            return pageNodes;
        }
    }
}
