/*
 * One entry in a member's move type history: name, code and date.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    using System;

    public class MoveTypeHistory
    {
        public string MoveType { get; set; }

        public string MoveTypeCode { get; set; }

        public DateTime MoveTypeDate { get; set; }
    }
}
