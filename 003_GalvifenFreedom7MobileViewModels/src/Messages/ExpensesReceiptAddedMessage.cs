/*
 * Messenger message that carries an integer ReceiptID. It is zero unless set after construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ExpensesReceiptAddedMessage : MvxMessage
    {
        public ExpensesReceiptAddedMessage(object sender) : base(sender)
        {
        }

        public int ReceiptID { get; set; }
    }
}
