/*
 * Builds the pre-submission summary of an RE claim, where the rows depend on whether the user owns
 * or rents. OnRefresh fetches the move profile, then loads two lookup dictionaries, origin
 * intentions chosen by ownership type and destination intentions, before it awaits the base
 * refresh. LoadAttributeLists maps the stored intention ids to display titles through those
 * dictionaries. It rebuilds the lists as origin details, an optional dependant-location section,
 * destination details and other expenses, and turns the overview card and both visibility flags
 * off.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.RE;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class RESubmitClaimViewModel : SubmitClaimViewModel
    {
        /// <summary>
        /// Filled in OnRefresh with either the homeowner or the renter intentions;
        /// LoadAttributeLists uses it to turn originIntention into a display title.
        /// </summary>
        private List<DictionaryItem> intentionDictionary;
        /// <summary>
        /// Lookup for destination intentions, loaded in OnRefresh and used for the destination
        /// details row.
        /// </summary>
        private List<DictionaryItem> destIntentionDictionary;

        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;
                if (AppSettings.CurrentMove != null)
                {
                    var moveProfileViewModel = await _moveProfileService?.GetMoveProfile(AppSettings.CurrentMove.MoveId);
                    this._moveProfile = moveProfileViewModel;
                }

                // When the draft is not an REDraftState, the method returns here, so neither
                // dictionary is loaded and base.OnRefresh is skipped; the finally block still
                // clears IsBusy.
                if (!(TravelDraftState is REDraftState draftState))
                    return;

                // Only the exact value "ho" selects the homeowner intention list; any other value,
                // including a null ownership type, loads the renter list.
                if (draftState.UserFlowState?.details?.typeOfOwnership == "ho")
                {
                    intentionDictionary = await _dictionaryService.Get("principleresidenceintensions");
                }
                else
                {
                    intentionDictionary = await _dictionaryService.Get("renterintensions");
                }

                // Both dictionaries are awaited before base.OnRefresh, so they are filled by the
                // time the base refresh runs.
                destIntentionDictionary = await _dictionaryService.Get("destinationintensions");
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            // These flags are cleared before the type check, so they stay off even when the draft
            // is not an REDraftState and the lists are left as they were.
            ShowOverviewCard = false;
            ToDestinationVisible = false;
            ToCarrierVisible = false;

            if (!(TravelDraftState is REDraftState reDraft))
                return;

            AttributeLists.Clear();
            var reOrginModel = new AttributeListModel
            {
                Title = TextSource.GetText("RENTAL_EXPENSES_ORIGIN_DETAILS_TITLE")
            };

            reOrginModel.Attributes.Add(new AttributeModel
            { Attribute = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"), Value = reDraft.OriginAddressFormatted });
            // The ownership and intention rows go into the origin list only when there is no
            // dependant address; otherwise they move to the dependant section below, and the
            // origin list holds just the address.
            if (string.IsNullOrEmpty(reDraft.LocationOfDependantAddressFormatted))
            {
                if (reDraft.UserFlowState?.details?.typeOfOwnership == "ho")
                {
                    reOrginModel.Attributes.Add(new AttributeModel
                    { Attribute = TextSource.GetText("ARE_YOU_HOME_OWNER_RENTER"), Value = TextSource.GetText("MOVEPROFILE_HOMEOWNER") });
                }

                // Here renter rows are added only for "re", so an ownership type that is neither
                // "ho" nor "re" adds no ownership rows, only the intention row. For example, "re"
                // with no dependant address gives five origin rows: address, renter, lease start,
                // lease end and intention.
                if (reDraft.UserFlowState?.details?.typeOfOwnership == "re")
                {
                    reOrginModel.Attributes.Add(new AttributeModel
                    { Attribute = TextSource.GetText("ARE_YOU_HOME_OWNER_RENTER"), Value = TextSource.GetText("PRAHOMEOWNERRENTERDICT_RENTER") });

                    reOrginModel.Attributes.Add(new AttributeModel
                    { Attribute = TextSource.GetText("RENTAL_STARTDATE_LABEL"), Value = reDraft.LeaseStartDateFormatted });

                    reOrginModel.Attributes.Add(new AttributeModel
                    { Attribute = TextSource.GetText("RENTAL_ENDDATE_LABEL"), Value = reDraft.LeaseEndDateFormatted });
                }

                // When the intention id matches no dictionary entry, FirstOrDefault returns null
                // and the ?. leaves the row value null.
                reOrginModel.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("MOVEPROFILE_RENTERINTENTION"),
                    Value = intentionDictionary.FirstOrDefault(x =>
                        x.Id == reDraft.UserFlowState?.details?.originIntention)?.Title
                });
            }

            AttributeLists.Add(reOrginModel);
            // The dependant section is built only when a dependant address exists; it repeats the
            // origin rows but treats every ownership type other than "ho" as a renter.
            if (!string.IsNullOrEmpty(reDraft.LocationOfDependantAddressFormatted))
            {
                var depDetailsModel = new AttributeListModel
                {
                    Title = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE")
                };

                depDetailsModel.Attributes.Add(new AttributeModel
                { Attribute = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE"), Value = reDraft.LocationOfDependantAddressFormatted });
                if (reDraft.UserFlowState?.details?.typeOfOwnership == "ho")
                {
                    depDetailsModel.Attributes.Add(new AttributeModel
                    { Attribute = TextSource.GetText("ARE_YOU_HOME_OWNER_RENTER"), Value = TextSource.GetText("MOVEPROFILE_HOMEOWNER") });
                }
                else
                {
                    depDetailsModel.Attributes.Add(new AttributeModel
                    { Attribute = TextSource.GetText("ARE_YOU_HOME_OWNER_RENTER"), Value = TextSource.GetText("PRAHOMEOWNERRENTERDICT_RENTER") });

                    depDetailsModel.Attributes.Add(new AttributeModel
                    { Attribute = TextSource.GetText("RENTAL_STARTDATE_LABEL"), Value = reDraft.LeaseStartDateFormatted });

                    depDetailsModel.Attributes.Add(new AttributeModel
                    { Attribute = TextSource.GetText("RENTAL_ENDDATE_LABEL"), Value = reDraft.LeaseEndDateFormatted });
                }

                // Uses the origin intention and the origin dictionary, the same lookup as the
                // origin list.
                depDetailsModel.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("MOVEPROFILE_RENTERINTENTION"),
                    Value = intentionDictionary.FirstOrDefault(x => x.Id == reDraft.UserFlowState?.details?.originIntention)?.Title
                });
                AttributeLists.Add(depDetailsModel);
            }

            var reDestModel = new AttributeListModel
            {
                Title = TextSource.GetText("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS")
            };
            // The destination intention id is resolved through destIntentionDictionary; with no
            // match the value is null.
            reDestModel.Attributes.Add(new AttributeModel
            {
                Attribute = TextSource.GetText("MOVEPROFILE_RENTERINTENTION"),
                Value = destIntentionDictionary.FirstOrDefault(x =>
                    x.Id == reDraft.UserFlowState?.details?.destinationIntention)?.Title
            });
            AttributeLists.Add(reDestModel);

            // Expenses has a single row, so the final layout has three lists, or four when the
            // dependant section is present.
            var expenses = new AttributeListModel()
            {
                Title = TextSource.GetText(LocalizationKeys.OtherExpensesTitle),
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = reDraft.AnyMiscExpenseToAddFormatted
                    }
                }
            };
            AttributeLists.Add(expenses);
        }
    }
}
