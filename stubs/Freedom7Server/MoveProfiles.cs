// Stand-in for the Freedom7 server: the move profile (MoveProfileService), the record the office
// keeps of the member and family (MoveRecord.Profile, which trips and planning sessions read too).
// It is read whole, every section present, with the office's fields (move number and type, start
// of service, origin and destination) from the move; a save checks and replaces each section
// (basic info, family with spouse and dependants, move details, miscellaneous with vehicles), keeps
// the office's fields and numbers new dependants and vehicles.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    public static class MoveProfiles
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapGet("/move/{moveId:int}/profile", (int moveId, HttpContext ctx, Store store) =>
            {
                var move = Moves.Owned(ctx, store, moveId);
                lock (store)
                    return Api.Json(Complete(move));
            });
            user.MapPut("/move/{moveId:int}/profile", Save);
        }

        /// <summary>
        /// The move's profile with every section present and the office's fields set from the move.
        /// </summary>
        public static MoveProfile Complete(MoveRecord record)
        {
            var move = record.Move;
            var p = record.Profile ??= new MoveProfile();
            p.BasicInfo ??= new MoveProfileBasicInfo { FirstName = move.FirstName, LastName = move.LastName, MiddleName = move.MiddleName, DateOfBirth = move.BirthDate };
            p.BasicInfo.MoveNumber = move.MoveNumber;
            p.BasicInfo.MoveType = move.MoveType;
            p.BasicInfo.COSDate = move.COSDate;
            p.FamilyDetails ??= new MoveProfileFamilyDetails();
            p.FamilyDetails.Dependents ??= new List<Dependent>();
            p.FamilyDetails.HasDependents = p.FamilyDetails.Dependents.Any();
            p.MoveDetails ??= new MoveProfileMoveDetails();
            p.MoveDetails.OriginCity = move.OriginCity;
            p.MoveDetails.OriginProvince = move.OriginProvince;
            p.MoveDetails.OriginCountry = move.OriginCountry;
            p.MoveDetails.DestinationCity = move.DestinationCity;
            p.MoveDetails.DestinationProvince = move.DestinationProvince;
            p.MoveDetails.DestinationCountry = move.DestinationCountry;
            // Every address the app edits is sent, empty when the member has not given it.
            p.MoveDetails.PrincipalResidence ??= new AddressInfo();
            p.MoveDetails.MailingAddress ??= new AddressInfo();
            p.MoveDetails.DestinationPropertyInfo ??= new DestinationPropertyInfo();
            p.MoveDetails.DestinationPropertyInfo.PropertyAddress ??= new AddressInfo();
            if (p.MoveDetails.RenterInfo != null)
            {
                p.MoveDetails.RenterInfo.SoldProperty ??= new SoldPropertyInfo();
                p.MoveDetails.RenterInfo.SoldProperty.PropertyAddress ??= new AddressInfo();
            }
            p.Miscellaneous ??= new MoveProfileMiscellaneous();
            p.Miscellaneous.Vehicles ??= new List<VehicleInfo>();
            p.Miscellaneous.LocationOfHGandE ??= new AddressInfo();
            return p;
        }

        static async Task<IResult> Save(int moveId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<MoveProfile>(ctx);
            var move = Moves.Owned(ctx, store, moveId);
            if (m.BasicInfo == null || m.FamilyDetails == null || m.MoveDetails == null || m.Miscellaneous == null)
                Api.Fail(400, "Every section of the move profile must be sent.");
            lock (store)
            {
                var old = Complete(move);
                var checker = new ProfileRules(store);
                checker.BasicInfo(m.BasicInfo);
                checker.Family(m.FamilyDetails);
                checker.MoveDetails(m.MoveDetails);
                checker.Miscellaneous(m.Miscellaneous);

                // The office's fields stay as they are.
                m.BasicInfo.MoveTypeId = old.BasicInfo.MoveTypeId;
                m.BasicInfo.GalvifenMoveTypeId = old.BasicInfo.GalvifenMoveTypeId;
                m.BasicInfo.MoveTypeHistory = old.BasicInfo.MoveTypeHistory;
                m.BasicInfo.CafPolicyDate = old.BasicInfo.CafPolicyDate;
                foreach (var d in m.FamilyDetails.Dependents ?? new List<Dependent>())
                    if (d.DependentId == 0)
                        d.DependentId = store.NextId();
                foreach (var v in m.Miscellaneous.Vehicles ?? new List<VehicleInfo>())
                    if (v.VehicleId == 0)
                        v.VehicleId = store.NextId();
                if (m.FamilyDetails.MaritalStatusId == "SINGLE")
                    m.FamilyDetails.Spouse = null;
                move.Profile = m;
                return Api.Json(Complete(move));
            }
        }
    }

    /// <summary>
    /// The server's checks of a move profile: the rules of the edit screens, and that every chosen
    /// item is one of its dictionary.
    /// </summary>
    public class ProfileRules
    {
        readonly Store _store;

        public ProfileRules(Store store)
        {
            _store = store;
        }

        public static void Text(string value, string what, int max, bool required = false)
        {
            if (required && string.IsNullOrWhiteSpace(value))
                Api.Fail(400, $"The {what} is required.");
            if (value?.Length > max)
                Api.Fail(400, $"The {what} must be at most {max} characters.");
        }

        public static void NotFuture(DateTimeOffset? date, string what)
        {
            if (date?.UtcDateTime.Date > DateTimeOffset.UtcNow.Date.AddDays(1))
                Api.Fail(400, $"The {what} cannot be in the future.");
        }

        public static void Range(decimal? value, string what, decimal max = decimal.MaxValue)
        {
            if (value < 0 || value > max)
                Api.Fail(400, max == 100 ? $"The {what} must be a percentage from 0 to 100." : $"The {what} cannot be negative.");
        }

        public void Known(string dictionary, string id, string what)
        {
            if (!string.IsNullOrEmpty(id) && !(_store.Dictionaries.GetValueOrDefault(dictionary)?.Any(i => i.Id == id) ?? false))
                Api.Fail(400, $"Choose a {what}.");
        }

        public void Person(PersonData p, string who)
        {
            if (p == null)
                Api.Fail(400, $"The {who}'s details are required.");
            Text(p.FirstName, who + "'s first name", 50, true);
            Text(p.LastName, who + "'s last name", 50, true);
            Text(p.MiddleName, who + "'s middle name", 50);
            Text(p.TIN, who + "'s TIN", 50);
            NotFuture(p.DateOfBirth, who + "'s date of birth");
            Known("gender", p.Gender, "gender");
        }

        public void BasicInfo(MoveProfileBasicInfo b)
        {
            Person(new PersonData { FirstName = b.FirstName, LastName = b.LastName, MiddleName = b.MiddleName, TIN = b.TIN, DateOfBirth = b.DateOfBirth, Gender = b.Gender }, "member");
            if (string.IsNullOrWhiteSpace(b.HomePhone) && string.IsNullOrWhiteSpace(b.WorkPhone) && string.IsNullOrWhiteSpace(b.MobilePhone))
                Api.Fail(400, "A phone number is required.");
            Text(b.HomePhone, "home phone", 50);
            Text(b.WorkPhone, "work phone", 50);
            Text(b.MobilePhone, "mobile phone", 50);
            if (b.YearsOfService < 0)
                Api.Fail(400, "The years of service cannot be negative.");
        }

        public void Family(MoveProfileFamilyDetails f)
        {
            Known("maritalstatus", f.MaritalStatusId, "marital status");
            if (f.Spouse != null && f.MaritalStatusId != "SINGLE")
                Person(f.Spouse, "spouse");
            foreach (var d in f.Dependents ?? new List<Dependent>())
            {
                Person(d.Person, "dependant");
                if (string.IsNullOrEmpty(d.RelationshipToMemberId))
                    Api.Fail(400, "The dependant's relationship to the member is required.");
                Known("relationships", d.RelationshipToMemberId, "relationship to the member");
            }
        }

        public void Address(AddressInfo a, string what)
        {
            if (a == null)
                return;
            Text(a.Address, what + " address", 255);
            Text(a.City, what + " city", 50);
            Text(a.PostalCode, what + " postal code", 10);
            Known("countries", a.CountryId, "country");
        }

        public void MoveDetails(MoveProfileMoveDetails d)
        {
            Address(d.PrincipalResidence, "principal residence");
            Address(d.MailingAddress, "mailing");
            if (d.HomeOwnerInfo != null && !d.IsRenter)
            {
                var h = d.HomeOwnerInfo;
                Known("principleresidenceintensions", h.IntentionId, "intention for the property");
                Range(h.OriginalPurchasePrice, "purchase price");
                Range(h.OwnedPercent, "owned percentage", 100);
                Range(h.OccupiedAsPrincipalResidencePercent, "occupied percentage", 100);
                Range(h.SizeInAcres, "size in acres");
                Range(h.ListPrice, "list price");
                Range(h.SalePrice, "sale price");
                NotFuture(h.OriginalPurchaseDate, "purchase date");
            }
            if (d.RenterInfo != null && d.IsRenter)
            {
                Known("renterintensions", d.RenterInfo.IntentionId, "intention for the rental");
                Range(d.RenterInfo.MonthlyRent, "monthly rent");
            }
            if (d.DestinationPropertyInfo != null)
            {
                var p = d.DestinationPropertyInfo;
                Known("destinationintensions", p.IntentionId, "intention at destination");
                Address(p.PropertyAddress, "destination property");
                Range(p.PurchasePrice, "purchase price");
                Range(p.OwnedPercent, "owned percentage", 100);
                Range(p.OccupiedAsPrincipalResidencePercent, "occupied percentage", 100);
                Range(p.MonthlyRent, "monthly rent");
            }
        }

        public void Vehicle(VehicleInfo v)
        {
            Known("vehicleintensions", v.VehicleIntentionId, "vehicle intention");
            Known("vehicletypes", v.VehicleTypeId, "vehicle type");
            if (string.IsNullOrEmpty(v.VehicleIntentionId) || string.IsNullOrEmpty(v.VehicleTypeId))
                Api.Fail(400, "The vehicle's intention and type are required.");
            if (v.IsRegistered && string.IsNullOrEmpty(v.ProvinceOfRegistrationId))
                Api.Fail(400, "The province of registration is required.");
            Text(v.PlateNumber, "plate number", 50, true);
            Text(v.MakeModel, "make and model", 50);
            Text(v.VIN, "VIN", 50, v.VehicleTypeId == "PERSON");
        }

        public void Miscellaneous(MoveProfileMiscellaneous m)
        {
            foreach (var v in m.Vehicles ?? new List<VehicleInfo>())
                Vehicle(v);
            if (m.RelocatingPetsNumber < 0)
                Api.Fail(400, "The number of pets cannot be negative.");
            Known("methodsofpetstravel", m.MethodOfPetsTravelId, "travel method for the pets");
            Text(m.TypeOfPets, "type of pets", 50);
            if (m.HasLocationOfHGandE)
                Address(m.LocationOfHGandE, "storage");
        }
    }
}
