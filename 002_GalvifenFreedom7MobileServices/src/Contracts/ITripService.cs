using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
	/// <summary>
	/// Besides HTTP calls, implementations hold per-instance state: the current trip and the
	/// selected dependants.
	/// Trip ids are strings here, while most other services use int ids.
	/// </summary>
	public interface ITripService
	{
		Task<TripModel> CreateAndSubmitTrip(int moveId, TripModel tripModel);

		Task<TripModel> CreateTrip(int moveId, TripModel tripModel);

		Task<bool> DeleteTrip(int moveId, string tripId);
		Task<bool> CancelTrip(int moveId, string tripId);

		/// <summary>
		/// typeId picks which trip type's dynamic fields are returned.
		/// </summary>
		Task<List<DynamicFieldInfo>> GetDynamicFields(int moveId, int typeId);

		/// <summary>
		/// Create, save and submit variants differ in whether the trip ends up as a draft or is
		/// sent on.
		/// </summary>
		Task<TripModel> CreateNewTrip(int moveId, TripModel tripModel);
		Task<TripModel> SaveNewTrip(int moveId, TripModel tripModel);
		Task<List<RentalVehicleSize>> GetMatrixOfVehicleSize(int moveId);
		Task<List<TripPersonDataModel>> GetMovePersons(int moveId);
		Task<TripModel> GetTrip(int moveId, string tripId);

		/// <summary>
		/// The filter parameters are accepted here, but the shown implementation does not send them
		/// to the server.
		/// </summary>
		Task<List<TripListModel>> GetTrips(int moveId, TripFilterParameters filterParameters);
		Task<List<ParentTripModel>> GetParentTrips(int moveId, TripFilterParameters filterParameters);
		Task<List<TripTypeModel>> GetTripTypes(int moveId);
		Task<List<Mobile.Services.DTO.ScreenTextModel>> GetTripScreenTextByPolicy(int moveId);
		Task<List<Mobile.Services.DTO.ScreenTextModel>> GetTripEditScreenTextByPolicy(int moveId);
		Task<TripModel> SubmitTrip(int moveId, string tripId);

		Task<TripModel> UpdateAndSubmitTrip(int moveId, TripModel tripModel);

		Task<TripModel> SubmitChildTrip(int moveId, TripModel tripModel);

		Task<TripModel> UpdateTrip(int moveId, TripModel tripModel);

		/// <summary>
		/// Returns the stored list itself, so callers that modify it change the service's state.
		/// Picked dependants and the current trip live in memory only, so they must be cleared
		/// between trips.
		/// </summary>
		List<int> GetSelectedDependants();

		void ClearSelectedDependants();

		void SetSelectedDependants(List<int> selectedDependants);

		/// <summary>
		/// Holds the trip last loaded by GetTrip or set by UpdateCurrentTrip; null before either is
		/// called.
		/// </summary>
		TripModel GetCurrentTrip();
		void UpdateCurrentTrip(TripModel model);
	}
}
