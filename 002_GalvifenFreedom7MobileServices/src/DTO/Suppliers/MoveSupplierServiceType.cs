/*
 * A service type at a location, with its rate and the suppliers to choose from, and whether the
 * choice is done.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Suppliers
{
    public partial class MoveSupplierServiceTypeModel 
    {
        public string Rate { get; set; }

        public SupplierLocation Location { get; set; }

        public ServiceType Type { get; set; }

        public List<SupplierModel> Suppliers { get; set; }

        /// <summary>
        /// The member has chosen the supplier of this service.
        /// </summary>
        public bool IsDone { get; set; }
    }

    /// <summary>
    /// Id and name of a service type, used as Type above.
    /// </summary>
    public class ServiceType
    {
        public string ServiceTypeId { get; set; }

        public string Name { get; set; }
    }
}
