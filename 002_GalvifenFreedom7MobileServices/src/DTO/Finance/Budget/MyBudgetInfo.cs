/*
 * A budget summary made of five totals, each a spent amount against a total, plus the server's
 * last sync time.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget
{
    public class MyBudgetInfo
    {
        public MyBudgetInfoItem CustomFunding { get; set; }
        public MyBudgetInfoItem PersonalisedFunding { get; set; }
        public MyBudgetInfoItem TotalEstimate { get; set; }
        public MyBudgetInfoItem TotalClaimed { get; set; }
        public MyBudgetInfoItem TotalLoadedToReloCard { get; set; }

        /// <summary>
        /// When the server last brought the budget up to date.
        /// </summary>
        public DateTimeOffset? LastSyncTime { get; set; }
    }

    /// <summary>
    /// Spent is nullable while Total is not, so an item can carry a total with no spending figure.
    /// </summary>
    public class MyBudgetInfoItem
    {
        public decimal? Spent { get; set; }
        public decimal Total { get; set; }
    }
}
