/*
 * Builds the review summary for an HHT claim by overriding LoadAttributeLists. When the draft
 * state is an HHTDraftState, it replaces AttributeLists with three groups: trip details, one row
 * per traveller from GetTravellerSummaries, and other expenses. Compared with the DIT summary, the
 * trip group adds rows for ExtendedHht and HhtAfterCos, and the other group adds a
 * ModifiedTravelDates row. Labels come from TextSource by key, and values are preformatted strings
 * from the draft state.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.HHT;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class HhtSubmitClaimViewModel : SubmitClaimViewModel
    {
        /// <summary>
        /// Loads the attribute lists.
        /// </summary>
        protected override void LoadAttributeLists()
        {
            // A null result comes from a missing draft or a draft of another claim type. The
            // method then returns before the clear, so the previous groups remain in
            // AttributeLists.
            var draftState = TravelDraftState as HHTDraftState;
            if (draftState == null)
            {
                return;
            }

            var tripDetailList = new AttributeListModel
            {
                Title = TextSource.GetText("TRIP_DETAILSTITLE")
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
                Attribute = TextSource.GetText("DID_YOU_TAKE_EXTENDED_HH"),
                Value = draftState.ExtendedHht
            });

            tripDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("CLAIMS_TEMPDUTYLABEL"),
                Value = draftState.TempDuty
            });

            // Each TEXT_DATES row follows its yes/no answer only when the matching flag is set.
            // With both temp duty and leave selected, the trip group holds two rows with the same
            // label, told apart only by position.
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
                Attribute = TextSource.GetText("CLAIMS_LEAVEHHTLABEL"),
                Value = draftState.TookLeave
            });

            if (draftState.DidTakeLeave)
            {
                tripDetailList.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("TEXT_DATES"),
                    Value = draftState.LeaveDatesFormatted
                });
            }

            tripDetailList.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("IAADJHOCQJIAULKV"),
                Value = draftState.HhtAfterCos
            });

            // This row has a label but no Value, so it acts as a notice shown only when
            // IsCosSelected is true. The trip group holds six fixed rows, so with all three flags
            // set it reaches nine.
            if (draftState.IsCosSelected)
            {
                tripDetailList.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("THIS_CLAIM_OVER_EXPENSE")
                });
            }

            var travellerDetailList = new AttributeListModel
            {
                Title = TextSource.GetText("CLAIMS_TRAVELLERSTITLE")
            };

            // With no traveller summaries, the traveller group is still added, holding only its
            // title.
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
                Attribute = TextSource.GetText("CLAIMS_OTHERSSUBTITLEA"),
                Value = draftState.ModifiedTravelDates
            });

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

            // The clear runs after all three groups are built, so calling this method again
            // replaces the groups instead of appending copies. The groups keep the order trip,
            // travellers, then other.
            AttributeLists.Clear();
            AttributeLists.Add(tripDetailList);
            AttributeLists.Add(travellerDetailList);
            AttributeLists.Add(otherDetailList);
        }
    }
}
