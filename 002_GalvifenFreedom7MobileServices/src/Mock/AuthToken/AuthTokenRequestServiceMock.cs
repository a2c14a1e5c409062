/*
 * Simulates token handling: requesting and refreshing a token only wait 700 ms and store nothing,
 * while logout records an App Center analytics event and then throws NotImplementedException.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Microsoft.AppCenter.Analytics;

namespace Galvifen.Freedom7.Mobile.Services.Mock.AuthToken
{
    public class AuthTokenRequestServiceMock : IAuthTokenRequestService
    {
        /// <summary>
        /// Explicit, so this is reachable only through the interface.
        /// </summary>
        Task IAuthTokenRequestService.RequestToken(string email, string password)
        {
            return Task.Delay(700);
        }

        public Task RefreshToken()
        {
            return Task.Delay(700);
        }

        public Task Logout()
        {
            Analytics.TrackEvent("NotImplementedExceptionLogout:  AuthTokenRequestServiceMock");
            throw new NotImplementedException();
        }
    }
}
