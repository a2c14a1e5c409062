/*
 * Shows the review summary for an FC claim and refreshes the move profile before the base refresh
 * runs. OnRefresh marks the view busy, fetches the profile for the current move when there is one,
 * stores it in _moveProfile and then awaits the base refresh. LoadAttributeLists hides the
 * overview card and the destination and carrier sections. It then replaces AttributeLists with a
 * destination group holding the address and an other-services group holding the miscellaneous
 * expenses row.
 */
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.FC;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class FCSubmitClaimViewModel : SubmitClaimViewModel
    {
        /// <summary>
        /// Gets the expense details title.
        /// </summary>
        /// <value>The expense details title.</value>
        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        /// <summary>
        /// Called when the ViewModel is refreshed, triggered when networking detects a WIFI connection.
        /// </summary>
        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;
                
                // When AppSettings.CurrentMove is null, the fetch is skipped and _moveProfile
                // keeps whatever it held before.
                if (AppSettings.CurrentMove != null)
                {
                    var moveProfile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                
                    _moveProfile = moveProfile;    
                }
                
                // The profile is assigned before this call, so the base refresh already sees the
                // new value.
                await base.OnRefresh();
            }
            finally
            {
                // The finally block clears IsBusy even when the fetch or the base refresh throws.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads the attribute lists.
        /// </summary>
        protected override void LoadAttributeLists()
        {
            // These flags are cleared before the type check, so the sections stay hidden even when
            // the draft state is not an FCDraftState.
            ShowOverviewCard = false;
            ToDestinationVisible = false;
            ToCarrierVisible = false;

            var draftState = TravelDraftState as FCDraftState;
            if (draftState == null)
            {
                return;
            }

            var destinationDetailList = new AttributeListModel
            {
                Title = TextSource.GetText("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS")
            };

            destinationDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("PRA_DESTADDRESS"),
                Value = draftState.AddressDetailsFormatted
            });

            var otherList = new AttributeListModel
            {
                Title = TextSource.GetText("OTHER_SERVICES_TITLE"),
                Attributes = new System.Collections.Generic.List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = draftState.AnyMiscExpenseToAddFormatted
                    }
                }
            };

            // Clearing only after both groups are built means repeated loads replace the two
            // groups instead of adding them again.
            AttributeLists.Clear();
            AttributeLists.Add(destinationDetailList);
            AttributeLists.Add(otherList);
        }
    }
}
