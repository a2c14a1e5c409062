using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using Xunit;
using static Freedom7.Tests.Sections;

namespace Freedom7.Tests
{
    /// <summary>
    /// The rules the task, trip, document and planning-session jobs rest on, run as the screens run them. The texts are
    /// the resx keys. Each test takes back from the stand-in what it put there.
    /// </summary>
    public class SectionRulesTests
    {
        [Theory]
        [InlineData(false, -1, true, "TASK_STATUSINCOMPLETE")]
        [InlineData(false, 0, false, "TASK_STATUSINCOMPLETE")]
        [InlineData(true, -1, false, "TASK_STATUSCOMPLETED")]
        public void ATaskIsOverdueOnlyWhenOpenPastItsDueDay(bool completed, int dueInDays, bool overdue, string status)
        {
            var list = ViewModelHost.Make<TaskListViewModel>();
            var task = new TaskListModelWrapper(new TaskModel { IsCompleted = completed, DueDate = DateTimeOffset.Now.AddDays(dueInDays) }, list);

            Assert.Equal((overdue, status), (task.IsOverdue, task.Status));
        }

        [Theory]
        [InlineData(null, 0, false, "DueDate", "TASK_DUEDATEREQUIRED")]
        [InlineData(3, 0, true, null, null)]
        [InlineData(3, 2, true, "CompletedDate", "TASK_NONFUTUREDATE")]
        public void ATaskIsCompletedOnlyWhenCompleteAndNotLaterThanToday(int? dueInDays, int completedInDays, bool completed, string field, string error)
        {
            var edit = ViewModelHost.Make<TaskEditViewModel>();
            edit.Prepare(new CheckListItem { Task = new TaskModel { Description = "Buy boxes", CategoryId = "OTH", DueDate = DateTimeOffset.Now.AddDays(dueInDays ?? 0) } });
            edit.DueDate = dueInDays == null ? (DateTimeOffset?)null : DateTimeOffset.Now.AddDays(dueInDays.Value);

            edit.IsCompleted = true;
            Assert.Equal(completed, edit.IsCompleted);
            Assert.Equal(completed ? DateTimeOffset.Now.Date : (DateTime?)null, edit.CompletedDate?.Date);
            if (completed)
            {
                edit.CompletedDate = DateTimeOffset.Now.AddDays(completedInDays);
                edit.Validate();
            }

            Assert.Equal(error, field == null ? null : edit.ValidationErrors[field]);
            Assert.Equal(error == null ? 0 : 1, edit.ValidationErrors.Count);
        }

