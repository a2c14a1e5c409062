/*
 * Predefined choice whose id Parse can turn into a typed value.
 */
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class PredefinedAnswer : BaseAnswer
    {
        [JsonConverter(typeof(ToStringJsonConverter))]
        public object AnswerId { get; set; }

        public string Text { get; set; }

        public override void Parse(QuestionType type)
        {
            // The id goes through the same conversion by question type as answers do.
            AnswerId = DoParse(AnswerId, type);
        }
    }
}
