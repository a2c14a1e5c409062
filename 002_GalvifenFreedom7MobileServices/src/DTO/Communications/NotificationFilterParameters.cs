/*
 * Optional from and to dates for filtering notifications.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class NotificationFilterParameters
    {
        public DateTimeOffset? FromDate { get; set; }
        public DateTimeOffset? ToDate { get; set; }
    }
}
