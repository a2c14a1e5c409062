// Stand-in for the Freedom7 server: suppliers (SupplierService) and the service areas, postal codes
// and supplier rates of CommonService. The office's service types, rates, service areas, postal
// codes (by forward sortation area, the first three characters) and participating suppliers are
// seeded (seed.json "suppliers"); the member's own ("NP", non-participating) suppliers, the
// suppliers assigned to each service type of the move and its done marks are kept per move.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    public class SupplierOffice
    {
        public List<ServiceTypeSeed> ServiceTypes = new List<ServiceTypeSeed>();
        public List<SupplierRateSeed> Rates = new List<SupplierRateSeed>();
        public List<ServiceAreaModel> ServiceAreas = new List<ServiceAreaModel>();
        public List<PostalCodeSeed> PostalCodes = new List<PostalCodeSeed>();
        public List<ParticipatingSupplier> Suppliers = new List<ParticipatingSupplier>();
    }

    /// <summary>
    /// A service type and the locations (1 origin, 2 destination) where the policy offers it.
    /// </summary>
    public class ServiceTypeSeed : SeedItem
    {
        public List<int> Locations = new List<int>();
        public bool Required;
    }

    public class SupplierRateSeed
    {
        public string ServiceTypeId;
        public string Province;
        public int Location;
        public string Rate;
    }

    public class PostalCodeSeed : PostalCodeModel
    {
        /// <summary>
        /// The forward sortation area, e.g. "B3H".
        /// </summary>
        public string Prefix;
    }

    /// <summary>
    /// A supplier of the office's network: where it serves and what.
    /// </summary>
    public class ParticipatingSupplier : SupplierModel
    {
        public int ServiceAreaId;
        public List<string> ServiceTypeIds = new List<string>();
    }

    /// <summary>
    /// A supplier assigned to a service type of the move at a location; Np for the member's own.
    /// </summary>
    public class SupplierAssignment
    {
        public MoveSupplierModel Info;
        public bool Np;
    }

    /// <summary>
    /// The member's mark that a service type of the move at a location has its supplier.
    /// </summary>
    public class ServiceTypeDone
    {
        public string ServiceTypeId;
        public int Location;
        public bool IsDone;
    }

    public static class Suppliers
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapGet("/common/serviceareas", ServiceAreas);
            user.MapGet("/common/postalcodes/{postalCode}", (string postalCode, Store store) =>
            {
                var code = Regex.Replace(postalCode ?? "", "\\s", "").ToUpperInvariant();
                if (!Regex.IsMatch(code, "^[A-Z]\\d[A-Z](\\d[A-Z]\\d)?$"))
                    Api.Fail(400, "The postal code is not valid.");
                return Api.Json(store.Content.Suppliers.PostalCodes.Where(p => p.Prefix == code.Substring(0, 3))
                    .Select(p => new PostalCodeModel { City = p.City, Province = p.Province, Country = p.Country }));
            });
            user.MapGet("/common/supplierrate/{serviceTypeId}/{province}/{location:int}", (string serviceTypeId, string province, int location, Store store) =>
                Api.Json(Rate(store, serviceTypeId, province, location)));

            const string move = "/move/{moveId:int}";
            user.MapGet(move + "/suppliers/servicetypes", ServiceTypes);
            user.MapPut(move + "/suppliers/servicetypes", SaveServiceTypes);
            user.MapPut(move + "/suppliers/servicetypes/done", async (int moveId, HttpContext ctx, Store store) =>
            {
                var m = await Api.Read<MoveSupplierServiceTypeModel>(ctx);
                Moves.Owned(ctx, store, moveId);
                lock (store)
                    MarkDone(store, moveId, m);
                return Results.Ok();
            });
            user.MapGet(move + "/suppliers/{serviceAreaId:int}/{serviceTypeId}", (int moveId, int serviceAreaId, string serviceTypeId, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                CheckArea(store, serviceAreaId);
                CheckType(store, serviceTypeId);
                return Api.Json(store.Content.Suppliers.Suppliers
                    .Where(s => s.ServiceAreaId == serviceAreaId && s.ServiceTypeIds.Contains(serviceTypeId))
                    .OrderBy(s => s.Name).Select(s => Copy(s, s.Location)));
            });
            user.MapPost(move + "/suppliers/supplier/assign", (int moveId, HttpContext ctx, Store store) => Assign(moveId, ctx, store, false));
            user.MapDelete(move + "/suppliers/supplier/assign/{supplierId}/{location:int}/{serviceTypeId}", (int moveId, string supplierId, int location, string serviceTypeId, HttpContext ctx, Store store) =>
                Unassign(ctx, store, moveId, supplierId, location, serviceTypeId));

            // The member's own suppliers: one address book per move, shown whatever the area.
            user.MapGet(move + "/npsuppliers/{serviceAreaId:int}/{serviceTypeId}/{location:int}", (int moveId, int serviceAreaId, string serviceTypeId, int location, HttpContext ctx, Store store) =>
            {
                Moves.Owned(ctx, store, moveId);
                CheckArea(store, serviceAreaId);
                CheckType(store, serviceTypeId);
                lock (store)
                    return Api.Json(store.ForMove<SupplierModel>(moveId).OrderBy(s => s.Name).Select(s => Copy(s, location)));
            });
            user.MapPost(move + "/npsuppliers/npsupplier/checkexists", CheckExists);
            user.MapPost(move + "/npsuppliers/npsupplier", (int moveId, HttpContext ctx, Store store) => SaveNp(moveId, ctx, store, true));
            user.MapPut(move + "/npsuppliers/npsupplier", (int moveId, HttpContext ctx, Store store) => SaveNp(moveId, ctx, store, false));
            user.MapDelete(move + "/npsuppliers/npsupplier/{supplierId}/{location:int}", DeleteNp);
            user.MapPost(move + "/npsuppliers/npsupplier/assign", (int moveId, HttpContext ctx, Store store) => Assign(moveId, ctx, store, true));
            user.MapDelete(move + "/npsuppliers/npsupplier/assign/{supplierId}/{location:int}/{serviceTypeId}", (int moveId, string supplierId, int location, string serviceTypeId, HttpContext ctx, Store store) =>
                Unassign(ctx, store, moveId, supplierId, location, serviceTypeId));
        }

        static SupplierModel Copy(SupplierModel s, int location) => new SupplierModel
        {
            Id = s.Id, Name = s.Name, Picture = s.Picture, IsLink = s.IsLink, AddressId = s.AddressId, AddressLine1 = s.AddressLine1,
            AddressLine2 = s.AddressLine2, City = s.City, State = s.State, Zip = s.Zip, Location = location,
            RepresentativeFirstName = s.RepresentativeFirstName, RepresentativeLastName = s.RepresentativeLastName, Phone = s.Phone,
            Email = s.Email, Country = s.Country, WebSiteUrl = s.WebSiteUrl, Latitude = s.Latitude, Longitude = s.Longitude
        };

        static ServiceAreaModel CheckArea(Store store, int serviceAreaId) =>
            store.Content.Suppliers.ServiceAreas.FirstOrDefault(a => a.ServiceAreaId == serviceAreaId) ?? throw new ApiException(404, "The service area was not found.");

        static ServiceTypeSeed CheckType(Store store, string serviceTypeId) =>
            store.Content.Suppliers.ServiceTypes.FirstOrDefault(t => t.Id == serviceTypeId) ?? throw new ApiException(404, "The service type was not found.");

        static string Rate(Store store, string serviceTypeId, string province, int location) =>
            store.Content.Suppliers.Rates.FirstOrDefault(r => r.ServiceTypeId == serviceTypeId && r.Location == location
                && string.Equals(r.Province, province, StringComparison.OrdinalIgnoreCase))?.Rate;

        /// <summary>
        /// All service areas, or those of the app's $filter: "(ServiceAreaId eq n)", or the text
        /// search "(indexof(tolower(City),'text') ge 0) or ..." over City, Province and Area, which
        /// matches the lower-cased column against the text as sent.
        /// </summary>
        static IResult ServiceAreas(HttpContext ctx, Store store)
        {
            var areas = store.Content.Suppliers.ServiceAreas;
            var filter = ctx.Request.Query["$filter"].ToString();
            if (!filter.Contains("indexof(", StringComparison.OrdinalIgnoreCase))
                return Api.Json(Api.Query(ctx, areas));
            var terms = Regex.Matches(filter, @"indexof\(tolower\((\w+)\),\s*'((?:[^']|'')*)'\)\s+ge\s+0", RegexOptions.IgnoreCase)
                .Select(m => (Field: m.Groups[1].Value, Text: m.Groups[2].Value.Replace("''", "'"))).ToList();
            if (terms.Count == 0)
                Api.Fail(400, $"The query option $filter '{filter}' is not supported.");
            string Column(ServiceAreaModel a, string field) => field.ToLowerInvariant() switch
            {
                "city" => a.City,
                "province" => a.Province,
                "area" => a.Area,
                _ => throw new ApiException(400, $"Could not find a property named '{field}'.")
            };
            return Api.Json(areas.Where(a => terms.Any(t => (Column(a, t.Field) ?? "").ToLowerInvariant().Contains(t.Text, StringComparison.Ordinal))));
        }

        /// <summary>
        /// Each service type the policy offers at each location, with the move's service area
        /// there, the rate in the move's province and the suppliers assigned to it.
        /// </summary>
        static IResult ServiceTypes(int moveId, HttpContext ctx, Store store)
        {
            var move = Moves.Owned(ctx, store, moveId).Move;
            var office = store.Content.Suppliers;
            var french = Api.IsFrench(ctx);
            lock (store)
            {
                var assigned = store.ForMove<SupplierAssignment>(moveId);
                var own = store.ForMove<SupplierModel>(moveId);
                return Api.Json(office.ServiceTypes.SelectMany(t => t.Locations.Select(location =>
                {
                    var areaId = (location == (int)SupplierLocation.Origin ? move.OriginServiceAreaId : move.DestinationServiceAreaId) ?? 0;
                    var province = location == (int)SupplierLocation.Origin ? move.OriginProvince : move.DestinationProvince;
                    var suppliers = assigned.Where(a => a.Info.ServiceTypeID == t.Id && a.Info.SupplierLocation == location)
                        .Select(a => a.Np ? own.FirstOrDefault(s => s.Id == a.Info.SupplierId) : office.Suppliers.FirstOrDefault(s => s.Id == a.Info.SupplierId))
                        .Where(s => s != null).Select(s => Copy(s, location)).ToList();
                    var done = store.ForMove<ServiceTypeDone>(moveId).FirstOrDefault(d => d.ServiceTypeId == t.Id && d.Location == location);
                    return new MoveSupplierServiceTypeModel
                    {
                        IsDone = done?.IsDone ?? suppliers.Any(),
                        Type = new ServiceType { ServiceTypeId = t.Id, Name = t.TitleIn(french) },
                        Location = (SupplierLocation)location,
                        Rate = Rate(store, t.Id, province, location),
                        Suppliers = suppliers,
                        ServiceAreaID = areaId,
                        ServiceAreaName = office.ServiceAreas.FirstOrDefault(a => a.ServiceAreaId == areaId)?.Area,
                        ServiceTypeID = t.Id,
                        ServiceTypeName = t.TitleIn(french),
                        Required = t.Required,
                        SupplierLocation = location,
                        SupplierID = suppliers.FirstOrDefault()?.Id,
                        SupplierName = suppliers.FirstOrDefault()?.Name
                    };
                })).ToList());
            }
        }

        static void MarkDone(Store store, int moveId, MoveSupplierServiceTypeModel m)
        {
            var marks = store.ForMove<ServiceTypeDone>(moveId);
            marks.RemoveAll(d => d.ServiceTypeId == m.Type?.ServiceTypeId && d.Location == (int)m.Location);
            marks.Add(new ServiceTypeDone { ServiceTypeId = m.Type?.ServiceTypeId, Location = (int)m.Location, IsDone = m.IsDone });
        }

        /// <summary>
        /// The move's service types as the app keeps them: each listed type at its location gets
        /// exactly the suppliers listed (the member's own or the network's that offer it) and its
        /// done mark.
        /// </summary>
        static async Task<IResult> SaveServiceTypes(int moveId, HttpContext ctx, Store store)
        {
            var list = await Api.Read<List<MoveSupplierServiceTypeModel>>(ctx);
            Moves.Owned(ctx, store, moveId);
            lock (store)
            {
                var own = store.ForMove<SupplierModel>(moveId);
                var chosen = list.Select(m => (Type: CheckType(store, m.Type?.ServiceTypeId), Model: m)).ToList();
                var assignments = chosen.SelectMany(c => (c.Model.Suppliers ?? new List<SupplierModel>()).Select(s =>
                {
                    var np = own.Any(o => o.Id == s.Id);
                    if (!np && !store.Content.Suppliers.Suppliers.Any(p => p.Id == s.Id && p.ServiceTypeIds.Contains(c.Type.Id)))
                        Api.Fail(404, "The supplier was not found.");
                    return new SupplierAssignment { Np = np, Info = new MoveSupplierModel { Id = store.NextId().ToString(), SupplierId = s.Id, SupplierLocation = (int)c.Model.Location, ServiceTypeID = c.Type.Id } };
                })).ToList();
                var assigned = store.ForMove<SupplierAssignment>(moveId);
                assigned.RemoveAll(a => chosen.Any(c => c.Type.Id == a.Info.ServiceTypeID && (int)c.Model.Location == a.Info.SupplierLocation));
                assigned.AddRange(assignments);
                foreach (var c in chosen)
                    MarkDone(store, moveId, c.Model);
            }
            return Results.Ok();
        }

        /// <summary>
        /// Assigns a supplier to a service type the policy offers at that location; a supplier of
        /// the network must serve that type, and a supplier is assigned to a type once.
        /// </summary>
        static async Task<IResult> Assign(int moveId, HttpContext ctx, Store store, bool np)
        {
            var m = await Api.Read<MoveSupplierModel>(ctx);
            Moves.Owned(ctx, store, moveId);
            var type = CheckType(store, m.ServiceTypeID);
            if (!type.Locations.Contains(m.SupplierLocation))
                Api.Fail(400, "This service is not offered at this location.");
            lock (store)
            {
                var known = np
                    ? store.ForMove<SupplierModel>(moveId).Any(s => s.Id == m.SupplierId)
                    : store.Content.Suppliers.Suppliers.Any(s => s.Id == m.SupplierId && s.ServiceTypeIds.Contains(type.Id));
                if (!known)
                    Api.Fail(404, "The supplier was not found.");
                var assigned = store.ForMove<SupplierAssignment>(moveId);
                if (assigned.Any(a => a.Np == np && a.Info.SupplierId == m.SupplierId && a.Info.ServiceTypeID == type.Id && a.Info.SupplierLocation == m.SupplierLocation))
                    Api.Fail(400, "This supplier is already selected for this service.");
                var info = new MoveSupplierModel { Id = store.NextId().ToString(), SupplierId = m.SupplierId, SupplierLocation = m.SupplierLocation, ServiceTypeID = type.Id };
                assigned.Add(new SupplierAssignment { Info = info, Np = np });
                return Api.Json(info);
            }
        }

        /// <summary>
        /// The network's ids ("P-...") and the member's ("NP-...") differ, so either route
        /// unselects the supplier of that id, whichever kind it is: the selected list does not
        /// tell the app which kind each is.
        /// </summary>
        static IResult Unassign(HttpContext ctx, Store store, int moveId, string supplierId, int location, string serviceTypeId)
        {
            Moves.Owned(ctx, store, moveId);
            lock (store)
            {
                var removed = store.ForMove<SupplierAssignment>(moveId).RemoveAll(a => a.Info.SupplierId == supplierId
                    && a.Info.SupplierLocation == location && a.Info.ServiceTypeID == serviceTypeId);
                if (removed == 0)
                    Api.Fail(404, "The supplier is not selected for this service.");
            }
            return Results.Ok();
        }

        static string Key(string s) => Regex.Replace(s ?? "", "[^\\p{L}\\p{Nd}]", "").ToLowerInvariant();

        /// <summary>
        /// The member's own suppliers with the same company name, e-mail or phone digits (the app
        /// offers them to be selected instead, as the member's own).
        /// </summary>
        static async Task<IResult> CheckExists(int moveId, HttpContext ctx, Store store)
        {
            var m = await Api.Read<SupplierModel>(ctx);
            Moves.Owned(ctx, store, moveId);
            bool Same(SupplierModel s) => s.Id != m.Id && (
                Key(m.Name) != "" && Key(s.Name) == Key(m.Name)
                || !string.IsNullOrWhiteSpace(m.Email) && string.Equals(s.Email?.Trim(), m.Email.Trim(), StringComparison.OrdinalIgnoreCase)
                || Regex.Replace(m.Phone ?? "", "\\D", "").Length >= 7 && Regex.Replace(s.Phone ?? "", "\\D", "") == Regex.Replace(m.Phone, "\\D", ""));
            lock (store)
                return Api.Json(store.ForMove<SupplierModel>(moveId)
                    .Where(Same).Select(s => Copy(s, s.Location)).ToList());
        }

        static void Check(SupplierModel m)
        {
            void Required(string value, string what, int max)
            {
                if (string.IsNullOrWhiteSpace(value))
                    Api.Fail(400, $"The {what} is required.");
                if (value.Length > max)
                    Api.Fail(400, $"The {what} must be at most {max} characters.");
            }
            Required(m.RepresentativeFirstName, "first name", 50);
            Required(m.RepresentativeLastName, "last name", 50);
            Required(m.Name, "company name", 50);
            Required(m.Phone, "phone number", 50);
            Required(m.Email, "e-mail address", 50);
            if (!MailAddress.TryCreate(m.Email.Trim(), out _))
                Api.Fail(400, "The e-mail address is not valid.");
            Required(m.AddressLine1, "address", 40);
            Required(m.City, "city", 50);
            Required(m.State, "province", 50);
            Required(m.Country, "country", 50);
            Required(m.Zip, "postal code", 10);
            if (m.WebSiteUrl?.Length > 50)
                Api.Fail(400, "The website must be at most 50 characters.");
        }

        /// <summary>
        /// Creates (POST) or changes (PUT) one of the member's own suppliers.
        /// </summary>
        static async Task<IResult> SaveNp(int moveId, HttpContext ctx, Store store, bool create)
        {
            var m = await Api.Read<SupplierModel>(ctx);
            Moves.Owned(ctx, store, moveId);
            Check(m);
            lock (store)
            {
                var own = store.ForMove<SupplierModel>(moveId);
                if (create)
                {
                    m.Id = "NP-" + store.NextId();
                    own.Add(m);
                }
                else
                {
                    var i = own.FindIndex(s => s.Id == m.Id);
                    if (i < 0)
                        Api.Fail(404, "The supplier was not found.");
                    own[i] = m;
                }
                return Api.Json(m);
            }
        }

        /// <summary>
        /// Unassigns the member's supplier at the location and deletes it once no service of the
        /// move uses it any more.
        /// </summary>
        static IResult DeleteNp(int moveId, string supplierId, int location, HttpContext ctx, Store store)
        {
            Moves.Owned(ctx, store, moveId);
            lock (store)
            {
                var own = store.ForMove<SupplierModel>(moveId);
                if (!own.Any(s => s.Id == supplierId))
                    Api.Fail(404, "The supplier was not found.");
                var assigned = store.ForMove<SupplierAssignment>(moveId);
                assigned.RemoveAll(a => a.Np && a.Info.SupplierId == supplierId && a.Info.SupplierLocation == location);
                if (!assigned.Any(a => a.Np && a.Info.SupplierId == supplierId))
                    own.RemoveAll(s => s.Id == supplierId);
            }
            return Results.Ok();
        }
    }
}
