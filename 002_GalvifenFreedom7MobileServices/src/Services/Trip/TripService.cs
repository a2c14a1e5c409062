/*
 * Wraps a move's trip endpoints, with each method building its URL through UrlConstants and
 * sending it through the inherited HttpService. Besides making requests, an instance keeps two
 * pieces of memory: the trip last loaded by GetTrip or stored by UpdateCurrentTrip, and the list
 * of selected dependants. Create, update and submit calls send a TripModel and return the one the
 * server sends back, without changing the stored current trip.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Services.Trip
{
	public class TripService : BaseHttpService, ITripService
	{
		/// <summary>
		/// Creating and submitting in one step POSTs to the move-level submit URL, while SubmitTrip
		/// PUTs to the overload of that URL that carries a trip id.
		/// </summary>
		public Task<TripModel> CreateAndSubmitTrip(int moveId, TripModel tripModel)
		{
			var endpoint = UrlConstants.SubmitTrip(moveId);
			return HttpService.Post<TripModel>(endpoint, tripModel);
		}
		
		/// <summary>
		/// POSTs to the same URL that GetTrips reads, so listing and creating share one route.
		/// </summary>
		public Task<TripModel> CreateTrip(int moveId, TripModel tripModel)
		{
			var endpoint = UrlConstants.GetTrips(moveId);
			return HttpService.Post<TripModel>(endpoint, tripModel);
		}

		public Task<bool> DeleteTrip(int moveId, string tripId)
		{
			var endpoint = UrlConstants.RemoveTrip(moveId, tripId);
			return HttpService.Delete<bool>(endpoint);
		}

		/// <summary>
		/// Cancelling is a GET that returns the server's bool, unlike DeleteTrip, which uses
		/// DELETE.
		/// </summary>
		public Task<bool> CancelTrip(int moveId, string tripId)
		{
			var endpoint = UrlConstants.CancelTrip(moveId, tripId);
			return HttpService.Get<bool>(endpoint);
		}

		public Task<List<DynamicFieldInfo>> GetDynamicFields(int moveId, int typeId)
		{
			var endpoint = UrlConstants.GetTripTypeDynamicFields(moveId, typeId);
			return HttpService.Get<List<DynamicFieldInfo>>(endpoint);
		}

		public Task<TripModel> CreateNewTrip(int moveId, TripModel tripModel)
		{
			var endpoint = UrlConstants.CreateNewTrip(moveId);
			return HttpService.Post<TripModel>(endpoint,tripModel);
		}

		public Task<TripModel> SaveNewTrip(int moveId, TripModel tripModel)
		{
			var endpoint = UrlConstants.SaveNewTrip(moveId);
			return HttpService.Post<TripModel>(endpoint, tripModel);
		}

		public Task<List<RentalVehicleSize>> GetMatrixOfVehicleSize(int moveId)
		{
			var endpoint = UrlConstants.GetMatrixOfVehicleSize(moveId);
			return HttpService.Get<List<RentalVehicleSize>>(endpoint);
		}

		public Task<List<TripPersonDataModel>> GetMovePersons(int moveId)
		{
			var endpoint = UrlConstants.GetRelocatingPersons(moveId);
			return HttpService.Get<List<TripPersonDataModel>>(endpoint);
		}

		/// <summary>
		/// Null until GetTrip or UpdateCurrentTrip runs; only those two methods assign it.
		/// </summary>
		TripModel _currentTrip;
		public async Task<TripModel> GetTrip(int moveId, string tripId)
		{
			var endpoint = UrlConstants.GetTrip(moveId, tripId);
			var response = await HttpService.Get<TripModel>(endpoint);
			// The field is set only after the request completes, so if the GET throws, the
			// previously stored trip stays in place.
			_currentTrip = response;
			return response;
		}

		public Task<List<TripListModel>> GetTrips(int moveId, TripFilterParameters filterParameters)
		{
			var endpoint = UrlConstants.GetTrips(moveId);
			return HttpService.Get<List<TripListModel>>(endpoint);
		}

		public Task<List<ParentTripModel>> GetParentTrips(int moveId, TripFilterParameters filterParameters)
		{
			var endpoint = UrlConstants.GetParentTrips(moveId);
			return HttpService.Get<List<ParentTripModel>>(endpoint);
		}
		public Task<List<TripTypeModel>> GetTripTypes(int moveId)
		{
			var endpoint = UrlConstants.GetTripTypes(moveId);
			return HttpService.Get<List<TripTypeModel>>(endpoint);
		}

		public async Task<List<DTO.ScreenTextModel>> GetTripScreenTextByPolicy(int moveId)
		{
			var endpoint = UrlConstants.GetTripsMessageByPolicy(moveId);
			return await HttpService.Get<List<DTO.ScreenTextModel>>(endpoint);
		}


		public async Task<List<DTO.ScreenTextModel>> GetTripEditScreenTextByPolicy(int moveId)
		{
			var endpoint = UrlConstants.GetTripsEditMessageByPolicy(moveId);
			return await HttpService.Get<List<DTO.ScreenTextModel>>(endpoint);
		}

		public Task<TripModel> SubmitTrip(int moveId, string tripId)
		{
			string endpoint = UrlConstants.SubmitTrip(moveId, tripId);
			// The trip is named in the URL, so the PUT carries no body.
			return HttpService.Put<TripModel>(endpoint, null);
		}

		public Task<TripModel> UpdateAndSubmitTrip(int moveId, TripModel tripModel)
		{
			// PUTs the full model to the parent-trip submit URL; SubmitChildTrip does the same
			// with the child-trip URL.
			var endpoint = UrlConstants.SubmitParentTrip(moveId);
			return HttpService.Put<TripModel>(endpoint, tripModel);
		}

		public Task<TripModel> SubmitChildTrip(int moveId, TripModel tripModel)
		{
			var endpoint = UrlConstants.SubmitChildTrip(moveId);
			return HttpService.Put<TripModel>(endpoint, tripModel);
		}

		public Task<TripModel> UpdateTrip(int moveId, TripModel tripModel)
		{
			var endpoint = UrlConstants.UpdateTrip(moveId);
			return HttpService.Put<TripModel>(endpoint, tripModel);
		}

		/// <summary>
		/// Starts as an empty list. Once SetSelectedDependants has run, this field and the caller's
		/// list are the same object, so ClearSelectedDependants empties both.
		/// </summary>
		List<int> _selectedDependants = new List<int>();
		public List<int> GetSelectedDependants()
		{
			return _selectedDependants;
		}

		public void ClearSelectedDependants()
		{
			_selectedDependants.Clear();
		}

		public void SetSelectedDependants(List<int> selectedDependants)
		{
			// Stores the reference without copying it. Passing null makes GetSelectedDependants
			// return null and ClearSelectedDependants throw.
			_selectedDependants = selectedDependants;
		}

		public TripModel GetCurrentTrip()
		{
			return _currentTrip;
		}

		public void UpdateCurrentTrip(TripModel model)
		{
			_currentTrip = model;
		}
	}
}
