using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
	/// <summary>
	/// Besides HTTP calls, implementations hold per-instance state: the current trip and the
	/// selected dependants.
	/// </summary>
	public interface ITripService
	{
		Task<TripModel> CreateAndSubmitTrip(int moveId, TripModel tripModel);

		Task<TripModel> CreateTrip(int moveId, TripModel tripModel);

		Task<bool> DeleteTrip(int moveId, string tripId);
		Task<bool> CancelTrip(int moveId, string tripId);

		Task<List<DynamicFieldInfo>> GetDynamicFields(int moveId, int typeId);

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
		Task<List<DTO.ScreenTextModel>> GetTripScreenTextByPolicy(int moveId);
		Task<List<DTO.ScreenTextModel>> GetTripEditScreenTextByPolicy(int moveId);
		Task<TripModel> SubmitTrip(int moveId, string tripId);

		Task<TripModel> UpdateAndSubmitTrip(int moveId, TripModel tripModel);

		Task<TripModel> SubmitChildTrip(int moveId, TripModel tripModel);

		Task<TripModel> UpdateTrip(int moveId, TripModel tripModel);

		/// <summary>
		/// Returns the stored list itself, so callers that modify it change the service's state.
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
