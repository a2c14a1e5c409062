/*
 * Token pair from authentication, with its expiry as a DateTimeOffset and a flag for an expired
 * password.
 */
using Newtonsoft.Json;
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class AuthTokenModel
    {
        public string Token { get; set; }

        /// <summary>
        /// This property is read and written under the JSON key given here, not under the property
        /// name.
        /// </summary>
        [JsonProperty(PropertyName = "RefrishToken")]
        public string RefreshToken { get; set; }

        public DateTimeOffset TokenExpiryDate { get; set; }

        public bool IsPasswordExpired { get; set; }
    }
}
