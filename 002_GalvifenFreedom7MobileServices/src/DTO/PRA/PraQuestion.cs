/*
 * A question with its answers, defaults, choices, validation rules and the elements it forces.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class PraQuestion
    {
        /// <summary>
        /// The JSON keys are the singular "Answer" and "DefaultAnswer", mapped onto these lists of
        /// plain objects.
        /// </summary>
        [JsonProperty(PropertyName = "Answer")]
        public List<Object> Answers  { get; set; }

        [JsonProperty(PropertyName = "DefaultAnswer")]
        public List<Object> DefaultAnswers { get; set; }

        public string Description { get; set; }

        public string StaticInstruction { get; set; }

        /// <summary>
        /// ForcedElement items parse their own answers through BaseAnswer.
        /// </summary>
        public List<ForcedElement> ForceQuestions { get; set; }

        public int GroupId { get; set; }

        public bool Hide { get; set; }

        public bool IsReadOnly { get; set; }

        public List<PredefinedAnswer> PredefinedAnswers { get; set; }

        public int QuestionId { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Type decides how DoParse converts answer strings for this question.
        /// </summary>
        public QuestionType Type { get; set; }

        public List<ValidationRule> ValidationRules { get; set; }
    }
}
