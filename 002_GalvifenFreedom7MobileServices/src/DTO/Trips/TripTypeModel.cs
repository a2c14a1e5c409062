namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class TripTypeModel
    {
        public int TripTypeId { get; set; }

        public string TripTypeName { get; set; }

        public bool ReturnDateRequired { get; set; }
        public bool DepartureDateRequired { get; set; }

        /// <summary>
        /// A trip of this type cannot be changed once submitted, so the app asks before sending it.
        /// </summary>
        public bool CreateInitialRequest { get; set; }
    }
}
