/*
 * Keeps tokens in the static AppSettings store: the access and refresh tokens with the access
 * expiry, and the reCAPTCHA token.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;

namespace Galvifen.Freedom7.Mobile.Services.Services.AuthToken
{
    public class AuthTokenStorageService : IAuthTokenStorageService
    {
        public void RemoveAccessTokens()
        {
            // Only the two tokens are cleared; the stored expiry and reCAPTCHA token remain.
            AppSettings.AccessToken = null;
            AppSettings.RefreshToken = null;
        }

        public void StoreAccessTokens(string accessToken, DateTimeOffset expiresIn, string refreshToken)
        {
            AppSettings.AccessToken = accessToken;
            // LocalDateTime converts to the device's time zone and drops the offset, so 12:00
            // +00:00 is stored as 14:00 on a +02:00 device.
            AppSettings.AccessTokenExpiresIn = expiresIn.LocalDateTime;
            AppSettings.RefreshToken = refreshToken;
        }

        public void StoreRecaptchaToken(string recaptchaToken)
        {
            AppSettings.RecaptchaToken = recaptchaToken;
        }
    }
}
