/*
 * Messenger message that carries the selected DictionaryItemStringModel in SelectedItem. It is
 * null until assigned after the sender-only constructor.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class MoveProfileSelectIntentionMessage : MvxMessage
    {
        public MoveProfileSelectIntentionMessage(object sender) : base(sender)
        {
        }

        public DictionaryItemStringModel SelectedItem { get; set; }
    }
}
