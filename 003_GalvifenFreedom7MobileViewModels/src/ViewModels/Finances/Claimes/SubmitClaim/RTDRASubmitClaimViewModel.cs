/*
 * Builds the pre-submission summary of an RTDRA claim. OnRefresh fetches the current move's
 * profile before it awaits the base refresh, and LoadAttributeLists replaces AttributeLists with a
 * closing-information list followed by an other-expenses list, both read from the RTDRADraftState.
 * The overview card and the destination and carrier sections are turned off.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTDRA;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class RTDRASubmitClaimViewModel : SubmitClaimViewModel
    {
        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        protected override async Task OnRefresh()
        {
            try
            {
                // IsBusy is reset in the finally block, so it clears even if the fetch or the base
                // refresh throws.
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    var moveProfileViewModel = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    this._moveProfile = moveProfileViewModel;
                }

                // Awaited after _moveProfile is stored; LoadAttributeLists in this class does not
                // read the profile.
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            // The flags are set before the type check, so a draft of another type still hides
            // these sections while the existing lists stay in place.
            ShowOverviewCard = false;
            ToDestinationVisible = false;
            ToCarrierVisible = false;
            if (!(TravelDraftState is RTDRADraftState draftState))
                return;

            AttributeLists.Clear();
            // This list gets no Title, unlike the expenses list; it holds seven rows in a fixed
            // order, from the closing date to the destination address.
            var closingInfo = new AttributeListModel();
            closingInfo.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.RTDRA_R_CLOSING_DATE), Value = draftState.ClosingDateFormatted });
            closingInfo.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.RTDRA_R_PRIMARY_RESIDENCE), Value = draftState.PossessionDateFormatted });
            closingInfo.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("COS_RED_DATE"), Value = draftState.COSDateFormatted });
            closingInfo.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.RTDRA_R_PACK_DATE), Value = draftState.PackDateFormatted });
            closingInfo.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.RTDRA_R_LOAD_DATE), Value = draftState.LoadDateFormatted });
            closingInfo.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.RTDRA_R_CLEAN_DATE), Value = draftState.CleanDateFormatted });
            closingInfo.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("PRA_DESTADDRESS"), Value = draftState.DestinationAddressDetailsFormatted });
            AttributeLists.Add(closingInfo);

            // Expenses holds one row, the answer about miscellaneous expenses.
            var expenses = new AttributeListModel()
            {
                Title = TextSource.GetText(LocalizationKeys.OtherExpensesTitle),
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = draftState.AnyMiscExpenseToAddFormatted
                    }
                }
            };
            AttributeLists.Add(expenses);
        }
    }
}
