/*
 * Gathers the remaining estimate, the categories available for an advance and the ReloCard history
 * as AdvanceReloCardInfoModel rows.
 */
using System.Collections.Generic;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceInfoModel
    {
        public decimal? RemainingEstimate { get; set; }

        public List<AdvanceCategoryInfoModel> AvailableCategories { get; set; }

        public List<AdvanceReloCardInfoModel> ReloCardHistory { get; set; }
    }
}
