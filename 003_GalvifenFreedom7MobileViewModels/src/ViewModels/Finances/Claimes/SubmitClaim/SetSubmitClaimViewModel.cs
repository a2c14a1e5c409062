/*
 * Builds the review cards for a Set claim from the SETDraftState in TravelDraftState: trip details
 * (posting and travel dates), travellers and an overview. There is no OnRefresh override, so no
 * move profile is fetched here, and trip details has no move type row. The destination and carrier
 * sections are hidden once, at construction.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SET;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class SetSubmitClaimViewModel : SubmitClaimViewModel
    {
        public override string OnSiteQuestionTitle => TextSource.GetText("WHAT_MODE_TRANSPORTATION");

        /// <summary>
        /// These flags are set only here, not in LoadAttributeLists, so later loads do not reset
        /// them if other code changes them.
        /// </summary>
        public SetSubmitClaimViewModel()
        {
            ToDestinationVisible = false;
            ToCarrierVisible = false;
        }

        protected override void LoadAttributeLists()
        {
            // A null or differently typed draft leaves AttributeLists unchanged.
            if (!(TravelDraftState is SETDraftState setDraft))
            {
                return;
            }

            var tripDetailsCard = new AttributeListModel
            {
                Title = TripDetailsTitle,
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("LOCATION_POSTING"),
                        Value = setDraft.PostingFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_TRAVELDATESLABEL"),
                        Value = setDraft.TravelDatesFormatted
                    }
                }
            };

            // If GetTravellerSummaries returns null, the null-conditional skips both Select and
            // ToList, so this card's Attributes is null rather than empty.
            var travellersCard = new AttributeListModel
            {
                Title = TravellersTitle,
                Attributes = GetTravellerSummaries()?.Select(
                    t =>
                    new AttributeModel
                    {
                        Attribute = t.Header,
                        Value = t.TravellerFormatted
                    }
                ).ToList()
            };

            var overviewCard = new AttributeListModel
            {
                Title = OverviewTitle,
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = setDraft.AnyMiscExpenseToAddFormatted
                    }
                }
            };

            // Clearing before adding stops reloads from duplicating cards. The cards appear as
            // trip details, travellers, overview.
            AttributeLists.Clear();
            AttributeLists.Add(tripDetailsCard);
            AttributeLists.Add(travellersCard);
            AttributeLists.Add(overviewCard);
        }
    }
}
