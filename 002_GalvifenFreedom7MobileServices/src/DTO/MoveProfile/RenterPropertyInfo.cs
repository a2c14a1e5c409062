/*
 * Holds a renter's property details, with SoldProperty describing a property that was sold. New
 * instances start with an empty SoldPropertyInfo rather than null.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    public class RenterPropertyInfo
    {
        public RenterPropertyInfo()
        {
            this.SoldProperty = new SoldPropertyInfo();
        }

        public string IntentionId { get; set; }

        public int? NumberOfRooms { get; set; }

        public decimal? MonthlyRent { get; set; }

        public bool DidOwnPropertyAndSellIn12Months { get; set; }

        public SoldPropertyInfo SoldProperty { get; set; }

        public RenterPropertyInfo Clone()
        {
            RenterPropertyInfo clone = (RenterPropertyInfo)this.MemberwiseClone();

            if (SoldProperty != null)
            {
                // Gives the clone its own SoldPropertyInfo, whose PropertyAddress is still shared
                // because that Clone is memberwise.
                clone.SoldProperty = SoldProperty.Clone();
            }

            return clone;
        }
    }
}
