// Stand-in for the Freedom7 server: the move's trips (TripService). Trip types, their dynamic
// fields, the rental vehicle sizes and the screen texts come from the policy in seed.json; the
// travellers from the move profile. Trips are created as drafts or submitted, changed, submitted,
// cancelled and deleted here; a change to a booked trip is a child trip of it. Booking is the
// travel agency's work: the stand-in route POST /_travelagent/{moveId}/trips/{tripId}/book does it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    /// <summary>
    /// The trip part of the policy.
    /// </summary>
    public class TripPolicy
    {
        public List<TripTypeSeed> Types = new List<TripTypeSeed>();
        public List<DynamicFieldInfo> Fields = new List<DynamicFieldInfo>();
        public List<RentalVehicleSize> VehicleSizes = new List<RentalVehicleSize>();
    }

    /// <summary>
    /// A trip type with the ids of its dynamic fields.
    /// </summary>
    public class TripTypeSeed : TripTypeModel
    {
        public List<int> FieldIds = new List<int>();
    }

    /// <summary>
    /// A stored trip; a change to a booked trip is a child (ParentTripId set, numbered from 1).
    /// </summary>
    public class TripRecord
    {
        public TripModel Trip;
        public string ParentTripId;
        public int SequenceNo;
    }

    public static class Trips
    {
        public const int MemberPersonId = 1;
        public const int SpousePersonId = 2;

        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string fin = "/move/{moveId:int}/finances/trips";
            const string trips = "/Trips/{moveId:int}";
            user.MapGet(trips + "/GetTrips", ParentTrips);
            user.MapGet(fin, (int moveId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Api.Query(ctx, list.Select(r => new TripListModel
                    {
                        TripId = r.Trip.TripId,
                        TripTypeId = r.Trip.TripTypeId,
                        TripTypeName = Type(store, r.Trip.TripTypeId)?.TripTypeName,
                        DepartureDate = r.Trip.DepartureDate,
                        ReturnDate = r.Trip.ReturnDate,
                        MemberRequestDate = r.Trip.MemberRequestDate,
                        TripStatus = r.Trip.TripStatus
                    })));
            });
            user.MapGet(trips + "/GetTrip/{tripId}", (int moveId, string tripId, HttpContext ctx, Store store) =>
            {
                var (move, list) = Of(ctx, store, moveId);
                lock (store)
                    return Out(store, Find(list, tripId));
            });
            user.MapGet(fin + "/types", (HttpContext ctx, Store store, int moveId) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(store.Content.Trips.Types.Select(t => new TripTypeModel
                {
                    TripTypeId = t.TripTypeId,
                    TripTypeName = t.TripTypeName,
                    ReturnDateRequired = t.ReturnDateRequired,
                    CreateInitialRequest = t.CreateInitialRequest
                }));
            });
            user.MapGet(fin + "/types/{typeId:int}/dynamicfields", (int moveId, int typeId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                var type = Api.Found(Type(store, typeId), "The trip type was not found.");
                return Api.Json(Fields(store, type));
            });
            user.MapGet(fin + "/vehicleSizes", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(store.Content.Trips.VehicleSizes);
            });
            user.MapGet(fin + "/persons", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Persons(Moves.Owned(ctx, store, moveId))));
            user.MapGet("/move/{moveId:int}/finances1/GetScreenTexts/{screen}", (int moveId, string screen, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(store.Content.ScreenTexts.TryGetValue(screen, out var texts) ? texts : new List<ScreenTextModel>());
            });

            // Drafts: CreateTrip and SaveNewTrip create one, UpdateTrip changes one.
            user.MapPost(fin, (int moveId, HttpContext ctx, Store store) => Create(moveId, ctx, store, false));
            user.MapPost(trips + "/SaveNewTrip", (int moveId, HttpContext ctx, Store store) => Create(moveId, ctx, store, false));
            user.MapPut(fin, UpdateDraft);
            // Submitted at once: CreateAndSubmitTrip and CreateNewTrip (the edit screen's new trip).
            user.MapPost(fin + "/submit", (int moveId, HttpContext ctx, Store store) => Create(moveId, ctx, store, true));
            user.MapPost(trips + "/CreateNewTrip", (int moveId, HttpContext ctx, Store store) => Create(moveId, ctx, store, true));
            user.MapPut(trips + "/submit/{tripId}", Submit);
            user.MapPut(trips + "/SubmitParentTrip", UpdateAndSubmit);
            user.MapPut(trips + "/SubmitChildTrip", SubmitChild);
            user.MapGet(trips + "/CancelTrip/{tripId}", Cancel);
            user.MapDelete(trips + "/RemoveTrip/{tripId}", Remove);
        }

        static (MoveRecord, List<TripRecord>) Of(HttpContext ctx, Store store, int moveId) =>
            (Moves.Owned(ctx, store, moveId), store.ForMove<TripRecord>(moveId));

        static TripRecord Find(List<TripRecord> list, string tripId) =>
            Api.Found(list.FirstOrDefault(x => x.Trip.TripId == tripId), "NotFound");

        static TripTypeSeed Type(Store store, int typeId) => store.Content.Trips.Types.FirstOrDefault(t => t.TripTypeId == typeId);

        static List<DynamicFieldInfo> Fields(Store store, TripTypeSeed type) =>
            type.FieldIds.Select(id => store.Content.Trips.Fields.First(f => f.FieldId == id)).ToList();

        /// <summary>
        /// The travellers of the move from its profile: the member (person 1), the spouse (person
        /// 2) and each dependant (its DependentId). A move without a profile has only its member.
        /// </summary>
        public static List<TripPersonDataModel> Persons(MoveRecord move)
        {
            var basic = move.Profile?.BasicInfo;
            var family = move.Profile?.FamilyDetails;
            var persons = new List<TripPersonDataModel>
            {
                new TripPersonDataModel
                {
                    PersonId = MemberPersonId,
                    Type = PersonDataType.Member,
                    Name = $"{basic?.FirstName ?? move.Move.FirstName} {basic?.LastName ?? move.Move.LastName}",
                    TIN = basic?.TIN,
                    DateOfBirth = basic?.DateOfBirth ?? move.Move.BirthDate,
                    Gender = basic?.Gender,
                    IsRelocating = true
                }
            };
            if (family?.Spouse != null)
                persons.Add(new TripPersonDataModel
                {
                    PersonId = SpousePersonId,
                    Type = PersonDataType.Spouse,
                    Name = $"{family.Spouse.FirstName} {family.Spouse.LastName}",
                    TIN = family.Spouse.TIN,
                    DateOfBirth = family.Spouse.DateOfBirth,
                    Gender = family.Spouse.Gender,
                    IsRelocating = family.Spouse.IsRelocating
                });
            foreach (var d in family?.Dependents ?? new List<Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile.Dependent>())
                persons.Add(new TripPersonDataModel
                {
                    PersonId = d.DependentId,
                    Type = PersonDataType.Dependents,
                    Name = $"{d.Person.FirstName} {d.Person.LastName}",
                    TIN = d.Person.TIN,
                    DateOfBirth = d.Person.DateOfBirth,
                    Gender = d.Person.Gender,
                    IsRelocating = d.Person.IsRelocating
                });
            return persons;
        }

        /// <summary>
        /// A draft or a returned trip can be changed; a submitted or booked one only while its
        /// departure is ahead and its type allows changes after the initial request.
        /// </summary>
        public static bool CanEdit(Store store, TripModel t)
        {
            switch (t.TripStatus)
            {
                case TripStatus.Draft:
                case TripStatus.Returned:
                    return true;
                case TripStatus.Submitted:
                case TripStatus.Booked:
                    return (t.DepartureDate == null || t.DepartureDate.Value.UtcDateTime.Date > DateTime.UtcNow.Date)
                        && Type(store, t.TripTypeId)?.CreateInitialRequest == false;
                default:
                    return false;
            }
        }

        static IResult Out(Store store, TripRecord r)
        {
            r.Trip.CanEdit = CanEdit(store, r.Trip);
            return Api.Json(r.Trip);
        }

        /// <summary>
        /// The move's trips without the changes of booked trips, each with its child trips in
        /// order; the app asks for them by departure date, newest first.
        /// </summary>
        static IResult ParentTrips(int moveId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var parents = list.Where(r => r.ParentTripId == null).Select(r => new ParentTripModel
                {
                    TripId = r.Trip.TripId,
                    TripTypeId = r.Trip.TripTypeId,
                    TripTypeName = Type(store, r.Trip.TripTypeId)?.TripTypeName,
                    DepartureDate = r.Trip.DepartureDate,
                    ReturnDate = r.Trip.ReturnDate,
                    MemberRequestDate = r.Trip.MemberRequestDate,
                    SubmitDate = r.Trip.SubmitDate,
                    TripStatus = r.Trip.TripStatus,
                    currentStatus = r.Trip.currentStatus,
                    CanTripEdit = CanEdit(store, r.Trip),
                    ChildTrips = list.Where(c => c.ParentTripId == r.Trip.TripId).OrderBy(c => c.SequenceNo).Select(c => new ChildTripModel
                    {
                        TripId = c.Trip.TripId,
                        TripTypeId = c.Trip.TripTypeId,
                        TripTypeName = Type(store, c.Trip.TripTypeId)?.TripTypeName,
                        DepartureDate = c.Trip.DepartureDate,
                        ReturnDate = c.Trip.ReturnDate,
                        MemberRequestDate = c.Trip.MemberRequestDate,
                        SubmitDate = c.Trip.SubmitDate,
                        TripStatus = c.Trip.TripStatus,
                        ParentTripID = c.ParentTripId,
                        currentStatus = c.Trip.currentStatus,
                        sequenceNo = c.SequenceNo,
                        CanTripEdit = CanEdit(store, c.Trip)
                    }).ToList()
                });
                return Api.Json(Api.Query(ctx, parents));
            }
        }

        /// <summary>
        /// What a draft needs: a known trip type and fields within their lengths.
        /// </summary>
        static void CheckDraft(Store store, TripModel t)
        {
            if (Type(store, t.TripTypeId) == null)
                Api.Fail(400, "Select a trip type.");
            if (t.DepartureCity?.Length > 255 || t.DestinationCity?.Length > 255 || t.DesiredAirport?.Length > 255 || t.DesiredAirportDestination?.Length > 255)
                Api.Fail(400, "The cities and airports must be at most 255 characters.");
            if (t.SpecialInstructions?.Length > 1000)
                Api.Fail(400, "The special instructions must be at most 1000 characters.");
        }

        /// <summary>
        /// What a submitted trip needs: the cities, a departure date not in the past and not
        /// after the return date, a return date if its type requires one, at least one traveller
        /// of the move, each with date of birth, gender and TIN in the move profile, and every
        /// required check box of its type ticked.
        /// </summary>
        static void CheckComplete(Store store, MoveRecord move, TripModel t)
        {
            CheckDraft(store, t);
            var type = Type(store, t.TripTypeId);
            if (string.IsNullOrWhiteSpace(t.DepartureCity))
                Api.Fail(400, "The departure city is required.");
            if (string.IsNullOrWhiteSpace(t.DestinationCity))
                Api.Fail(400, "The destination city is required.");
            if (t.DepartureDate == null)
                Api.Fail(400, "The departure date is required.");
            if (t.DepartureDate.Value.UtcDateTime.Date < DateTime.UtcNow.Date.AddDays(-1))
                Api.Fail(400, "The departure date is in the past.");
            if (type.ReturnDateRequired && t.ReturnDate == null)
                Api.Fail(400, "The return date is required.");
            if (t.ReturnDate != null && t.DepartureDate > t.ReturnDate)
                Api.Fail(400, "The departure date must not be after the return date.");
            if (t.Persons == null || t.Persons.Count == 0)
                Api.Fail(400, "Select at least one traveller.");
            var persons = Persons(move);
            foreach (var p in t.Persons)
            {
                var person = persons.FirstOrDefault(x => x.PersonId == p.PersonId && x.Type == p.Type);
                if (person == null)
                    Api.Fail(400, "A traveller is not a person of the move.");
                if (person.DateOfBirth == null || string.IsNullOrWhiteSpace(person.Gender) || string.IsNullOrWhiteSpace(person.TIN))
                    Api.Fail(400, "Complete the date of birth, gender and TIN of each traveller in the move profile.");
            }
            foreach (var f in Fields(store, type).Where(f => f.TypeInfo?.FieldType == DynamicFieldType.BooleanRequired))
                if (!bool.TryParse(t.DynamicFields?.LastOrDefault(v => v.FieldId == f.FieldId)?.FieldValue, out var ticked) || !ticked)
                    Api.Fail(400, f.ValidationsInfo?.FirstOrDefault()?.Value ?? f.TypeInfo.ValidationErrorMessage ?? f.Title + " is required");
        }

        /// <summary>
        /// Keeps one value per dynamic field (the last sent) and numbers new values.
        /// </summary>
        static void Normalize(Store store, TripModel t)
        {
            t.DynamicFields = (t.DynamicFields ?? new List<DynamicFieldValue>()).GroupBy(v => v.FieldId).Select(g => g.Last()).ToList();
            foreach (var v in t.DynamicFields.Where(v => v.FieldValueId == 0))
                v.FieldValueId = store.NextId();
            t.Persons ??= new List<TripPersonModel>();
        }

        static void MarkSubmitted(Store store, int moveId, TripModel t)
        {
            t.TripStatus = TripStatus.Submitted;
            t.SubmitDate = DateTimeOffset.UtcNow;
            Dashboard.Notify(store, moveId, "Trip request submitted",
                $"Your trip request {t.TripId} from {t.DepartureCity} to {t.DestinationCity} was sent to the travel agency.");
        }

        static async Task<IResult> Create(int moveId, HttpContext ctx, Store store, bool submit)
        {
            var t = await Api.Read<TripModel>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                if (submit)
                    CheckComplete(store, move, t);
                else
                    CheckDraft(store, t);
                Normalize(store, t);
                t.TripId = store.NextId().ToString();
                t.TripStatus = TripStatus.Draft;
                t.currentStatus = CurrentStatus.Active;
                t.MemberRequestDate = DateTimeOffset.UtcNow;
                t.SubmitDate = null;
                if (submit)
                    MarkSubmitted(store, moveId, t);
                var r = new TripRecord { Trip = t };
                list.Add(r);
                return Out(store, r);
            }
        }

        /// <summary>
        /// Takes the sent fields into a stored trip; its id, status, version and dates stay.
        /// </summary>
        static TripModel Merge(TripRecord r, TripModel sent)
        {
            sent.TripId = r.Trip.TripId;
            sent.TripStatus = r.Trip.TripStatus;
            sent.currentStatus = r.Trip.currentStatus;
            sent.MemberRequestDate = r.Trip.MemberRequestDate;
            sent.SubmitDate = r.Trip.SubmitDate;
            return r.Trip = sent;
        }

        static async Task<IResult> UpdateDraft(int moveId, HttpContext ctx, Store store)
        {
            var t = await Api.Read<TripModel>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var r = Find(list, t.TripId);
                if (r.Trip.TripStatus != TripStatus.Draft && r.Trip.TripStatus != TripStatus.Returned)
                    Api.Fail(400, "Only a draft or returned trip can be saved without submitting it.");
                CheckDraft(store, t);
                Normalize(store, t);
                Merge(r, t);
                return Out(store, r);
            }
        }

        /// <summary>
        /// Submits a draft or returned trip as it is stored.
        /// </summary>
        static IResult Submit(int moveId, string tripId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var r = Find(list, tripId);
                if (r.Trip.TripStatus != TripStatus.Draft && r.Trip.TripStatus != TripStatus.Returned)
                    Api.Fail(400, "This trip has already been submitted.");
                CheckComplete(store, move, r.Trip);
                MarkSubmitted(store, moveId, r.Trip);
                return Out(store, r);
            }
        }

        /// <summary>
        /// Changes a draft, returned or (still changeable) submitted trip and submits it.
        /// </summary>
        static async Task<IResult> UpdateAndSubmit(int moveId, HttpContext ctx, Store store)
        {
            var t = await Api.Read<TripModel>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var r = Find(list, t.TripId);
                if (r.Trip.TripStatus == TripStatus.Booked)
                    Api.Fail(400, "A booked trip is changed by a change request (child trip).");
                if (!CanEdit(store, r.Trip))
                    Api.Fail(400, "This trip can no longer be changed.");
                CheckComplete(store, move, t);
                Normalize(store, t);
                MarkSubmitted(store, moveId, Merge(r, t));
                return Out(store, r);
            }
        }

        /// <summary>
        /// A change to a booked trip: a new submitted child trip of its parent becomes the
        /// latest version; earlier changes become edited and the parent the original.
        /// </summary>
        static async Task<IResult> SubmitChild(int moveId, HttpContext ctx, Store store)
        {
            var t = await Api.Read<TripModel>(ctx);
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var booked = Find(list, t.TripId);
                if (booked.Trip.TripStatus != TripStatus.Booked)
                    Api.Fail(400, "Only a booked trip is changed by a change request.");
                if (!CanEdit(store, booked.Trip))
                    Api.Fail(400, "This trip can no longer be changed.");
                CheckComplete(store, move, t);
                Normalize(store, t);
                var parentId = booked.ParentTripId ?? booked.Trip.TripId;
                var family = list.Where(r => r.ParentTripId == parentId).ToList();
                foreach (var c in family.Where(c => c.Trip.currentStatus == CurrentStatus.Latest))
                    c.Trip.currentStatus = CurrentStatus.Edited;
                Find(list, parentId).Trip.currentStatus = CurrentStatus.Original;
                t.TripId = store.NextId().ToString();
                t.currentStatus = CurrentStatus.Latest;
                t.MemberRequestDate = DateTimeOffset.UtcNow;
                foreach (var v in t.DynamicFields)
                    v.FieldValueId = store.NextId();
                MarkSubmitted(store, moveId, t);
                var child = new TripRecord { Trip = t, ParentTripId = parentId, SequenceNo = family.Count + 1 };
                list.Add(child);
                return Out(store, child);
            }
        }

        static void RemoveWithChildren(List<TripRecord> list, TripRecord r) =>
            list.RemoveAll(x => x == r || (r.ParentTripId == null && x.ParentTripId == r.Trip.TripId));

        /// <summary>
        /// A draft or returned trip is deleted; a submitted one is cancelled and a booked one
        /// asks the agency to cancel it, both only while the trip can still be changed.
        /// </summary>
        static IResult Cancel(int moveId, string tripId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var r = Find(list, tripId);
                var t = r.Trip;
                if (t.TripStatus == TripStatus.Draft || t.TripStatus == TripStatus.Returned)
                {
                    RemoveWithChildren(list, r);
                    return Api.Json(true);
                }
                if ((t.TripStatus != TripStatus.Submitted && t.TripStatus != TripStatus.Booked) || !CanEdit(store, t))
                    Api.Fail(400, "This trip can no longer be cancelled.");
                t.TripStatus = t.TripStatus == TripStatus.Booked ? TripStatus.CancelRequestSent : TripStatus.Cancelled;
                Dashboard.Notify(store, moveId, "Trip cancelled",
                    t.TripStatus == TripStatus.Cancelled ? $"Your trip request {t.TripId} was cancelled." : $"The travel agency was asked to cancel the booking of trip {t.TripId}.");
                return Api.Json(true);
            }
        }

        /// <summary>
        /// Deletes a draft, returned, cancelled or tentative trip (with its child trips).
        /// </summary>
        static IResult Remove(int moveId, string tripId, HttpContext ctx, Store store)
        {
            var (move, list) = Of(ctx, store, moveId);
            lock (store)
            {
                var r = Find(list, tripId);
                if (r.Trip.TripStatus != TripStatus.Draft && r.Trip.TripStatus != TripStatus.Returned && r.Trip.TripStatus != TripStatus.Cancelled && r.Trip.TripStatus != TripStatus.Tontative)
                    Api.Fail(400, "Only a draft, cancelled or tentative trip can be deleted; cancel a submitted trip first.");
                RemoveWithChildren(list, r);
                return Api.Json(true);
            }
        }

        /// <summary>
        /// The travel agency books a submitted trip (stand-in route).
        /// </summary>
        public static IResult Book(Store store, int moveId, string tripId)
        {
            lock (store)
            {
                var r = Find(store.ForMove<TripRecord>(moveId), tripId);
                if (r.Trip.TripStatus != TripStatus.Submitted)
                    Api.Fail(400, "Only a submitted trip can be booked.");
                r.Trip.TripStatus = TripStatus.Booked;
                Dashboard.Notify(store, moveId, "Trip booked", $"Your trip {tripId} to {r.Trip.DestinationCity} is booked.");
                return Out(store, r);
            }
        }
    }
}
