/*
 * Messenger message that carries RecordingFilterParameters from the communications DTOs.
 * Parameters is null until it is assigned after construction.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class RecordingFilterMessage : MvxMessage
    {
        public RecordingFilterMessage(object sender) : base(sender)
        {
        }

        public RecordingFilterParameters Parameters { get; set; }
    }
}
