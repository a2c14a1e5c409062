/*
 * A page of questions together with its groups and its reviewed flag.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class PraPage
    {
        public int PageId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// IsReviewed marks whether the member has gone over the page.
        /// </summary>
        public bool IsReviewed { get; set; }

        public List<PraGroup> Groups { get; set; }

        public List<PraQuestion> Questions { get; set; }
    }
}
