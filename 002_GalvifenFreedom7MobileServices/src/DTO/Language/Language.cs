/*
 * The two app languages; EN is zero, the default.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Language
{
    public enum Language
    {
        EN = 0,
        FR = 1
    }
}
