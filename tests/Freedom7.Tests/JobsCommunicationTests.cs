using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Activities.Communications;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Communication;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MediaManager;
using MediaManager.Player;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Views;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// Job 14: the move's correspondence, notifications and recordings, opened from the menu.
    /// </summary>
    public class JobsCommunicationTests
    {
        [Fact]
        public async Task CommunicationListsFiltersAndOpensCorrespondenceNotificationsAndRecordings()
        {
            await AppSession.SignIn();
            var hub = await AppUi.Open<CommunicationViewModel, CommunicationFragment>(MenuType.Communication);

            // Correspondence: both kinds listed, a chat and an e-mail opened, then only e-mails kept.
            await ((IMvxAsyncCommand<CommunicationViewModel.Item>)hub.SelectCommand).ExecuteAsync(hub.Items[1]);
            var list = await AppUi.Shown<CorrespondenceListViewModel, CommunicationCorrespondenceListFragment>();
            var items = (await AppUi.Settled(() => list.Correspondence)).SelectMany(g => g).ToList();
            list.EmailToAdvisorCommand.Execute(null);
            Assert.StartsWith("Email.ComposeEmail to=julie.boucher@relocation.example cc= subject=F7-1001: Need help", MvvmCross.Logging.MvxLog.Entries.Last());
            list.ItemClick.Execute(items.First(i => i.IsChat));
            var chat = await AppUi.Shown<CorrespondenceChatViewModel, CorrespondenceChatFragment>();
            await AppUi.Until(() => chat.Messages?.Count > 0);
            list.ItemClick.Execute(items.First(i => i.Name == "Your house hunting trip"));
            var email = await AppUi.Shown<CorrespondenceEmailViewModel, CorrespondenceEmailFragment>();
            await AppUi.Until(() => email.Body?.Contains("itinerary is attached") == true);
            Assert.Equal("Julie Boucher", email.From);
            AppUi.Tap(Resource.Id.filterBtn);
            var filter = await AppUi.Shown<CorrespondenceFilterViewModel, CorrespondenceFilterFragment>();
            filter.CorrespondenceTypes.Select(filter.CorrespondenceTypes.First(t => t.Id == (int)CorrespondenceType.Email));
            AppUi.Tap(Resource.Id.navigation_submit);
            await AppUi.Until(() => list.Correspondence.SelectMany(g => g).All(i => !i.IsChat));
            Assert.Equal(2, list.Correspondence.SelectMany(g => g).Count());

            // Notifications, kept to one day.
            AppSession.Menu().Items.First(g => g.Type == MenuType.Notifications).SelectItem();
            var notifications = await AppUi.Shown<NotificationListViewModel, CommunicationNotificationListFragment>();
            await AppUi.Until(() => notifications.Notifications?.SelectMany(g => g).Any(n => n.Title == "Welcome to Freedom7") == true);
            AppUi.Tap(Resource.Id.filterBtn);
            var dates = await AppUi.Shown<NotificationsFilterViewModel, NotificationsFilterFragment>();
            dates.FromDate = dates.ToDate = new DateTimeOffset(new DateTime(2026, 6, 1));
            AppUi.Tap(Resource.Id.navigation_submit);
            await AppUi.Until(() => notifications.Notifications.All(g => g.Date.Date == new DateTime(2026, 6, 1)));

            // Recordings: videos only, one handed to the video view, then an audio call played.
            AppSession.Menu().Items.First(g => g.Type == MenuType.Communication).SelectItem();
            hub = await AppUi.Shown<CommunicationViewModel, CommunicationFragment>();
            await ((IMvxAsyncCommand<CommunicationViewModel.Item>)hub.SelectCommand).ExecuteAsync(hub.Items[2]);
            var recordings = await AppUi.Shown<RecordingListViewModel, CommunicationRecordingListFragment>();
            await AppUi.Until(() => recordings.Recordings?.Count > 1);
            var audio = recordings.Recordings.SelectMany(g => g).First(r => r.TopicDiscussed == "Pre-move planning call");
            AppUi.Tap(Resource.Id.filterBtn);
            var types = await AppUi.Shown<RecordingsFilterViewModel, RecordingsFilterFragment>();
            types.RecordingTypes.Select(types.RecordingTypes.First(t => t.Id == (int)RecordingType.Video));
            AppUi.Tap(Resource.Id.navigation_submit);
            await AppUi.Until(() => recordings.Recordings.SelectMany(g => g).All(r => r.RecordingType == RecordingType.Video));
            var video = recordings.Recordings.Single().Single();
            recordings.ItemClick.Execute(video);
            await AppUi.Shown<RecordingsVideoViewModel, RecordingsVideoFragment>();
            var player = AppUi.Views<SmartVideoView>(AppSession.Fragments.OfType<RecordingsVideoFragment>().Last().View).Single();
            Assert.Equal(video.StreamUrl, player.VideoUri.ToString());
            recordings.ItemClick.Execute(audio);
            var call = await AppUi.Shown<RecordingsAudioViewModel, RecordingsAudioFragment>();
            call.PlayPause.Execute(null);
            await AppUi.Until(() => CrossMediaManager.Current.State == MediaPlayerState.Playing);
            Assert.StartsWith(TestHost.ServerUrl + "/Freedom7API/api/move/1001/communications/recordings/1/file?token=Bearer",
                CrossMediaManager.Current.Queue.Current.MediaUri);
            Assert.Equal("Real estate briefing", call.PreviousRecording?.TopicDiscussed);
            await CrossMediaManager.Current.Stop();
        }

        /// <summary>
        /// The recordings filter (CommunicationsService, after the whole list is fetched): the type,
        /// and from and to dates that take in the whole of their day.
        /// </summary>
        [Theory]
        [InlineData(null, null, null, "1,2,3")]
        [InlineData(RecordingType.Audio, null, null, "1,3")]
        [InlineData(null, "2026-06-05", "2026-06-05", "1,2")]
        [InlineData(null, "2026-06-06", null, "3")]
        [InlineData(RecordingType.Video, null, "2026-06-11", "2")]
        public async Task RecordingsFilterKeepsTheTypeAndWholeDays(RecordingType? type, string from, string to, string ids)
        {
            await AppSession.SignIn();
            var filter = new RecordingFilterParameters { RecordingType = type, FromDate = Day(from), ToDate = Day(to) };
            var found = await Mvx.IoCProvider.Resolve<ICommunicationsService>().GetRecordings(1001, filter);
            Assert.Equal(ids, string.Join(",", found.Select(r => r.Id).OrderBy(i => i)));
        }

        /// <summary>
        /// The correspondence filter (the list's own rule): chats, e-mails or both, between dates.
        /// </summary>
        [Theory]
        [InlineData(null, null, null, "C-1001-1,E-1001-1,E-1001-2")]
        [InlineData(CorrespondenceType.Chat, null, null, "C-1001-1")]
        [InlineData(CorrespondenceType.Email, "2026-06-05", null, "E-1001-2")]
        [InlineData(null, "2026-06-02", "2026-06-05", "C-1001-1,E-1001-1")]
        public async Task CorrespondenceFilterKeepsTheKindAndWholeDays(CorrespondenceType? type, string from, string to, string ids)
        {
            await AppSession.SignIn();
            var list = AppUi.Make<CorrespondenceListViewModel>();
            await list.Initialize();
            Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Galvifen.Freedom7.Mobile.ViewModels.Messages.CorrespondenceFilterMessage(this)
            {
                Parameters = new CorrespondenceFilterParameters { CorrespondenceType = type, FromDate = Day(from), ToDate = Day(to) }
            });
            await AppUi.Until(() => list.ShouldScrollTop);
            Assert.Equal(ids, string.Join(",", list.Correspondence.SelectMany(g => g).Select(i => i.Id).OrderBy(i => i)));
            list.ViewDestroy();
        }

        private static DateTimeOffset? Day(string date) => date == null ? null : new DateTimeOffset(DateTime.Parse(date));
    }

    /// <summary>
    /// Waits for what the app does on its own after a tap (its commands run without being awaited).
    /// </summary>
    internal static class AppUi
    {
        private static readonly System.Collections.Concurrent.ConcurrentQueue<string> Failures = new();

        static AppUi()
        {
            TaskScheduler.UnobservedTaskException += (s, e) => Failures.Enqueue(e.Exception.InnerException?.ToString());
        }

        public static async Task Until(Func<bool> done)
        {
            for (var i = 0; i < 800; i++)
            {
                if (done())
                {
                    return;
                }
                await Task.Delay(25);
            }
            // What the app's unawaited commands failed with tells why.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            throw new TimeoutException($"The app did not get there in 20 seconds; shown: {string.Join(", ", AppSession.Fragments.Select(f => f.GetType().Name))}; failed: {string.Join(" / ", Failures.TakeLast(3))}");
        }

        /// <summary>
        /// The value once the screen's loads are over (it is loaded on start and again as it
        /// appears): set and unchanged for a while.
        /// </summary>
        public static async Task<TValue> Settled<TValue>(Func<TValue> value) where TValue : class
        {
            TValue last = null;
            var since = DateTime.UtcNow;
            await Until(() =>
            {
                var now = value();
                if (now != last)
                {
                    last = now;
                    since = DateTime.UtcNow;
                }
                return now != null && DateTime.UtcNow - since > TimeSpan.FromMilliseconds(300);
            });
            return last;
        }

        /// <summary>
        /// The newest screen of that view model (other than before), shown in its fragment with its layout.
        /// </summary>
        public static async Task<T> Shown<T, TFragment>(T before = null) where T : class where TFragment : Fragment
        {
            T screen = null;
            await Until(() => (screen = AppSession.Screen<T>()) != null && screen != before
                && AppSession.Fragments.OfType<TFragment>().LastOrDefault()?.View != null);
            Assert.Same(screen, ((IMvxView)AppSession.Fragments.OfType<TFragment>().Last()).ViewModel);
            return screen;
        }

        /// <summary>
        /// Chooses the menu's entry of that section.
        /// </summary>
        public static Task<T> Open<T, TFragment>(MenuType section) where T : class where TFragment : Fragment
        {
            AppSession.Menu().Items.First(g => g.Type == section).SelectItem();
            return Shown<T, TFragment>();
        }

        /// <summary>
        /// Taps an item of the action bar's menu.
        /// </summary>
        public static void Tap(int id) => Assert.True(AndroidHost.CurrentActivity.OptionsMenu.PerformIdentifierAction(id, 0));

        /// <summary>
        /// Types into the search box of an item of the action bar's menu.
        /// </summary>
        public static void Search(int id, string text, bool submit) =>
            ((AndroidX.AppCompat.Widget.SearchView)AndroidHost.CurrentActivity.OptionsMenu.FindItem(id).ActionView).SetQuery(text, submit);

        public static T Make<T>() where T : class => Mvx.IoCProvider.IoCConstruct<T>();

        public static System.Collections.Generic.IEnumerable<T> Views<T>(Android.Views.View view) where T : Android.Views.View
        {
            if (view is T found)
            {
                yield return found;
            }
            if (view is Android.Views.ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    foreach (var child in Views<T>(group.GetChildAt(i)))
                    {
                        yield return child;
                    }
                }
            }
        }
    }
}
