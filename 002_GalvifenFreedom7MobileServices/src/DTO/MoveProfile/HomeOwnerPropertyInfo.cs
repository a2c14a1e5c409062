/*
 * Details of the home the member owns and leaves, from the original purchase through listing and
 * sale to closing, with a copy method.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    public class HomeOwnerPropertyInfo
    {
        public string IntentionId { get; set; }

        public int? NumberOfRooms { get; set; }

        public decimal? OriginalPurchasePrice { get; set; }

        public DateTimeOffset? OriginalPurchaseDate { get; set; }

        public string NameOfRegisteredOwners { get; set; }

        /// <summary>
        /// Unlike the destination type, these three flags are not nullable, so an unanswered value
        /// reads as false.
        /// </summary>
        public bool IsPropertyCoOwned { get; set; }

        public decimal? OwnedPercent { get; set; }

        public bool IncomeProducing { get; set; }

        public decimal? OccupiedAsPrincipalResidencePercent { get; set; }

        public bool SizeOverLimitAcres { get; set; }

        public decimal? SizeInAcres { get; set; }
   
        // listing
        public decimal? AppraisedValue { get; set; }

        public DateTimeOffset? ListingEffectiveDate { get; set; }

        public DateTimeOffset? ListingExpiryDate { get; set; }

        public decimal? ListPrice { get; set; }

        public decimal? SalePrice { get; set; }

        public DateTimeOffset? ClosingDate { get; set; }

        public HomeOwnerPropertyInfo Clone()
        {
            // MemberwiseClone is enough here because every member is a string or a value type, so
            // edits to the copy never reach the original.
            return (HomeOwnerPropertyInfo) MemberwiseClone();
        }
    }
}
