/*
 * Nullable remaining estimate, the categories listed as available, and the history of relo card
 * loads.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceInfoModel
    {
        public decimal? RemainingEstimate { get; set; }

        public List<AdvanceCategoryInfoModel> AvailableCategories { get; set; }

        public List<AdvanceReloCardInfoModel> ReloCardHistory { get; set; }
    }
}
