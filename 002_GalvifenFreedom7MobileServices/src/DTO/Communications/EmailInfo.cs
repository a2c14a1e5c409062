using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Communications
{
    /// <summary>
    /// An email: its header, and its body as plain text (Body) or HTML (BodyHTML).
    /// </summary>
    public class EmailInfo
    {
        public string Id {get;set;}
        public Participant Sender { get; set; }
        public List<Participant> Addressees { get; set; }
        public string Subject { get; set; }
        public DateTimeOffset MessageTime { get; set; }
        public List<Attachment> Attachments { get; set; }
        public string Body { get; set; }
        public string BodyHTML { get; set; }
    }
}
