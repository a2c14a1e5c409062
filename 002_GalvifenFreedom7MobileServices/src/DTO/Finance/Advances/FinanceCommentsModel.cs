/*
 * One finance comment with its author, creation time and text.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class FinanceCommentsModel
    {
        public string Author { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public string Comments { get; set; }
    }
}
