/*
 * Messenger message that carries a list of meal allowance models. The list stays null until set,
 * because the constructor takes only the sender.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimAllowanceMessage : MvxMessage
    {
        public ClaimAllowanceMessage(object sender) : base(sender)
        {
        }

        public List<ClaimMealAllowancesModel> MealAllowances { get; set; }
    }
}
