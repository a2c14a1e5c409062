using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// Location values match the SupplierLocation enum: 1 for origin, 2 for destination.
    /// </summary>
    public interface ISupplierService
    {
        Task<List<MoveSupplierServiceTypeModel>> GetServiceTypes(int moveId);
        /// <summary>
        /// The current move's service types, each with its chosen suppliers and done flag; the
        /// updates save one type's done flag, or the chosen suppliers and flags of the list.
        /// </summary>
        Task<List<MoveSupplierServiceTypeModel>> GetCurrentMoveSuppliersDone();
        Task UpdateCurrentMoveSupplierDone(MoveSupplierServiceTypeModel serviceType);
        Task UpdateCurrentMoveSuppliersDone(List<MoveSupplierServiceTypeModel> serviceTypes);
        Task<List<SupplierModel>> GetSuppliers(int moveId, int serviceAreaId, string servicetypeId);
        /// <summary>
        /// NP methods work on suppliers the member adds by hand, kept apart from the standard
        /// supplier list.
        /// </summary>
        Task<List<SupplierModel>> GetNPSuppliers(int moveId, int serviceAreaId, string servicetypeId, int location);
        Task<MoveSupplierModel> AssignSupplier(int moveId, MoveSupplierModel supplier);
        Task UnassignSupplier(int moveId, string supplierId, int location, string servicetypeId);
        Task<SupplierModel> CreateNPSupplier(int moveId, SupplierModel supplier);
        Task<SupplierModel> ModifyNPSupplier(int moveId, SupplierModel supplier);
        Task UnassignAndDeleteNPSupplier(int moveId, string supplierId, int location);
        Task<MoveSupplierModel> AssignNPSupplier(int moveId, MoveSupplierModel supplier);
        Task UnassignNPSupplier(int moveId, string supplierId, int location, string servicetypeId);
        /// <summary>
        /// Holds state between screens, so one instance must be shared by the views that read it.
        /// </summary>
        MoveSupplierServiceTypeModel CurrentSupplierType { get; set; }
        /// <summary>
        /// A supplier just created, for the selection screen to pick when it shows again.
        /// </summary>
        SupplierModel ToBeSelected { get; set; }
        /// <summary>
        /// Returns suppliers that match the given one, so a duplicate can be caught before it is
        /// created.
        /// </summary>
        Task<IEnumerable<SupplierModel>> CheckExists(int moveId, SupplierModel supplier);
        /// <summary>
        /// CheckExists for the current move.
        /// </summary>
        Task<IEnumerable<SupplierModel>> GetDuplicateCandidates(SupplierModel supplier);
    }
}
