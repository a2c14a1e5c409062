/*
 * MvvmCross messenger message that carries a ClaimAddVehicleParameter. The constructor sets only
 * the sender, so Parameters stays null until it is assigned.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimAddVehicleMessage : MvxMessage
    {
        public ClaimAddVehicleMessage(object sender) : base(sender)
        {
        }

        public ClaimAddVehicleParameter Parameters { get; set; }
    }
}
