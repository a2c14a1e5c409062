// Replacement for MvvmValidation: the errors found by a validation run, each with its target.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmValidation
{
    public class ValidationResult
    {
        internal ValidationResult(IList<ValidationError> errors)
        {
            ErrorList = errors.ToList().AsReadOnly();
        }

        public IList<ValidationError> ErrorList { get; }

        public bool IsValid => ErrorList.Count == 0;

        public override string ToString() => string.Join(Environment.NewLine, ErrorList.Select(error => error.ErrorText));
    }

    public class ValidationError
    {
        internal ValidationError(string errorText, object target)
        {
            ErrorText = errorText;
            Target = target;
        }

        public string ErrorText { get; }

        public object Target { get; }

        public override string ToString() => ErrorText;
    }
}
