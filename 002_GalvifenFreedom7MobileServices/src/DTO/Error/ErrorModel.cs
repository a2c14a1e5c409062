using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Error
{
    /// <summary>
    /// Error body with a short message and an optional detail; a form the server refuses also
    /// names its fields' errors.
    /// </summary>
    public class ErrorModel
    {
        public string Message { get; set; }

        public string MessageDetail { get; set; }

        /// <summary>
        /// The HTTP status of the failed call; 0 when it succeeded.
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// The messages for each field of the sent model, by its property's JSON name.
        /// </summary>
        public Dictionary<string, List<string>> Errors { get; set; }
    }
}
