using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    /// <summary>
    /// Finishes a move registration by setting password, security question and language.
    /// </summary>
    public class ConfirmMoveRegistrationModel
    {
        public MoveInfoSendModel MoveInfo { get; set; }
        public string Password { get; set; }
        public int SecurityQuestionId { get; set; }
        public string SecurityQuestionAnswer { get; set; }

        /// <summary>
        /// The registering user's name (the e-mail) and the number of the move confirmed for it.
        /// </summary>
        public string UserName { get; set; }
        public string MoveNumber { get; set; }

        /// <summary>
        /// Sent as the enum name, not its number; null leaves the preference unset.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public Language.Language? LanguagePreference { get; set; }
    }
}
