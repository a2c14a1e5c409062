/*
 * Builds the review cards shown before an Rtfs claim is submitted. A refresh first fetches the
 * current move's profile and stores it in _moveProfile, then runs the base refresh.
 * LoadAttributeLists turns the RTFSDraftState held in TravelDraftState into three cards: trip
 * details, travellers and an overview. The move type row is the only value read from the profile,
 * so the fetch has to finish before the cards can show it; every other row uses the draft's
 * preformatted strings.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using MvvmCross;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTFS;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class RtfsSubmitClaimViewModel : SubmitClaimViewModel
    {
        public override string HowDidTravel => TextSource.GetText("HOW_DID_YOU_TRAVEL_BACK");

        /// <summary>
        /// IsBusy stays true for the whole refresh. The finally block clears it even when the
        /// profile fetch or the base refresh throws, and with no catch the exception still reaches
        /// the caller.
        /// </summary>
        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                // With no current move, nothing is fetched and _moveProfile keeps its earlier
                // value, which may be null; the move type row then shows null through the ?.
                // chain.
                if (AppSettings.CurrentMove != null)
                {
                    var moveprofile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    _moveProfile = moveprofile;
                }

                // The base refresh is awaited only after _moveProfile is assigned, so anything it
                // triggers sees the newly fetched profile.
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            // This is set before the type check, so the overview card is switched on even when the
            // draft is not an RTFSDraftState.
            ShowOverviewCard = true;

            // A null draft, or a draft of any other type, leaves AttributeLists as it was, so
            // cards from an earlier load stay on screen.
            if (!(TravelDraftState is RTFSDraftState rtfsDraft))
            {
                return;
            }

            //Trip Detials
            var tripDetailsCard = new AttributeListModel
            {
                Title = TextSource.GetText("TRIP_DETAILSTITLE"),
                Attributes =
                {
                    new AttributeModel
                    {
                        // These rows go in through a collection initializer, which calls Add on
                        // the list Attributes already holds rather than replacing it. This move
                        // type row is the only one taken from the profile, and it is null when no
                        // profile has loaded.
                        Attribute = TextSource.GetText("PRA_MOVETYPE"),
                        Value = _moveProfile?.BasicInfo?.MoveType
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("LOCATION_POSTING"),
                        Value = rtfsDraft.PostingFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_TRAVELDATESLABEL"),
                        Value = rtfsDraft.TravelDatesFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("PRA_CLOSEDATE"),
                        Value = rtfsDraft.ClosingDateFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("TMEKAPISCAOAXCKT"),
                        Value = rtfsDraft.ListAgreementDateFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("OVBQUBPTWTWQEWLY"),
                        Value = rtfsDraft.AppraisedValueFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("MOVEPROFILE_LISTPRICE"),
                        Value = rtfsDraft.ListPriceFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("LVWGAQRUIRYEXAEW"),
                        Value = rtfsDraft.PossessionDateFormatted
                    }
                }
            };

            //Travellers
            var travellersCard = new AttributeListModel
            {
                Title = TextSource.GetText("CLAIMS_TRAVELLERSTITLE"),
            };

            // Each traveller is appended in the order GetTravellerSummaries yields them. An empty
            // sequence gives a card with a title and no rows.
            foreach (var travellerSummary in GetTravellerSummaries())
            {
                travellersCard.Attributes.Add
                (
                    new AttributeModel
                    {
                        Attribute = travellerSummary.Header,
                        Value = travellerSummary.TravellerFormatted
                    }
                );
            }

            //Overview
            var overviewCard = new AttributeListModel
            {
                Title = OverviewTitle,

                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = rtfsDraft.AnyMiscExpenseToAddFormatted
                    }
                }
            };

            // Clearing first stops repeated loads from stacking duplicate cards. The cards always
            // appear in this order: trip details, travellers, overview.
            AttributeLists.Clear();
            AttributeLists.Add(tripDetailsCard);
            AttributeLists.Add(travellersCard);
            AttributeLists.Add(overviewCard);
        }
    }
}
