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
using MvvmCross.Commands;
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
            var list = await Open<DocumentListViewModel>(MenuType.Documents, l => l.Documents != null);
            Tap(Resource.Id.action_upload);
            var upload = await Shown<DocumentUploadViewModel>(u => u.Folders != null);
            Tap(Resource.Id.action_upload);
            Assert.Equal("_MOBILE_DOCUMENTUPLOADEMPTYDOCS", upload.ValidationErrors["Documents"]);

            Pick(Fragment(), "posting-message.pdf", 2048);
            Tap(Resource.Id.action_upload);
            await Until(() => LastDialog()?.Title == "DOCUMENTUPLOAD_NEWDOCUMENTSADDED");
            LastDialog().GetButton((int)DialogButtonType.Positive).PerformClick();
            list = await Shown<DocumentListViewModel>(l => l.Documents?.SelectMany(g => g).Any(d => d.Item.FileName == "posting-message.pdf") == true);
            var uploaded = store.Single(d => d.Info.FileName == "posting-message.pdf");
            Assert.Equal((2048, "Move documents"), (uploaded.Data.Length, list.Documents.First(g => g.Any()).FolderName));

            await list.Documents.SelectMany(g => g).First(d => d.Item.FileName == "posting-message.pdf").DownloadAndShowDocumentCommand.ExecuteAsync();
            var opened = AndroidHost.OutsideIntents.Last().Intent;
            Assert.Equal((Intent.ActionView, 2048L), (opened.Action, new FileInfo(opened.Data.Path).Length));
            File.Delete(opened.Data.Path);
            InStore(() => store.Remove(uploaded));
        });

        [Fact]
        public void PlanningSessionIsRequestedAtAFreeTimeOpenedAndCancelled() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<SessionDetails>(1001);
            var list = await Open<SessionListViewModel>(MenuType.PlanningSessions, l => l.Sessions != null);
            Tap(Resource.Id.action_new_item);
            var save = await Shown<SessionSaveViewModel>(s => true);
            save.SelectTimeCommand.Execute();
            var picker = AndroidHost.Dialogs.OfType<DatePickerDialog>().Last();
            picker.DatePicker.DateTime = Weekday(3);
            picker.GetButton((int)DialogButtonType.Positive).PerformClick();
            var times = await Shown<SessionSaveRequestTimeViewModel>(t => t.Times?.Count == 4);
            Fragment().View.FindViewById<ListView>(Resource.Id.session_request_times_list).PerformItemClick(null, 1, 1);
            await Shown<SessionSaveViewModel>(s => AppSession.Screen<SessionSaveRequestTimeViewModel>() == null);
            Tap(Resource.Id.action_save_session);
            list = await Shown<SessionListViewModel>(l => l.Sessions?.Count == 1);
            var session = store.Single(s => s.Status == "New");
            Assert.Equal((Weekday(3).AddHours(10.5), "CURRENT_APPOINTMENT"), (session.MeetingDateTime, list.Sessions[0].HeaderText));

            // The list shows the header and the session; the session's row opens it.
            var rows = Fragment().View.FindViewById<ListView>(Resource.Id.fragment_session_list_list_view);
            Assert.Equal(2, rows.Adapter.Count);
            rows.PerformItemClick(null, 1, 1);
            var detail = await Shown<SessionDetailViewModel>(d => d.TableRowItems != null);

            // While it is open a second request is refused with the code's message.
            AndroidHost.PressBack();
            await Shown<SessionListViewModel>(l => l.Sessions != null);
            Tap(Resource.Id.action_new_item);
            Assert.Equal("CREATE_SESSION_DIALOG_MESSAGE", LastDialog().Message);

            Fragment().View.FindViewById<ListView>(Resource.Id.fragment_session_list_list_view).PerformItemClick(null, 1, 1);
            await Shown<SessionDetailViewModel>(d => d.CanEditOrDelete);
            Tap(Resource.Id.item_delete);
            Confirm();
            await Until(() => session.Status == "Cancelled");
        });
    }
}
