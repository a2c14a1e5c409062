namespace Galvifen.Freedom7.Mobile.Services.DTO.Suppliers
{
    /// <summary>
    /// One service area from /common/serviceareas, matched by ServiceAreaId or by City, Province
    /// and Area.
    /// </summary>
    public class ServiceAreaModel
    {
        public int ServiceAreaId { get; set; }
        public string City { get; set; }
        public string Area { get; set; }
        public string Province { get; set; }
        public string Country { get; set; }
    }
}
