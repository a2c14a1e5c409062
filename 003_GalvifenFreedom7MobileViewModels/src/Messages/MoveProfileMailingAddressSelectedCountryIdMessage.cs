/*
 * Messenger message that carries a mailing-address country identifier as a string. CountryId stays
 * null until it is assigned after construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class MoveProfileMailingAddressSelectedCountryIdMessage : MvxMessage
    {
        public MoveProfileMailingAddressSelectedCountryIdMessage(object sender) : base(sender)
        {
        }

        public string CountryId { get; set; }
    }
}
