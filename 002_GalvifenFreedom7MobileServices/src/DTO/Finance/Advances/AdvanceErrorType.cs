/*
 * Severity of an advance problem; zero, the default, is Warning.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public enum AdvanceErrorType : int
    {
        Warning = 0,
        Error = 1
    }
}
