/*
 * Copies a recording's fields into a list item and precomputes the label shown in the list and the
 * icon id for the recording's type.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class RecordingListItem : Recording
    {
        public RecordingListItem()
        {
        }

        public int DrawableId { get; set; }
        public string NameAndDuration { get; set; }
        /// <summary>
        /// Assign these statics before building items; otherwise DrawableId gets the int default of
        /// 0.
        /// </summary>
        public static int AudioDrawableId { get; set; }
        public static int VideoDrawableId { get; set; }
        public RecordingListItem(Recording baseItem)
        {
            RecordingType = baseItem.RecordingType;
            StartTime = baseItem.StartTime;
            TopicDiscussed = baseItem.TopicDiscussed;
            StreamUrl = baseItem.StreamUrl;
            PosterUrl = baseItem.PosterUrl;
            IconUrl = baseItem.IconUrl;
            Duration = baseItem.Duration;
            Desctiption = baseItem.Desctiption;
            Participants = baseItem.Participants;
            // Under an hour shows minutes and seconds, e.g. 5 min 30 s gives "05:30" and a label
            // like "Intro (05:30)"; an hour or more uses the default form, e.g. "01:05:30".
            var itemDuration = baseItem.Duration.Hours > 0 ? baseItem.Duration.ToString() : baseItem.Duration.ToString("mm") + ":" + baseItem.Duration.ToString("ss");
            NameAndDuration = baseItem.Desctiption + " (" + itemDuration + ")";
            DrawableId = RecordingType == RecordingType.Video ? VideoDrawableId : AudioDrawableId;
        }
    }
}
