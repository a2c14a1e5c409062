/*
 * Details of the property at the destination, covering purchase, ownership share, use and size,
 * plus rent fields for a rented home, with a shallow copy method.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    public class DestinationPropertyInfo 
    {
        public string IntentionId { get; set; }

        public string Description { get; set; }

        public AddressInfo PropertyAddress { get; set; }

        public decimal? PurchasePrice { get; set; }

        public DateTimeOffset? ClosingDate { get; set; }

        /// <summary>
        /// The flags are nullable, so an unanswered question stays null and is kept apart from
        /// false.
        /// </summary>
        public bool? IsPropertyCoOwned { get; set; }

        public decimal? OwnedPercent { get; set; }

        public bool? IncomeProducing { get; set; }

        public decimal? OccupiedAsPrincipalResidencePercent { get; set; }

        public bool? SizeOverLimitAcres { get; set; }

        public decimal? SizeInAcres { get; set; }

        // rent
        public decimal? MonthlyRent { get; set; }

        public bool? IsPropertyCoRented { get; set; }

        public DestinationPropertyInfo Clone()
        {
            // The copy is shallow: PropertyAddress remains the same AddressInfo object, so
            // changing its fields through the copy also changes them on the original.
            return (DestinationPropertyInfo) MemberwiseClone();
        }
    }
}
