/*
 * Stores the access token with its expiry and the refresh token, stores a reCAPTCHA token, and
 * removes the access tokens.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IAuthTokenStorageService
    {
        void StoreAccessTokens(string accessToken, DateTimeOffset expiresIn, string refreshToken);
        void StoreRecaptchaToken(string recaptchaToken);
        void RemoveAccessTokens();
    }
}
