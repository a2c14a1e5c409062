/*
 * Messenger message that carries the selected DictionaryItemModel in Selected. It is null until
 * assigned after the sender-only constructor.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class SessionTimeSelectedMessage : MvxMessage
    {
        public SessionTimeSelectedMessage(object sender) : base(sender)
        {
        }

        public DictionaryItemModel Selected { get; set; }
    }
}
