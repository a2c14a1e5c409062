using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.ScreenTexts;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;


namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// Trip ids are strings here, while most other services use int ids.
    /// </summary>
    public interface ITripService
    {
        Task<List<ParentTripModel>> GetParentTrips(int moveId, TripFilterParameters filterParameters);
        Task<List<TripListModel>> GetTrips(int moveId, TripFilterParameters filterParameters);
        Task<TripModel> GetTrip(int moveId, string tripId);
        Task<bool> DeleteTrip(int moveId, string tripId);
        Task<bool> CancelTrip(int moveId, string tripId);
        Task<TripModel> CreateTrip(int moveId, TripModel tripModel);
        /// <summary>
        /// Create, save and submit variants differ in whether the trip ends up as a draft or is
        /// sent on.
        /// </summary>
        Task<TripModel> CreateNewTrip(int moveId, TripModel tripModel);
        Task<TripModel> SaveNewTrip(int moveId, TripModel tripModel);
        Task<TripModel> UpdateTrip(int moveId, TripModel tripModel);
        Task<TripModel> CreateAndSubmitTrip(int moveId, TripModel tripModel);
        Task<TripModel> UpdateAndSubmitTrip(int moveId, TripModel tripModel);
        Task<TripModel> SubmitChildTrip(int moveId, TripModel tripModel);
        Task<TripModel> SubmitTrip(int moveId, string tripId);
        Task<List<RentalVehicleSize>> GetMatrixOfVehicleSize(int moveId);
        Task<List<TripTypeModel>> GetTripTypes(int moveId);
        Task<List<Mobile.Services.DTO.ScreenTextModel>> GetTripScreenTextByPolicy(int moveId);
        Task<List<Mobile.Services.DTO.ScreenTextModel>> GetTripEditScreenTextByPolicy(int moveId);
        Task<List<TripPersonDataModel>> GetMovePersons(int moveId);
        /// <summary>
        /// typeId picks which trip type's dynamic fields are returned.
        /// </summary>
        Task<List<DynamicFieldInfo>> GetDynamicFields(int moveId, int typeId);
        /// <summary>
        /// Picked dependants and the current trip live in memory only, so they must be cleared
        /// between trips.
        /// </summary>
        List<int> GetSelectedDependants();
        void ClearSelectedDependants();
        void SetSelectedDependants(List<int> selectedDependants);
        TripModel GetCurrentTrip();
        void UpdateCurrentTrip(TripModel model);

    }
}
