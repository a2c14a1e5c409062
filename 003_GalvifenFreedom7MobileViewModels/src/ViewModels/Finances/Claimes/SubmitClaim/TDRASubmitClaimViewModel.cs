/*
 * Adapts the claim summary screen to TDRA drafts. Before the shared refresh runs, it loads the
 * move profile for the current move. Because LoadAttributeLists runs after the shared loading, its
 * override replaces the generic layout. It hides the overview card, destination and carrier rows,
 * and then, for a TDRA draft only, builds attribute lists: an untitled timeline of five dates, the
 * origin address with appraisal date and value, a second address list only when isDepHge is true,
 * and an overview list holding the miscellaneous-expense answer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.TDRA;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Comparers;
using Galvifen.Freedom7.Web.Finance1Models;
using Galvifen.Freedom7.Web.FinanceModels.Extensions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class TDRASubmitClaimViewModel: SubmitClaimViewModel
    {
        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;
                // The profile is fetched only when a current move exists; otherwise _moveProfile
                // keeps whatever value it already had.
                if (AppSettings.CurrentMove != null)
                {
                    Services.DTO.MoveProfile.MoveProfile profile = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    _moveProfile = profile;
                }

                // The profile is loaded before the base refresh, so it is already set when the
                // base class builds the summary.
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            // Set before the type check, so these sections are hidden even when the draft is not
            // TDRA. ToCarrierVisible also overrides the value LoadExpenses set during the base
            // refresh.
            ShowOverviewCard = false;
            ToDestinationVisible = false;
            ToCarrierVisible = false;
            if (!(TravelDraftState is TDRADraftState draftState))
            {
                return;
            }
            // Cleared only for TDRA drafts, so repeated refreshes rebuild the lists instead of
            // appending duplicates.
            AttributeLists.Clear();
            // Lists and attributes appear in the order they are added: timeline first, then origin
            // address, the optional second address, and the overview last.
            var timeLine = new AttributeListModel
            {
                Title = string.Empty,
            };
            timeLine.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText(LocalizableStrings.DATE_OFFICIAL_POS),
                Value = draftState.PossessionDateFormatted
            });
            timeLine.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText(LocalizableStrings.EXPENSE_DETAILS_LIST_AGREEMENT),
                Value = draftState.ListAgreementDateFormatted
            });
            timeLine.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText(LocalizableStrings.QUOTE_DATE_COMPLETE_OF_PACK),
                Value = draftState.PackDateFormatted
            });
            timeLine.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText(LocalizableStrings.DATE_LOAD),
                Value = draftState.LoadDateFormatted
            });
            timeLine.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText(LocalizableStrings.DATE_FINAL_RESIDENCE),
                Value = draftState.CleanDateFormatted
            });
            AttributeLists.Add(timeLine);
            var originAddress = new AttributeListModel
            {
                Title = TextSource.GetText("RENTAL_EXPENSES_ORIGIN_ADDRESS_TITLE"),
            };
            // The address row has an empty label, so only the formatted address is shown.
            originAddress.Attributes.Add(new AttributeModel
            {
                Attribute = "",
                Value = draftState.OriginAddressDetailsFormatted
            });
            originAddress.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText(LocalizableStrings.DATE_OF_APPRAISAL),
                Value = draftState.AppraisalDateFormatted
            });
            originAddress.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText(LocalizableStrings.VALUE_APPRAISAL),
                Value = draftState.AppraisedValueFormatted
            });
            AttributeLists.Add(originAddress);
            // Comparing with true treats a null isDepHge as false, so this list is then left out.
            if (draftState.UserFlowState.details.isDepHge == true)
            {
                var loDAddress = new AttributeListModel
                {
                    Title = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE"),
                };
                loDAddress.Attributes.Add(new AttributeModel
                {
                    Attribute = "",
                    Value = draftState.LoDAddressDetailsFormatted,
                });
                AttributeLists.Add(loDAddress);
            }
            // Unlike the lists above, this one sets its Attributes collection directly in the
            // initializer with a single row.
            var expenses = new AttributeListModel
            {
                Title = TextSource.GetText(LocalizableStrings.OVERVIE_OVERVIEWTITLE),
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = draftState.AnyMiscExpenseToAddFormatted
                    },
                },
            };
            AttributeLists.Add(expenses);

        }   

    }
}
