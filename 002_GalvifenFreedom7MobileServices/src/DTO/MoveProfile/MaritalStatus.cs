/*
 * Marital status, with NotSelected at zero as the unset choice.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile
{
    public enum MaritalStatus
    {
        NotSelected = 0,
        Married = 1,
        Single = 2,
        CommonLaw = 3
    }
}
