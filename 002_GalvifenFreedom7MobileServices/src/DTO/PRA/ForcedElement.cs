/*
 * Element that a question can force, with an answer and flags for disabling, page scope, hiding
 * and setting the answer.
 */
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class ForcedElement : BaseAnswer
    {
        [JsonConverter(typeof(ToStringJsonConverter))]
        public object Answer { get; set; }

        public int ElementId { get; set; }

        public bool Disable { get; set; }

        public bool IsPage { get; set; }

        public bool NotHide { get; set; }

        public bool SetAnswer { get; set; }

        public override void Parse(QuestionType type)
        {
            // Turns a string answer into the type of the question, as AnswerItem does.
            Answer =DoParse( Answer, type);
        }
    }
}
