/*
 * Place lookups: restaurants, hospitals, stores and schools by country, province and city, the
 * location of that area, and place details and photos. The DTO namespace points to the Google
 * APIs.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Google_API;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IPlacesService
    {
        Task<List<GooglePlace>> GetRestaurants(string country, string province, string city);
        Task<List<GooglePlace>> GetHospitals(string country, string province, string city);
        Task<List<GooglePlace>> GetStores(string country, string province, string city);
        Task<List<GooglePlace>> GetSchools(string country, string province, string city);
        Task<GoogleGeometry> GetLocation(string country, string province, string city);
        Task<GooglePlaceDetails> GetPlaceDetails(string placeId);
        /// <summary>
        /// Takes a reference string rather than a place id, and returns the raw image bytes.
        /// </summary>
        Task<byte[]> GetPhoto(string photoReference);
    }
}
