/*
 * Builds the read-only summary of an MTD claim that is shown before it is submitted, as titled
 * lists of label/value rows. OnRefresh fetches the move profile for the current move into
 * _moveProfile before it awaits the base refresh, so the move type row can come from that profile.
 * LoadAttributeLists reads the MTDDraftState and replaces AttributeLists with three lists in this
 * order: trip details, travellers and expenses.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.MTD;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class MtdSubmitClaimViewModel : SubmitClaimViewModel
    {
        protected override async Task OnRefresh()
        {
            try
            {
                // IsBusy is raised before the profile fetch and cleared in the finally block, so
                // it drops back even when the fetch or the base refresh throws.
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    // The profile is fetched only when a current move exists; otherwise
                    // _moveProfile keeps its earlier value.
                    var moveProfileViewModel = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    this._moveProfile = moveProfileViewModel;
                }
                // Awaited only after _moveProfile is assigned, so whatever the base refresh does
                // already sees the fetched profile.
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            // For any other draft type the method returns before AttributeLists.Clear, so the
            // lists shown earlier stay untouched.
            if (!(TravelDraftState is MTDDraftState draftState))
                return;

            var tripDetails = new AttributeListModel();
            tripDetails.Title = TextSource.GetText("TRIP_DETAILSTITLE");
            // The move type comes from the move profile, not the draft; with no profile or no
            // basic info the row value is null.
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("PRA_MOVETYPE"), Value = _moveProfile?.BasicInfo?.MoveType});
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("LOCATION_POSTING"), Value = draftState.PostingFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("TEXT_PACK"), Value = draftState.PackDateFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("TEXT_LOAD"), Value = draftState.LoadDateFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("TEXT_CLEAN"), Value = draftState.CleanDateFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("TEXT_LEAVE_FOR_DESTINATION"), Value = draftState.LeaveDateFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("ARRIVE_AT_DESTINATION"), Value = draftState.ArriveDateFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("TEXT_UNLOAD"), Value = draftState.UnloadDateFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("TEXT_UNPACK"), Value = draftState.UnpackDateFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.ASK_REQUEST_ADDITIONAL_PACK_LOAD_CLEAN_DATE), Value = draftState.RequestedAdditionalPackLoadCleanDate });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.AreYou_ConvertToDestination), Value = draftState.ShipPmvToDest });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("DO_YOU_HAVE_HOUSE_HOLD_GOODS"), Value = draftState.LtsStorage });
            // The storage dates row appears only when storage is selected, so trip details holds
            // 12 rows, or 13 with storage.
            if (draftState.IsLtsStorageSelected)
            {
                tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("TEXT_DATES"), Value = draftState.LtsStorageDatesFormatted });
            }

            var travellers = new AttributeListModel();
            travellers.Title = TextSource.GetText("CLAIMS_TRAVELLERSTITLE");
            // Adds one row per traveller summary, headed by the summary's own header; with no
            // summaries the list keeps its title and has no rows.
            foreach (var travellerSummary in GetTravellerSummaries())
            {
                travellers.Attributes.Add(new AttributeModel { Attribute = travellerSummary.Header, Value = travellerSummary.TravellerFormatted });
            }

            // Clearing waits until the first two lists are built, and expenses is appended after
            // them, so the order stays trip details, travellers, expenses.
            AttributeLists.Clear();
            AttributeLists.Add(tripDetails);
            AttributeLists.Add(travellers);

            var expenses = new AttributeListModel();
            expenses.Title = TextSource.GetText(LocalizationKeys.ExpenseDetails);
            expenses.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_OTHERSSUBTITLEB"), Value = draftState.DependantCareFormatted });
            expenses.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("WHAT_SERVICES_DID_YOU_SEE"), Value = draftState.PetServicesFormatted });
            // Read through TravelDraftState, which is the same object as draftState; the excess
            // baggage row is added only for international moves, so expenses holds 3 rows, or 4
            // for an international move.
            if (TravelDraftState.IsInternationalMoveType)
            {
                expenses.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("DID_YOU_INCURE_FEES"), Value = draftState.ExcessBaggageFormatted });
            }
            expenses.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"), Value = draftState.AnyMiscExpenseToAddFormatted });
            AttributeLists.Add(expenses);
        }
    }
}
