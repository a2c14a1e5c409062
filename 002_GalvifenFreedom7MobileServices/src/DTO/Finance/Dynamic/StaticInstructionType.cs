/*
 * A static instruction is either text (0) or a link (1).
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    public enum StaticInstructionType
    {
        Text = 0,
        Link = 1
    }
}
