/*
 * User Guid and email with the user's moves. The list is null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class TransfereeInfoModel
    {
        public Guid UserInfoId { get; set; }
        public string Email { get; set; }
        public List<MoveInfoModel> Moves { get; set; }
    }
}
