/*
 * Holds the supplier data exchanged for a move: a service type with its assigned supplier, a
 * supplier's contact and address details, the link between a supplier and a service type, and the
 * origin or destination location. Newtonsoft.Json is imported here only for JsonIgnore, which
 * keeps the alias properties out of JSON.
 */
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Suppliers
{
    public partial class MoveSupplierServiceTypeModel
    {
        public int ServiceAreaID { get; set;}
        public string ServiceAreaName { get; set; }
        public string ServiceTypeID { get; set; }
        public string ServiceTypeName { get; set; }
        public bool Required { get; set; }
        public string SupplierID { get; set; }
        public int SupplierLocation { get; set; }
        public string SupplierName { get; set; }
        public bool IsEvery { get; set; }
        public bool IsLink { get; set; }
        public bool IsUrl { get; set; }
        public string APIUrl { get; set; }
        public bool HasSessions { get; set; }
        /// <summary>
        /// Nullable, so it stays null when no value is given, rather than reading as false.
        /// </summary>
        public bool? IsSessionCategory { get; set; }
    }

    /// <summary>
    /// Used for listed suppliers and for the NP suppliers that ISupplierService creates and
    /// modifies, which take and return this model.
    /// </summary>
    public class SupplierModel
    {
        public string Id { get; set;}
        public string Name { get; set; }
        public string Picture { get; set; }
        public bool IsLink { get; set; }
        public string AddressId { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public int Location { get; set; }
        public string RepresentativeFirstName { get; set; }
        public string RepresentativeLastName { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string WebSiteUrl { get; set; }
        /// <summary>
        /// Latitude and longitude are kept as strings, so any numeric parsing falls to the caller.
        /// </summary>
        public string Latitude { get; set; }
        public string Longitude { get; set; }

        /// <summary>
        /// The names the screens use for Name, AddressLine1, Zip and State; not sent.
        /// </summary>
        [JsonIgnore]
        public string CompanyName { get => Name; set => Name = value; }
        /// <summary>
        /// Reads and writes AddressLine1 itself, so both names always hold the same value;
        /// AddressLine2 has no alias.
        /// </summary>
        [JsonIgnore]
        public string Address { get => AddressLine1; set => AddressLine1 = value; }
        /// <summary>
        /// Stores straight into Zip, so PostalCode and Zip never differ.
        /// </summary>
        [JsonIgnore]
        public string PostalCode { get => Zip; set => Zip = value; }
        /// <summary>
        /// Stores straight into State, so Province and State never differ.
        /// </summary>
        [JsonIgnore]
        public string Province { get => State; set => State = value; }
    }

    /// <summary>
    /// Carries no move id of its own; the calls that take it, such as AssignSupplier, pass the move
    /// id separately.
    /// </summary>
    public class MoveSupplierModel
    {
        public string Id { get; set;}
        public string SupplierId { get; set; }
        public int SupplierLocation { get; set; }
        public string ServiceTypeID { get; set;}
    }

    /// <summary>
    /// Numbered from 1, so the default zero is neither origin nor destination.
    /// </summary>
    public enum SupplierLocation
    {
        Origin = 1,
        Destination = 2
    }
}
