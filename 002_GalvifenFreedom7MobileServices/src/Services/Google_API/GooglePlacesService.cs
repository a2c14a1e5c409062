/*
 * Looks up places, photos and coordinates through Google's Places and Geocoding web services for a
 * city given as country, province and city text, and provides a great-circle distance helper. Each
 * public lookup builds a query URL from one of the static endpoint fields plus the API key read at
 * construction, issues a single GET with a fresh HttpClient, and deserializes the JSON off the
 * calling thread with Task.Run. The place-type searches all go through GetPlaces. GetRestaurants
 * combines three of those searches into one ranked list.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Services.Google_API
{
    public class GooglePlacesService : IPlacesService
    {
        /// <summary>
        /// Set once in the constructor and appended as the key parameter to every request URL built
        /// here.
        /// </summary>
        private string APIKey;

        private static readonly string GooglePlacesUrl = UrlConstants.ServerAddress("https://maps.googleapis.com/maps/api/place/textsearch/json");
        private static readonly string GoogleGeocodeUrl = UrlConstants.ServerAddress("https://maps.googleapis.com/maps/api/geocode/json");
        private static readonly string GooglePlaceDetailsUrl = UrlConstants.ServerAddress("https://maps.googleapis.com/maps/api/place/details/json");
        private static readonly string GooglePhotoUrl = UrlConstants.ServerAddress("https://maps.googleapis.com/maps/api/place/photo");

        public GooglePlacesService()
        {
            APIKey = AppSettings.GoogleAPIKey;
        }

        /// <summary>
        /// Fetches the photo bytes for a place photo reference, requested at a maximum width of
        /// 100. Any exception, whether from the network or the HTTP status, yields an empty array
        /// rather than propagating.
        /// </summary>
        public async Task<byte[]> GetPhoto(string photoReference)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var requestUri = string.Format($"{GooglePhotoUrl}?maxwidth={100}&photoreference={photoReference}&key={APIKey}");

                    return await httpClient.GetByteArrayAsync(requestUri);
                    
                }
            }
            catch (Exception)
            { return new byte[0]; }
        }

        /// <summary>
        /// Returns the details object only when the status is "ok" in any letter case and a result
        /// is present. A non-ok status, a missing result or any exception all give a new, empty
        /// GooglePlaceDetails, so callers cannot tell these cases apart.
        /// </summary>
        public async Task<GooglePlaceDetails> GetPlaceDetails(string placeId)
        {
            try
            {
                using (var httpClient = new HttpClient())
                {
                    var requestUri = string.Format($"{GooglePlaceDetailsUrl}?placeid=" + placeId + "&key=" + APIKey);
                    var jsonResult = await httpClient.GetStringAsync(requestUri);

                    var result = await Task.Run<GooglePlaceDetailsResult>(() =>
                    {
                        return JsonConvert.DeserializeObject<GooglePlaceDetailsResult>(jsonResult);

                    });

                    if (result.Status?.ToLower() == "ok" && result.Result != null)
                    {
                        return result.Result;
                    }
                    else
                    {
                        return new GooglePlaceDetails();
                    }

                }
            }
            catch (Exception)
            {
                return new GooglePlaceDetails();
            }
        }

        /// <summary>
        /// Geocodes the address "city province country" and returns the geometry of the first
        /// match, or an empty GoogleGeometry when the status is not ok or no results came back.
        /// Unlike the two lookups above, it has no try/catch, so request failures reach the caller.
        /// </summary>
        public async Task<GoogleGeometry> GetLocation(string country, string province, string city)
        {
            using (var httpClient = new HttpClient())
            {
                var requestUri = string.Format($"{GoogleGeocodeUrl}?key=" + APIKey + "&address=" + city + " " + province + " " + country);
                var jsonResult = await httpClient.GetStringAsync(requestUri);

                var result = await Task.Run<GoogleGeocodingResult>(() =>
                {
                    return JsonConvert.DeserializeObject<GoogleGeocodingResult>(jsonResult);

                });

                if (result.Status?.ToLower() == "ok" && result.Results.Count > 0)
                {
                    return result.Results[0].Geometry;
                }
                else
                {
                    return new GoogleGeometry();
                }

            }
        }

        /// <summary>
        /// Uses the spherical law of cosines to get the central angle between the two points, then
        /// scales it as a fraction of a full turn of 40000. For example, two points on the equator
        /// 90 degrees of longitude apart give acos(cos(π/2)) = π/2, and 40000 × (π/2) / (2π) =
        /// 10000.
        /// </summary>
        public static double CalculateDistance(GoogleLocation location1, GoogleLocation location2)
        {
            const double radius = 40000.0;

            var radInDegreesLat1 = DegreesToRadians(location1.Lat);
            var radInDegreesLng1 = DegreesToRadians(location1.Lng);

            var radInDegreesLat2 = DegreesToRadians(location2.Lat);
            var radInDegreesLng2 = DegreesToRadians(location2.Lng);

            // The absolute longitude difference is brought into the range 0 to π, measuring the
            // shorter way around. For example, longitudes 170 and -170 give 340 degrees, which
            // becomes 20 degrees.
            var dist = Math.Abs(radInDegreesLng1 - radInDegreesLng2);
            if (dist > Math.PI)
            {
                dist = 2.0 * Math.PI - dist;
            }

            return radius * Math.Acos((Math.Sin(radInDegreesLat2) * Math.Sin(radInDegreesLat1)) + (Math.Cos(radInDegreesLat2) * Math.Cos(radInDegreesLat1) * Math.Cos(dist))) / (2.0 * Math.PI);
        }

        private static double DegreesToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        /// <summary>
        /// Computes the great-circle midpoint in radians and converts it back to degrees. It writes
        /// the radian values into p1.Lat, p2.Lat and p1.Lng, while dLon is taken from the degree
        /// values before that.
        /// </summary>
        private static GoogleLocation MidPoint(GoogleLocation p1, GoogleLocation p2)
        {
            var DEG_TO_RAD = 0.017453292519943295;

            var dLon = (p2.Lng - p1.Lng) * DEG_TO_RAD;

            p1.Lat = p1.Lat * DEG_TO_RAD;
            p2.Lat = p2.Lat * DEG_TO_RAD;
            p1.Lng = p1.Lng * DEG_TO_RAD;

            var bX = Math.Cos(p2.Lat) * Math.Cos(dLon);
            var bY = Math.Cos(p2.Lat) * Math.Sin(dLon);
            var lat3 = Math.Atan2(Math.Sin(p1.Lat) + Math.Sin(p2.Lat), Math.Sqrt((Math.Cos(p1.Lat) + bX) * (Math.Cos(p1.Lat) + bX) + bY * bY));
            var lon3 = p1.Lng + Math.Atan2(bY, Math.Cos(p1.Lat) + bX);

            return new GoogleLocation { Lat = lat3 / DEG_TO_RAD, Lng = lon3 / DEG_TO_RAD };
        }

        /// <summary>
        /// Runs a text search for the type name after the address, also filtered by the type
        /// parameter, with results in English. It returns the Results list exactly as deserialized,
        /// without checking the status.
        /// </summary>
        private async Task<List<GooglePlace>> GetPlaces(string country, string province, string city, string type)
        {
            var address = city + " " + province + " " + country;
            using (var httpClient = new HttpClient())
            {
                var requestUri = string.Format($"{GooglePlacesUrl}?key=" + APIKey + "&query=" + address + " " + type + "&type=" + type + "&language=en");
                var jsonResult = await httpClient.GetStringAsync(requestUri);

                return await Task.Run<List<GooglePlace>>(() =>
                {
                    return JsonConvert.DeserializeObject<GooglePlacesResult>(jsonResult).Results;

                });

            }
        }

        /// <summary>
        /// The three searches run one after another, not in parallel. Restaurants go in first, then
        /// cafes and bars are added only if their Place_Id has not been seen, so a place returned
        /// by several searches is kept once.
        /// </summary>
        public async Task<List<GooglePlace>> GetRestaurants(string country, string province, string city)
        {
            var bars = await GetPlaces(country, province, city, "bar");
            var cafes = await GetPlaces(country, province, city, "cafe");
            var restaurants = await GetPlaces(country, province, city, "restaurant");

            var ids = new List<string>(restaurants.Select(s => s.Place_Id).Distinct());
            var resultado = new List<GooglePlace>(restaurants);

            foreach (var place in cafes)
            {
                if (!ids.Contains(place.Place_Id))
                {
                    resultado.Add(place);
                    ids.Add(place.Place_Id);
                }
            }

            foreach (var place in bars)
            {
                if (!ids.Contains(place.Place_Id))
                {
                    resultado.Add(place);
                    ids.Add(place.Place_Id);
                }
            }

            // The merged list is sorted by rating, highest first, and cut to 20. For example, 15
            // restaurants plus 10 new cafes and 5 new bars give 30 places, and the 10 lowest-rated
            // are dropped.
            return resultado.OrderByDescending(s => s.Rating).Take(20).ToList();
        }

        /// <summary>
        /// The hospital, store and school lookups are single searches passed straight through from
        /// GetPlaces, with no merging or limit.
        /// </summary>
        public async Task<List<GooglePlace>> GetHospitals(string country, string province, string city)
        {
            return await GetPlaces(country, province, city, "hospital");
        }

        public async Task<List<GooglePlace>> GetStores(string country, string province, string city)
        {
            return await GetPlaces(country, province, city, "store");
        }

        public async Task<List<GooglePlace>> GetSchools(string country, string province, string city)
        {
            return await GetPlaces(country, province, city, "school");
        }
    }
}
