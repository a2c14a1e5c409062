// Replacement for MvvmValidation: the outcome of one validation rule.
namespace MvvmValidation
{
    public class RuleResult
    {
        private RuleResult(bool isValid, string errorText)
        {
            IsValid = isValid;
            ErrorText = errorText;
        }

        public bool IsValid { get; }

        public string ErrorText { get; }

        public static RuleResult Valid() => new RuleResult(true, null);

        public static RuleResult Invalid(string errorText) => new RuleResult(false, errorText);

        public static RuleResult Assert(bool condition, string errorText) => condition ? Valid() : Invalid(errorText);
    }
}
