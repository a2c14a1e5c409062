/*
 * Messenger message with no payload. Subscribers receive only its type and its sender.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class UpdateNotificationsCountMessage : MvxMessage
    {
        public UpdateNotificationsCountMessage(object sender) : base(sender)
        {
        }
    }
}
