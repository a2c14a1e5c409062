/*
 * Titled HTML content for a media presentation page.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public class MediaPresentationPageModel
    {
        public string HtmlContent { get; set; }

        public string Title { get; set; }
    }
}
