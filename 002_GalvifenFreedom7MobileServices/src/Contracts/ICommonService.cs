/*
 * Shared lookups that are not tied to a move: addresses by postal code, service areas with their
 * rates, and the privacy-policy and need-help pages.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface ICommonService
    {
        /// <summary>
        /// Returns a sequence, so one postal code can yield several addresses, or none.
        /// </summary>
        Task<IEnumerable<PostalCodeModel>> GetAddressByPostalCode(string postalcode);
        Task<List<ServiceAreaModel>> GetServiceAreasByFilter(string filter);
        Task<List<ServiceAreaModel>> GetServiceAreas();
        Task<List<ServiceAreaModel>> GetServiceAreasById(int serviceAreaId);
        /// <summary>
        /// The rate comes back as a string; note that the location is an int id while the province
        /// is a string.
        /// </summary>
        Task<string> GetServiceRate(string serviceType, string province, int location);
        Task<MediaPresentationPageModel> GetPrivacyPolicyInfo();
        Task<MediaPresentationPageModel> GetNeedHelpInfo();
    }
}
