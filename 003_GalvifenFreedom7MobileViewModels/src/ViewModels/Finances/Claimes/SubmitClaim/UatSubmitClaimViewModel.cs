/*
 * Builds the summary cards shown before a UAT claim is submitted. When the draft is a
 * UATDraftState, it replaces AttributeLists with three cards in a fixed order: posting locations
 * and travel dates, then travellers, then an overview. The overview always lists unaccompanied
 * baggage and other expenses. It adds the shipment mode only when the draft flags baggage as
 * present.
 */
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.UAT;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class UatSubmitClaimViewModel : SubmitClaimViewModel
    {
        #region Ovverides

       protected override void LoadAttributeLists()
        {
            // The pattern match also fails when the draft state is null. In either case the
            // existing AttributeLists are left untouched.
            if (!(TravelDraftState is UATDraftState uatDraftState))
            {
                return;
            }

            var locationsAndDatesAttributeList = new AttributeListModel
            {
                Title = TripDetailsTitle,
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel { Attribute = "Locations (Posting)", Value = uatDraftState.PostingFormatted },
                    new AttributeModel { Attribute = TextSource.GetText("CLAIMS_TRAVELDATESLABEL"), Value = uatDraftState.TravelDatesFormatted }
                }
            };

            // If GetTravellerSummaries returns null, the null-conditional chain leaves Attributes
            // null instead of an empty list.
            var travellersAttributeList = new AttributeListModel
            {
                Title = TravellersTitle,
                Attributes = GetTravellerSummaries()
                    ?.Select(t => new AttributeModel { Attribute = t.Header, Value = t.TravellerFormatted})?.ToList()
            };

            var overviewAttributeList = new AttributeListModel
            {
                Title = OverviewTitle,
                Attributes = new List<AttributeModel> { 
                    new AttributeModel { Attribute = TextSource.GetText("CLAIMS_UAT_SUBMIT_UNACCOMPANIED_BAGGAGE"), Value = uatDraftState.HasUnaccompaniedBaggage}
                }
            };

            // The boolean flag decides whether the row appears, while the row above shows the
            // formatted HasUnaccompaniedBaggage value.
            if (uatDraftState.HasUnaccompaniedBaggageBool)
            {
                overviewAttributeList.Attributes.Add(new AttributeModel {
                    Attribute = TextSource.GetText("BAGGAGE_ASK_VM_TITLE"), 
                    Value = uatDraftState.BaggageShipmentMode
                });
            }
            
            // The other-expenses row is added after the optional baggage row, so it always ends
            // the overview card.
            overviewAttributeList.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"), Value = uatDraftState.AnyMiscExpenseToAddFormatted });

            // Clearing first means repeated loads replace the cards rather than append duplicates.
            AttributeLists.Clear();
            AttributeLists.Add(locationsAndDatesAttributeList);
            AttributeLists.Add(travellersAttributeList);
            AttributeLists.Add(overviewAttributeList);
        }

        #endregion

    }
}
