/*
 * Messenger message with no payload. Only its type and its sender reach subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class SupplierServicesMessage : MvxMessage
    {
        public SupplierServicesMessage(object sender) : base(sender)
        {
        }
    }
}
