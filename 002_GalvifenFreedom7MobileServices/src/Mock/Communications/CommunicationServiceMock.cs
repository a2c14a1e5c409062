/*
 * Serves a fixed, in-memory set of emails, chats with their messages, recordings, notifications
 * and notification images through the communications service contract, so callers get canned data
 * after a short artificial delay instead of calling a backend. The constructor fills every
 * collection once through SetupMockData. That method must build the participant pool first,
 * because emails, chats and recordings index into it. It then derives email bodies, chat messages
 * and image bytes, keyed by the ids and urls of the items built before them. The query methods
 * read these shared fields and apply optional filters by calendar day and by type.
 * SetNotificationRead is the one call that changes them, by removing a notification from the list
 * that later queries return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using System.Net.Http;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Communications
{
    /// <summary>
    /// Implements the communications contract over in-memory lists. Every query except the three
    /// that are not async waits on Task.Delay before answering, so callers see latency much as they
    /// would from a remote service. Each instance owns its own copy of the data, built in the
    /// constructor.
    /// </summary>
    public class CommunicationServiceMock : ICommunicationsService
    {
        /// <summary>
        /// Seeded email headers. Their Id values are also the keys of emailBodies, and GetEmailInfo
        /// searches this list by Id.
        /// </summary>
        List<EmailInfo> emails;
        /// <summary>
        /// Shared pool of people that emails, chats and recordings pick from by position. Any index
        /// used later in SetupMockData must stay below this list's count.
        /// </summary>
        List<Participant> participants;
        /// <summary>
        /// Seeded chat headers. Each Id is also a key in chatMessages.
        /// </summary>
        List<ChatInfo> chatInfos;
        /// <summary>
        /// Messages per chat, keyed by chat Id. The map is built by looping over chatInfos, so
        /// every seeded chat has an entry and no other key exists.
        /// </summary>
        Dictionary<string, List<ChatMessage>> chatMessages;
        /// <summary>
        /// Seeded recordings in no particular order. GetRecordings, GetNextRecording and
        /// GetPreviousRecording sort them by StartTime on each call instead of relying on this
        /// order.
        /// </summary>
        List<Recording> recordings;
        /// <summary>
        /// Seeded notifications. This is the only collection changed after construction:
        /// SetNotificationRead removes entries from it.
        /// </summary>
        List<Notification> notifications;

        /// <summary>
        /// Image bytes keyed by image url. It holds only urls whose download succeeded, and each
        /// distinct url is stored once even when several notifications share it.
        /// </summary>
        Dictionary<string, byte[]> notificationImages;
        /// <summary>
        /// Body text keyed by email Id, filled with one entry per seeded email.
        /// </summary>
        Dictionary<string, string> emailBodies;

        /// <summary>
        /// Builds all mock data immediately, including the HTTP image downloads, so constructing an
        /// instance blocks until every download has finished or failed. Message texts carry fresh
        /// GUIDs, so two instances never hold identical chat messages.
        /// </summary>
        public CommunicationServiceMock()
        {
            SetupMockData();
        }

        /// <summary>
        /// Returns the messages of one chat sorted by time. The chatId must be one of the seeded
        /// chat ids.
        /// </summary>
        public async Task<List<ChatMessage>> GetChatMessages(int moveId, string chatId)
        {
            // Simulated latency of 250 ms, shared by most of the read methods. Every caller waits
            // at least this long even though the data is already in memory.
            await Task.Delay(250);

            // The dictionary indexer throws KeyNotFoundException for an unknown chat id and
            // ArgumentNullException for a null one. It does not return an empty list.
            var chat = chatMessages[chatId];

            // Messages are seeded at start plus 1 to 5 minutes in scrambled order, so this sort
            // produces the display order. OrderBy is stable, so equal times keep seed order. For
            // example, the messages labelled 15, 19, 20, 22, 24 and 27 all sit at +1 minute and
            // come first, in exactly that order. ToList returns a new list, so callers cannot
            // reorder the stored one.
            return chat.OrderBy(s => s.Time).ToList();
        }

        /// <summary>
        /// Returns chat headers, optionally narrowed by an inclusive day range and by
        /// correspondence type.
        /// </summary>
        public async Task<List<ChatInfo>> GetChats(int moveId, CorrespondenceFilterParameters filter = null)
        {
            await Task.Delay(250);

            // Starts from the shared field itself. When the filter is null, or none of its
            // conditions apply, the caller receives the internal list rather than a copy. Each
            // condition that does apply replaces it with a new filtered list.
            var filteredChatInfos = chatInfos;

            if (filter != null)
            {
                // Only the calendar part of StartTime is compared, so the lower bound is inclusive
                // for the whole day. A chat starting late in the evening of FromDate is kept.
                if (filter.FromDate != null)
                {
                    filteredChatInfos = filteredChatInfos.Where(s => s.StartTime.Date >= filter.FromDate).ToList();
                }

                if (filter.ToDate != null)
                {
                    // The upper bound is inclusive in the same way: a chat starting at 23:59 on
                    // ToDate still passes, because its time of day is dropped first.
                    filteredChatInfos = filteredChatInfos.Where(s => s.StartTime.Date <= filter.ToDate).ToList();
                }

                // A null type means "any type" and leaves the date-filtered set as it is. Any type
                // other than Chat means no chat can match.
                if (filter.CorrespondenceType != null && filter.CorrespondenceType != CorrespondenceType.Chat)
                {
                    // The predicate rejects every item, which yields a new empty list, never null.
                    // Callers asking for emails through this method get zero chats.
                    filteredChatInfos = filteredChatInfos.Where(s => { return false; }).ToList();
                }
            }

            return filteredChatInfos;
        }

        /// <summary>
        /// Returns a newly built Advisor with the same fixed contact values on every call. Changes
        /// a caller makes to it are never seen by later calls.
        /// </summary>
        public async Task<Advisor> GetCurrentAdvisor(int moveId)
        {
            await Task.Delay(250);

            return new Advisor()
            {
                AvatarUrl = "http://icons.iconarchive.com/icons/designbolts/free-male-avatars/128/Male-Avatar-icon.png",
                ChatUrl = "https://translate.google.com/",
                Email = "email@email.com",
                FirstName = "Jake",
                LastName = "Gyllenhaal",
                Phone = "1 (800) 555-0199"
            };
        }

        /// <summary>
        /// Looks up one email header by exact, case-sensitive id match.
        /// </summary>
        public async Task<EmailInfo> GetEmailInfo(int moveId, string emailId)
        {
            await Task.Delay(250);

            // First throws InvalidOperationException when no email has this id. Unlike
            // GetEmailBody, it never signals a miss with KeyNotFoundException.
            return emails.First(s => s.Id == emailId);
        }

        /// <summary>
        /// Returns the stored body text for an email id. Every seeded email has one, because
        /// emailBodies is built by looping over emails.
        /// </summary>
        public async Task<string> GetEmailBody(int moveId, string emailId)
        {
            // A shorter 100 ms delay than the header queries.
            await Task.Delay(100);

            // The indexer throws KeyNotFoundException for an id that is not among the seeded
            // emails.
            return emailBodies[emailId];
        }

        /// <summary>
        /// Returns email headers filtered exactly as GetChats filters chats, using MessageTime
        /// instead of StartTime and Email as the accepted type.
        /// </summary>
        public async Task<List<EmailInfo>> GetEmails(int moveId, CorrespondenceFilterParameters filter = null)
        {
            await Task.Delay(250);

            // With no applicable filter condition, this is the internal list itself, not a copy.
            var filteredEmails = emails;

            if (filter != null)
            {
                if (filter.FromDate != null)
                {
                    // The lower day bound is inclusive. With FromDate and ToDate set to the same
                    // day, only emails sent on that day, at any hour, remain.
                    filteredEmails = filteredEmails.Where(s => s.MessageTime.Date >= filter.FromDate).ToList();
                }

                if (filter.ToDate != null)
                {
                    // The upper day bound is inclusive. It is applied after the lower bound, so a
                    // range with ToDate earlier than FromDate leaves an empty list.
                    filteredEmails = filteredEmails.Where(s => s.MessageTime.Date <= filter.ToDate).ToList();
                }

                // Any type other than Email empties the result, whatever the dates.
                if (filter.CorrespondenceType != null && filter.CorrespondenceType != CorrespondenceType.Email)
                {
                    // The always-false predicate produces a new empty list.
                    filteredEmails = filteredEmails.Where(s => { return false; }).ToList();
                }
            }

            return filteredEmails;
        }

        /// <summary>
        /// Returns recordings in chronological order, optionally narrowed by type and by an
        /// inclusive day range. The filter has no default value, so callers pass it explicitly,
        /// even when it is null.
        /// </summary>
        public async Task<List<Recording>> GetRecordings(int moveId, RecordingFilterParameters filter)
        {
            await Task.Delay(250);

            // The sorted copy is always made, so the result is ordered by StartTime and separate
            // from the internal list even when no filter applies.
            var filteredRecordings = recordings.OrderBy(s => s.StartTime).ToList();

            if (filter != null)
            {
                // A null type keeps both audio and video recordings. A set type keeps only exact
                // matches.
                if (filter.RecordingType != null)
                {
                    // The filters narrow the already sorted list, so the chronological order
                    // survives every later step.
                    filteredRecordings = filteredRecordings.Where(s => s.RecordingType == filter.RecordingType).ToList();
                }

                if (filter.FromDate != null)
                {
                    // The lower day bound is inclusive: only the date of StartTime is compared
                    // with FromDate.
                    filteredRecordings = filteredRecordings.Where(s => s.StartTime.Date >= filter.FromDate).ToList();
                }

                if (filter.ToDate != null)
                {
                    // The upper day bound is inclusive for the whole ToDate day.
                    filteredRecordings = filteredRecordings.Where(s => s.StartTime.Date <= filter.ToDate).ToList();
                }
            }

            return filteredRecordings;
        }

        /// <summary>
        /// Returns notifications in seed order, optionally narrowed by an inclusive day range on
        /// Date. No sorting is applied.
        /// </summary>
        public async Task<List<Notification>> GetNotifications(int moveId, NotificationFilterParameters filter = null)
        {
            await Task.Delay(250);

            // With no applicable filter, the caller gets the internal list. A list obtained this
            // way changes when SetNotificationRead later removes an entry, and edits to it change
            // the mock's data.
            var filteredNotifications = notifications;

            if (filter != null)
            {
                if (filter.FromDate != null)
                {
                    // Only the calendar date of each notification is compared, so the bound
                    // includes the whole FromDate day.
                    filteredNotifications = filteredNotifications.Where(s => s.Date.Date >= filter.FromDate).ToList();
                }

                if (filter.ToDate != null)
                {
                    // The ToDate day is included up to its last moment for the same reason.
                    filteredNotifications = filteredNotifications.Where(s => s.Date.Date <= filter.ToDate).ToList();
                }
            }

            return filteredNotifications;
        }

        /// <summary>
        /// Returns downloaded image bytes for a url fetched during construction. Only urls that
        /// were successfully downloaded can be answered.
        /// </summary>
        public Task<byte[]> GetImage(string url)
        {
            // Null or empty urls never reach the dictionary, whose indexer would throw
            // ArgumentNullException on a null key.
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            // The lookup runs on the thread pool. For a url that was never downloaded, or whose
            // download failed, KeyNotFoundException is thrown inside the task and surfaces when
            // the caller awaits it.
            return Task.Run(() => {
                return notificationImages[url];
            });
        }

        /// <summary>
        /// Marks a notification as read by removing it from the shared list, so later
        /// GetNotifications calls no longer return it. Its IsViewed flag is left untouched.
        /// </summary>
        public Task SetNotificationRead(int moveId, int notificationId)
        {
            // Only the first notification with this id is found. Three seeded notifications carry
            // id 3, so each call with 3 removes one of them, and three calls are needed to remove
            // them all. An unknown id changes nothing.
            var notification = notifications.FirstOrDefault(s => s.NotificationId == notificationId);
            if (notification != null)
            {
                notifications.Remove(notification);
            }

            // Completes synchronously with no simulated delay, unlike the read methods.
            return Task.FromResult(0);
        }

        /// <summary>
        /// Finds the recording that follows the given one on the same calendar day, or null when it
        /// is the last of its day.
        /// </summary>
        public async Task<Recording> GetNextRecording(Recording current)
        {
            // A 100 ms simulated delay.
            await Task.Delay(100);

            // Candidates must share the current recording's date, start no earlier than it, and
            // have a different StreamUrl. The url test excludes the current recording itself while
            // still allowing another recording with an equal start time. Example: four seeded
            // recordings share one day, at 03:59, 10:19, 11:11 and 13:10. From 10:19 this yields
            // 11:11, and from 13:10 it yields nothing. The order is ascending, so FirstOrDefault
            // picks the nearest later one.
            var next = recordings.OrderBy(s => s.StartTime).Where(s => s.StartTime.Date == current.StartTime.Date && s.StartTime >= current.StartTime && s.StreamUrl != current.StreamUrl);

            return next.FirstOrDefault();
        }

        /// <summary>
        /// Completes after 100 ms with a constant value.
        /// </summary>
        public async Task<string> GetSensitiveFileStatus(int moveId)
        {
            await Task.Delay(100);

            return "";
        }

        /// <summary>
        /// Completes after 100 ms with the same constant value as GetSensitiveFileStatus.
        /// </summary>
        public async Task<string> GetSensitiveFileMessage(int moveId)
        {
            await Task.Delay(100);

            return "";
        }

        /// <summary>
        /// Mirror of GetNextRecording: finds the nearest earlier recording on the same calendar
        /// day, or null when the given one is the first of its day.
        /// </summary>
        public async Task<Recording> GetPreviousRecording(Recording current)
        {
            // The same 100 ms delay as GetNextRecording.
            await Task.Delay(100);

            // Descending order plus the "no later than current" test makes FirstOrDefault pick the
            // closest earlier start. From the 10:19 recording in the example above this gives
            // 03:59, and from 03:59 it gives null. The two recordings alone on their day have
            // neither a previous nor a next.
            var next = recordings.OrderByDescending(s => s.StartTime).Where(s => s.StartTime.Date == current.StartTime.Date && s.StartTime <= current.StartTime && s.StreamUrl != current.StreamUrl);

            return next.FirstOrDefault();
        }

        /// <summary>
        /// Fills every field in dependency order. Participants come first, then emails and their
        /// bodies, chats and their messages, recordings, notifications, and finally the image
        /// downloads that depend on the notification urls. Moving a block ahead of what it reads
        /// would throw or leave it empty.
        /// </summary>
        void SetupMockData()
        {
            // Later lists refer to these entries by position, so reordering, inserting or deleting
            // entries here changes who appears in emails, chats and recordings. Removing entries
            // can push an index out of range and make construction throw
            // ArgumentOutOfRangeException.
            participants = new List<Participant>()
            {
                new Participant { FullName = "Colline Fairholme", Phone = "63-(302)894-5703", Email = "cfairholme0@phpbb.com" },
                new Participant { FullName = "Heddi Clamo", Phone = "593-(270)949-0416", Email = "hclamo1@cisco.com" },
                new Participant { FullName = "Melitta Brittian", Phone = "1-(513)103-0999", Email = "mbrittian2@example.com" },
                new Participant { FullName = "Marshall Darch", Phone = "381-(941)261-4347", Email = "mdarch3@goodreads.com" },
                new Participant { FullName = "Danyette Purchase", Phone = "7-(118)579-1746", Email = "dpurchase4@wired.com" },
                new Participant { FullName = "Sibylle Osbidston", Phone = "86-(490)651-2033", Email = "sosbidston5@harvard.edu" },
                new Participant { FullName = "Quentin Hartegan", Phone = "234-(396)646-4202", Email = "qhartegan6@vimeo.com" },
                new Participant { FullName = "Elnora Gaskell", Phone = "7-(555)706-6099", Email = "egaskell7@infoseek.co.jp" },
                new Participant { FullName = "Archaimbaud Booi", Phone = "48-(504)191-4741", Email = "abooi8@thetimes.co.uk" },
                new Participant { FullName = "Nixie Tunstall", Phone = "52-(825)585-9361", Email = "ntunstall9@oracle.com" },
                new Participant { FullName = "Pascal Snailham", Phone = "62-(108)180-6276", Email = "psnailhama@pen.io" },
                new Participant { FullName = "Ax Ozelton", Phone = "420-(927)639-8940", Email = "aozeltonb@hao123.com" },
                new Participant { FullName = "Neal Evason", Phone = "54-(223)998-4617", Email = "nevasonc@cpanel.net" },
                new Participant { FullName = "Kiah Millership", Phone = "62-(906)215-3264", Email = "kmillershipd@liveinternet.ru" },
                new Participant { FullName = "Frasier Phil", Phone = "1-(317)705-2121", Email = "fphile@yandex.ru" },
                new Participant { FullName = "Kliment Jados", Phone = "58-(809)569-2363", Email = "kjadosf@spotify.com" },
                new Participant { FullName = "Twila Seville", Phone = "33-(910)232-8556", Email = "tsevilleg@wiley.com" },
                new Participant { FullName = "Herb Hainey", Phone = "960-(827)903-4325", Email = "hhaineyh@bloglovin.com" },
                new Participant { FullName = "Charmine Rainard", Phone = "55-(637)898-5115", Email = "crainardi@cnn.com" },
                new Participant { FullName = "Walliw Gilbeart", Phone = "86-(626)699-3328", Email = "wgilbeartj@taobao.com" },
                new Participant { FullName = "Tammy Dutson", Phone = "86-(806)384-3711", Email = "tdutsonk@weibo.com" },
                new Participant { FullName = "Hillery Matuszyk", Phone = "351-(444)133-6122", Email = "hmatuszykl@lycos.com" },
                new Participant { FullName = "Kayle Meese", Phone = "63-(241)485-9572", Email = "kmeesem@oracle.com" },
                new Participant { FullName = "Gerti Witherdon", Phone = "1-(971)515-8305", Email = "gwitherdonn@netlog.com" },
                new Participant { FullName = "Juliana Retter", Phone = "63-(636)810-6267", Email = "jrettero@fc2.com" },
                new Participant { FullName = "Amelia Tapson", Phone = "58-(930)167-1937", Email = "atapsonp@pagesperso-orange.fr" },
                new Participant { FullName = "Brendan Temby", Phone = "86-(268)242-3671", Email = "btembyq@ftc.gov" },
                new Participant { FullName = "Bastian Beadel", Phone = "7-(595)239-2116", Email = "bbeadelr@princeton.edu" },
                new Participant { FullName = "Deeyn Corradino", Phone = "351-(781)943-8370", Email = "dcorradinos@toplist.cz" },
                new Participant { FullName = "Bronny Aspel", Phone = "62-(300)943-8509", Email = "baspelt@dot.gov" },
                new Participant { FullName = "Boigie Inkpin", Phone = "84-(694)741-9350", Email = "binkpinu@aboutads.info" },
                new Participant { FullName = "Myra Scartifield", Phone = "7-(944)403-9738", Email = "mscartifieldv@fema.gov" },
                new Participant { FullName = "Elfie Dabell", Phone = "86-(429)683-2667", Email = "edabellw@ifeng.com" },
                new Participant { FullName = "Karia Tanswell", Phone = "86-(295)691-6967", Email = "ktanswellx@taobao.com" },
                new Participant { FullName = "Elicia Guild", Phone = "375-(952)151-7224", Email = "eguildy@illinois.edu" },
                new Participant { FullName = "Hamilton Macrae", Phone = "62-(649)762-0459", Email = "hmacraez@nih.gov" },
                new Participant { FullName = "Ivonne Biagi", Phone = "251-(101)315-0666", Email = "ibiagi10@mail.ru" },
                new Participant { FullName = "Olympie Chugg", Phone = "1-(815)720-0775", Email = "ochugg11@purevolume.com" },
                new Participant { FullName = "Konstanze Rummery", Phone = "7-(734)536-7196", Email = "krummery12@surveymonkey.com" },
                new Participant { FullName = "Kermy Eates", Phone = "62-(313)556-4781", Email = "keates13@netvibes.com" },
                new Participant { FullName = "Verena Yurchishin", Phone = "63-(561)594-7791", Email = "vyurchishin14@chron.com" },
                new Participant { FullName = "Roselle Went", Phone = "86-(476)720-0212", Email = "rwent15@nps.gov" },
                new Participant { FullName = "Pedro Nowick", Phone = "48-(101)522-6413", Email = "pnowick16@tinypic.com" },
                new Participant { FullName = "Killian Killough", Phone = "351-(938)958-1963", Email = "kkillough17@pen.io" },
                new Participant { FullName = "Celina Heathcoat", Phone = "237-(647)991-3053", Email = "cheathcoat18@hugedomains.com" },
                new Participant { FullName = "Munroe Hessentaler", Phone = "84-(966)815-8928", Email = "mhessentaler19@fda.gov" },
                new Participant { FullName = "Tisha McTerrelly", Phone = "86-(354)687-8401", Email = "tmcterrelly1a@weebly.com" },
                new Participant { FullName = "Husein Hamprecht", Phone = "52-(159)947-6596", Email = "hhamprecht1b@rambler.ru" },
                new Participant { FullName = "Shaw Fensome", Phone = "46-(700)396-1261", Email = "sfensome1c@apache.org" },
                new Participant { FullName = "Darwin Dolle", Phone = "86-(377)372-6159", Email = "ddolle1d@bloglines.com" },
                new Participant { FullName = "Viviyan McFater", Phone = "62-(459)209-4917", Email = "vmcfater1e@hibu.com" },
                new Participant { FullName = "Caitrin Pappin", Phone = "62-(401)584-8653", Email = "cpappin1f@reddit.com" },
                new Participant { FullName = "Bord Seiffert", Phone = "251-(829)878-4213", Email = "bseiffert1g@dagondesign.com" },
                new Participant { FullName = "Shel Blacklock", Phone = "86-(492)435-2937", Email = "sblacklock1h@princeton.edu" },
                new Participant { FullName = "Estele Ilyasov", Phone = "962-(418)850-7635", Email = "eilyasov1i@blogs.com" },
                new Participant { FullName = "Fitzgerald Laxton", Phone = "374-(671)803-0165", Email = "flaxton1j@seesaa.net" },
                new Participant { FullName = "Meridith Giddins", Phone = "86-(190)631-8939", Email = "mgiddins1k@answers.com" },
                new Participant { FullName = "Helge Bagworth", Phone = "86-(730)487-9271", Email = "hbagworth1l@apple.com" },
                new Participant { FullName = "Shurlocke Pilmore", Phone = "1-(967)414-2041", Email = "spilmore1n@macromedia.com" },
                new Participant { FullName = "Ernest Mea", Phone = "55-(774)403-0777", Email = "emea1o@slashdot.org" },
                new Participant { FullName = "Edwina Andrysiak", Phone = "1-(513)723-9254", Email = "eandrysiak1p@nymag.com" },
                new Participant { FullName = "Melicent Cordingly", Phone = "63-(423)305-6846", Email = "mcordingly1q@gravatar.com" },
                new Participant { FullName = "Clemmie Krzyzanowski", Phone = "591-(960)820-6114", Email = "ckrzyzanowski1r@t.co" },
                new Participant { FullName = "Arni Buffery", Phone = "7-(506)254-2280", Email = "abuffery1s@forbes.com" },
                new Participant { FullName = "Godfrey Yurtsev", Phone = "226-(592)586-7372", Email = "gyurtsev1t@woothemes.com" },
                new Participant { FullName = "Archie Jeakins", Phone = "63-(999)941-0525", Email = "ajeakins1u@sourceforge.net" },
                new Participant { FullName = "Tracy Copplestone", Phone = "62-(188)805-0983", Email = "tcopplestone1v@twitter.com" },
                new Participant { FullName = "Hyman Fruser", Phone = "62-(694)523-5417", Email = "hfruser1w@who.int" },
                new Participant { FullName = "Jennifer Cleve", Phone = "54-(311)388-8832", Email = "jcleve1x@csmonitor.com" },
                new Participant { FullName = "Web Feeny", Phone = "381-(328)470-3620", Email = "wfeeny1y@economist.com" },
                new Participant { FullName = "Hyacintha Lackner", Phone = "86-(297)990-3998", Email = "hlackner1z@nyu.edu" },
                new Participant { FullName = "Jared Lacroix", Phone = "33-(365)331-4291", Email = "jlacroix20@symantec.com" },
                new Participant { FullName = "Brandie Leyburn", Phone = "1-(225)108-1397", Email = "bleyburn21@gov.uk" },
                new Participant { FullName = "Carly Gostling", Phone = "55-(744)653-1430", Email = "cgostling22@constantcontact.com" },
                new Participant { FullName = "Jessey Stutely", Phone = "86-(741)223-1471", Email = "jstutely23@hatena.ne.jp" },
                new Participant { FullName = "De Kubica", Phone = "7-(731)394-1702", Email = "dkubica24@angelfire.com" },
                new Participant { FullName = "Ash Portman", Phone = "351-(169)311-3069", Email = "aportman25@sohu.com" },
                new Participant { FullName = "Arleen Howlett", Phone = "27-(477)459-6758", Email = "ahowlett26@cbsnews.com" },
                new Participant { FullName = "Leyla Hintze", Phone = "591-(357)759-2718", Email = "lhintze27@prweb.com" },
                new Participant { FullName = "Oren Easen", Phone = "357-(681)194-9447", Email = "oeasen28@networksolutions.com" },
                new Participant { FullName = "Gavin Warters", Phone = "98-(121)693-2330", Email = "gwarters29@sina.com.cn" },
                new Participant { FullName = "Nata Fountian", Phone = "49-(151)285-9555", Email = "nfountian2a@w3.org" },
                new Participant { FullName = "Dalila Matchell", Phone = "598-(213)411-9939", Email = "dmatchell2b@oaic.gov.au" },
                new Participant { FullName = "Dorry Siemantel", Phone = "1-(702)645-5709", Email = "dsiemantel2c@creativecommons.org" },
                new Participant { FullName = "Rogerio Lamberton", Phone = "55-(817)290-8276", Email = "rlamberton2d@discovery.com" },
                new Participant { FullName = "Raffarty Leagas", Phone = "86-(988)709-7701", Email = "rleagas2e@barnesandnoble.com" },
                new Participant { FullName = "Shalne Boldock", Phone = "82-(649)544-7412", Email = "sboldock2f@xing.com" },
                new Participant { FullName = "Marty Pringle", Phone = "66-(310)693-8469", Email = "mpringle2g@prweb.com" },
                new Participant { FullName = "Marcos Mcettrick", Phone = "54-(531)588-6536", Email = "mmcettrick2h@yale.edu" },
                new Participant { FullName = "Brandie Riehm", Phone = "86-(978)175-4510", Email = "briehm2i@opensource.org" },
                new Participant { FullName = "Isahella Goadsby", Phone = "351-(403)369-3838", Email = "igoadsby2j@independent.co.uk" },
                new Participant { FullName = "Hermine Elsy", Phone = "385-(797)316-9090", Email = "helsy2k@google.fr" },
                new Participant { FullName = "Sue Gritton", Phone = "86-(847)372-2313", Email = "sgritton2l@dmoz.org" },
                new Participant { FullName = "Ninette Bayston", Phone = "995-(310)904-0100", Email = "nbayston2m@miibeian.gov.cn" },
                new Participant { FullName = "Wes Saile", Phone = "86-(712)885-6272", Email = "wsaile2n@cafepress.com" },
                new Participant { FullName = "Anny Revington", Phone = "238-(529)345-5758", Email = "arevington2o@livejournal.com" },
                new Participant { FullName = "Elinor Barthropp", Phone = "48-(100)102-0562", Email = "ebarthropp2p@photobucket.com" },
                new Participant { FullName = "Horten Kinder", Phone = "62-(128)439-4049", Email = "hkinder2q@disqus.com" },
                new Participant { FullName = "Corinne Cruickshanks", Phone = "598-(117)422-1015", Email = "ccruickshanks2r@berkeley.edu" },
                new Participant { FullName = "Maryrose Swalwel", Phone = "57-(705)653-5432", Email = "mswalwel2s@wordpress.com" },
                new Participant { FullName = "Jarrett Freund", Phone = "86-(431)876-3180", Email = "jfreund2t@vinaora.com" },
            };

            // Senders and addressees are the same Participant instances as in the pool, so one
            // object may appear in several emails, chats and recordings at once. Dates are parsed
            // with the invariant culture, so the English month abbreviations parse on any device
            // culture. Strings without an offset take the local time zone's offset.
            emails = new List<EmailInfo>()
            {
                new EmailInfo { Id = "a8665af8-1a55-4a5d-9384-5dc850720292", MessageTime = DateTimeOffset.Parse("3-Jun-2017 01:31", CultureInfo.InvariantCulture), Sender = participants[1], Subject = "Product Management", Addressees = new List<Participant> { participants[3], participants[6] } },
                new EmailInfo { Id = "cf455f69-1341-418d-9d5b-f512bb3a27b3", MessageTime = DateTimeOffset.Parse("14-May-2017 02:32", CultureInfo.InvariantCulture), Sender = participants[1], Subject = "Human Resources", Addressees = new List<Participant> { participants[4], participants[6] } },
                new EmailInfo { Id = "c499e71c-0f6a-410e-8ef9-cea09de724bc", MessageTime = DateTimeOffset.Parse("07-Oct-2017 10:33", CultureInfo.InvariantCulture), Sender = participants[1], Subject = "Services", Addressees = new List<Participant> { participants[4], participants[6] } },
                new EmailInfo { Id = "d36d02cd-463f-46dd-9905-d087acb2852e", MessageTime = DateTimeOffset.Parse("27-May-2017 04:34", CultureInfo.InvariantCulture), Sender = participants[2], Subject = "Human Resources", Addressees = new List<Participant> { participants[4], participants[7] } },
                new EmailInfo { Id = "9dab09dc-d63a-4d9b-aa84-0db856b6fb76", MessageTime = DateTimeOffset.Parse("11-Apr-2017 05:35", CultureInfo.InvariantCulture), Sender = participants[2], Subject = "Training", Addressees = new List<Participant> { participants[5], participants[7] } },
                new EmailInfo { Id = "03df7f55-adad-4129-8008-613c4e6e5a23", MessageTime = DateTimeOffset.Parse("25-Jul-2017 06:36", CultureInfo.InvariantCulture), Sender = participants[2], Subject = "Services", Addressees = new List<Participant> { participants[5], participants[7] } },
                new EmailInfo { Id = "c1bdbebe-fa09-478a-bb17-21f43fc28bec", MessageTime = DateTimeOffset.Parse("4-Aug-2017 07:37", CultureInfo.InvariantCulture), Sender = participants[3], Subject = "Training", Addressees = new List<Participant> { participants[5], participants[8] } },
                new EmailInfo { Id = "e6d08e6a-88ca-4b7d-86f8-85730d6ec41a", MessageTime = DateTimeOffset.Parse("21-Dec-2017 08:38", CultureInfo.InvariantCulture), Sender = participants[3], Subject = "Engineering", Addressees = new List<Participant> { participants[6], participants[8] } },
                new EmailInfo { Id = "b6e263b7-34d5-4c92-9588-b432a59f184a", MessageTime = DateTimeOffset.Parse("6-Aug-2017 09:39", CultureInfo.InvariantCulture), Sender = participants[3], Subject = "Product Management", Addressees = new List<Participant> { participants[6], participants[8] } },
                new EmailInfo { Id = "9b4a71f8-ba39-43e7-a0fa-ac6060819583", MessageTime = DateTimeOffset.Parse("10-Dec-2017 01:31", CultureInfo.InvariantCulture), Sender = participants[4], Subject = "Training", Addressees = new List<Participant> { participants[6], participants[9] } }, 
                new EmailInfo { Id = "040afa85-ff17-47fb-9a11-5c8e229bf706", MessageTime = DateTimeOffset.Parse("1-Jul-2017 02:32", CultureInfo.InvariantCulture), Sender = participants[4], Subject = "Accounting", Addressees = new List<Participant> { participants[7], participants[9] } },
                new EmailInfo { Id = "95175886-b3c2-48b1-9a55-1a4d1fdab548", MessageTime = DateTimeOffset.Parse("12-Mar-2017 03:33", CultureInfo.InvariantCulture), Sender = participants[4], Subject = "Human Resources", Addressees = new List<Participant> { participants[7], participants[9] } }
            };

            // One body is built per seeded email, keyed by Id, so GetEmailBody succeeds for every
            // id in the emails list.
            emailBodies = new Dictionary<string, string>();
            // Dictionary.Add throws ArgumentException on a repeated key, so email ids must stay
            // unique for construction to succeed.
            foreach(var email in emails)
            {
                emailBodies.Add(email.Id, "I have accepted a job with the Capitol City police force and will need a visa that will allow me to work in your country for 24 months.\n\nPlease send me any pertinent information and application forms for securing the visa.In addition, please inform me if there are any steps I can take to expedite the process. I can be reached at the following address:\n\nEric Doe\n\n1600 Main St.\n\nSpringfield, KS 12345\n\nU.S.A.\n\nThank you for your help.");
            }

            // Chat participants are picked from the pool by index, with the same range rule as for
            // emails. The start times feed both the day filter in GetChats and the message times
            // below.
            chatInfos = new List<ChatInfo>()
            {
                new ChatInfo { Id = "09165ffb-07d3-43b1-adcc-f31cab67a723", StartTime = DateTimeOffset.Parse("12-Mar-2017 13:23", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[87],participants[10],participants[88] } },
                new ChatInfo { Id = "57c8f797-28bf-4b30-80d4-5c02b0062d81", StartTime = DateTimeOffset.Parse("07-Oct-2017 16:38", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[70],participants[78],participants[37] } },
                new ChatInfo { Id = "0a271a47-e30c-446f-b995-4e49fc53fc17", StartTime = DateTimeOffset.Parse("12-Oct-2017 02:33", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[22],participants[20],participants[36] } },
                new ChatInfo { Id = "2931de7a-e473-462c-83c7-69b7cbdd63fd", StartTime = DateTimeOffset.Parse("21-May-2017 03:34", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[68],participants[18],participants[46] } },
                new ChatInfo { Id = "a3d4690d-2a0d-4994-8937-783c0163d4d6", StartTime = DateTimeOffset.Parse("07-Jul-2017 05:35", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[23],participants[7],participants[68] } },
                new ChatInfo { Id = "f5e0649c-d499-4f44-bbb5-f0ef0c968609", StartTime = DateTimeOffset.Parse("10-Apr-2017 06:36", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[79],participants[34],participants[15] } },
                new ChatInfo { Id = "be2f463e-1950-4e52-82fa-2cc1befa76f7", StartTime = DateTimeOffset.Parse("27-Jun-2017 07:37", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[2],participants[4],participants[53] } },
                new ChatInfo { Id = "4151d5c4-a163-4c23-a590-0e1e021032a2", StartTime = DateTimeOffset.Parse("07-Oct-2017 08:38", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[88],participants[63],participants[1] } },
                new ChatInfo { Id = "cc32adc2-adf0-442c-9756-5e4660000942", StartTime = DateTimeOffset.Parse("07-Oct-2017 09:39", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[37],participants[57],participants[67] } },
                new ChatInfo { Id = "7cec6014-84d0-40c0-a672-a9f7f3ea87ee", StartTime = DateTimeOffset.Parse("07-Oct-2017 18:38", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[7],participants[29],participants[34] } },
                new ChatInfo { Id = "49853892-a1a2-4280-8e92-f23c84d9738a", StartTime = DateTimeOffset.Parse("12-Nov-2017 02:41", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[75],participants[28],participants[62] } },
                new ChatInfo { Id = "f251296e-342a-4717-8f73-f5b66770afa9", StartTime = DateTimeOffset.Parse("22-Jul-2017 03:42", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[56],participants[32],participants[36] } },
                new ChatInfo { Id = "06aa3f7d-bf39-4210-a7b7-a9b1618b692f", StartTime = DateTimeOffset.Parse("07-Oct-2017 19:38", CultureInfo.InvariantCulture), Participants = new List<Participant> {participants[63],participants[63],participants[77] } }
            };

            // Filled after chatInfos so that its keys match the chat ids one to one.
            chatMessages = new Dictionary<string, List<ChatMessage>>();
            // Every chat receives the same 30 messages, timed 1 to 5 minutes after its StartTime.
            // Each text is prefixed with a fresh GUID, so texts differ between chats and between
            // instances. The offsets are not in order, which is why GetChatMessages sorts by time.
            foreach (var chatInfo in chatInfos)
            {
                // Add throws ArgumentException if two chats share an Id, so chat ids must be
                // unique.
                chatMessages.Add(chatInfo.Id, new List<ChatMessage>
                {
                    new ChatMessage { AuthorName = "Karry Blint", Message = $"{Guid.NewGuid()} - 0! Very long message was created especially to check in iOS if table cell will be stretch for the text height. If not we should invent something else. Please pay attention to this message.", Time = chatInfo.StartTime.AddMinutes(5), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Maybelle Furley", Message = $"{Guid.NewGuid()} - 1! sem fusce consequat nulla nisl nunc nisl duis bibendum felis sed interdum venenatis turpis enim blandit mi in", Time = chatInfo.StartTime.AddMinutes(4), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Jesse Cobon", Message = $"{Guid.NewGuid()} - 2! lacinia eget tincidunt eget tempus vel pede morbi porttitor lorem id ligula suspendisse ornare consequat lectus in", Time = chatInfo.StartTime.AddMinutes(3), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Rip Restill", Message = $"{Guid.NewGuid()} - 3! vivamus vestibulum sagittis sapien cum sociis natoque penatibus et magnis dis parturient montes nascetur ridiculus mus etiam", Time = chatInfo.StartTime.AddMinutes(5), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Patin Gauvin", Message = $"{Guid.NewGuid()} - 4! aliquet ultrices erat tortor sollicitudin mi sit amet lobortis sapien sapien non mi integer", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Austin Aggas", Message = $"{Guid.NewGuid()} - 5! luctus et ultrices posuere cubilia curae donec pharetra magna vestibulum aliquet ultrices", Time = chatInfo.StartTime.AddMinutes(4), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Dagny Winger", Message = $"{Guid.NewGuid()} - 6! ridiculus mus vivamus vestibulum sagittis sapien cum sociis natoque penatibus", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Garold Apfel", Message = $"{Guid.NewGuid()} - 7! elit ac nulla sed vel enim sit amet nunc viverra dapibus nulla suscipit ligula", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Egbert Bru", Message = $"{Guid.NewGuid()} - 8! enim in tempor turpis nec euismod scelerisque quam turpis adipiscing lorem vitae mattis nibh ligula nec", Time = chatInfo.StartTime.AddMinutes(3), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Lenette Culshaw", Message = $"{Guid.NewGuid()} - 9! libero nullam sit amet turpis elementum ligula vehicula consequat morbi a ipsum integer a nibh in", Time = chatInfo.StartTime.AddMinutes(4), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Korry Stallebrass", Message = $"{Guid.NewGuid()} - 10! sapien dignissim vestibulum vestibulum ante ipsum primis in faucibus orci luctus et ultrices", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Aron Scedall", Message = $"{Guid.NewGuid()} - 11! pulvinar lobortis est phasellus sit amet erat nulla tempus vivamus", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Barr Tomashov", Message = $"{Guid.NewGuid()} - 12! accumsan tellus nisi eu orci mauris lacinia sapien quis libero nullam sit amet turpis elementum ligula vehicula consequat morbi", Time = chatInfo.StartTime.AddMinutes(5), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Lian McCauley", Message = $"{Guid.NewGuid()} - 13! hendrerit at vulputate vitae nisl aenean lectus pellentesque eget nunc donec", Time = chatInfo.StartTime.AddMinutes(3), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Blithe Wellfare", Message = $"{Guid.NewGuid()} - 14! eleifend donec ut dolor morbi vel lectus in quam fringilla rhoncus", Time = chatInfo.StartTime.AddMinutes(5), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Jarrid Disdel", Message = $"{Guid.NewGuid()} - 15! sapien non mi integer ac neque duis bibendum morbi non quam nec dui luctus", Time = chatInfo.StartTime.AddMinutes(1), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Gayleen Jenoure", Message = $"{Guid.NewGuid()} - 16! dis parturient montes nascetur ridiculus mus etiam vel augue vestibulum rutrum rutrum", Time = chatInfo.StartTime.AddMinutes(4), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Ravi Gasticke", Message = $"{Guid.NewGuid()} - 17! volutpat eleifend donec ut dolor morbi vel lectus in quam fringilla rhoncus mauris enim leo rhoncus sed vestibulum", Time = chatInfo.StartTime.AddMinutes(3), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Celka Shurmer", Message = $"{Guid.NewGuid()} - 18! ipsum integer a nibh in quis justo maecenas rhoncus aliquam lacus morbi quis tortor", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Marley Kleisel", Message = $"{Guid.NewGuid()} - 19!ultrices posuere cubilia curae duis faucibus accumsan odio curabitur convallis duis consequat dui nec", Time = chatInfo.StartTime.AddMinutes(1), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Sigismond Ible", Message = $"{Guid.NewGuid()} - 20! eu tincidunt in leo maecenas pulvinar lobortis est phasellus sit amet erat nulla tempus vivamus in felis eu sapien", Time = chatInfo.StartTime.AddMinutes(1), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Cristal Bentjens", Message = $"{Guid.NewGuid()} - 21! est et tempus semper est quam pharetra magna ac consequat metus sapien ut nunc vestibulum ante ipsum primis in faucibus", Time = chatInfo.StartTime.AddMinutes(3), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Britney Mullally", Message = $"{Guid.NewGuid()} - 22! quam suspendisse potenti nullam porttitor lacus at turpis donec posuere metus vitae ipsum aliquam non", Time = chatInfo.StartTime.AddMinutes(1), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Colman Huskisson", Message = $"{Guid.NewGuid()} - 23! volutpat in congue etiam justo etiam pretium iaculis justo in hac habitasse platea dictumst etiam faucibus cursus", Time = chatInfo.StartTime.AddMinutes(5), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Amalita Fisbey", Message = $"{Guid.NewGuid()} - 24! faucibus orci luctus et ultrices posuere cubilia curae duis faucibus accumsan odio curabitur convallis duis consequat dui nec nisi volutpat", Time = chatInfo.StartTime.AddMinutes(1), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Lucinda Coxen", Message = $"{Guid.NewGuid()} - 25! vitae consectetuer eget rutrum at lorem integer tincidunt ante vel ipsum praesent", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = false },
                    new ChatMessage { AuthorName = "Mendel Bogey", Message = $"{Guid.NewGuid()} - 26! nulla ac enim in tempor turpis nec euismod scelerisque quam turpis adipiscing", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Reuven Phillippo", Message = $"{Guid.NewGuid()} - 26! tristique fusce congue diam id ornare imperdiet sapien urna pretium nisl ut volutpat", Time = chatInfo.StartTime.AddMinutes(2), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Drew Bockings", Message = $"{Guid.NewGuid()} - 27! vestibulum eget vulputate ut ultrices vel augue vestibulum ante ipsum", Time = chatInfo.StartTime.AddMinutes(1), AuthorIsTransferee = true },
                    new ChatMessage { AuthorName = "Florina Helm", Message = $"{Guid.NewGuid()} - 28!pharetra magna ac consequat metus sapien ut nunc vestibulum ante ipsum primis in faucibus", Time = chatInfo.StartTime.AddMinutes(3), AuthorIsTransferee = true },
                });
            }

            // Four recordings share one calendar day and the other two each sit alone on theirs,
            // which defines what next and previous navigation returns. StreamUrl values are
            // distinct, which the navigation methods rely on to tell recordings apart.
            recordings = new List<Recording>()
            {
                new Recording { Desctiption = "Audio track about renting a car", Duration = TimeSpan.FromMinutes(63), IconUrl = "AudioIcon", RecordingType = RecordingType.Audio, Participants = new List<Participant> { participants[73], participants[24], participants[25] }, PosterUrl = "http://dummyimage.com/171x207.png/5fa2dd/ffffff", StartTime = DateTimeOffset.Parse("13-Sep-2016 13:10", CultureInfo.InvariantCulture), StreamUrl = "https://www.soundhelix.com/examples/mp3/SoundHelix-Song-1.mp3", TopicDiscussed = "Car rent" },
                new Recording { Desctiption = "Audio track about renting a house", Duration = TimeSpan.FromMinutes(25), IconUrl = "AudioIcon", RecordingType = RecordingType.Audio, Participants = new List<Participant> { participants[56], participants[78], participants[73] }, PosterUrl = "http://dummyimage.com/172x103.bmp/dddddd/000000", StartTime = DateTimeOffset.Parse("13-Sep-2016 11:11", CultureInfo.InvariantCulture), StreamUrl = "https://www.soundhelix.com/examples/mp3/SoundHelix-Song-2.mp3", TopicDiscussed = "House rent" },
                new Recording { Desctiption = "Discussing facilities", Duration = TimeSpan.FromMinutes(73), IconUrl = "AudioIcon", RecordingType = RecordingType.Audio, Participants = new List<Participant> { participants[7], participants[52], participants[56] }, PosterUrl = "http://dummyimage.com/234x248.png/dddddd/000000", StartTime = DateTimeOffset.Parse("13-Sep-2016 03:59", CultureInfo.InvariantCulture), StreamUrl = "https://www.soundhelix.com/examples/mp3/SoundHelix-Song-3.mp3", TopicDiscussed = "Facilities" },
                new Recording { Desctiption = "Talking about communications", Duration = TimeSpan.FromMinutes(56), IconUrl = "AudioIcon", RecordingType = RecordingType.Audio, Participants = new List<Participant> { participants[85], participants[45], participants[7] }, PosterUrl = "http://dummyimage.com/221x228.jpg/cc0000/ffffff", StartTime = DateTimeOffset.Parse("22-Oct-2016 3:30", CultureInfo.InvariantCulture), StreamUrl = "https://www.soundhelix.com/examples/mp3/SoundHelix-Song-4.mp3", TopicDiscussed = "Communications" },
                new Recording { Desctiption = "Dispute about schools around destination", Duration = TimeSpan.FromMinutes(7), IconUrl = "AudioIcon", RecordingType = RecordingType.Audio, Participants = new List<Participant> { participants[24], participants[97], participants[85] }, PosterUrl = "http://dummyimage.com/108x121.png/ff4444/ffffff", StartTime = DateTimeOffset.Parse("8-Oct-2016 1:28", CultureInfo.InvariantCulture), StreamUrl = "https://www.soundhelix.com/examples/mp3/SoundHelix-Song-5.mp3", TopicDiscussed = "Shools around" },
                new Recording { Desctiption = "Discussion about common things of relocation", Duration = TimeSpan.FromMinutes(12), IconUrl = "VideoIcon", RecordingType = RecordingType.Video, Participants = new List<Participant> { participants[94], participants[35], participants[66] }, PosterUrl = "http://dummyimage.com/140x158.png/ff4444/ffffff", StartTime = DateTimeOffset.Parse("13-Sep-2016 10:19", CultureInfo.InvariantCulture), StreamUrl = "https://archive.org/download/BigBuckBunny_328/BigBuckBunny_512kb.mp4", TopicDiscussed = "Common things" }
            };

            // Three notifications share id 3 and the same ImageUrl. This affects both
            // SetNotificationRead, which removes one per call, and the image map, which stores
            // that url once.
            notifications = new List<Notification>()
            {
                new Notification { Date = DateTimeOffset.Parse("07-Oct-2017 15:12:00", CultureInfo.InvariantCulture), ImageUrl = "http://dummyimage.com/219x210.bmp/5fa2dd/ffffff", IsViewed = true, NotificationId = 1, Text = "We have added new functionality making it easier to find information on the site.", Title = "Welcome to Northwind Moving Company." },
                new Notification { Date = DateTimeOffset.Parse("14-Mar-2017 16:11:00", CultureInfo.InvariantCulture), ImageUrl = "http://dummyimage.com/192x203.png/dddddd/000000", IsViewed = true, NotificationId = 2, Text = "You have new messages", Title = "New notification" },
                new Notification { Date = DateTimeOffset.Parse("30-Apr-2017 02:23:00", CultureInfo.InvariantCulture), ImageUrl = "http://dummyimage.com/181x249.jpg/5fa2dd/ffffff", IsViewed = true, NotificationId = 3, Text = "You could get info about our new features rigth here!", Title = "Info about features" },
                new Notification { Date = DateTimeOffset.Parse("30-Apr-2017 12:23:00", CultureInfo.InvariantCulture), ImageUrl = "http://dummyimage.com/181x249.jpg/5fa2dd/ffffff", IsViewed = true, NotificationId = 3, Text = "Get info about our new features rigth here!", Title = "Information about features" },
                new Notification { Date = DateTimeOffset.Parse("30-Apr-2017 22:23:00", CultureInfo.InvariantCulture), ImageUrl = "http://dummyimage.com/181x249.jpg/5fa2dd/ffffff", IsViewed = true, NotificationId = 3, Text = "Info about our new features rigth here!", Title = "Features and information" }
            };

            // The client is disposed when the loop ends. Downloads run one after another on the
            // constructing thread, so total construction time grows with the number of
            // notifications and with network delays.
            using (var httpClient = new HttpClient())
            {
                // Created before the loop so it exists, possibly empty, even when every download
                // fails. GetImage then throws for every url.
                notificationImages = new Dictionary<string, byte[]>(); 
                // Notifications are walked in seed order, so for a shared url the first
                // notification's download is the one that gets stored.
                foreach (var notification in notifications)
                {
                    // Failures are contained per notification: one unreachable url does not stop
                    // the others from being fetched or the constructor from finishing.
                    try
                    {  
                        // Result blocks until the download completes. A network or HTTP error
                        // arrives as an exception that the catch below absorbs, leaving that url
                        // without an entry.
                        byte[] response = httpClient.GetByteArrayAsync(notification.ImageUrl).Result;
                        // Shared urls are downloaded once per notification, but only the first
                        // result is kept. Without this check the second Add would throw, and that
                        // exception would also be swallowed by the catch.
                        if (!notificationImages.ContainsKey(notification.ImageUrl))
                            notificationImages.Add(notification.ImageUrl, response);
                    }
                    catch (Exception)
                    {
                        // do nothing
                    }
                }
            }
        }
    }
}
