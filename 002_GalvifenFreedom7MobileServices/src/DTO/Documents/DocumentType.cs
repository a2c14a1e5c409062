/*
 * Marks a document as system or user; System is the default zero.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Documents
{
    public enum DocumentType
    {
        System = 0,
        User = 1
    }
}
