/*
 * Gets tokens by posting either email and password or the stored refresh token. It passes the
 * returned access token, expiry and refresh token to the injected storage service, then resets the
 * HTTP authorization header. Logout sends the refresh token by PUT and clears the stored user
 * keys.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Account.Request;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Services.AuthToken
{
    public class AuthTokenRequestService : BaseHttpService, IAuthTokenRequestService
    {
        private readonly IAuthTokenStorageService _tokenService;

        public AuthTokenRequestService(IAuthTokenStorageService tokenService)
        {
            _tokenService = tokenService;
        }

        public Task RequestToken(string email, string password)
        {
            // Clears the stored user keys first, so they are gone even if the login request then
            // fails.
            AppSettings.RemoveUserKeys();

            AuthTokenReqModel data = new AuthTokenReqModel
            {
                Email = email,
                Password = password
            };

            return RequestAndStoreToken(UrlConstants.AccessToken, data);
        }

        public Task RefreshToken()
        {
            string refreshToken = AppSettings.RefreshToken;

            AuthTokenRefreshReqModel data = new AuthTokenRefreshReqModel
            {
                RefreshToken = refreshToken
            };

            return RequestAndStoreToken(UrlConstants.RefreshToken, data);
        }

        public Task Logout()
        {
            // The refresh token is read as the argument before RemoveUserKeys runs. The keys are
            // then cleared without waiting for the PUT to finish.
            var logoutTask = HttpService.Put(UrlConstants.Logout, AppSettings.RefreshToken);
            AppSettings.RemoveUserKeys();
            return logoutTask;
        }

        private async Task RequestAndStoreToken(string url, object data)
        {
            // If the post throws, no tokens are stored and the authorization header stays as it
            // was.
            var response = await HttpService.Post<DTO.Account.AuthTokenModel>(url, data);
            _tokenService.StoreAccessTokens(response.Token, response.TokenExpiryDate, response.RefreshToken);

            HttpService.SetAuthorizationHeader();
        }
    }
}
