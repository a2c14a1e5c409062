/*
 * Messenger message that carries a list of ClaimExpenseModel items. Expenses is null until it is
 * assigned after construction.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimExpenseMessage : MvxMessage
    {
        public ClaimExpenseMessage(object sender) : base(sender)
        {
        }

        public List<ClaimExpenseModel> Expenses { get; set; }
    }
}
