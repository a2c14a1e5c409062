/*
 * Editable form model for one advance: its dates and status, the per-category requests, text for a
 * new comment and the existing comment history.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceModel
    {
        public int AdvanceId { get; set; }
        public DateTimeOffset? CreatedDate { get; set; }
        public DateTimeOffset? SubmittedDate { get; set; }
        public DateTimeOffset? ProcessDate { get; set; }
        public AdvanceStatus Status { get; set; }

        public List<AdvanceExpenseCategoryModel> Categories { get; set; }

        /// <summary>
        /// Data annotations check NewComments against 500 characters; earlier comments arrive
        /// separately in Comments as FinanceCommentsModel entries.
        /// </summary>
        [StringLength(500,ErrorMessage ="A maximum of 500 characters is allowed.")]
        public string NewComments { get; set; }

        public List<FinanceCommentsModel> Comments { get; set; }
    }
}
