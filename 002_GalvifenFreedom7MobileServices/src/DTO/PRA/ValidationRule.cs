/*
 * Validation rule with a name, a message and an optional integer value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class ValidationRule
    {
        /// <summary>
        /// Written as the enum member's name instead of its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public RuleName RuleName { get; set; }

        public string Message { get; set; }

        public int? Value { get; set; }
    }   
}
