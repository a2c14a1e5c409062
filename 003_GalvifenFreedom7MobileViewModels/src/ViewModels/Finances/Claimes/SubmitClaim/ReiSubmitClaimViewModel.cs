/*
 * Builds the pre-submission summary of a REI claim from REIDraftState, which it reads directly
 * with no type check. OnRefresh sets ShowTravelAndExpenses from whether miscellaneous expenses
 * were added, then returns the base refresh task. LoadAttributeLists builds a residence summary
 * list, some of whose rows are conditional, and an expenses list, then swaps both into
 * AttributeLists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.SubmitClaim
{
    public class ReiSubmitClaimViewModel : SubmitClaimViewModel
    {
        public override string ExpenseDetailsTitle => TextSource.GetText("CLAIMS_EXPENSEDETAILSTITLE");

        /// <summary>
        /// Not async: the flag is set before base.OnRefresh starts, and the base task is returned
        /// as it is for the caller to await.
        /// </summary>
        protected override Task OnRefresh()
        {
            ShowTravelAndExpenses = REIDraftState.AnyMiscExpenseToAdd;
            return base.OnRefresh();
        }

        protected override void LoadAttributeLists()
        {
            ShowOverviewCard = false;
            ToDestinationVisible = false;
            ToCarrierVisible = false;
            var privateResidence = new AttributeListModel();
            privateResidence.Title = TextSource.GetText("TEXT_SUMMARY");
            privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("HOME_SALE_ORIGIN_ADDRESS_TITLE"), Value = REIDraftState.OriginAddressFormatted});
            // The dependant address row is added only when IsDepHge is true.
            if (REIDraftState.IsDepHge)
            {
                privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE"), Value = REIDraftState.DependantAddressFormatted});
            }
            // The intention row, like the confirmation row further down, carries fixed text rather
            // than a draft value.
            privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("MOVEPROFILE_RENTERINTENTION"), Value = TextSource.GetText("PRAHOMEOWNERINTENTIONDICT_ELCTNO")});
            privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.AppraisalDateTitle), Value = REIDraftState.AppraisalDateFormatted});
            privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.AppraisalValueTitle), Value = REIDraftState.AppraisalValueFormatted});
            privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText(LocalizationKeys.WaiverSignDateTitle), Value = REIDraftState.WaiverSignDateFormatted});
            privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("MOVEPROFILE_ISCOOWNED"), Value = REIDraftState.IsCoOwnedFormatted});
            // The percentage row is added only for co-owned homes, and the principal-residence row
            // only for income-producing ones, so the list holds 7 to 10 rows: 7 when all three
            // conditions are false, 10 when all are true.
            if (REIDraftState.IsCoOwned)
            {
                privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("PERCENTAGEOF_RESIDENCE_OWNED"), Value = REIDraftState.PercentOfResidenceFormatted});
            }
            if (REIDraftState.IncomeProducing)
            {
                privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("HOME_PURCHASE_GENERALINFO_OCCUPIED_PRINCIPAL_RESIDENCE"), Value = REIDraftState.OccupiedAsPrincipalResidenceFormatted});
            }
            privateResidence.Attributes.Add(new AttributeModel { Attribute = TextSource.GetText("CLAIMS_REI_CONFIRMATION_TITLE"), Value = TextSource.GetText("YES_I_CONFIRM_OCCUPIED")});
            // The expenses list takes OverviewTitle as its title, not the other-expenses key that
            // the RE and RTDRA summaries use.
            var expenses = new AttributeListModel()
            {
                Title = OverviewTitle,
                Attributes = new List<AttributeModel>
                {
                    new AttributeModel
                    {
                        Attribute = TextSource.GetText("CLAIMS_OTHEREXPENSESLABEL"),
                        Value = REIDraftState.AnyMiscExpenseToAddFormatted
                    }
                }
            };
            // The lists are cleared only after both are built, then added in the order residence
            // summary, expenses.
            AttributeLists.Clear();
            AttributeLists.Add(privateResidence);
            AttributeLists.Add(expenses);
        }
    }
}