        /// <summary>
        /// Trips are put in the state the office or the travel agency leaves them in; the details screen offers edit and
        /// remove as the status allows, and removing says why it can't be done.
        /// </summary>
        [Theory]
        [InlineData(TripStatus.Draft, 10, 1, true, "TRIP_DELETEDLG")]
        [InlineData(TripStatus.Submitted, 10, 1, true, "TRIP_CANCELDLG")]
        [InlineData(TripStatus.Submitted, -2, 1, true, "TRIP_SUBMITTED_DATE_PAST")]
        [InlineData(TripStatus.Submitted, 10, 2, true, "TRIP_SUBMITTED_CANEDIT_FALSE")]
        [InlineData(TripStatus.Booked, 10, 1, true, "TRIP_CANCELDLG")]
        [InlineData(TripStatus.Cancelled, 10, 1, false, null)]
        public void TheTripStatusDecidesWhatTheDetailsOffer(TripStatus status, int departureInDays, int tripType, bool offered, string removeMessage) => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<Freedom7Server.TripRecord>(1001);
            var trip = new TripModel
            {
                TripId = "rule-" + Guid.NewGuid().ToString("N"),
                TripTypeId = tripType,
                TripStatus = status,
                DepartureCity = "Moncton",
                DestinationCity = "Halifax",
                DepartureDate = DateTimeOffset.Now.AddDays(departureInDays),
                ReturnDate = DateTimeOffset.Now.AddDays(departureInDays + 3),
                Persons = new List<TripPersonModel>(),
                DynamicFields = new List<DynamicFieldValue>()
            };
            InStore(() => store.Add(new Freedom7Server.TripRecord { Trip = trip }));
            try
            {
                var list = await Open<TripListViewModel>(MenuType.Trips, l => l.Trips?.Any(t => t.Item.TripId == trip.TripId) == true);
                await list.ItemClickCommand.ExecuteAsync(list.Trips.First(t => t.Item.TripId == trip.TripId));
                var details = await Shown<TripDetailsViewModel>(d => d.DataLoaded);
                var menu = AndroidHost.CurrentActivity.OptionsMenu;
                Assert.Equal((offered, offered), (menu.FindItem(Resource.Id.trip_edit_button).IsVisible, menu.FindItem(Resource.Id.trip_remove_button).IsVisible));

                if (offered)
                {
                    var dialogs = AndroidHost.Dialogs.Count;
                    Tap(Resource.Id.trip_remove_button);
                    Assert.Equal(dialogs + 1, AndroidHost.Dialogs.Count);
                    Assert.Equal(removeMessage, LastDialog().Message);
                }
            }
            finally
            {
                InStore(() => store.RemoveAll(r => r.Trip.TripId == trip.TripId));
            }
        });

        /// <summary>
        /// A name over AppSettings' length is refused on its row; more files than AppSettings' count in one folder and
        /// category, and a file over the size limit, are refused with the code's alert; a second file of the same name
        /// replaces the first with a warning.
        /// </summary>
        [Theory]
        [InlineData("a-very-long-name-for-a-posting-message-of-the-member.pdf", 10, 1, null, "DOCUMENTUPLOAD_DOCUMENTENAMEMAX50")]
        [InlineData("posting-message.pdf", 10, 0, "_MOBILE_WARNING_HEADER", "DOCUMENTUPLOAD_FILECOUNTEXCEEDED")]
        [InlineData("posting-message.pdf", 2 * 1024 * 1024 + 1, 1, "_MOBILE_EXCEPTION_HEADER", "A document may not be larger than 2 MB.")]
        [InlineData("posting-message.pdf", 10, 2, "_MOBILE_WARNING", "DOCUMENTUPLOAD_DOCUMENTEXISTSTRANSFEREE")]
        public void UploadsStayWithinTheLimits(string name, int size, int mode, string title, string message) => OnUiThread(async () =>
        {
            var limits = TestHost.Store.Content.Documents;
            var (count, sizeMb) = (AppSettings.DocumentsUploadCount, limits.UploadSizeMb);
            AppSettings.DocumentsUploadCount = mode == 0 ? 0 : count;
            limits.UploadSizeMb = 2;
            try
            {
                await Open<DocumentListViewModel>(MenuType.Documents, l => l.Documents != null);
                Tap(Resource.Id.action_upload);
                var upload = await Shown<DocumentUploadViewModel>(u => u.Folders != null);
                Pick(Fragment(), name, size);
                if (mode == 2)
                {
                    Pick(Fragment(), name, size);
                    Assert.Equal((title, message, 1), (upload.ServiceError.Key, upload.ServiceError.Value, upload.Documents.Count));
                    return;
                }

                Tap(Resource.Id.action_upload);
                if (title == null)
                {
                    Assert.Equal(message, upload.Documents.Single().ErrorMessage);
                    Assert.DoesNotContain(TestHost.Store.ForMove<Freedom7Server.DocumentRecord>(1001), d => d.Info.FileName == name);
                    return;
                }
                await Until(() => LastDialog()?.Title == title);
                Assert.Equal(message, LastDialog().Message);
                Assert.DoesNotContain(TestHost.Store.ForMove<Freedom7Server.DocumentRecord>(1001), d => d.Info.FileName == name);
            }
            finally
            {
                AppSettings.DocumentsUploadCount = count;
                limits.UploadSizeMb = sizeMb;
            }
        });

        /// <summary>
        /// Open sessions come first as the current appointment, with a session of today whatever its status; earlier
        /// ones are past appointments and later ones are grouped under their date.
        /// </summary>
        [Theory]
        [InlineData("Confirmed", 3, "CURRENT_APPOINTMENT")]
        [InlineData("Cancelled", 0, "CURRENT_APPOINTMENT")]
        [InlineData("Completed", -3, "PAST_APPOINTMENTS")]
        [InlineData("Cancelled", 3, null)]
        public void SessionsAreGroupedByTheirTime(string status, int inDays, string header) => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<SessionDetails>(1001);
            var time = DateTime.Today.AddDays(inDays).AddHours(9);
            var session = new SessionDetails { Id = 900000 + inDays, MoveId = 1001, MeetingDateTime = time, MeetingDateTimeString = "9:00 AM", Status = status, InventoryID = 1 };
            InStore(() => store.Add(session));
            try
            {
                var list = await Open<SessionListViewModel>(MenuType.PlanningSessions, l => l.Sessions?.Count > 0);
                var group = list.Sessions.Single(g => g.Any(s => s.Id == session.Id));
                Assert.Equal(header ?? ((DateTimeOffset)time).ToLocalizedDateFormat(), group.HeaderText);
            }
            finally
            {
                InStore(() => store.Remove(session));
            }
        });

        [Theory]
        [InlineData(DayOfWeek.Saturday, 0)]
        [InlineData(DayOfWeek.Monday, 4)]
        public void FreeTimesAreOfferedOnWeekdays(DayOfWeek day, int times) => OnUiThread(async () =>
        {
            await Open<SessionListViewModel>(MenuType.PlanningSessions, l => l.Sessions != null);
            Tap(Resource.Id.action_new_item);
            var save = await Shown<SessionSaveViewModel>(s => true);
            save.SelectTimeCommand.Execute();
            var picker = AndroidHost.Dialogs.OfType<DatePickerDialog>().Last();
            picker.DatePicker.DateTime = Enumerable.Range(2, 7).Select(d => DateTime.Today.AddDays(d)).First(d => d.DayOfWeek == day);
            picker.GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();

            var offered = await Shown<SessionSaveRequestTimeViewModel>(t => t.CompletedDataCheck);
            Assert.Equal(times, offered.Times.Count);
        });
    }
}
