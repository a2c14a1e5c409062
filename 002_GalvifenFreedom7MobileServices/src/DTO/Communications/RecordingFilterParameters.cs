/*
 * Optional date bounds and recording type for filtering recordings.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class RecordingFilterParameters
    {
        public DateTimeOffset? FromDate { get; set; }
        public DateTimeOffset? ToDate { get; set; }
        public RecordingType? RecordingType { get; set; }
    }
}
