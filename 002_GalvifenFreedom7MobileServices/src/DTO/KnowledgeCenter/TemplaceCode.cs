/*
 * Knowledge center template codes with lowercase names, numbered 0 to 3.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter
{
    public enum TemplaceCode
    {
        factsheets = 0,
        faqs = 1,
        quicktips = 2,
        vips = 3
    }
}
