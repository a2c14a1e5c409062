/*
 * Prepares the submit summary for a utilities claim. Refresh sets the busy flag, fetches the move
 * profile for the current move when one is set, and then runs the base refresh. LoadAttributeLists
 * hides the overview card and the destination and carrier sections. For a UtilitiesDraftState it
 * rebuilds the cards in this order: origin address if present, destination address always, the
 * dependant's location if present, and finally other services.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.DraftStates.Utilities;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class UtilitiesSubmitClaimViewModel : SubmitClaimViewModel
    {
        #region Properties

        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        #endregion

        protected override async Task OnRefresh()
        {
            try
            {
                IsBusy = true;
                // With no current move, _moveProfile is not reassigned and keeps whatever it held
                // before.
                if(Services.Helpers.AppSettings.CurrentMove != null)
                    _moveProfile = await _moveProfileService?.GetMoveProfile(Services.Helpers.AppSettings.CurrentMove.MoveId);
                // The base refresh runs after the profile fetch, so anything it triggers sees the
                // updated profile.
                await base.OnRefresh();
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override void LoadAttributeLists()
        {
            // These three flags are set before the type check, so the sections stay hidden even
            // when the draft is not a utilities draft.
            ShowOverviewCard = false;

            ToDestinationVisible = false;

            ToCarrierVisible = false;
            if (!(TravelDraftState is UtilitiesDraftState utilitiesDraftState))
            {
                return;
            }
            // The lists are cleared only after the type check passes. For any other draft type the
            // previous cards remain.
            AttributeLists.Clear();

                // A null or empty origin address drops the whole origin card, not just its row.
                if (!string.IsNullOrEmpty(utilitiesDraftState.OriginAddressFormatted))
                {
                    var originAttributeList = new AttributeListModel
                    {
                        Title = TextSource.GetText("HOME_SALE_ORIGIN_DETAILS_TITLE")
                    };

                    originAttributeList.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("RENTAL_EXPENSES_ORIGIN_ADDRESS_TITLE"),
                        Value = utilitiesDraftState.OriginAddressFormatted
                    });

                    AttributeLists.Add(originAttributeList);
                }

                // The destination card is always added, even when its formatted address is null or
                // empty.
                var destinationAttributeList = new AttributeListModel
                {
                    Title = TextSource.GetText("PRA_DESTDETAILPAGE")
                };

                destinationAttributeList.Attributes.Add(new AttributeModel
                {
                    Attribute = TextSource.GetText("PRA_DESTADDRESS"),
                    Value = utilitiesDraftState.DestinationAddressFormatted
                });

                AttributeLists.Add(destinationAttributeList);

                // The dependant-location card follows the same rule as the origin card: it is
                // shown only when the formatted text is non-empty.
                if (!string.IsNullOrEmpty(utilitiesDraftState.LocationOfDependantAddressFormatted))
                {
                    var principalAttributeList = new AttributeListModel
                    {
                        Title = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE")
                    };
                    principalAttributeList.Attributes.Add(new AttributeModel
                    {
                        Attribute = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE"),
                        Value = utilitiesDraftState.LocationOfDependantAddressFormatted
                    });

                    AttributeLists.Add(principalAttributeList);
                }

                // The other-services card is added last, after whichever address cards were
                // included.
                var overviewAttributeList = new AttributeListModel
                {
                    Title = TextSource.GetText("OTHER_SERVICES_TITLE"),
                    Attributes = new List<AttributeModel>
                    {
                        new AttributeModel {Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"), Value = utilitiesDraftState.AnyMiscExpenseToAddFormatted}
                    }
                };

                AttributeLists.Add(overviewAttributeList);
           }
    }
}
