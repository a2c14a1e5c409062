/*
 * Internal messenger message that carries a NewTripId string. It is null until assigned after
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    class TripSubmittedMessage : MvxMessage
    {
        public TripSubmittedMessage(object sender) : base(sender)
        {
        }

        public string NewTripId { get; set; }
    }
}
