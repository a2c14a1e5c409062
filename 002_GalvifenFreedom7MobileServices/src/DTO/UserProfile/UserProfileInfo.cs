/*
 * The user's profile: email, security question, language, email notices, client id and bank
 * details, with a copy that drops the bank details.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Galvifen.Freedom7.Mobile.Services.DTO.UserProfile
{
    public class UserProfileInfo
    {
        public string Email { get; set; }

        public int? SecurityQuestionId { get; set; }

        public string SecurityQuestionAnswer { get; set; }

        /// <summary>
        /// The language is written by its enum name and may be null.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public Language.Language?  LanguagePreference { get; set; }

        public Boolean ActivateEmailNotification { get; set; }

        public string ClientID { get; set; }

        /// <summary>
        /// BankId, AccountNumber and TransitNumber are the three bank fields that
        /// BankInformationRemover leaves out.
        /// </summary>
        public string BankId { get; set; }

        public string AccountNumber { get; set; }

        public string TransitNumber { get; set; }

        /// <summary>
        /// Builds a new instance that copies every other field; the three bank fields stay null in
        /// the copy, and this instance is not changed.
        /// </summary>
        public UserProfileInfo BankInformationRemover()
        {
            return new UserProfileInfo()
            {
                ActivateEmailNotification = ActivateEmailNotification,
                ClientID = ClientID,
                Email = Email,
                LanguagePreference = LanguagePreference,
                SecurityQuestionAnswer = SecurityQuestionAnswer,
                SecurityQuestionId = SecurityQuestionId
            };
        }
    }
}
