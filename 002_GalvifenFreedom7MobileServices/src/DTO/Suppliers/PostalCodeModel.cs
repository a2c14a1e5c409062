namespace Galvifen.Freedom7.Mobile.Services.DTO.Suppliers
{
    /// <summary>
    /// One address that a postal code lookup returns.
    /// </summary>
    public class PostalCodeModel
    {
        public string City { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
    }
}
