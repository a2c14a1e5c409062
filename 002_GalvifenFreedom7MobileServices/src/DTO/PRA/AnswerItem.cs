/*
 * Answer to a question, held as an object so that Parse can turn its string form into a typed
 * value.
 */
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class AnswerItem : BaseAnswer

    {
        [JsonConverter(typeof(ToStringJsonConverter))]
        public object Answer { get; set; }

        public override void Parse(QuestionType type)
        {
            Answer = DoParse(Answer, type);
        }
    }
}
