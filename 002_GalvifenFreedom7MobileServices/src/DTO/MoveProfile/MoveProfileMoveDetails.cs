/*
 * Holds origin and destination places, the principal and mailing addresses, and the owner, renter
 * and destination property details. Clone copies the object, then swaps in copies of the three
 * property-detail objects.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    public class MoveProfileMoveDetails
    {
        public MoveProfileMoveDetails()
        {
        }

        public string OriginCity { get; set; }

        public string OriginProvince { get; set; }

        public string OriginCountry { get; set; }

        public string DestinationCity { get; set; }

        public string DestinationProvince { get; set; }

        public string DestinationCountry { get; set; }

        public bool IsRenter { get; set; }

        public AddressInfo PrincipalResidence { get; set; } = null;

        public HomeOwnerPropertyInfo HomeOwnerInfo { get; set; } = null;

        public RenterPropertyInfo RenterInfo { get; set; } = null;

        public bool? MailingAddressSameAsPrincipal { get; set; }

        public AddressInfo MailingAddress { get; set; } = null;

        public bool HasDestinationAddress { get; set; }

        public DestinationPropertyInfo DestinationPropertyInfo { get; set; } = null;

        public MoveProfileMoveDetails Clone()
        {
            // MemberwiseClone first copies every reference, so PrincipalResidence and
            // MailingAddress stay shared with the original. Only the three objects cloned below
            // are replaced.
            MoveProfileMoveDetails clone = (MoveProfileMoveDetails)this.MemberwiseClone();

            if (this.HomeOwnerInfo != null)
            {
                clone.HomeOwnerInfo = this.HomeOwnerInfo.Clone();
            }

            if (this.RenterInfo != null)
            {
                // RenterPropertyInfo.Clone also copies its SoldProperty. That copy's
                // PropertyAddress is still shared, because SoldPropertyInfo.Clone is memberwise.
                clone.RenterInfo = this.RenterInfo.Clone();
            }

            if (DestinationPropertyInfo != null)
            {
                clone.DestinationPropertyInfo = DestinationPropertyInfo.Clone();
            }

            return clone;
        }
    }
}
