/*
 * Internal messenger message, usable only inside this assembly. It carries
 * NotificationFilterParameters, which stay null until assigned.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    class NotificationFilterMessage : MvxMessage
    {
        public NotificationFilterMessage(object sender) : base(sender)
        {
        }

        public NotificationFilterParameters Parameters { get; set; }
    }
}
