// Stand-in for the Freedom7 server: the move's correspondence with the office (CommunicationsService):
// the current advisor, e-mails (with their bodies), chats and their messages, the recorded calls with
// their files, and the sensitive-file status. What the office wrote, said and recorded is seeded
// per move (seed.json "communications"); the advisor's availability follows the office hours and
// the move's confirmed planning session. Recording files are streamed with the access token in the
// address ("?token=Bearer ..."), as the app's media player cannot send headers.
using System;
using System.Collections.Generic;
using System.Linq;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    /// <summary>
    /// The office side of communications: the advisors' hours (Eastern time, weekdays), the
    /// advisor of the moves whose file names none, and what each move's file holds.
    /// </summary>
    public class CommunicationsOffice
    {
        public Advisor Advisor;
        public TimeSpan OfficeOpens = new TimeSpan(8, 30, 0);
        public TimeSpan OfficeCloses = new TimeSpan(16, 30, 0);
        public Dictionary<int, MoveCorrespondence> Moves = new Dictionary<int, MoveCorrespondence>();
    }

    public class MoveCorrespondence
    {
        public Advisor Advisor;
        public List<EmailInfo> Emails = new List<EmailInfo>();
        public List<SeedChat> Chats = new List<SeedChat>();
        public List<Recording> Recordings = new List<Recording>();
    }

    public class SeedChat : ChatInfo
    {
        public List<ChatMessage> Messages = new List<ChatMessage>();
    }

    public static class Communications
    {
        public static readonly TimeZoneInfo Eastern =
            TimeZoneInfo.TryFindSystemTimeZoneById("America/Toronto", out var tz) ? tz : TimeZoneInfo.CreateCustomTimeZone("EST", TimeSpan.FromHours(-5), "EST", "EST");

        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            const string comm = "/move/{moveId:int}/communications";
            user.MapGet(comm + "/advisor", CurrentAdvisor);
            user.MapGet(comm + "/emails", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Of(ctx, store, moveId).Emails.OrderByDescending(e => e.MessageTime).Select(e => Email(ctx, e))));
            user.MapGet(comm + "/chats", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Of(ctx, store, moveId).Chats.OrderByDescending(c => c.StartTime)
                    .Select(c => new ChatInfo { Id = c.Id, StartTime = c.StartTime, Participants = c.Participants })));
            user.MapGet(comm + "/chat/{chatId}", (int moveId, string chatId, HttpContext ctx, Store store) =>
            {
                var chat = Api.Found(Of(ctx, store, moveId).Chats.FirstOrDefault(c => c.Id == chatId), "The chat was not found.");
                return Api.Json(chat.Messages.OrderBy(m => m.Time));
            });
            user.MapGet(comm + "/recordings", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Recordings(ctx, Of(ctx, store, moveId), moveId, Api.Bearer(ctx))));
            // The player sends no header: the token comes in the address.
            api.MapGet(comm + "/recordings/{recordingId:int}/file", (int moveId, int recordingId, string token, HttpContext ctx, Store store) =>
            {
                var account = store.AccountForAccessToken(token?.StartsWith("Bearer ") == true ? token.Substring(7).Trim() : token);
                if (account == null)
                    return Api.Error(401, Api.Unauthorized);
                ctx.Items[typeof(UserAccount)] = account;
                var recording = Api.Found(Of(ctx, store, moveId).Recordings.FirstOrDefault(r => r.Id == recordingId), "The recording was not found.");
                return Results.File(Media.SilentWav(recording.Duration), "audio/wav", $"recording-{recordingId}.wav", enableRangeProcessing: true);
            });
            user.MapGet("/transferee/SensitiveFileDonotCommunicate/{moveId:int}", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(Moves.Owned(ctx, store, moveId).SensitiveFile ? store.Content.SensitiveFileMessage : ""));
        }

        /// <summary>
        /// The correspondence of the signed-in user's move (empty when the office has none).
        /// </summary>
        public static MoveCorrespondence Of(HttpContext ctx, Store store, int moveId)
        {
            Moves.Owned(ctx, store, moveId);
            return store.Content.Communications.Moves.GetValueOrDefault(moveId) ?? new MoveCorrespondence();
        }

        static EmailInfo Email(HttpContext ctx, EmailInfo e) => new EmailInfo
        {
            Id = e.Id,
            Sender = e.Sender,
            Addressees = e.Addressees,
            Subject = e.Subject,
            MessageTime = e.MessageTime,
            // Attachments are pictures the office sent; the seed names them.
            Attachments = e.Attachments?.Select(a => new Attachment { Url = Media.IdenticonUrl(ctx, a.Url) }).ToList() ?? new List<Attachment>(),
            Body = e.Body,
            BodyHTML = e.BodyHTML
        };

        /// <summary>
        /// The recordings by start time, each numbered within its day ("2 of 3"), with the
        /// addresses of its file (carrying the caller's token), poster and icon.
        /// </summary>
        public static List<Recording> Recordings(HttpContext ctx, MoveCorrespondence file, int moveId, string token)
        {
            var list = file.Recordings.OrderBy(r => r.StartTime).ToList();
            return list.Select(r =>
            {
                var day = list.Where(x => x.StartTime.Date == r.StartTime.Date).ToList();
                return new Recording
                {
                    Id = r.Id,
                    RecordingType = r.RecordingType,
                    StartTime = r.StartTime,
                    TopicDiscussed = r.TopicDiscussed,
                    Duration = r.Duration,
                    Desctiption = r.Desctiption,
                    Participants = r.Participants,
                    StreamUrl = $"{Media.Host(ctx)}/Freedom7API/api/move/{moveId}/communications/recordings/{r.Id}/file?token=Bearer {token}",
                    PosterUrl = Media.IdenticonUrl(ctx, "recording-" + r.Id),
                    IconUrl = Media.IdenticonUrl(ctx, r.RecordingType.ToString()),
                    Index = day.IndexOf(r) + 1,
                    GroupItemsCount = day.Count
                };
            }).ToList();
        }

        /// <summary>
        /// The move's advisor: online during office hours on weekdays; the live meeting is the
        /// move's next confirmed planning session (one hour), open from 15 minutes before it.
        /// </summary>
        static IResult CurrentAdvisor(int moveId, HttpContext ctx, Store store)
        {
            var office = store.Content.Communications;
            var seeded = Of(ctx, store, moveId).Advisor ?? office.Advisor;
            var now = TimeZoneInfo.ConvertTime(DateTimeOffset.UtcNow, Eastern);
            SessionDetails session;
            lock (store)
                session = store.ForMove<SessionDetails>(moveId).Where(s => s.Status == "Confirmed")
                    .OrderBy(s => s.MeetingDateTime).FirstOrDefault(s => EasternTime(s.MeetingDateTime).AddHours(1) > now);
            var start = session == null ? (DateTimeOffset?)null : EasternTime(session.MeetingDateTime);
            return Api.Json(new Advisor
            {
                FirstName = seeded.FirstName,
                LastName = seeded.LastName,
                Email = seeded.Email,
                Phone = seeded.Phone,
                ChatUrl = seeded.ChatUrl,
                AvatarUrl = Media.IdenticonUrl(ctx, seeded.Email ?? seeded.FirstName),
                IsAgentOnline = now.DayOfWeek != DayOfWeek.Saturday && now.DayOfWeek != DayOfWeek.Sunday
                    && now.TimeOfDay >= office.OfficeOpens && now.TimeOfDay < office.OfficeCloses,
                LiveMeetingUrl = start == null ? null : seeded.LiveMeetingUrl,
                LiveMeetingStartTime = start,
                LiveMeetingEndTime = start?.AddHours(1),
                IsLiveMeetingEnable = start != null && now >= start.Value.AddMinutes(-15),
                GeneralChatUrl = seeded.GeneralChatUrl,
                GeneralMailbox = seeded.GeneralMailbox
            });
        }

        static DateTimeOffset EasternTime(DateTime time) => new DateTimeOffset(DateTime.SpecifyKind(time, DateTimeKind.Unspecified), Eastern.GetUtcOffset(time));
    }
}
