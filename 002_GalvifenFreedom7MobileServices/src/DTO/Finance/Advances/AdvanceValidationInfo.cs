/*
 * Result of validating an advance: a flag, an AdvanceErrorType and a message.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceValidationInfo
    {
        public bool IsValid { get; set; }

        public AdvanceErrorType ErrorType { get; set; }

        public string ValidationMessage { get; set; }
    }
}
