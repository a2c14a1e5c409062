namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    /// <summary>
    /// A file attached to an email; ImageData holds its bytes, as sent or fetched from Url.
    /// </summary>
    public class Attachment
    {
        public string Url { get; set; }
        public byte[] ImageData { get; set; }
    }
}
