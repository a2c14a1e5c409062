/*
 * Kinds of correspondence, numbered from 1, so the default zero is unnamed.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public enum CorrespondenceType
    {
        Chat = 1,
        Email = 2
    }
}
