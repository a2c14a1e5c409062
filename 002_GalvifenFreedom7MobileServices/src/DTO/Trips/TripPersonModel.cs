/*
 * Traveller on a trip; TicketRequired starts true.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class TripPersonModel
    {
        public int PersonId { get; set; }

        public PersonDataType Type { get; set; }

        public bool TicketRequired { get; set; } = true;
    }
}
