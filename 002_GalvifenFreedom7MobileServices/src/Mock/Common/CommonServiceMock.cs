/*
 * Supplies canned location data in place of the common service: one Ottawa address and three fixed
 * service areas with ids 1 to 3. No input is examined by the working methods, and the remaining
 * members throw NotImplementedException. Callers that go through ICommonService reach the explicit
 * GetAddressByPostalCode, which throws, rather than the public one returning a single model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;

#pragma warning disable 1998

namespace Galvifen.Freedom7.Mobile.Services.Mock.Common
{
    public class CommonServiceMock : ICommonService
    {
        public async Task<PostalCodeModel> GetAddressByPostalCode(string postalcode)
        {
            // Returns the same address for any postal code, including null or empty.
            return await Task.FromResult(new PostalCodeModel() { City = "Ottawa", Province = "ON", Country = "Canada" });
        }


        public Task<MediaPresentationPageModel> GetNeedHelpInfo()
        {
            throw new NotImplementedException();
        }

        public Task<MediaPresentationPageModel> GetPrivacyPolicyInfo()
        {
            throw new NotImplementedException();
        }

        public async Task<List<ServiceAreaModel>> GetServiceAreas()
        {
            // A new list is built on each call, so a caller that modifies it does not change later
            // results.
            return await Task.FromResult(new List<ServiceAreaModel>() {
                new ServiceAreaModel() { City = "Toronto", Country = "Canada", Province = "Ontario", ServiceAreaId = 1 },
                new ServiceAreaModel() { City = "Vancouver", Country = "Canada", Province = "BC", ServiceAreaId = 2 },
                new ServiceAreaModel() { City = "Winnipeg", Country = "Canada", Province = "MB", ServiceAreaId = 3 }
                });
        }

        public Task<List<ServiceAreaModel>> GetServiceAreasByFilter(string filter)
        {
            throw new NotImplementedException();
        }

        public Task<List<ServiceAreaModel>> GetServiceAreasById(int serviceAreaId)
        {
            throw new NotImplementedException();
        }

        public Task<string> GetServiceRate(string serviceType, string province, int location)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The sequence-returning interface form throws; interface callers land here instead of on
        /// the public method above.
        /// </summary>
        Task<IEnumerable<PostalCodeModel>> ICommonService.GetAddressByPostalCode(string postalcode)
        {
            throw new NotImplementedException();
        }
    }
}
