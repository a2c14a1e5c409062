/*
 * Messenger message that carries a Comment string. It is null until assigned after the sender-only
 * constructor.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ExpenseCommentMessage : MvxMessage
    {
        public ExpenseCommentMessage(object sender) : base(sender)
        {
        }

        public string Comment { get; set; }
    }

}
