/*
 * Registration record keyed by Guid, with token expiry date and flag, the email, and the linked
 * move as both a nested MoveInfoModel and a nullable MoveId.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class RegistrationInfo
    {
        public Guid RegistrationInfoId { get; set; }
        public bool IsTokenExpired { get; set; }
        public DateTimeOffset TokenExpireDate { get; set; }
        public string Email { get; set; }
        public MoveInfoModel Move { get; set; }
        public int? MoveId { get; set; }
    }
}
