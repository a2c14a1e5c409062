/*
 * Base for claim flow builders. A subclass constructor creates the DraftState from a ClaimDraft
 * and fills the shared ClaimFlowParameter, then BuildPageNodes turns the draft's saved progress
 * into an ordered list of page nodes. UATDraftState and TravelDraftState are casts of that one
 * DraftState and return null when it is of another kind. SetIsInternational reads the current move
 * from AppSettings, writes Parameter.IsInternational and copies the opposite into
 * TravelDraftState, so it can only run once DraftState holds a TravelDraftState.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.UAT;
using Galvifen.Freedom7.Mobile.ViewModels.Utility.Constants;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation.FlowBuilders
{
    public abstract class FlowBuilder
    {
        protected readonly ClaimDraft ClaimDraft;

        public DraftState DraftState { get; protected set; }

        public UATDraftState UATDraftState
        {
            get
            {
                return DraftState as UATDraftState;
            }
        }

        public TravelDraftState TravelDraftState
        {
            get
            {
                return DraftState as TravelDraftState;
            }
        }

        protected ClaimFlowParameter Parameter
        {
            get;
            private set;
        }

        public FlowBuilder(ClaimDraft claimDraft, ClaimFlowParameter parameter)
        {
            ClaimDraft = claimDraft;
            Parameter = parameter;
        }

        public abstract List<PageNode> BuildPageNodes();

        protected void SetIsInternational()
        {
            var originProvince = AppSettings.CurrentMove?.OriginProvince
                                 ?? string.Empty;

            var destinationProvince = AppSettings.CurrentMove?.DestinationProvince
                                      ?? string.Empty;

            var country = "canada";

            var orCountry = AppSettings.CurrentMove?.OriginCountry?.ToLowerInvariant();
            var detCountry = AppSettings.CurrentMove?.DestinationCountry?.ToLowerInvariant();

            // A move is international unless both countries equal "canada" after lowercasing, so a
            // missing country (null) makes it international. A non-blank province that is not in
            // DomesticProvinces, compared in upper case, also makes it international. For example,
            // both countries "CANADA" with blank provinces gives false.
            Parameter.IsInternational =
                !(orCountry == country && detCountry == country) ||
                (!string.IsNullOrWhiteSpace(originProvince)
                 && !SharedConstants.DomesticProvinces
                                    .Contains(originProvince.ToUpperInvariant())) ||
                (!string.IsNullOrWhiteSpace(destinationProvince)
                 && !SharedConstants.DomesticProvinces
                                    .Contains(destinationProvince.ToUpperInvariant()));

            // This dereferences the TravelDraftState cast, so DraftState must already be a
            // TravelDraftState here.
            TravelDraftState.IsDomesticMealTravel = !Parameter.IsInternational;
        }
    }
}
