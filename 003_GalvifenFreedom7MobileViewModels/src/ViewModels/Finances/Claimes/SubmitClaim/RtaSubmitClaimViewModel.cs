/*
 * Builds the pre-submission summary of an RTA claim. OnRefresh fetches the current move's profile
 * before it awaits the base refresh, and LoadAttributeLists replaces AttributeLists with trip
 * details and travellers read from the RTADraftState. The class also supplies its own text for
 * HowDidTravel.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RTA;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class RtaSubmitClaimViewModel : SubmitClaimViewModel
    {
        public override string HowDidTravel => TextSource.GetText("HOW_DID_YOU_TRAVEL_P_R_A");

        protected override async Task OnRefresh()
        {
            try
            {
                // IsBusy clears in the finally block even if the fetch or the base refresh throws.
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    var moveProfileViewModel = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    this._moveProfile = moveProfileViewModel;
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
            // Only the overview card is hidden; destination and carrier visibility are not changed
            // here.
            ShowOverviewCard = false;

            // A draft of another type returns before Clear, so the earlier lists are kept.
            if (!(TravelDraftState is RTADraftState draftState))
                return;

            var tripDetails = new AttributeListModel();
            tripDetails.Title = TextSource.GetText("TRIP_DETAILSTITLE");
            // The move type comes from the profile fetched in OnRefresh and is null when no
            // profile was loaded.
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("PRA_MOVETYPE"), Value = _moveProfile?.BasicInfo?.MoveType});
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("LOCATION_POSTING"), Value = draftState.PostingFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_TRAVELDATESLABEL"), Value = draftState.TravelDatesFormatted });
            tripDetails.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE"), Value = draftState.AddressFormated });

            var travellers = new AttributeListModel();
            travellers.Title = TextSource.GetText("CLAIMS_TRAVELLERSTITLE");
            foreach (var travellerSummary in GetTravellerSummaries())
            {
                travellers.Attributes.Add(new AttributeModel { Attribute = travellerSummary.Header, Value = travellerSummary.TravellerFormatted });
            }

            // Only two lists are shown; unlike the MTD summary, this one adds no expenses list.
            AttributeLists.Clear();
            AttributeLists.Add(tripDetails);
            AttributeLists.Add(travellers);
        }
    }
}
