/*
 * Shared static lookup for stepping between recordings of the same day. Recordings is a list of
 * date groups set from outside this class. Both methods find the group whose Date equals the
 * current recording's start date, then scan it by StartTime, skipping entries with the same
 * StreamUrl as current.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public static class RecordingStore
    {
        public static List<RecordingListGroup> Recordings { get; set; }

        public static Recording GetPreviousRecording(Recording current)
        {
            if (Recordings == null) return null;
            // If no group matches the recording's day, there is no recording to return.
            var groups = Recordings.Where(s => s.Date == current.StartTime.Date).FirstOrDefault();
            if (groups == null) return null;
            // Because the group is sorted ascending, this yields the earliest other recording that
            // starts at or after current; a recording with an equal StartTime but a different
            // StreamUrl still counts.
            var currents = groups.OrderBy(s => s.StartTime).Where(s => s.StartTime.Date == current.StartTime.Date && s.StartTime >= current.StartTime && s.StreamUrl != current.StreamUrl);
            if (currents.Count() > 0)
                return currents.First();
            return null;
        }

        public static Recording GetNextRecording(Recording current)
        {
            if (Recordings == null) return null;
            var groups = Recordings.Where(s => s.Date == current.StartTime.Date).FirstOrDefault();
            if (groups == null) return null;
            // Mirror of GetPreviousRecording: sorted descending, it yields the latest other
            // recording starting at or before current.
            var currents = groups.OrderByDescending(s => s.StartTime).Where(s => s.StartTime.Date == current.StartTime.Date && s.StartTime <= current.StartTime && s.StreamUrl != current.StreamUrl);
            if (currents.Count() > 0)
                return currents.First();
            return null;
        }
    }
}
