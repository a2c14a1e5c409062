/*
 * Messenger message that carries a renter country identifier as a string. CountryId stays null
 * until it is assigned.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class MoveProfileRenterSelectedCountryIdMessage : MvxMessage
    {
        public MoveProfileRenterSelectedCountryIdMessage(object sender) : base(sender)
        {
        }

        public string CountryId { get; set; }
    }
}
