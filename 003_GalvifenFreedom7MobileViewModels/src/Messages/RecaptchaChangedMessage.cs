/*
 * Messenger message with no payload. Its arrival is the whole signal, and it carries only its
 * sender.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class RecaptchaChangedMessage : MvxMessage
    {
        public RecaptchaChangedMessage(object sender) : base(sender)
        {
        }
    }
}
