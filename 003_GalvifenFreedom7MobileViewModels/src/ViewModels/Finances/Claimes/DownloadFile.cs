/*
 * Groups a file's name, URL, token and MIME type as plain settable properties.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class DownloadFile
    {
        public string FileName { get; set; }

        public string Url { get; set; }

        public string Token { get; set; }

        public string MimeType { get; set; }
    }
}
