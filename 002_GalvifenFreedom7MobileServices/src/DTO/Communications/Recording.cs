/*
 * A recorded session of some RecordingType, with start time, topic, stream, poster and icon URLs,
 * a TimeSpan duration, a description (Desctiption) and participants. It also carries two integers,
 * Index and GroupItemsCount.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class Recording
    {
        public int Id { get; set; }
        public RecordingType RecordingType { get; set; }
        public DateTimeOffset StartTime { get; set; }
        public string TopicDiscussed { get; set; }
        public string StreamUrl { get; set; }
        public string PosterUrl { get; set; }
        public string IconUrl { get; set; }
        public TimeSpan Duration { get; set; }
        public string Desctiption { get; set; }
        public List<Participant> Participants { get; set; }
        public int Index { get; set; }
        public int GroupItemsCount { get; set; }
    }
}
