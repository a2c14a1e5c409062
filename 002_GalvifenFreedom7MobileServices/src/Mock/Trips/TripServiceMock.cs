/*
 * Implements ITripService over in-memory lists that SetupMockData fills when the object is
 * constructed. Each instance starts with three trips, three trip types, four persons, two vehicle
 * sizes and two dynamic fields. The async methods wait 250 ms with Task.Delay, either directly or
 * through GetTrip, and then read or change these lists; none of them uses moveId. Submit, update
 * and delete find their trip through GetTrip, which matches on TripId alone, so composite calls
 * add up their delays. Two further fields hold selected dependants and a current trip, which
 * callers set and read synchronously.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Trips
{
  /// <summary>
  /// Every instance has its own lists, so changes made through one instance are not seen by
  /// another.
  /// </summary>
  public class TripServiceMock : ITripService
  {
    /// <summary>
    /// Trip store shared by the create, get, update, submit and delete methods; the order of
    /// entries is the order GetTrip searches.
    /// </summary>
    List<TripModel> trips;
    /// <summary>
    /// Starts empty, and no shown method adds to it, so GetParentTrips returns an empty list unless
    /// the list is changed elsewhere.
    /// </summary>
    List<ParentTripModel> _parentTrips;
    /// <summary>
    /// Lookup table that GetTrips and GetParentTrips join against to fill TripTypeName.
    /// </summary>
    List<TripTypeModel> tripTypes;
    List<TripPersonDataModel> relocatingPersons;
    List<RentalVehicleSize> rentalVehicleSizes;
    List<DynamicFieldInfo> dynamicFields;

    /// <summary>
    /// Field initializers for _selectedDependants run before this body, so every field is set once
    /// construction ends.
    /// </summary>
    public TripServiceMock()
    {
      SetupMockData();
    }

    /// <summary>
    /// Runs CreateTrip, SubmitTrip and GetTrip in order, three 250 ms waits, about 750 ms in all.
    /// The submit and the final read look up the TripId that CreateTrip assigned.
    /// </summary>
    public async Task<TripModel> CreateAndSubmitTrip(int moveId, TripModel tripModel)
    {
      await CreateTrip(moveId, tripModel);
      await SubmitTrip(moveId, tripModel.TripId);
      return await GetTrip(moveId, tripModel.TripId);
    }

    public async Task<TripModel> CreateTrip(int moveId, TripModel tripModel)
    {
      await Task.Delay(250);
      // OrderByDescending on the string ids followed by First throws InvalidOperationException if
      // the trip list is empty.
      var id = (trips.OrderByDescending(s => s.TripId).First().TripId);
      // Each trip added here gets TripId "0". After two creates, GetTrip("0") returns the earlier
      // one, because First stops at the first match in list order.
      tripModel.TripId = "0";
      // The caller's object itself is stored, so later changes the caller makes to tripModel also
      // show up in the list.
      trips.Add(tripModel);
      return tripModel;
    }

    /// <summary>
    /// Same steps as CreateTrip: a 250 ms wait, TripId set to "0", then the model appended.
    /// </summary>
    public async Task<TripModel> CreateNewTrip(int moveId, TripModel tripModel) {
      await Task.Delay(250);
      var id = (trips.OrderByDescending(s => s.TripId).First().TripId);
      tripModel.TripId = "0";
      trips.Add(tripModel);
      return tripModel;
    }

    /// <summary>
    /// Same steps as CreateTrip and CreateNewTrip.
    /// </summary>
    public async Task<TripModel> SaveNewTrip(int moveId, TripModel tripModel) {
      await Task.Delay(250);
      var id = (trips.OrderByDescending(s => s.TripId).First().TripId);
      tripModel.TripId = "0";
      trips.Add(tripModel);
      return tripModel;
    }

    /// <summary>
    /// GetTrip throws if no trip has this id. Otherwise Remove is given the instance taken from the
    /// list, so that exact entry is removed.
    /// </summary>
    public async Task<bool> DeleteTrip(int moveId, string tripId)
    {
      var trip = await GetTrip(moveId, tripId);
      return trips.Remove(trip);
    }

    /// <summary>
    /// Same removal as DeleteTrip; no status is changed, and the trip simply leaves the list.
    /// </summary>
    public async Task<bool> CancelTrip(int moveId, string tripId) {
      var trip = await GetTrip(moveId, tripId);
      return trips.Remove(trip);
    }

    /// <summary>
    /// typeId is ignored, so every type gets the same two fields. The stored list itself is
    /// returned, and callers that change it change what later calls see.
    /// </summary>
    public async Task<List<DynamicFieldInfo>> GetDynamicFields(int moveId, int typeId)
    {
      await Task.Delay(250);

      return dynamicFields;
    }

    /// <summary>
    /// Returns the stored list, which has two sizes: 1 to 5 travelers and 2 to 8.
    /// </summary>
    public async Task<List<RentalVehicleSize>> GetMatrixOfVehicleSize(int moveId)
    {
      await Task.Delay(250);

      return rentalVehicleSizes;
    }

    /// <summary>
    /// Returns the four persons with PersonId 1 to 4 that the trips' Persons entries point to.
    /// </summary>
    public async Task<List<TripPersonDataModel>> GetMovePersons(int moveId)
    {
      await Task.Delay(250);

      return relocatingPersons;
    }

    public async Task<TripModel> GetTrip(int moveId, string tripId)
    {
      await Task.Delay(250);

      // Returns the first trip with the requested tripId, whatever moveId is passed. First throws
      // InvalidOperationException if no such trip is left, for example after DeleteTrip or
      // CancelTrip has removed it.
      return trips.First(s => s.TripId == tripId);
    }

    /// <summary>
    /// filterParameters is ignored. Join is an inner join, so a trip whose TripTypeId matches no
    /// type (for example 4) is left out. Each row is a new TripListModel that copies status, dates
    /// and type fields from the trip.
    /// </summary>
    public async Task<List<TripListModel>> GetTrips(int moveId, TripFilterParameters filterParameters)
    {
      await Task.Delay(250);

      var collection = trips.Join(tripTypes, s => s.TripTypeId, type => type.TripTypeId, (s, type) => new TripListModel
      {
        TripId = s.TripId,
        TripStatus = s.TripStatus,
        DepartureDate = s.DepartureDate,
        ReturnDate = s.ReturnDate,
        TripTypeId = s.TripTypeId,
        TripTypeName = type.TripTypeName
      });

      return collection.ToList();
    }

    /// <summary>
    /// Same join as GetTrips, applied to _parentTrips; the results are new ParentTripModel objects,
    /// not the stored ones.
    /// </summary>
    public async Task<List<ParentTripModel>> GetParentTrips(int moveId, TripFilterParameters filterParameters)
    {
      await Task.Delay(250);

      var collection = _parentTrips.Join(tripTypes, s => s.TripTypeId, type => type.TripTypeId, (s, type) => new ParentTripModel
      {
        TripId = s.TripId,
        TripStatus = s.TripStatus,
        DepartureDate = s.DepartureDate,
        ReturnDate = s.ReturnDate,
        TripTypeId = s.TripTypeId,
        TripTypeName = type.TripTypeName
      });

      return collection.ToList();
    }

    /// <summary>
    /// Returns the stored list of types with ids 1, 2 and 3.
    /// </summary>
    public async Task<List<TripTypeModel>> GetTripTypes(int moveId)
    {
      await Task.Delay(250);

      return tripTypes;
    }

    /// <summary>
    /// Always returns a new, empty list after the wait.
    /// </summary>
    public async Task<List<DTO.ScreenTextModel>> GetTripScreenTextByPolicy(int moveId)
    {
      await Task.Delay(250);
      return new List<DTO.ScreenTextModel>();
    }

    public async Task<List<DTO.ScreenTextModel>> GetTripEditScreenTextByPolicy(int moveId)
    {
      await Task.Delay(250);
      return new List<DTO.ScreenTextModel>();
    }

    /// <summary>
    /// Sets the status on the object held in the list, so the change is visible to every later
    /// GetTrip without any write-back.
    /// </summary>
    public async Task<TripModel> SubmitTrip(int moveId, string tripId)
    {
      var trip = await GetTrip(moveId, tripId);
      trip.TripStatus = TripStatus.Submitted;
      return trip;
    }

    /// <summary>
    /// Replaces the stored trip and then submits it. UpdateTrip throws if tripModel.TripId is not
    /// in the list, before anything is submitted.
    /// </summary>
    public async Task<TripModel> UpdateAndSubmitTrip(int moveId, TripModel tripModel)
    {
      await UpdateTrip(moveId, tripModel);
      await SubmitTrip(moveId, tripModel.TripId);
      return await GetTrip(moveId, tripModel.TripId);
    }

    /// <summary>
    /// Runs exactly the same update, submit and read sequence as UpdateAndSubmitTrip.
    /// </summary>
    public async Task<TripModel> SubmitChildTrip(int moveId, TripModel tripModel)
    {
      await UpdateTrip(moveId, tripModel);
      await SubmitTrip(moveId, tripModel.TripId);
      return await GetTrip(moveId, tripModel.TripId);
    }

    /// <summary>
    /// Remove then Add moves the updated trip to the end of the list, so a trip updated several
    /// times changes its position in list order.
    /// </summary>
    public async Task<TripModel> UpdateTrip(int moveId, TripModel tripModel)
    {
      var trip = await GetTrip(moveId, tripModel.TripId);
      trips.Remove(trip);
      trips.Add(tripModel);
      return tripModel;
    }

    /// <summary>
    /// Called only from the constructor. It rebuilds every list except the trip store, which gets
    /// its own entries further down.
    /// </summary>
    void SetupMockData()
    {
      _parentTrips = new List<ParentTripModel>();

      relocatingPersons = new List<TripPersonDataModel>
      {
        new TripPersonDataModel
        {
          DateOfBirth = new System.DateTime(1950, 1, 2),
          Gender = "Male",
          Type = PersonDataType.Member,
          IsRelocating = true,
          Name = "Bruce",
          PersonId = 1,
          TIN = "TIN 1"
        },
        new TripPersonDataModel
        {
          DateOfBirth = new System.DateTime(1960, 10, 30),
          Gender = "Female",
          Type = PersonDataType.Spouse,
          IsRelocating = true,
          Name = "Lucy",
          PersonId = 2,
          TIN = "TIN 2"
        },
        new TripPersonDataModel
        {
          DateOfBirth = new System.DateTime(1990, 11, 11),
          Gender = "Unknown",
          Type = PersonDataType.Dependents,
          IsRelocating = true,
          Name = "Lee",
          PersonId = 3,
          TIN = "TIN 3"
        },
        new TripPersonDataModel
        {
          DateOfBirth = new System.DateTime(1985, 4, 5),
          Gender = "Unknown",
          Type = PersonDataType.Dependents,
          IsRelocating = true,
          Name = "Gabriel",
          PersonId = 4,
          TIN = "TIN 4"
        }
      };

      tripTypes = new List<TripTypeModel>
      {
        new TripTypeModel
        {
          TripTypeId = 1,
          TripTypeName = "Trip Type 1"
        },
        new TripTypeModel
        {
          TripTypeId = 2,
          TripTypeName = "Trip Type 2"
        },
        new TripTypeModel
        {
          TripTypeId = 3,
          TripTypeName = "Trip Type 3"
        }
      };

      // The two ranges overlap for 2 to 5 travelers, where both sizes apply.
      rentalVehicleSizes = new List<RentalVehicleSize>
      {
        new RentalVehicleSize
        {
          MaxTravelers = 5,
          MinTravelers = 1,
          Value = "Value 1"
        },
        new RentalVehicleSize
        {
          MaxTravelers = 8,
          MinTravelers = 2,
          Value = "Value 2"
        }
      };

      // Field 6 is a required integer with no default. Field 7 is a required dropdown that
      // defaults to "1" and names its options source in AdditionalInfo.
      dynamicFields = new List<DynamicFieldInfo>
      {
        new DynamicFieldInfo
        {
          FieldId = 6,
          FieldName = "DistanceToPMVDepot",
          DefaultValue = "",
          Title = "Distance to PMV Depot",
          TypeInfo = new DynamicFieldTypeInfo
          {
            FieldType = DynamicFieldType.Integer
          },
          ValidationsInfo = new List<DynamicFieldValidationInfo>
          {
            new DynamicFieldValidationInfo
            {
              ValidationType = DynamicFieldValidationType.Required,
              ErrorMessage = "Required",
              Value = ""
            }
          }
        },
        new DynamicFieldInfo
        {
          FieldId = 7,
          FieldName = "PMVRegistrationProvince",
          DefaultValue = "1",
          Title = "PMV registration Province",
          TypeInfo = new DynamicFieldTypeInfo
          {
            FieldType = DynamicFieldType.Dropdown,
            AdditionalInfo = "PMVProvince"
          },
          ValidationsInfo = new List<DynamicFieldValidationInfo>
          {
            new DynamicFieldValidationInfo
            {
              ValidationType = DynamicFieldValidationType.Required,
              ErrorMessage = "Required",
              Value = ""
            }
          }
        },
      };

      trips = new List<TripModel>
      {
        new TripModel
        {
          // The three trips cover the Draft, Booked and Submitted states, with Air, Train and
          // CarRental modes. Only this first trip has TripTypeId 1. Its dates are null, so the
          // not-yet-filled case can be exercised.
          TripId = "1",
          TripStatus = TripStatus.Draft,
          TripTypeId = 1,
          ModeOfTravel = TripModeOfTravelType.Air,
          SpecialInstructions = "Special Instructions 123",
          ReturnDate = null,
          PreferredReturnTime = PreferredTimeForTravel.Afternoon,
          PreferredDepartureTime = PreferredTimeForTravel.Evening,
          DepartureCity = "Edmonton",
          DestinationCity = "Ottawa",
          DepartureDate = null,
          DesiredAirport = "Airport 1",
          DesiredAirportDestination = "Airport 2",
          CarRentalRequiredAtDest = 1,
          Persons = new List<TripPersonModel>
          {
            new TripPersonModel
            {
              PersonId = 1,
              Type = PersonDataType.Member
            }
          }
        },
        new TripModel
        {
          TripId = "2",
          TripStatus = TripStatus.Booked,
          TripTypeId = 2,
          ModeOfTravel = TripModeOfTravelType.Train,
          SpecialInstructions = "Special Instructions 234",
          ReturnDate = new System.DateTime(2017, 12, 1),
          PreferredReturnTime = PreferredTimeForTravel.Evening,
          PreferredDepartureTime = PreferredTimeForTravel.Evening,
          DepartureCity = "Ottawa",
          DestinationCity = "Edmonton",
          DepartureDate = new System.DateTime(2017, 11, 3),
          DesiredAirport = "",
          DesiredAirportDestination = "",
          CarRentalRequiredAtDest = 0,
          Persons = new List<TripPersonModel>
          {
            new TripPersonModel
            {
              PersonId = 1,
              Type = PersonDataType.Member
            },
            new TripPersonModel
            {
              PersonId = 2,
              Type = PersonDataType.Spouse
            }
          }
        },
        new TripModel
        {
          TripId = "3",
          TripStatus = TripStatus.Submitted,
          TripTypeId = 3,
          ModeOfTravel = TripModeOfTravelType.CarRental,
          SpecialInstructions = "Special Instructions 345",
          ReturnDate = new System.DateTime(2017, 12, 23),
          PreferredReturnTime = PreferredTimeForTravel.Morning,
          PreferredDepartureTime = PreferredTimeForTravel.Morning,
          DepartureCity = "Montreal",
          DestinationCity = "Calgary",
          DepartureDate = new System.DateTime(2017, 10, 19),
          DesiredAirport = "",
          DesiredAirportDestination = "",
          CarRentalRequiredAtDest = 0,
          Persons = new List<TripPersonModel>
          {
            new TripPersonModel
            {
              PersonId = 1,
              Type = PersonDataType.Member
            },
            new TripPersonModel
            {
              PersonId = 2,
              Type = PersonDataType.Spouse
            },
            new TripPersonModel
            {
              PersonId = 3,
              Type = PersonDataType.Dependents
            },
            new TripPersonModel
            {
              PersonId = 4,
              Type = PersonDataType.Dependents
            }
          }
        }
      };
    }

    /// <summary>
    /// Starts as an empty list so that Get and Clear work before any Set.
    /// </summary>
    List<int> _selectedDependants = new List<int>();
    /// <summary>
    /// Null until UpdateCurrentTrip is called.
    /// </summary>
    TripModel _currentTrip;

    public List<int> GetSelectedDependants() => _selectedDependants;
    public void ClearSelectedDependants() => _selectedDependants.Clear();
    /// <summary>
    /// Keeps a reference to the caller's list rather than copying it, so a later
    /// ClearSelectedDependants also empties the list the caller passed in.
    /// </summary>
    public void SetSelectedDependants(List<int> selectedDependants) => _selectedDependants = selectedDependants;
    public TripModel GetCurrentTrip() => _currentTrip;
    /// <summary>
    /// Stores the reference only. The model is not added to the trip list, and the stored trips are
    /// not touched.
    /// </summary>
    public void UpdateCurrentTrip(TripModel model) => _currentTrip = model;
  }
}
