/*
 * Messenger message that carries a ClaimFilterParameters object in Parameters. It is null until
 * assigned after construction.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimFilterMessage : MvxMessage
    {
        public ClaimFilterMessage(object sender) : base(sender)
        {
        }

        public ClaimFilterParameters Parameters { get; set; }
    }
}
