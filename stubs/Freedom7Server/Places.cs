// Stand-in for Google Places and Geocoding as GooglePlacesService calls them (their paths under
// /maps/api, on this server's host): text search by type, place details, place photos and
// geocoding. Localities (cities and the country, with a search radius and time zone) and places are
// seeded (seed.json "places"); a search geocodes the words of its query to the most general
// locality that holds them all and answers the places of the requested type within the radius
// (the radius parameter, in metres, else the locality's), nearest first, at most 20. Opening hours
// are seeded as "Mo-Fr 08:00-16:00, Sa 10:00-14:00"; open_now is computed in the locality's time.
// The API key is not checked: the app is given none.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Freedom7Server
{
    public class PlacesOffice
    {
        public List<Locality> Localities = new List<Locality>();
        public List<PlaceSeed> Places = new List<PlaceSeed>();
    }

    public class Locality
    {
        public string Name;
        public string Province;
        public string Country;
        public double Lat;
        public double Lng;
        public double RadiusKm = 25;
        public string TimeZone;

        public IEnumerable<string> Words => (Name + " " + Province + " " + Country).ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    }

    public class PlaceSeed
    {
        public string Id;
        public string Name;
        public List<string> Types = new List<string>();
        public string Locality;
        public double Lat;
        public double Lng;
        public string Street;
        public string Phone;
        public string Website;
        public double? Rating;
        public string Hours;
    }

    public static class Places
    {
        static readonly string[] Days = { "Su", "Mo", "Tu", "We", "Th", "Fr", "Sa" };

        public static void Map(WebApplication app)
        {
            // Google's text search treats a radius as a bias and ranks by relevance, so it can
            // return places outside it; here the query only picks a seeded locality, any place
            // farther than the radius is dropped, and results are ordered by distance alone.
            app.MapGet("/maps/api/place/textsearch/json", (string query, string type, double? radius, HttpContext ctx, Store store) =>
            {
                if (string.IsNullOrWhiteSpace(query))
                    return Api.Json(new GooglePlacesResult { Status = "INVALID_REQUEST", Results = new List<GooglePlace>() });
                var words = Words(query).Where(w => !string.Equals(w, type, StringComparison.OrdinalIgnoreCase)).ToList();
                var at = Geocode(store, words);
                var places = at == null ? new List<GooglePlace>() : store.Content.Places.Places
                    .Where(p => type == null || p.Types.Contains(type))
                    .Select(p => (Place: p, Km: Km(at.Lat, at.Lng, p.Lat, p.Lng)))
                    .Where(x => x.Km <= (radius / 1000 ?? at.RadiusKm))
                    .OrderBy(x => x.Km).Take(20).Select(x => Place(ctx, store, x.Place)).ToList();
                return Api.Json(new GooglePlacesResult { Status = places.Count > 0 ? "OK" : "ZERO_RESULTS", Results = places });
            });
            app.MapGet("/maps/api/place/details/json", (string placeid, HttpContext ctx, Store store) =>
            {
                var p = store.Content.Places.Places.FirstOrDefault(x => x.Id == placeid);
                return Api.Json(new GooglePlaceDetailsResult { Status = p == null ? "NOT_FOUND" : "OK", Result = p == null ? null : Details(ctx, store, p) });
            });
            // Google's photo service returns the place's real photograph and accepts maxheight in
            // place of maxwidth; this stub ignores maxheight, rejects a request without maxwidth,
            // and returns a generated image drawn from the reference.
            app.MapGet("/maps/api/place/photo", (int? maxwidth, string photoreference, Store store) =>
            {
                var p = store.Content.Places.Places.FirstOrDefault(x => "photo-" + x.Id == photoreference);
                if (p == null || maxwidth == null || maxwidth < 1 || maxwidth > 1600)
                    return Results.BadRequest();
                return Results.File(Media.Identicon(photoreference, Math.Max(16, maxwidth.Value)), "image/png");
            });
            // Google geocodes full street addresses to their own point, but here an address
            // resolves only when every word is found among a seeded locality's name, province and
            // country words. The answer is that locality's centre, with a square viewport spanning
            // its radius instead of real bounds.
            app.MapGet("/maps/api/geocode/json", (string address, Store store) =>
            {
                var at = Geocode(store, Words(address ?? ""));
                return Api.Json(new GoogleGeocodingResult
                {
                    Status = at == null ? "ZERO_RESULTS" : "OK",
                    Results = at == null ? new List<GoogleGeocoding>() : new List<GoogleGeocoding> { new GoogleGeocoding { Geometry = Geometry(at.Lat, at.Lng, at.RadiusKm) } }
                });
            });
        }

        static List<string> Words(string text) => text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(w => w.ToLowerInvariant()).ToList();

        /// <summary>
        /// The most general locality whose name, province and country hold every word; null when
        /// there are no words or no locality holds them.
        /// </summary>
        static Locality Geocode(Store store, List<string> words) =>
            words.Count == 0 ? null : store.Content.Places.Localities.Where(l => words.All(l.Words.Contains)).OrderBy(l => l.Words.Count()).FirstOrDefault();

        /// <summary>
        /// Great-circle distance in kilometres.
        /// </summary>
        public static double Km(double lat1, double lng1, double lat2, double lng2)
        {
            double Rad(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        static GoogleGeometry Geometry(double lat, double lng, double km)
        {
            var dLat = km / 111.2;
            var dLng = km / (111.2 * Math.Cos(lat * Math.PI / 180));
            return new GoogleGeometry
            {
                Location = new GoogleLocation { Lat = lat, Lng = lng },
                Viewport = new GoogleViewport
                {
                    NorthEast = new GoogleLocation { Lat = lat + dLat, Lng = lng + dLng },
                    SouthWest = new GoogleLocation { Lat = lat - dLat, Lng = lng - dLng }
                }
            };
        }

        static Locality LocalityOf(Store store, PlaceSeed p) => store.Content.Places.Localities.First(l => l.Name == p.Locality);

        static List<string> Types(PlaceSeed p) => p.Types.Concat(new[] { "point_of_interest", "establishment" }).ToList();

        static GooglePlace Place(HttpContext ctx, Store store, PlaceSeed p) => new GooglePlace
        {
            Geometry = Geometry(p.Lat, p.Lng, 0.15),
            Icon = Media.IdenticonUrl(ctx, p.Types.First()),
            Id = p.Id,
            Name = p.Name,
            Opening_hours = Hours(store, p),
            Photos = new List<GooglePhoto> { new GooglePhoto { Width = 400, Height = 400, PhotoReference = "photo-" + p.Id } },
            Place_Id = p.Id,
            Reference = p.Id,
            Types = Types(p),
            Vicinity = $"{p.Street}, {p.Locality}",
            Rating = p.Rating,
            Formatted_Address = Address(store, p)
        };

        static string Address(Store store, PlaceSeed p)
        {
            var l = LocalityOf(store, p);
            return $"{p.Street}, {l.Name}, {l.Province}, {(l.Country == "CAN" ? "Canada" : l.Country)}";
        }

        static GooglePlaceDetails Details(HttpContext ctx, Store store, PlaceSeed p)
        {
            var l = LocalityOf(store, p);
            var digits = new string((p.Phone ?? "").Where(char.IsDigit).ToArray());
            // Google leaves the rating out for a place with no ratings, but these details send 0.
            return new GooglePlaceDetails
            {
                AddressComponents = new List<GoogleAddressComponent>
                {
                    new GoogleAddressComponent { LongName = p.Street, ShortName = p.Street, Types = new List<string> { "route" } },
                    new GoogleAddressComponent { LongName = l.Name, ShortName = l.Name, Types = new List<string> { "locality", "political" } },
                    new GoogleAddressComponent { LongName = l.Province, ShortName = l.Province, Types = new List<string> { "administrative_area_level_1", "political" } },
                    new GoogleAddressComponent { LongName = l.Country == "CAN" ? "Canada" : l.Country, ShortName = l.Country, Types = new List<string> { "country", "political" } }
                },
                Address = Address(store, p),
                PhoneNumber = p.Phone,
                PhoneNumberInternational = digits.Length == 10 ? $"+1 {p.Phone}" : null,
                Geometry = Geometry(p.Lat, p.Lng, 0.15),
                Icon = Media.IdenticonUrl(ctx, p.Types.First()),
                Id = p.Id,
                Name = p.Name,
                PlaceId = p.Id,
                Scope = "GOOGLE",
                Rating = p.Rating ?? 0,
                Reference = p.Id,
                Types = Types(p),
                Url = "https://maps.google.com/?q=place_id:" + p.Id,
                Vicinity = $"{p.Street}, {p.Locality}",
                Website = p.Website,
                OpeningHours = Hours(store, p),
                Photos = new List<GooglePhoto> { new GooglePhoto { Width = 400, Height = 400, PhotoReference = "photo-" + p.Id } }
            };
        }

        /// <summary>
        /// "Mo-Fr 08:00-16:00, Sa 10:00-14:00" as Google's periods (day 0 is Sunday), weekday
        /// texts from Monday, and open_now at the locality's present time; null without hours.
        /// </summary>
        static GoogleOpeningHours Hours(Store store, PlaceSeed p)
        {
            if (string.IsNullOrEmpty(p.Hours))
                return null;
            var open = new Dictionary<int, (TimeSpan From, TimeSpan To)>();
            foreach (var part in p.Hours.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = part.Split(' ');
                var days = fields[0].Split('-');
                var times = fields[1].Split('-');
                int first = Array.IndexOf(Days, days[0]), last = Array.IndexOf(Days, days[^1]);
                for (var d = first; ; d = (d + 1) % 7)
                {
                    open[d] = (TimeSpan.Parse(times[0], CultureInfo.InvariantCulture), TimeSpan.Parse(times[1], CultureInfo.InvariantCulture));
                    if (d == last)
                        break;
                }
            }
            var zone = TimeZoneInfo.TryFindSystemTimeZoneById(LocalityOf(store, p).TimeZone ?? "", out var tz) ? tz : Communications.Eastern;
            var now = TimeZoneInfo.ConvertTime(DateTimeOffset.UtcNow, zone);
            string Clock(TimeSpan t) => DateTime.Today.Add(t).ToString("h:mm tt", CultureInfo.InvariantCulture);
            return new GoogleOpeningHours
            {
                Open_now = open.TryGetValue((int)now.DayOfWeek, out var today) && now.TimeOfDay >= today.From && now.TimeOfDay < today.To,
                Periods = open.OrderBy(o => o.Key).Select(o => new Period
                {
                    open = new Open { day = o.Key, time = o.Value.From.ToString("hhmm") },
                    close = new Close { day = o.Key, time = o.Value.To.ToString("hhmm") }
                }).ToList(),
                Weekday_text = Enumerable.Range(1, 7).Select(i => i % 7).Select(d =>
                    $"{CultureInfo.InvariantCulture.DateTimeFormat.GetDayName((DayOfWeek)d)}: " +
                    (open.TryGetValue(d, out var h) ? $"{Clock(h.From)} – {Clock(h.To)}" : "Closed")).ToList()
            };
        }
    }
}
