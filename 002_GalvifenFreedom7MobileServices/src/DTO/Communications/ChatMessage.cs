/*
 * One chat line: author, whether the author is the transferee, text and time.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class ChatMessage
    {
        public string AuthorName { get; set; }
        public bool AuthorIsTransferee { get; set; }
        public string Message { get; set; }
        public DateTimeOffset Time { get; set; }
        /// <summary>
        /// Converts Time to the device's local zone and formats it in 24-hour form; an author
        /// "Agent" at 14:05 local gives "Agent 14:05".
        /// </summary>
        public string AuthorAndTime
        {
            get
            {
                return AuthorName + " " + Time.LocalDateTime.ToString("HH:mm");
            }
        }
    }
}
