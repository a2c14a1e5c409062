/*
 * Extends a notification with the raw image bytes, so a list can show the image without fetching
 * ImageUrl again.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class NotificationListItem : Notification
    {
        /// <summary>
        /// Copies six fields from the base notification and keeps the given image.
        /// </summary>
        public NotificationListItem(Notification baseItem, byte[] image)
        {
            Date = baseItem.Date;
            ImageUrl = baseItem.ImageUrl;
            IsViewed = baseItem.IsViewed;
            NotificationId = baseItem.NotificationId;
            Text = baseItem.Text;
            Title = baseItem.Title;
            RawImage = image;
        }

        /// <summary>
        /// An item that the caller fills, with no image.
        /// </summary>
        public NotificationListItem()
        {
        }

        /// <summary>
        /// Null when the parameterless constructor is used.
        /// </summary>
        public byte[] RawImage { get; set; }
    }
}
