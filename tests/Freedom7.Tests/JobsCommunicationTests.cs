using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Activities.Communications;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Communication;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Notifications;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Notifications;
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
        public void CommunicationListsFiltersAndOpensCorrespondenceNotificationsAndRecordings() => Sections.OnUiThread(async () =>
        {
            await AppSession.SignIn();
            await AppUi.Open<CommunicationViewModel, CommunicationFragment>(MenuType.Communication);
            await AppUi.Until(() => AppSession.Bindings().Any(b => b.Member == nameof(CommunicationViewModel.Name) && ((Android.Widget.TextView)b.View).Text == "Julie Boucher"));

            // Correspondence: both kinds listed, the advisor e-mailed, a chat and an e-mail opened, then only e-mails kept.
            AppSession.TapRow(nameof(CommunicationViewModel.Items), i => ((CommunicationViewModel.Item)i).Title == "_MOBILE_CORRESPONDENCE");
            var list = await AppUi.Shown<CorrespondenceListViewModel, CommunicationCorrespondenceListFragment>();
            await AppUi.Settled(() => list.Correspondence);
            Assert.Equal("julie.boucher@relocation.example", ((Android.Widget.TextView)AppSession.Bound(nameof(list.AdvisorEmail))).Text);
            AppSession.Tap(nameof(list.EmailToAdvisorCommand));
            Assert.StartsWith("Email.ComposeEmail to=julie.boucher@relocation.example cc= subject=F7-1001: Need help", MvvmCross.Logging.MvxLog.Entries.Last());
            AppSession.TapRow(nameof(list.Correspondence), i => (i as CorrespondenceListItem)?.IsChat == true);
            await AppUi.Shown<CorrespondenceChatViewModel, CorrespondenceChatFragment>();
            await AppUi.Until(() => AppSession.Rows(AppSession.Bound(nameof(CorrespondenceChatViewModel.Messages), "ItemsSource")).Length == 2);
            Assert.Contains("Yes, once the consent form is on file.", AppUi.Texts(AppSession.Rows(AppSession.Bound(nameof(CorrespondenceChatViewModel.Messages), "ItemsSource"))[1]));
            AndroidHost.PressBack();
            await AppUi.Until(() => AppSession.Screen<CorrespondenceChatViewModel>() == null);
            await AppUi.Settled(() => list.Correspondence);
            AppSession.TapRow(nameof(list.Correspondence), i => (i as CorrespondenceListItem)?.Name == "Your house hunting trip");
            await AppUi.Shown<CorrespondenceEmailViewModel, CorrespondenceEmailFragment>();
            await AppUi.Until(() => ((Android.Widget.TextView)AppSession.Bound(nameof(CorrespondenceEmailViewModel.From))).Text == "Julie Boucher");
            Assert.Equal("Your house hunting trip", ((Android.Widget.TextView)AppSession.Bound(nameof(CorrespondenceEmailViewModel.Subject))).Text);
            await AppUi.Until(() => AppSession.ViewById<Android.Webkit.WebView>(Resource.Id.webView).Data?.StartsWith("Hello Alex,") == true);
            AndroidHost.PressBack();
            await AppUi.Until(() => AppSession.Screen<CorrespondenceEmailViewModel>() == null);
            await AppUi.Settled(() => list.Correspondence);
            AppSession.Tap(Resource.Id.filterBtn);
            await AppUi.Shown<CorrespondenceFilterViewModel, CorrespondenceFilterFragment>();
            AppSession.TapRow(nameof(CorrespondenceFilterViewModel.CorrespondenceTypes), t => ((DictionaryItemModel)t).Id == (int)CorrespondenceType.Email);
            AppSession.Tap(Resource.Id.navigation_submit);
            await AppUi.Until(() => list.ShouldScrollTop);
            Assert.Equal(new[] { "Your house hunting trip", "Welcome to your relocation" }, AppUi.Children(nameof(list.Correspondence)).Select(t => t[0]));

            // The hub's notifications, kept to one day.
            await AppUi.Open<CommunicationViewModel, CommunicationFragment>(MenuType.Communication);
            AppSession.TapRow(nameof(CommunicationViewModel.Items), i => ((CommunicationViewModel.Item)i).Title == "_MOBILE_NOTIFICATIONS");
            var notifications = await AppUi.Shown<NotificationListViewModel, CommunicationNotificationListFragment>();
            await AppUi.Until(() => notifications.Notifications?.SelectMany(g => g).Any(n => n.Title == "Welcome to Freedom7") == true);
            AppSession.Tap(Resource.Id.filterBtn);
            await AppUi.Shown<NotificationsFilterViewModel, NotificationsFilterFragment>();
            await AppSession.PickDate(nameof(NotificationsFilterViewModel.SetFromDateCommand), new DateTime(2026, 6, 1));
            await AppSession.PickDate(nameof(NotificationsFilterViewModel.SetToDateCommand), new DateTime(2026, 6, 1));
            Assert.Equal("01/06/2026", ((Android.Widget.TextView)AppSession.Bound(nameof(NotificationsFilterViewModel.FromDate))).Text);
            AppSession.Tap(Resource.Id.navigation_submit);
            await AppUi.Until(() => notifications.ShouldScrollTop);
            var unread = TestHost.Store.ForMove<Notification>(1001).Count(n => n.Date.Date == new DateTime(2026, 6, 1) && !n.IsViewed);
            Assert.Equal(new[] { new[] { new DateTime(2026, 6, 1).ToString("MMMM dd, yyyy"), unread.ToString() } }, AppSession.Rows(AppSession.Bound(nameof(notifications.Notifications), "ItemsSource")).Select(AppUi.Texts));
            Assert.Contains("Welcome to Freedom7", AppUi.Children(nameof(notifications.Notifications)).Select(t => t[0]));

            // Recordings: videos only, one handed to the video view, then all again and an audio call played.
            await AppUi.Open<CommunicationViewModel, CommunicationFragment>(MenuType.Communication);
            AppSession.TapRow(nameof(CommunicationViewModel.Items), i => ((CommunicationViewModel.Item)i).Title == "_MOBILE_RECORDINGS");
            var recordings = await AppUi.Shown<RecordingListViewModel, CommunicationRecordingListFragment>();
            await AppUi.Until(() => recordings.Recordings?.Count > 1);
            AppSession.Tap(Resource.Id.filterBtn);
            await AppUi.Shown<RecordingsFilterViewModel, RecordingsFilterFragment>();
            AppSession.TapRow(nameof(RecordingsFilterViewModel.RecordingTypes), t => ((DictionaryItemModel)t).Id == (int)RecordingType.Video);
            AppSession.Tap(Resource.Id.navigation_submit);
            await AppUi.Until(() => recordings.ShouldScrollTop);
            Assert.Equal(new[] { "Real estate briefing" }, AppUi.Children(nameof(recordings.Recordings)).Select(t => t[0]));
            AppSession.TapRow(nameof(recordings.Recordings), r => (r as RecordingListItem)?.TopicDiscussed == "Real estate briefing");
            await AppUi.Shown<RecordingsVideoViewModel, RecordingsVideoFragment>();
            var player = AppSession.ViewIn<RecordingsVideoFragment, SmartVideoView>();
            Assert.Equal(recordings.Recordings.Single().Single().StreamUrl, player.VideoUri.ToString());
            AndroidHost.PressBack();
            await AppUi.Until(() => AppSession.Screen<RecordingsVideoViewModel>() == null);
            AppSession.Tap(Resource.Id.filterBtn);
            await AppUi.Shown<RecordingsFilterViewModel, RecordingsFilterFragment>();
            AppSession.Tap(Resource.Id.navigation_reset_filter);
            AppSession.Tap(Resource.Id.navigation_submit);
            await AppUi.Until(() => AppUi.Children(nameof(recordings.Recordings)).Length == 3);
            AppSession.TapRow(nameof(recordings.Recordings), r => (r as RecordingListItem)?.TopicDiscussed == "Pre-move planning call");
            var call = await AppUi.Shown<RecordingsAudioViewModel, RecordingsAudioFragment>();
            AppSession.Tap(nameof(call.PlayPause));
            await AppUi.Until(() => CrossMediaManager.Current.State == MediaPlayerState.Playing);
            Assert.StartsWith(TestHost.ServerUrl + "/Freedom7API/api/move/1001/communications/recordings/1/file?token=Bearer",
                CrossMediaManager.Current.Queue.Current.MediaUri);
            Assert.Equal(Android.Views.ViewStates.Visible, AppSession.Bound(nameof(call.IsPrevRecording)).Visibility);
            await CrossMediaManager.Current.Stop();

            // Stepped to its neighbour and back, the call streams from the same address again.
            var address = CrossMediaManager.Current.Queue.Current.MediaUri;
            AppSession.Tap(nameof(call.PrevioustRecordingClick));
            var neighbour = await AppUi.Shown<RecordingsVideoViewModel, RecordingsVideoFragment>();
            AppSession.Tap(nameof(neighbour.NextRecordingClick));
            call = await AppUi.Shown<RecordingsAudioViewModel, RecordingsAudioFragment>(call);
            AppSession.Tap(nameof(call.PlayPause));
            await AppUi.Until(() => CrossMediaManager.Current.State == MediaPlayerState.Playing);
            Assert.Equal(address, CrossMediaManager.Current.Queue.Current.MediaUri);
            await CrossMediaManager.Current.Stop();

            // Once closed, the screen hears the player no more.
            AndroidHost.PressBack();
            await AppUi.Until(() => AppSession.Screen<RecordingsAudioViewModel>() == null);
            var heard = 0;
            call.PropertyChanged += (sender, e) => heard++;
            await CrossMediaManager.Current.SeekTo(TimeSpan.FromSeconds(5));
            Assert.Equal(0, heard);
        });

        /// <summary>
        /// The menu's notifications show the tasks and notifications not seen yet; a notification swiped away there is
        /// read: the menu's count drops by one, and its day in the hub's notifications counts no unread one.
        /// </summary>
        [Fact]
        public void ANotificationSwipedAwayIsReadAndTheUnreadCountsDrop() => Sections.OnUiThread(async () =>
        {
            var welcome = TestHost.Store.ForMove<Notification>(1001).Single(n => n.Title == "Welcome to Freedom7");
            try
            {
                await AppSession.SignIn();
                string Count() => ((Android.Widget.TextView)AppSession.Bindings().First(b => b.Member == nameof(MenuListGroup.NotificationsCount)
                    && ((MenuListGroup)b.DataContext).Type == MenuType.Notifications).View).Text;
                await AppUi.Until(() => AppSession.Menu() != null && !string.IsNullOrEmpty(Count()));
                var before = int.Parse(Count());

                await AppUi.Open<NotificationsMainViewModel, NotificationsMainFragment>(MenuType.Notifications);
                var pager = AppSession.ViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.notificationsViewPager);
                var list = ((Fragment)pager.Adapter.InstantiateItem(pager, 1)).View.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.notificationsRecyclerView);
                int Position() => AppSession.Items(list).Cast<Notification>().ToList().FindIndex(n => n.NotificationId == welcome.NotificationId);
                await AppUi.Until(() => Position() >= 0);
                list.SwipeItem(Position(), AndroidX.RecyclerView.Widget.ItemTouchHelper.Left);
                await Sections.Until(() => welcome.IsViewed && Position() < 0);

                await AppUi.Until(() => AppSession.Menu() != null && Count() == (before > 1 ? (before - 1).ToString() : ""));
                await AppUi.Open<CommunicationViewModel, CommunicationFragment>(MenuType.Communication);
                AppSession.TapRow(nameof(CommunicationViewModel.Items), i => ((CommunicationViewModel.Item)i).Title == "_MOBILE_NOTIFICATIONS");
                var notifications = await AppUi.Shown<NotificationListViewModel, CommunicationNotificationListFragment>();
                await AppUi.Settled(() => notifications.Notifications);
                Assert.Equal(new[] { welcome.Date.Date.ToString("MMMM dd, yyyy"), "0" },
                    AppUi.Texts(await AppSession.Row(nameof(notifications.Notifications), g => (g as NotificationListGroup)?.Date == welcome.Date.Date)));
            }
            finally
            {
                Sections.InStore(() => welcome.IsViewed = false);
            }
        });

        /// <summary>
        /// The correspondence list asks the version check for the app's latest version once its list is loaded; an
        /// e-mail that the office wrote in HTML only shows that HTML as its body, which comes with the e-mail.
        /// </summary>
        [Fact]
        public void TheCorrespondenceChecksTheVersionAndShowsAnHtmlOnlyEmail() => Sections.OnUiThread(async () =>
        {
            var email = new EmailInfo
            {
                Id = "E-1001-html", MessageTime = new DateTimeOffset(2026, 6, 12, 15, 0, 0, TimeSpan.Zero), Subject = "Your moving checklist",
                Sender = new Participant { FullName = "Julie Boucher" }, Addressees = new(), BodyHTML = "<p>Hello Alex,</p><p>Your checklist is ready.</p>"
            };
            var emails = TestHost.Store.Content.Communications.Moves[1001].Emails;
            Sections.InStore(() => emails.Add(email));
            try
            {
                await AppSession.SignIn();
                await AppUi.Open<CommunicationViewModel, CommunicationFragment>(MenuType.Communication);
                using var sent = new SentRequests();
                AppSession.TapRow(nameof(CommunicationViewModel.Items), i => ((CommunicationViewModel.Item)i).Title == "_MOBILE_CORRESPONDENCE");
                var list = await AppUi.Shown<CorrespondenceListViewModel, CommunicationCorrespondenceListFragment>();
                await AppUi.Settled(() => list.Correspondence);
                await AppUi.Until(() => sent.Uris.Any(u => u.AbsolutePath == "/Freedom7API/api/common/curMobVer"));
                AppSession.TapRow(nameof(list.Correspondence), i => (i as CorrespondenceListItem)?.Id == email.Id);
                await AppUi.Shown<CorrespondenceEmailViewModel, CorrespondenceEmailFragment>();
                await AppUi.Until(() => AppSession.ViewById<Android.Webkit.WebView>(Resource.Id.webView).Data == email.BodyHTML);
            }
            finally
            {
                Sections.InStore(() => emails.Remove(email));
            }
        });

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
            var list = ViewModelHost.Make<CorrespondenceListViewModel>();
            await list.Initialize();
            Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>().Publish(new Galvifen.Freedom7.Mobile.ViewModels.Messages.CorrespondenceFilterMessage(this)
            {
                Parameters = new CorrespondenceFilterParameters { CorrespondenceType = type, FromDate = Day(from), ToDate = Day(to) }
            });
            await AppUi.Until(() => list.ShouldScrollTop);
            Assert.Equal(ids, string.Join(",", list.Correspondence.SelectMany(g => g).Select(i => i.Id).OrderBy(i => i)));
            list.ViewDestroy();
        }

        /// <summary>
        /// The correspondence detail (the screen the list opens off Android): it loads the e-mail its group flags and
        /// tells its view so; a message it cannot load, such as a chat, is reported as an error.
        /// </summary>
        [Fact]
        public async Task TheCorrespondenceDetailShowsTheFlaggedEmailOrReportsTheFailure()
        {
            await AppSession.SignIn();
            var list = ViewModelHost.Make<CorrespondenceListViewModel>();
            await list.Initialize();
            CorrespondenceDetailViewModel Detail(string id)
            {
                var detail = ViewModelHost.Make<CorrespondenceDetailViewModel>();
                detail.Prepare(BaseCorrespondenceViewModel.GetGroup(list.Correspondence.SelectMany(g => g).Single(i => i.Id == id), list.Correspondence));
                return detail;
            }
            var email = Detail("E-1001-2");
            var told = new System.Collections.Concurrent.ConcurrentQueue<string>();
            email.PropertyChanged += (sender, e) => told.Enqueue(e.PropertyName);
            await email.Initialize();
            Assert.Equal("Your house hunting trip", email.EmailItem?.Subject);
            await AppUi.Until(() => told.Contains(nameof(email.EmailItem)));
            var chat = Detail("C-1001-1");
            await chat.Initialize();
            Assert.False(string.IsNullOrEmpty(chat.ServiceError.Value));
            list.ViewDestroy();
            email.ViewDestroy();
            chat.ViewDestroy();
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
            try
            {
                await AppSession.Until(done);
            }
            catch (Xunit.Sdk.TrueException)
            {
                // What the app's unawaited commands failed with tells why.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                throw new TimeoutException($"The app did not get there in 20 seconds; shown: {string.Join(", ", AppSession.Fragments.Select(f => f.GetType().Name))}; failed: {string.Join(" / ", Failures.TakeLast(3))}");
            }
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
            AppSession.TapMenu(section);
            return Shown<T, TFragment>();
        }

        /// <summary>
        /// Types into the search box of an item of the action bar's menu.
        /// </summary>
        public static void Search(int id, string text, bool submit) =>
            ((AndroidX.AppCompat.Widget.SearchView)AndroidHost.CurrentActivity.OptionsMenu.FindItem(id).ActionView).SetQuery(text, submit);

        /// <summary>
        /// Taps the view, in the row of the list bound to that member (its ItemsSource) that shows the item, whose
        /// Click is bound to that command; an expandable list's group is opened first, as a user opens it.
        /// </summary>
        public static async Task TapIn(string itemsSource, Func<object, bool> item, string command) =>
            AppSession.Tap(command, await AppSession.Row(itemsSource, item));

        /// <summary>
        /// Whether the list bound to that member (its ItemsSource) shows the item, as a row or in a group.
        /// </summary>
        public static bool Shows(string itemsSource, Func<object, bool> item) =>
            AppSession.Items(AppSession.Bound(itemsSource, "ItemsSource")).Cast<object>().Any(i => item(i) || ItemsOf(i).Any(item));

        /// <summary>
        /// The texts of the child rows of the expandable list bound to that member, each group opened, in order.
        /// </summary>
        public static string[][] Children(string itemsSource)
        {
            var expandable = (Android.Widget.ExpandableListView)AppSession.Bound(itemsSource, "ItemsSource");
            AppSession.OpenGroups(expandable, g => true);
            var children = AppSession.Items(expandable).Cast<object>().SelectMany(ItemsOf).ToList();
            var bindings = AppSession.Bindings().Where(b => children.Contains(b.DataContext)).ToList();
            return AppSession.Rows(expandable).Where(r => bindings.Any(b => r.FindAll().Contains(b.View))).Select(Texts).ToArray();
        }

        private static System.Collections.Generic.List<object> ItemsOf(object group) =>
            group is System.Collections.IEnumerable items && !(group is string) ? items.Cast<object>().ToList() : new System.Collections.Generic.List<object>();

        /// <summary>
        /// The texts a row shows, in order (a list inside the row shows its chosen item only).
        /// </summary>
        public static string[] Texts(Android.Views.View row) =>
            row.FindAll().OfType<Android.Widget.TextView>().Where(t => t == row || !(t.Parent is Android.Widget.AdapterView) || t.Parent == row).Select(t => t.Text).ToArray();

        /// <summary>
        /// The text of the item a spinner shows.
        /// </summary>
        public static string Chosen(Android.Widget.Spinner spinner) => Texts(spinner.GetChildAt(spinner.SelectedItemPosition)).Single();
    }
}
