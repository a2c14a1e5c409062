/*
 * Registration request with an email, a nullable language preference and a reCAPTCHA token.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class RegisterAccountModel
    {
        public string Email { get; set; }

        /// <summary>
        /// StringEnumConverter writes and reads the enum member's name instead of its number; the
        /// value stays null when unset.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public Language.Language? LanguagePreference { get; set; }

        public string RecaptchaToken { get; set; }
    }
}
