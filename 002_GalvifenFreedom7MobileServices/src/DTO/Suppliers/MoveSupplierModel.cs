/*
 * Links a supplier and a service type id to an integer location.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Suppliers
{
    public class MoveSupplierModel
    {
        public string SupplierId { get; set; }

        public int Location { get; set; }

        public string ServiceTypeId { get; set; }
    }
}
