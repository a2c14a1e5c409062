/*
 * Name, nullable COS date and move number of a move. ConfirmMoveRegistrationModel embeds it as
 * MoveInfo.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class MoveInfoSendModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTimeOffset? COSDate { get; set; }
        public string MoveNumber { get; set; }
    }
}
