/*
 * Contact and chat details for an advisor: name, email, phone, chat and avatar URLs, online flag,
 * and general chat URL and mailbox. It also holds a live meeting URL with an enable flag and a
 * nullable start and end time.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class Advisor
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public string ChatUrl { get; set; }
        public string AvatarUrl { get; set; }
        public bool IsAgentOnline { get; set; }
        public string LiveMeetingUrl { get; set; }

        public bool IsLiveMeetingEnable { get; set; }

        /// <summary>
        /// Start and end are separate nullable values, so either can be absent independently of
        /// IsLiveMeetingEnable.
        /// </summary>
        public DateTimeOffset? LiveMeetingStartTime { get; set; }

        public DateTimeOffset? LiveMeetingEndTime { get; set; }

        public string GeneralChatUrl { get; set; }

        public string GeneralMailbox { get; set; }
    }

}
