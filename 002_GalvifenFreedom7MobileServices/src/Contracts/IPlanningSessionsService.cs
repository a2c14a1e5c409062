/*
 * Declares the asynchronous operations behind a move's planning sessions: listing, reading,
 * creating, updating and deleting sessions, plus loading what a session form draws on, such as
 * phone numbers, country codes, contact methods, family details, categories and open times. Each
 * member takes the move id as its first argument.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IPlanningSessionsService
    {
        Task<List<SessionDetails>> GetSessionsAsync(int moveId);
        Task<List<PhoneNumberModel>> GetPhoneNumbersAsync(int moveId);
        Task<List<AvailableTimesResponse>> GetAvailableTimeAsync(int moveId, AvailableTimesRequest model);
        /// <summary>
        /// Returns the same response type as GetAvailableTimeAsync; only the request model differs.
        /// </summary>
        Task<List<AvailableTimesResponse>> GetAvailableStringTimeAsync(int moveId, AvailableTimesStringRequest model);
        Task<bool> CreateSessionAsync(int moveId, SessionDetails model);
        Task<bool> UpdateSessionAsync(int moveId, SessionDetails model);
        Task<bool> DeleteSessionAsync(int moveId, int sessionId);
        Task<SessionDetails> GetSessionAsync(int moveId, int sessionId);
        Task<bool> IsAlreadyRequestedAsync(int moveId);
        Task<bool> IsMarriedAndConsentAsync(int moveId);
        Task<List<CountryCodeDetails>> GetCountryDetailsAsync(int moveId);
        Task<List<PrefContactMethodResponse>> GetPrefContactMethodsAsync(int moveId);
        Task<List<TransfereeFamilyDetails>> TransfereeFamilyDetailsAsync(int moveId);
        Task<string> GetSensitiveMessageAsync(int moveId);
        Task<List<SessionCategories>> SessionCategoriesAsync(int moveId);
    }
}
