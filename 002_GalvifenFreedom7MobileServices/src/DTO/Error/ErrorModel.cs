namespace Galvifen.Freedom7.Mobile.Services.DTO.Error
{
    /// <summary>
    /// Error body with a short message and an optional detail.
    /// </summary>
    public class ErrorModel
    {
        public string Message { get; set; }

        public string MessageDetail { get; set; }
    }
}
