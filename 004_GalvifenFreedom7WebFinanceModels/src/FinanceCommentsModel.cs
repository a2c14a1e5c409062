/*
 * One comment entry with its author, its creation time as a DateTimeOffset, and its text.
 */
using System;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class FinanceCommentsModel
    {
        public string Author { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public string Comments { get; set; }
    }
}
