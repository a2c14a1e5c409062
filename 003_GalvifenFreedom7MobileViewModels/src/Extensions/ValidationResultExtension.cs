/*
 * Flattens an MvvmValidation result into one message per validation target, keyed by the target's
 * ToString text. All errors for a target are merged into a single entry.
 */
using System;
using System.Collections.Generic;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.Extensions
{
    public static class ValidationResultExtension
    {
        public static IDictionary<string,string> AsDictionary(this ValidationResult result)
        {
            // The error count is only a capacity hint; duplicate targets leave the dictionary with
            // fewer entries.
            Dictionary<string, string> dictionary = new Dictionary<string, string>(result.ErrorList.Count);
            foreach (ValidationError error in result.ErrorList)
            {
                var key = error.Target.ToString();
                var value = error.ErrorText;
                // A repeated target appends its text after a newline in list order, so two errors
                // on one target give "first", a newline, then "second".
                if (dictionary.ContainsKey(key))
                {
                    dictionary[key] += Environment.NewLine + value;
                }
                else
                {
                    dictionary[key] = value;
                }
            }
            return dictionary;
        }
    }
}
