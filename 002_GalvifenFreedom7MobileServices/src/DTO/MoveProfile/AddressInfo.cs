/*
 * Postal address fields shared by the move-profile types, such as the destination property's
 * address.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    public class AddressInfo
    {
        public string Address { get; set; }

        public string City { get; set; }

        public string ProvinceId { get; set; }

        public string ProvinceOther { get; set; }

        public string PostalCode { get; set; }

        public string CountryId { get; set; }
    }
}
