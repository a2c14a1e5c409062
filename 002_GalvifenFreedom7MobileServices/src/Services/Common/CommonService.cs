/*
 * Thin client for shared reference lookups: service areas, service rates, postal-code addresses,
 * and the privacy-policy and help pages. Each method builds its URL through UrlConstants and
 * returns the shared HttpService GET task directly without awaiting it. Deserialization, errors
 * and cancellation are left to that service and to the callers that await the task. No state is
 * kept between calls.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using System.Collections;

namespace Galvifen.Freedom7.Mobile.Services.Services.Common
{
    public class CommonService : BaseHttpService, ICommonService
    {
        public Task<List<ServiceAreaModel>> GetServiceAreas()
        {
            return HttpService.Get<List<ServiceAreaModel>>(UrlConstants.GetServiceAreas);
        }

        /// <summary>
        /// The result is still a list, as for the unfiltered lookup, so a caller that wants one
        /// area must pick it out itself.
        /// </summary>
        public Task<List<ServiceAreaModel>> GetServiceAreasById(int serviceAreaId)
        {
            string url = UrlConstants.GetServiceAreasById(serviceAreaId);
            return HttpService.Get<List<ServiceAreaModel>> (url);
        }

        public Task<List<ServiceAreaModel>> GetServiceAreasByFilter(string filter)
        {
            string url = UrlConstants.GetServiceAreaFilter(filter);
            return HttpService.Get<List<ServiceAreaModel>>(url);
        }

        /// <summary>
        /// The rate comes back as a raw string, and parsing it into a number is left to the caller.
        /// </summary>
        public Task<string> GetServiceRate(string serviceType, string province, int location)
        {
            string url = UrlConstants.ServiceRate(serviceType, province, location);
            return HttpService.Get<string>(url);
        }

        public Task<IEnumerable<PostalCodeModel>> GetAddressByPostalCode(string postalcode)
        {
            string url = UrlConstants.GetPostalCode(postalcode);
            return HttpService.Get<IEnumerable<PostalCodeModel>>(url);
        }

        public Task<MediaPresentationPageModel> GetPrivacyPolicyInfo()
        {
            var url = UrlConstants.GetPrivacyPoliceInfo();
            return HttpService.Get<MediaPresentationPageModel>(url);
        }

        public Task<MediaPresentationPageModel> GetNeedHelpInfo()
        {
            var url = UrlConstants.GetNeedHelpInfo();
            return HttpService.Get<MediaPresentationPageModel>(url);
        }
    }
}
