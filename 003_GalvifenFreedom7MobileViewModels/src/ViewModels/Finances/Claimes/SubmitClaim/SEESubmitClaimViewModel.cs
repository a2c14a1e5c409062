/*
 * Builds the review cards for an SEE claim: a spouse details card (name, date of birth, location)
 * and an overview card, both from the SEEDraftState in TravelDraftState. A refresh still fetches
 * the move profile before the base refresh, but nothing in LoadAttributeLists here reads
 * _moveProfile. Loading also turns off ShowOverviewCard and the destination and carrier sections.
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
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.SEE;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class SEESubmitClaimViewModel : SubmitClaimViewModel
    {
        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        protected override async Task OnRefresh()
        {
            try
            {
                // The finally block resets IsBusy whether the fetch and base refresh succeed or
                // throw.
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
            // These three flags are set before the type check, so they are turned off even when
            // the draft is not an SEEDraftState.
            ShowOverviewCard = false;

            ToDestinationVisible = false;
            ToCarrierVisible = false;

            // On a null or differently typed draft the method returns before clearing, so earlier
            // cards stay in AttributeLists.
            if (!(TravelDraftState is SEEDraftState seeDraft))
            {
                return;
            }

            // The list is cleared only after the draft type is confirmed. Each card is added as
            // soon as it is built, spouse details first and then the overview.
            AttributeLists.Clear();

            //Spouse information
            var spouseInformaitonCard = new AttributeListModel
            {
                Title = TextSource.GetText("TITLE_SPOUSE_DETAILS"),

                Attributes =
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("_MOBILE_TASKNAME"),
                        Value = seeDraft.FullNameFormatted,
                    },
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("MOVEPROFILE_DOB"),
                       Value = seeDraft.DateOfBirthFormatted,
                    },
                    new AttributeModel
                    {
                        Attribute =  TextSource.GetText("CLAIMS_LOCATIONTITLE"),
                        Value = seeDraft.LocationFormatted,
                    }
                }
            };
            AttributeLists.Add(spouseInformaitonCard);

            // The overview card uses its own localized title instead of OverviewTitle, and it
            // holds a single row for other expenses.
            var overviewCard = new AttributeListModel
            {
                Title = TextSource.GetText("WMEQGOVVOPCYGUXJ"),

                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = seeDraft.AnyMiscExpenseToAddFormatted
                    }
                }
            };

            AttributeLists.Add(overviewCard);
        }
    }
}
