/*
 * Messenger message that carries a CorrespondenceFilterParameters object from the services DTO
 * layer. Parameters stays null until it is assigned after construction.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class CorrespondenceFilterMessage : MvxMessage
    {
        public CorrespondenceFilterMessage(object sender) : base(sender)
        {
        }

        public CorrespondenceFilterParameters Parameters { get; set; }
    }
}
