/*
 * Editable advance with an id, nullable created, submitted and processed times, a status,
 * categories, text for a new comment and the existing comment history.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceModel
    {
        public int AdvanceId { get; set; }
        public DateTimeOffset? CreatedDate { get; set; }
        public DateTimeOffset? SubmitedDate { get; set; }
        public DateTimeOffset? ProcessDate { get; set; }
        public AdvanceStatus Status { get; set; }
        public List<AdvanceExpenseCategoryModel> Categories { get; set; }
        public string NewComments { get; set; }
        public List<FinanceCommentsModel> Comments { get; set; }
    }
}
