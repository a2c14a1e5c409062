/*
 * Messenger message that carries a single ClaimMealAllowancesModel with an IsValid flag. They stay
 * null and false until the sender sets them.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimOneAllowancesMessage : MvxMessage
    {
        public ClaimOneAllowancesMessage(object sender) : base(sender)
        {
        }

        public bool IsValid { get; set; }

        public ClaimMealAllowancesModel OneAllowance { get; set; }
    }
}
