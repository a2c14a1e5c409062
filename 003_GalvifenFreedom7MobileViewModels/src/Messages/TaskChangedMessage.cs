/*
 * Messenger message with no payload. Its arrival alone is the signal, apart from its sender.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class TaskChangedMessage : MvxMessage
    {
        public TaskChangedMessage(object sender) : base(sender)
        {
        }
    }
}
