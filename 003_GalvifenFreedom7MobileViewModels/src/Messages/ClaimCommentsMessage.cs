/*
 * Messenger message that carries one comment string in NewComment. It is assigned after
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ClaimCommentsMessage : MvxMessage
    {
        public ClaimCommentsMessage(object sender) : base(sender)
        {
        }

        public string NewComment { get; set; }
    }
}
