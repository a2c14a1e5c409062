/*
 * Messenger message that carries a destination-details country identifier as a string. It is null
 * until assigned after construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class MoveProfileDestinationDetailsSelectedCountryIdMessage : MvxMessage
    {
        public MoveProfileDestinationDetailsSelectedCountryIdMessage(object sender) : base(sender)
        {
        }

        public string CountryId { get; set; }
    }
}
