/*
 * Messenger message that carries a home-owner country identifier as a string. It is null until
 * assigned after construction.
 */
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class MoveProfileHomeOwnerSelectedCountryIdMessage : MvxMessage
    {
        public MoveProfileHomeOwnerSelectedCountryIdMessage(object sender) : base(sender)
        {
        }

        public string CountryId { get; set; }
    }
}
