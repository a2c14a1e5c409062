/*
 * Notification with an integer id, date, title, image URL, text and a viewed flag.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class Notification
    {
        public int NotificationId { get; set; }
        public DateTimeOffset Date { get; set; }
        public string Title { get; set; }
        public string ImageUrl { get; set; }
        public string Text { get; set; }
        public bool IsViewed { get; set; }
    }
}
