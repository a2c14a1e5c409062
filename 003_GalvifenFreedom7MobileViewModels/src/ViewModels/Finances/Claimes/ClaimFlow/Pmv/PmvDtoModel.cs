/*
 * Draft payload for a motor vehicle expense step, holding the expense type, the province and
 * vehicle Ids with their display titles, and one list of expense rows per kind. The screen shown
 * here fills only PmvCarrierExpenses.
 */
using Galvifen.Freedom7.Web.Finance1Models;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Pmv
{
    public class PmvDtoModel
    {
        public ExpenseType ExpenseType { get; set; }
        public List<PmvExpenseDetailsModel> PmvExpenses { get; set; }

        public List<PmvToDestExpenseDetailsModel> PmvDestExpenses { get; set; }
        public List<PmvCarrierExpenseDetailsModel> PmvCarrierExpenses { get; set; }
        public string Province { get; set; }
        public string ProvinceFormatted { get; set; }
        public string Vehicle { get; set; }
        public string VehicleFormatted { get; set; }
    }
}
