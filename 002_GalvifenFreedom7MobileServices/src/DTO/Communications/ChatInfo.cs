/*
 * Chat session with a string id, its start time and its list of participants.
 */
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    public class ChatInfo
    {
        public string Id {get;set;}
        public DateTimeOffset StartTime {get;set;}
        public List<Participant> Participants { get; set; }
    }
}
