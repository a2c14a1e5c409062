/*
 * Reports whether an AdvanceAction is valid, with an AdvanceErrorType and a message for any
 * failure.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceValidationInfo
    {
        public AdvanceAction Action { get; set; }
        public bool IsValid { get; set; }
        public AdvanceErrorType ErrorType { get; set; }
        public string ValidationMessage { get; set; }
    }
}
