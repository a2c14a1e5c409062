/*
 * Wraps the server's supplier endpoints for a move: listing service types and suppliers, assigning
 * and unassigning them, and creating, changing, checking and removing NP suppliers. Every call
 * builds its URL through UrlConstants, hands it to the inherited HttpService and returns that task
 * without awaiting it. Methods without a moveId parameter read the id from
 * AppSettings.CurrentMove, so a current move must be set before they are called. The two
 * properties hold a service type and a supplier for callers; this class only stores them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Supplier
{
	public class SupplierService : BaseHttpService, ISupplierService
	{
		public MoveSupplierServiceTypeModel CurrentSupplierType { get; set; }

		public SupplierModel ToBeSelected { get; set; }

		public Task<List<MoveSupplierServiceTypeModel>> GetServiceTypes(int moveId)
		{
			var endpoint = UrlConstants.GetSuppliersServiceTypes(moveId);
			return HttpService.Get<List<MoveSupplierServiceTypeModel>>(endpoint);
		}

		public Task<List<SupplierModel>> GetSuppliers(int moveId, int serviceAreaId, string servicetypeId)
		{
			var endpoint = UrlConstants.GetSuppliers(moveId, serviceAreaId, servicetypeId);
			return HttpService.Get<List<SupplierModel>>(endpoint);
		}

		public Task<List<SupplierModel>> GetNPSuppliers(int moveId, int serviceAreaId, string servicetypeId, int location)
		{
			var endpoint = UrlConstants.GetNpSuppliers(moveId, serviceAreaId, servicetypeId, location);
			return HttpService.Get<List<SupplierModel>>(endpoint);
		}

		public Task<MoveSupplierModel> AssignSupplier(int moveId, MoveSupplierModel supplier)
		{
			var endpoint = UrlConstants.AssignSupplier(moveId);
			return HttpService.Post<MoveSupplierModel>(endpoint, supplier);
		}

		/// <summary>
		/// Sends the same request as GetServiceTypes, with the move id read from
		/// AppSettings.CurrentMove.
		/// </summary>
		public Task<List<MoveSupplierServiceTypeModel>> GetCurrentMoveSuppliersDone()
		{
			return GetServiceTypes(AppSettings.CurrentMove.MoveId);
		}

		public Task UpdateCurrentMoveSupplierDone(MoveSupplierServiceTypeModel serviceType)
		{
			return HttpService.Put(UrlConstants.SupplierServiceTypeDone(AppSettings.CurrentMove.MoveId), serviceType);
		}

		/// <summary>
		/// Sends the whole list with PUT to the same URL that GetServiceTypes reads with GET.
		/// </summary>
		public Task UpdateCurrentMoveSuppliersDone(List<MoveSupplierServiceTypeModel> serviceTypes)
		{
			return HttpService.Put(UrlConstants.GetSuppliersServiceTypes(AppSettings.CurrentMove.MoveId), serviceTypes);
		}

		public Task UnassignSupplier(int moveId, string supplierId, int location, string serviceTypeId)
		{
			var endpoint = UrlConstants.DeleteSupplier(moveId, supplierId, location, serviceTypeId);
			return HttpService.Delete(endpoint);
		}

		/// <summary>
		/// CreateNPSupplier and ModifyNPSupplier share one URL and differ only by verb: this method
		/// uses POST and ModifyNPSupplier uses PUT.
		/// </summary>
		public Task<SupplierModel> CreateNPSupplier(int moveId, SupplierModel supplier)
		{
			var endpoint = UrlConstants.ChangeNpSupplier(moveId);
			return HttpService.Post<SupplierModel>(endpoint, supplier);
		}

		public Task<SupplierModel> ModifyNPSupplier(int moveId, SupplierModel supplier)
		{
			var endpoint = UrlConstants.ChangeNpSupplier(moveId);
			return HttpService.Put<SupplierModel>(endpoint, supplier);
		}

		public Task UnassignAndDeleteNPSupplier(int moveId, string supplierId, int location)
		{
			var endpoint = UrlConstants.UnassignDeleteNpSupplier(moveId, supplierId, location);
			return HttpService.Delete(endpoint);
		}

		public Task<MoveSupplierModel> AssignNPSupplier(int moveId, MoveSupplierModel supplier)
		{
			var endpoint = UrlConstants.AssignNpSupplier(moveId);
			return HttpService.Post<MoveSupplierModel>(endpoint, supplier);
		}

		public Task UnassignNPSupplier(int moveId, string supplierId, int location, string serviceTypeId)
		{
			// The URL builder takes serviceTypeId before location, the reverse of this method's
			// parameter order, so keep the arguments in this order when editing.
			var endpoint = UrlConstants.UnassignNpSupplier(moveId, supplierId, serviceTypeId, location);
			return HttpService.Delete(endpoint);
		}

		/// <summary>
		/// Posts the supplier and returns whatever supplier records the server sends back.
		/// GetDuplicateCandidates calls this method for the current move.
		/// </summary>
		public Task<IEnumerable<SupplierModel>> CheckExists(int moveId, SupplierModel supplier)
		{
			var endpoint = UrlConstants.CheckExistsNpSupplier(moveId);
			return HttpService.Post<IEnumerable<SupplierModel>>(endpoint, supplier);
		}

		public Task<IEnumerable<SupplierModel>> GetDuplicateCandidates(SupplierModel supplier)
		{
			return CheckExists(AppSettings.CurrentMove.MoveId, supplier);
		}
	}
}
