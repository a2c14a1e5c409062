/*
 * Builds the review summary for a DIT travel claim by overriding the base class's
 * LoadAttributeLists step. When the current draft state is a DITDraftState, it rebuilds
 * AttributeLists as three titled groups: trip details, one row per traveller from the inherited
 * GetTravellerSummaries, and other expenses. Each row pairs a label looked up by key through
 * TextSource with a preformatted value read from the draft state.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.DIT;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class DitSubmitClaimViewModel : SubmitClaimViewModel
    {
        /// <summary>
        /// Loads the attribute lists.
        /// </summary>
        protected override void LoadAttributeLists()
        {
            // The as cast yields null when TravelDraftState is missing or belongs to another claim
            // type. Returning then leaves AttributeLists exactly as it was, because the clear
            // below has not run yet.
            var draftState = TravelDraftState as DITDraftState;
            if (draftState == null)
            {
                return;
            }

            AttributeLists.Clear(); // doing this so that the same list doesn't get added again and again whenever we come on screen
            var tripDetailList = new AttributeListModel
            {
                Title = TextSource.GetText("TRIP_DETAILSTITLE"),
            };

            tripDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("LOCATION_POSTING"),
                Value = draftState.PostingFormatted
            });

            tripDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("CLAIMS_TRAVELDATESLABEL"),
                Value = draftState.TravelDatesFormatted
            });

            tripDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("CLAIMS_TEMPDUTYLABEL"),
                Value = draftState.TempDuty
            });

            // The dates row is added only when temp duty was selected. The trip group therefore
            // has four to six rows, depending on this flag and the leave flag. Both optional rows
            // share the TEXT_DATES label and are told apart only by the question they follow.
            if (draftState.IsTempDutySelected)
            {
                tripDetailList.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("TEXT_DATES"),
                    Value = draftState.TempDutyDatesFormatted
                });
            }

            tripDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("DIS_YOU_TAKE_LEAVE_CONJUCTION"),
                Value = draftState.TookLeave
            });

            // Same rule as for temp duty: when DidTakeLeave is false, the leave answer row stands
            // alone with no dates row after it.
            if (draftState.DidTakeLeave)
            {
                tripDetailList.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("TEXT_DATES"),
                    Value = draftState.LeaveDatesFormatted
                });
            }

            var travellerDetailList = new AttributeListModel
            {
                Title = TextSource.GetText("CLAIMS_TRAVELLERSTITLE")
            };  

            // Each summary becomes one row. With no travellers, the group is still added with its
            // title and no rows.
            foreach (TravellerSummaryModel summary in GetTravellerSummaries())
            {
                travellerDetailList.Attributes.Add(new AttributeModel
                {
                    Attribute = summary.Header,
                    Value = summary.TravellerFormatted
                });
            }

            var otherDetailList = new AttributeListModel
            {
                Title = TextSource.GetText("WMEQGOVVOPCYGUXJ")
            };

            otherDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("CLAIMS_OTHERSSUBTITLEB"),
                Value = draftState.DependantCareFormatted
            });

            otherDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("NYGDHFDHHVYQCQQE"),
                Value = draftState.TptForDependantCare
            });

            otherDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("CLAIMS_OTHERSSUBTITLEC"),
                Value = draftState.PetBoarding
            });
            otherDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("CLAIMS_OTHERSSUBTITLED"),
                Value = draftState.PhoneFaxInternet
            });

            otherDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                Value = draftState.AnyMiscExpenseToAddFormatted
            });

            // The groups are appended in this order, so trip details come first, travellers second
            // and other expenses last in AttributeLists.
            AttributeLists.Add(tripDetailList);
            AttributeLists.Add(travellerDetailList);
            AttributeLists.Add(otherDetailList);
        }
    }
}
