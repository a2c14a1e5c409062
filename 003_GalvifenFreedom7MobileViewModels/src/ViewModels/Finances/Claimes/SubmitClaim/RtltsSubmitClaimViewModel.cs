/*
 * Builds the review cards shown before an Rtlts claim is submitted. A refresh first loads the
 * current move's profile into _moveProfile, then runs the base refresh. LoadAttributeLists reads
 * the RTLTSDraftState from TravelDraftState and produces trip details, travellers and overview
 * cards. Trip details adds the draft's formatted answers on HgAndE and on whether the origin and
 * destination homes are furnished. Unlike the Rtfs version, it never touches ShowOverviewCard.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using MvvmCross;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTLTS;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class RtltsSubmitClaimViewModel : SubmitClaimViewModel
    {
        /// <summary>
        /// IsBusy is cleared in finally, so a failed fetch or base refresh cannot leave the screen
        /// busy. There is no catch, so the exception still propagates.
        /// </summary>
        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;

                // Without a current move, no fetch happens and _moveProfile keeps its previous
                // value, possibly null.
                if (AppSettings.CurrentMove != null)
                {
                    var moveprofile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    _moveProfile = moveprofile;
                }

                // The profile is stored before the base refresh is awaited, so work started by the
                // base refresh sees it.
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            // A null or differently typed draft returns early and leaves AttributeLists unchanged,
            // so cards from an earlier load remain.
            if (!(TravelDraftState is RTLTSDraftState rtltsDraft))
            {
                return;
            }

            //Trip details
            var tripDetailsCard = new AttributeListModel
            {
                Title = TripDetailsTitle,
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        // This is the only row read from the move profile; the ?. chain yields
                        // null when no profile is loaded.
                        Attribute = TextSource.GetText("PRA_MOVETYPE"),
                        Value = _moveProfile?.BasicInfo?.MoveType
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("LOCATION_POSTING"),
                        Value = rtltsDraft.PostingFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_TRAVELDATESLABEL"),
                        Value = rtltsDraft.TravelDatesFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("DO_YOU_HAVE_HGE_LONG_TERM"),
                        Value = rtltsDraft.HaveHgAndEFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("IS_YOUR_ORIGIN_HOME_FURNISHED"),
                        Value = rtltsDraft.IsOriginHomeFurnishedFormatted
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("IS_YOUR_DESTINATION_HOME_FURNISHED"),
                        Value = rtltsDraft.IsDestinationHomeFurnishedFormatted
                    }
                }
            };

            //Travellers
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

            //Overview
            var overviewCard = new AttributeListModel
            {
                Title = OverviewTitle,
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = rtltsDraft.AnyMiscExpenseToAddFormatted
                    }
                }
            };

            // The travellers card gets a new list built by Select. If GetTravellerSummaries
            // returns null, the null-conditional skips ToList and that card's Attributes is null.
            // Clearing first keeps reloads from duplicating cards, and the order is trip details,
            // travellers, overview.
            AttributeLists.Clear();
            AttributeLists.Add(tripDetailsCard);
            AttributeLists.Add(travellersCard);
            AttributeLists.Add(overviewCard);
        }
    }
}
