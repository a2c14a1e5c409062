/*
 * Wraps the planning-session endpoints for one move: listing, reading, creating, updating and
 * deleting sessions, plus the lookups a booking form needs, such as phone numbers, available
 * times, country codes, contact methods, family details, categories and a sensitive message. Every
 * call builds its URL from UrlConstants and the move id, then awaits HttpService. Two yes/no
 * checks read a plain string response and treat only the integer 1 as true.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;

namespace Galvifen.Freedom7.Mobile.Services.Services.PlanningSessions
{
    public class PlanningSessionsService : BaseHttpService, IPlanningSessionsService
    {
        /// <summary>
        /// Get All Current Sessions
        /// </summary>
        /// <returns>A list of sessions</returns>
        public async Task<List<SessionDetails>> GetSessionsAsync(int moveId)
        {
            var url = UrlConstants.GetMeetings(moveId);
            return await HttpService.Get<List<SessionDetails>>(url);
        }

        public async Task<List<PhoneNumberModel>> GetPhoneNumbersAsync(int moveId)
        {
            var url = UrlConstants.GetPhoneNumbers(moveId);
            return await HttpService.Get<List<PhoneNumberModel>>(url);
        }

        public async Task<List<AvailableTimesResponse>> GetAvailableTimeAsync(int moveId, AvailableTimesRequest model)
        {
            var url = UrlConstants.GetAvailableMeetingTimes(moveId);
            return await HttpService.Post<List<AvailableTimesResponse>>(url, model);
        }

        /// <summary>
        /// Posts to the same URL as GetAvailableTimeAsync with a different request type as the
        /// body, and expects the same response type.
        /// </summary>
        public async Task<List<AvailableTimesResponse>> GetAvailableStringTimeAsync(int moveId,AvailableTimesStringRequest model)
        {
            var url = UrlConstants.GetAvailableMeetingTimes(moveId);
            return await HttpService.Post<List<AvailableTimesResponse>>(url, model);
        }

        public async Task<bool> CreateSessionAsync(int moveId, SessionDetails model)
        {
            // Create and update share one URL builder: create passes a fixed -1 in place of a
            // session id and POSTs, while update passes model.Id and PUTs.
            var url = UrlConstants.MeetingCreateOrUpdate(moveId, -1);
            return await HttpService.Post<bool>(url, model);
        }

        public async Task<bool> UpdateSessionAsync(int moveId, SessionDetails model)
        {
            var url = UrlConstants.MeetingCreateOrUpdate(moveId, model.Id);
            return await HttpService.Put<bool>(url, model);
        }

        public async Task<bool> DeleteSessionAsync(int moveId, int sessionId)
        {
            // Delete and GetSessionAsync share this URL, so the HTTP verb alone decides whether
            // the session is removed or read.
            var url = UrlConstants.MeetingViewOrDelete(moveId, sessionId);
            return await HttpService.Delete<bool>(url);
        }

        /// <summary>
        /// Get One  session info
        /// </summary>
        /// <returns>The session details</returns>
        public async Task<SessionDetails> GetSessionAsync(int moveId, int sessionId)
        {
            var url = UrlConstants.MeetingViewOrDelete(moveId, sessionId);
            return await HttpService.Get<SessionDetails>(url);
        }

        /// <summary>
        /// Check if the form has ever been submitted
        /// </summary>
        /// <returns>bool</returns>
        public async Task<bool> IsAlreadyRequestedAsync(int moveId)
        {
            // Reads the raw response text with GetString rather than a typed Get, so the integer
            // is parsed here.
            var url = UrlConstants.MeetingAlreadyRequested(moveId);
            string result = await HttpService.GetString(url);

            // A failed parse leaves resultInt at 0, so non-numeric text such as an empty body
            // gives false. Only a value that parses to 1 gives true; 2 gives false as well.
            var outResult = int.TryParse(result, out int resultInt);

            return resultInt == 1;
        }

        public async Task<bool> IsMarriedAndConsentAsync(int moveId)
        {
            var url = UrlConstants.MarriedAndConsent(moveId);
            string result = await HttpService.GetString(url);

            // Same parsing as IsAlreadyRequestedAsync, applied to the married-and-consent URL.
            var outResult = int.TryParse(result, out int resultInt);

            return resultInt == 1;
        }

        public async Task<List<CountryCodeDetails>> GetCountryDetailsAsync(int moveId)
        {
            var url = UrlConstants.GetCountryCodeDetails(moveId);
            return await HttpService.Get<List<CountryCodeDetails>>(url);
        }

        public async Task<List<PrefContactMethodResponse>> GetPrefContactMethodsAsync(int moveId)
        {
            var url = UrlConstants.GetPrefContactMethods(moveId);
            return await HttpService.Get<List<PrefContactMethodResponse>>(url);
        }

        public async Task<List<TransfereeFamilyDetails>> TransfereeFamilyDetailsAsync(int moveId)
        {
            var url = UrlConstants.GetTransfereeFamilyDetails(moveId);
            return await HttpService.Get<List<TransfereeFamilyDetails>>(url);
        }

        public async Task<string> GetSensitiveMessageAsync(int moveId)
        {
            var url = UrlConstants.GetSensitiveMessage(moveId);
            return await HttpService.Get<string>(url);
        }

        public async Task<List<SessionCategories>> SessionCategoriesAsync(int moveId) 
        {
            var url = UrlConstants.GetCategories(moveId);
            return await HttpService.Get<List<SessionCategories>>(url);
        }
    }
}
