/*
 * Builds the review content for an SS claim: a single overview card with the other-expenses answer
 * from the SSDraftState in TravelDraftState. A refresh fetches the move profile before running the
 * base refresh, though this card does not use it. Loading switches off ShowOverviewCard and the
 * destination and carrier sections.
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
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SS;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class SSSubmitClaimViewModel : SubmitClaimViewModel
    {
        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        protected override async Task OnRefresh()
        {
            try
            {
                // IsBusy is reset in finally, so it clears even when the fetch or the base refresh
                // throws.
                IsBusy = true;

                if (AppSettings.CurrentMove != null)
                {
                    var moveprofile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    _moveProfile = moveprofile;
                }

                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            // These flags are applied before the type check, so they are off even for a mismatched
            // draft.
            ShowOverviewCard = false;
            ToDestinationVisible = false;
            ToCarrierVisible = false;

            // A null or differently typed draft returns early and leaves the current cards in
            // place.
            if (!(TravelDraftState is SSDraftState ssDraft))
            {
                return;
            }

            //Overview
            var overviewCard = new AttributeListModel
            {
                Title = TextSource.GetText("WMEQGOVVOPCYGUXJ"),

                Attributes = new List<AttributeModel>
                    {
                        new AttributeModel
                        {
                            Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                            Value = ssDraft.AnyMiscExpenseToAddFormatted
                        }
                    }
            };

            // After clearing, the overview card is the only card shown.
            AttributeLists.Clear();
            AttributeLists.Add(overviewCard);
        }
    }
}
