/*
 * Base for answer types whose value arrives as text and is converted by question type through the
 * shared DoParse helper.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public  abstract class BaseAnswer
    {
        public abstract void Parse(QuestionType type);

        /// <summary>
        /// Returns a typed value when conversion succeeds; otherwise it returns the input as it
        /// came.
        /// </summary>
        protected static object DoParse(object answer, QuestionType type)
        {
            // Values that are not strings, including null and values parsed before, come back
            // unchanged, so calling Parse twice is harmless.
            if (answer is string str)
            {
                switch (type)
                {
                    case QuestionType.Date:
                        // A failed parse keeps the original string, so callers may see either a
                        // DateTime or a string; parsing uses the current culture.
                        if (DateTime.TryParse(str, out var dt))
                        {
                            answer = dt;
                        }
                        break;
                    case QuestionType.Number:
                        // Number accepts integers only: "42" becomes 42, while "2.5" stays the
                        // string "2.5".
                        if (int.TryParse(str, out var i))
                        {
                            answer = i;
                        }
                        break;
                    case QuestionType.Decimal:
                        if (decimal.TryParse(str, out var d))
                        {
                            answer = d;
                        }
                        break;
                    case QuestionType.YesNoBool:
                        // Boolean.TryParse accepts "true" or "false" in any letter case; "yes"
                        // stays a string.
                        if (Boolean.TryParse(str, out var b))
                        {
                            answer = b;
                        }
                        break;
                }
                
            }
            return answer;
        }
    }
}
