/*
 * Link targets numbered 0 to 2; MoveProfile is the default zero.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    public enum LinkType
    {
        MoveProfile = 0,
        Documents = 1,
        NJCTravelDirective = 2
    }
}
