/*
 * Messenger message that carries ReceiptFilterParameters from the receipts view models. Parameters
 * is null until it is assigned after construction.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class ReceiptFilterMessage : MvxMessage
    {
        public ReceiptFilterMessage(object sender) : base(sender)
        {
        }

        public ReceiptFilterParameters Parameters { get; set; }
    }
}
