/*
 * Describes a sold property: its address, purchase and sale prices and dates, ownership share and
 * size. Clone gives a shallow copy.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    using System;

    public class SoldPropertyInfo
    {
        public SoldPropertyInfo()
        {
            // Starts with an empty address so PropertyAddress is not null on a new instance, and
            // callers can set its fields directly.
            this.PropertyAddress = new AddressInfo();           
        }

        public AddressInfo PropertyAddress { get; set; }

        public decimal? OriginalPurchasePrice { get; set; }

        public DateTimeOffset? OriginalPurchaseDate { get; set; }

        public string NameOfRegisteredOwners { get; set; }

        public bool IsPropertyCoOwned { get; set; }

        public decimal? OwnedPercent { get; set; }
        
        public bool IncomeProducing { get; set; }

        public decimal OccupiedAsPrincipalResidencePercent { get; set; }
        
        public bool SizeOverLimitAcres { get; set; }

        public decimal SizeInAcres { get; set; }

        public decimal? SalePrice { get; set; }

        public DateTimeOffset? ClosingDate { get; set; }
      
        public SoldPropertyInfo Clone()
        {
            // This is shallow: the clone shares the same PropertyAddress object, while prices,
            // dates and flags are copied as values.
            return (SoldPropertyInfo)this.MemberwiseClone();
        }
     }
}
