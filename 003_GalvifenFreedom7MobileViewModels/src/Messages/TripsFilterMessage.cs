/*
 * Messenger message that carries TripFilterParameters from the trips DTOs. Parameters is null
 * until it is assigned after construction.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.Messages
{
    public class TripsFilterMessage : MvxMessage
    {
        public TripsFilterMessage(object sender) : base(sender)
        {
        }

        public TripFilterParameters Parameters { get; set; }
    }
}
