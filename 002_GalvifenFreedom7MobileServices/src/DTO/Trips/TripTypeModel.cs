namespace Galvifen.Freedom7.Mobile.Services.DTO.Trips
{
    public class TripTypeModel
    {
        public int TripTypeId { get; set; }

        public string TripTypeName { get; set; }

        public bool ReturnDateRequired { get; set; }
    }
}
