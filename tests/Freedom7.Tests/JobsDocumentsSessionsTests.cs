using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Xunit;
using static Freedom7.Tests.Sections;

namespace Freedom7.Tests
{
    /// <summary>
    /// Jobs 13 and 15 from the start: signed in with the seeded account, each section opened from the app's menu, its
    /// fragment shown, and each action reaching the server stand-in, which keeps the result.
    /// </summary>
    public class JobsDocumentsSessionsTests
    {
        [Fact]
        public void DocumentsAreUploadedListedAndOpened() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<Freedom7Server.DocumentRecord>(1001);
            await Open<DocumentListViewModel>(MenuType.Documents, l => l.Documents != null);
            AppSession.Tap(Resource.Id.action_upload);
            await Shown<DocumentUploadViewModel>(u => u.Parameters.Count == 2);
            Assert.Equal("Move documents", AppUi.Chosen(AppSession.Rows(AppSession.Bound(nameof(DocumentUploadViewModel.Parameters), "ItemsSource"))[0].FindAll().OfType<Spinner>().Single()));

            // Nothing picked: the code's message shows on the documents' heading.
            AppSession.Tap(Resource.Id.action_upload);
            await Until(() => ((TextView)AppSession.Bound(nameof(DocumentUploadViewModel.DocumentsTitle))).Error == "_MOBILE_DOCUMENTUPLOADEMPTYDOCS");
            await AppSession.Confirm();

            Pick(Fragment(), "posting-message.pdf", 2048);
            Assert.Contains("posting-message.pdf", AppUi.Texts(AppSession.Rows(AppSession.Bound(nameof(DocumentUploadViewModel.Documents), "ItemsSource")).Single()));
            AppSession.Tap(Resource.Id.action_upload);
            await AppSession.Confirm("DOCUMENTUPLOAD_NEWDOCUMENTSADDED");

            // Back on the list, the folder's row opens on the new document; tapping it opens the file.
            await Until(() => AppSession.Screen<DocumentUploadViewModel>() == null
                && AppUi.Shows(nameof(DocumentListViewModel.Documents), d => (d as DocumentListModelWrapper)?.Item.FileName == "posting-message.pdf"));
            var uploaded = store.Single(d => d.Info.FileName == "posting-message.pdf");
            Assert.Equal(2048, uploaded.Data.Length);
            Assert.Equal("Move documents", AppUi.Texts(await AppSession.Row(nameof(DocumentListViewModel.Documents), g => g is DocumentListGroup folder && folder.Any(d => d.Item.FileName == "posting-message.pdf")))[0]);
            var before = AndroidHost.OutsideIntents.Count;
            await AppUi.TapIn(nameof(DocumentListViewModel.Documents), d => (d as DocumentListModelWrapper)?.Item.FileName == "posting-message.pdf", nameof(DocumentListModelWrapper.DownloadAndShowDocumentCommand));
            await Until(() => AndroidHost.OutsideIntents.Count > before);
            var opened = AndroidHost.OutsideIntents.Last().Intent;
            // The viewer gets a content uri with read access (a file uri throws on Android 7+) and reads the file's bytes through it.
            Assert.Equal((Intent.ActionView, "content://com.galvifen.Freedom7.fileprovider/", true), (opened.Action, opened.Data.ToString().Substring(0, 45), opened.Flags.HasFlag(ActivityFlags.GrantReadUriPermission)));
            using (var stream = Application.Context.ContentResolver.OpenInputStream(opened.Data))
            {
                Assert.Equal(uploaded.Data, new BinaryReader(stream).ReadBytes(4096));
            }

            File.Delete(Path.Combine(Galvifen.Freedom7.Mobile.Droid.Helpers.FileSystemHelper.AppDirectory.AbsolutePath, "posting-message.pdf"));
            InStore(() => store.Remove(uploaded));
        });

        [Fact]
        public void PlanningSessionIsRequestedAtAFreeTimeOpenedAndCancelled() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<SessionDetails>(1001);
            await Open<SessionListViewModel>(MenuType.PlanningSessions, l => l.Sessions != null);
            AppSession.Tap(Resource.Id.action_new_item);
            await Shown<SessionSaveViewModel>(s => true);
            Assert.Equal("REQUESTED_TIME", AppSession.Shown(nameof(SessionSaveViewModel.RequestedTime)));
            await AppSession.PickDate(nameof(SessionSaveViewModel.SelectTimeCommand), Weekday(3));
            await Shown<SessionSaveRequestTimeViewModel>(t => t.Times?.Count == 4);

            // Each time row shows its time only; the one picked shows on the save screen with its day.
            var times = Fragment().View.FindViewById<ListView>(Resource.Id.session_request_times_list);
            Assert.Equal(new[] { "9:00 AM", "10:30 AM", "1:00 PM", "2:30 PM" }, AppSession.Rows(times).Select(r => string.Concat(AppUi.Texts(r))));
            times.PerformItemClick(null, 1, 1);
            await Shown<SessionSaveViewModel>(s => AppSession.Screen<SessionSaveRequestTimeViewModel>() == null);
            await Until(() => AppSession.Shown(nameof(SessionSaveViewModel.RequestedTime)) == $"{Weekday(3):d} 10:30 AM");
            AppSession.Tap(Resource.Id.action_save_session);
            await Shown<SessionListViewModel>(l => l.Sessions?.Count == 1);
            var session = store.Single(s => s.Status == "New");
            Assert.Equal(Weekday(3).AddHours(10.5), session.MeetingDateTime);

            // The office files it under a category; no contact method was chosen.
            InStore(() => session.Category = "1");

            // The list shows the header and the session; the session's row opens it.
            var rows = Fragment().View.FindViewById<ListView>(Resource.Id.fragment_session_list_list_view);
            Assert.Equal(2, rows.ChildCount);
            Assert.Equal("CURRENT_APPOINTMENT", rows.GetChildAt(0).FindViewById<TextView>(Resource.Id.row_session_time).Text);
            rows.PerformItemClick(null, 1, 1);
            var detail = await Shown<SessionDetailViewModel>(d => d.TableRowItems != null);
            Assert.Contains(detail.TableRowItems, r => r.SubTitle == "Pre-move planning");

            // While it is open a second request is refused with the code's message.
            AndroidHost.PressBack();
            await Shown<SessionListViewModel>(l => l.Sessions != null);
            AppSession.Tap(Resource.Id.action_new_item);
            Assert.Equal("CREATE_SESSION_DIALOG_MESSAGE", (await AppSession.Dialog()).Message);

            Fragment().View.FindViewById<ListView>(Resource.Id.fragment_session_list_list_view).PerformItemClick(null, 1, 1);
            await Shown<SessionDetailViewModel>(d => d.CanEditOrDelete);
            AppSession.Tap(Resource.Id.item_delete);
            await AppSession.Confirm();
            await Until(() => session.Status == "Cancelled");
        });
    }
}
