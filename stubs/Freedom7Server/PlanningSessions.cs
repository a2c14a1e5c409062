// Stand-in for the Freedom7 server: planning sessions with the office's staff
// (PlanningSessionsService). The staffers and their daily session times (Eastern time, weekdays,
// from tomorrow up to DaysAhead days) are seeded; each time of each day is one inventory slot of
// one staffer, booked by the session that requests it and freed when the session moves or is
// cancelled. A move has at most one open ("New" or "Confirmed") session. Categories and contact
// methods are the seeded dictionaries "sessioncategories" and "prefcontactmethods"; the phone
// numbers and the spouse come from the move profile.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    public class SessionOffice
    {
        public List<SessionStaffer> Staffers = new List<SessionStaffer>();
        /// <summary>
        /// Start times of the sessions of a day, "HH:mm", Eastern time.
        /// </summary>
        public List<string> Times = new List<string>();
        public int DaysAhead = 60;
        public List<CountryCodeDetails> Countries = new List<CountryCodeDetails>();
    }

    public class SessionStaffer
    {
        public int PersonId;
        public string FirstName;
    }

    /// <summary>
    /// One session time of one staffer; BookedBy is the session holding it.
    /// </summary>
    public class InventorySlot
    {
        public int InventoryId;
        public DateTime Time;
        public SessionStaffer Staffer;
        public int? BookedBy;
    }

    public static class PlanningSessions
    {
        /// <summary>
        /// The office's slots are kept in the store's list of move 0 (no move has that id).
        /// </summary>
        const int Office = 0;

        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string comm = "/move/{moveId:int}/communications";
            user.MapGet(comm + "/Meetings", (int moveId, HttpContext ctx, Store store) =>
            {
                var sessions = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(sessions.OrderBy(s => s.MeetingDateTime));
            });
            user.MapGet(comm + "/Meeting/{sessionId:int}", (int moveId, int sessionId, HttpContext ctx, Store store) =>
            {
                var sessions = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(Find(sessions, sessionId));
            });
            user.MapPost(comm + "/GetAvailableTime", AvailableTimes);
            user.MapPost(comm + "/MeetingRequest/{sessionId:int}", Request);
            user.MapPut(comm + "/MeetingRequest/{sessionId:int}", Change);
            user.MapDelete(comm + "/Meeting/{sessionId:int}", Cancel);
            user.MapGet(comm + "/IsAlreadyRequested", (int moveId, HttpContext ctx, Store store) =>
            {
                var sessions = Of(ctx, store, moveId);
                lock (store)
                    return Api.Json(sessions.Any(IsOpen) ? 1 : 0);
            });
            user.MapGet(comm + "/IsMarriedAndConsent", (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                var family = move.Profile?.FamilyDetails;
                return Api.Json(family?.Spouse != null && family.MaritalStatusId != "SINGLE" && move.ConsentSubmitted ? 1 : 0);
            });
            user.MapGet(comm + "/GetCountryDetails", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(store.Content.PlanningSessions.Countries);
            });
            user.MapGet(comm + "/GetPrefContact", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(Dictionary(store, "prefcontactmethods").Select(m => new PrefContactMethodResponse { ID = m.Id, Value = m.TitleIn(Api.IsFrench(ctx)) }));
            });
            user.MapGet(comm + "/GetCategories", (int moveId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                return Api.Json(Dictionary(store, "sessioncategories").Select(c => new SessionCategories { Id = int.Parse(c.Id), Value = c.TitleIn(Api.IsFrench(ctx)) }));
            });
            user.MapGet(comm + "/GetPhoneNumbers", PhoneNumbers);
            user.MapGet(comm + "/TransfereeFamilyDetails", (int moveId, HttpContext ctx, Store store) =>
            {
                var spouse = Moves.Owned(ctx, store, moveId).Profile?.FamilyDetails?.Spouse;
                var family = new List<TransfereeFamilyDetails>();
                if (spouse != null)
                    family.Add(new TransfereeFamilyDetails
                    {
                        PersonId = Trips.SpousePersonId.ToString(), PersonName = $"{spouse.FirstName} {spouse.LastName}",
                        FirstName = spouse.FirstName, MiddleName = spouse.MiddleName, LastName = spouse.LastName
                    });
                return Api.Json(family);
            });
            user.MapGet("/transferee/SensitiveFileMessage/{moveId:int}/MSW", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Moves.Owned(ctx, store, moveId).SensitiveFile ? store.Content.SensitiveFileMessage : ""));
        }

        static List<SeedItem> Dictionary(Store store, string name) => store.Dictionaries.GetValueOrDefault(name) ?? new List<SeedItem>();

        static List<SessionDetails> Of(HttpContext ctx, Store store, int moveId) => Moves.Owned<SessionDetails>(ctx, store, moveId);

        static SessionDetails Find(List<SessionDetails> sessions, int sessionId) =>
            Api.Found(sessions.FirstOrDefault(x => x.Id == sessionId), "The planning session was not found.");

        public static bool IsOpen(SessionDetails s) => s.Status == "New" || s.Status == "Confirmed";

        static string TimeText(DateTime time) => time.ToString("h:mm tt", CultureInfo.InvariantCulture);

        /// <summary>
        /// Sessions are held on weekdays from tomorrow up to DaysAhead days ahead.
        /// </summary>
        public static bool IsBookableDay(Store store, DateTime day) =>
            day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday
            && day.Date > DateTime.UtcNow.Date && day.Date <= DateTime.UtcNow.Date.AddDays(store.Content.PlanningSessions.DaysAhead);

        /// <summary>
        /// The slots of a bookable day, made the first time the day is asked for.
        /// </summary>
        static List<InventorySlot> SlotsOf(Store store, DateTime day)
        {
            var office = store.Content.PlanningSessions;
            var inventory = store.ForMove<InventorySlot>(Office);
            if (IsBookableDay(store, day) && !inventory.Any(s => s.Time.Date == day.Date))
                foreach (var time in office.Times)
                    foreach (var staffer in office.Staffers)
                        inventory.Add(new InventorySlot
                        {
                            InventoryId = store.NextId(),
                            Time = day.Date + TimeSpan.ParseExact(time, "hh\\:mm", CultureInfo.InvariantCulture),
                            Staffer = staffer
                        });
            return inventory.Where(s => s.Time.Date == day.Date).ToList();
        }

        /// <summary>
        /// The free times of the requested day, one slot for each time (the first staffer free);
        /// none on a day that cannot be booked.
        /// </summary>
        static async Task<IResult> AvailableTimes(int moveId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<AvailableTimesRequest>(ctx);
            Moves.Owned(ctx, store, moveId);
            lock (store)
                return Api.Json(SlotsOf(store, m.GiveDate).Where(s => s.BookedBy == null).GroupBy(s => s.Time).OrderBy(g => g.Key)
                    .Select(g => new AvailableTimesResponse { InventoryID = g.First().InventoryId, AvailableTime = TimeText(g.Key) }));
        }

        /// <summary>
        /// A free slot of a bookable day, else 400.
        /// </summary>
        static InventorySlot FreeSlot(Store store, int? inventoryId)
        {
            var slot = store.ForMove<InventorySlot>(Office).FirstOrDefault(s => s.InventoryId == inventoryId);
            if (slot == null || !IsBookableDay(store, slot.Time))
                Api.Fail(400, "Choose a date and a time for the session.");
            if (slot.BookedBy != null)
                Api.Fail(400, "This time is no longer available. Choose another time.");
            return slot;
        }

        static void Book(SessionDetails s, InventorySlot slot)
        {
            slot.BookedBy = s.Id;
            s.InventoryID = slot.InventoryId;
            s.MeetingDateTime = slot.Time;
            s.MeetingDateTimeString = TimeText(slot.Time);
            s.FirstName = slot.Staffer.FirstName;
        }

        static void Free(Store store, SessionDetails s)
        {
            foreach (var slot in store.ForMove<InventorySlot>(Office).Where(x => x.BookedBy == s.Id))
                slot.BookedBy = null;
        }

        /// <summary>
        /// The member's choices of a request: category, contact method and phone, language,
        /// notes; a category or contact method must be a known one.
        /// </summary>
        static void TakeChoices(Store store, SessionDetails target, SessionDetails sent)
        {
            if (!string.IsNullOrEmpty(sent.Category) && !Dictionary(store, "sessioncategories").Any(c => c.Id == sent.Category))
                Api.Fail(400, "Choose a category.");
            if (!string.IsNullOrEmpty(sent.PrefPh) && !Dictionary(store, "prefcontactmethods").Any(c => c.Id == sent.PrefPh))
                Api.Fail(400, "Choose how to be contacted.");
            if (sent.Notes?.Length > 1000)
                Api.Fail(400, "The notes must be at most 1000 characters.");
            target.Category = sent.Category;
            target.CategoryDesc = Dictionary(store, "sessioncategories").FirstOrDefault(c => c.Id == sent.Category)?.Title;
            target.PrefPh = sent.PrefPh;
            target.PhoneNum = sent.PhoneNum;
            target.AreaCode = sent.AreaCode;
            target.PrefLang = sent.PrefLang;
            target.PrefCommChannel = sent.PrefCommChannel;
            target.Notes = sent.Notes;
            target.PersonId = sent.PersonId;
            target.IntermediateType = sent.IntermediateType;
        }

        /// <summary>
        /// Requests a session at a free slot; it is "New" until the office confirms it.
        /// </summary>
        static async Task<IResult> Request(int moveId, int sessionId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<SessionDetails>(ctx);
            var sessions = Of(ctx, store, moveId);
            lock (store)
            {
                if (sessions.Any(IsOpen))
                    Api.Fail(400, "A planning session is already requested. Change or cancel it first.");
                var slot = FreeSlot(store, m.InventoryID);
                var s = new SessionDetails { Id = store.NextId(), MoveId = moveId, Status = "New" };
                TakeChoices(store, s, m);
                Book(s, slot);
                sessions.Add(s);
                Dashboard.Notify(store, moveId, "Planning session requested",
                    $"Your planning session with {s.FirstName} on {s.MeetingDateTime:yyyy-MM-dd} at {s.MeetingDateTimeString} (Eastern time) was requested.");
            }
            return Api.Json(true);
        }

        /// <summary>
        /// Changes an open session; a new time frees the old slot and needs the office's
        /// confirmation again.
        /// </summary>
        static async Task<IResult> Change(int moveId, int sessionId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<SessionDetails>(ctx);
            var sessions = Of(ctx, store, moveId);
            lock (store)
            {
                var s = Find(sessions, sessionId);
                if (!IsOpen(s))
                    Api.Fail(400, "Only a new or confirmed session can be changed.");
                TakeChoices(store, s, m);
                if (m.InventoryID != s.InventoryID)
                {
                    var slot = FreeSlot(store, m.InventoryID);
                    Free(store, s);
                    Book(s, slot);
                    s.Status = "New";
                }
            }
            return Api.Json(true);
        }

        /// <summary>
        /// Cancels an open session by the member (CancelledBy "0") and frees its slot.
        /// </summary>
        static IResult Cancel(int moveId, int sessionId, HttpContext ctx, Store store)
        {
            var sessions = Of(ctx, store, moveId);
            lock (store)
            {
                var s = Find(sessions, sessionId);
                if (!IsOpen(s))
                    Api.Fail(400, "Only a new or confirmed session can be cancelled.");
                Free(store, s);
                s.Status = "Cancelled";
                s.CancelledBy = "0";
                Dashboard.Notify(store, moveId, "Planning session cancelled", $"Your planning session on {s.MeetingDateTime:yyyy-MM-dd} was cancelled.");
            }
            return Api.Json(true);
        }

        /// <summary>
        /// The member's phones from the move profile, one for each contact method id (H, W, M); the
        /// session detail labels the session category with CategoryDescription.
        /// </summary>
        static IResult PhoneNumbers(int moveId, HttpContext ctx, Store store)
        {
            var basic = Moves.Owned(ctx, store, moveId).Profile?.BasicInfo;
            var label = Api.IsFrench(ctx) ? "Catégorie" : "Category";
            var phones = new[] { ("H", basic?.HomePhone), ("W", basic?.WorkPhone), ("M", basic?.MobilePhone) };
            return Api.Json(phones.Select(p => new PhoneNumberModel { Method = p.Item1, Details = p.Item2, CategoryDescription = label }));
        }
    }
}
