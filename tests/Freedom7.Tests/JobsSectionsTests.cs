using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Fragments.MovePlanner;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MovePlanner;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross.Views;
using Xunit;
using static Freedom7.Tests.Sections;

namespace Freedom7.Tests
{
    /// <summary>
    /// Jobs 6, 7, 8, 9, 13 and 15 from the start: signed in with the seeded account, each section opened from the app's
    /// menu, its fragment shown, and each action reaching the server stand-in, which keeps the result.
    /// </summary>
    public class JobsSectionsTests
    {
        [Fact]
        public void DashboardShowsTheMoveAndTheMenuOpensEverySection() => OnUiThread(async () =>
        {
            await AppSession.SignIn();
            await Until(() => AppSession.Screen<DashboardViewModel>()?.DashboardItems != null);
            var dashboard = AppSession.Screen<DashboardViewModel>();
            var tasks = (DashboardViewModel.TaskHeaderInfo)dashboard.DashboardItems[0].Info;
            var budget = (DashboardViewModel.FinaceHeaderInfo)dashboard.DashboardItems[1].Info;
            var soonest = TestHost.Store.ForMove<TaskModel>(1001).Where(t => !t.IsCompleted).OrderBy(t => t.DueDate).First();
            Assert.Equal(("Halifax", "F7-1001", soonest.Description), (dashboard.MoveTo, dashboard.RefNumber, tasks.Task1Info.Title));
            Assert.Equal(("$ 12,000.00", "$ 8,500.00"), (budget.CFunding.Amount, budget.PFunding.Amount));

            var unviewed = TestHost.Store.ForMove<TaskModel>(1001).Count(t => !t.IsViewed)
                + TestHost.Store.ForMove<Galvifen.Freedom7.Mobile.Services.DTO.Communications.Notification>(1001).Count(n => !n.IsViewed);
            var notifications = AppSession.Menu().Items.First(g => g.Type == MenuType.Notifications);
            await Until(() => notifications.NotificationsCount == unviewed.ToString());

            // The finance section leaves no way back to the menu on this layout, so it is opened last.
            foreach (var entry in AppSession.Menu().Items.Where(g => g.Type != MenuType.SignOut).OrderBy(g => g.Type == MenuType.Finances).ToList())
            {
                var menu = AppSession.Menu();
                var shown = AppSession.Fragments.Last();
                menu.Items.First(g => g.Type == entry.Type).SelectItem();
                if (entry.Type != MenuType.MyRelocationPolicy)
                {
                    await Until(() => AppSession.Fragments.Last() is IMvxView view && view != shown && view.ViewModel != null);
                }
            }
        });

        [Fact]
        public void MovePlannerOpensTheScreensOfTheMove() => OnUiThread(async () =>
        {
            var planner = await Open<MovePlannerViewModel>(MenuType.MovePlanner, p => p.Origin != null);
            Assert.IsType<MovePlannerFragment>(AppSession.Fragments.Last());
            Assert.Equal(5, planner.Items.Count);
            Assert.Equal(Galvifen.Freedom7.Mobile.Services.DTO.Suppliers.SupplierLocation.Origin, planner.Origin.Location);
            Assert.StartsWith("Ottawa", planner.Origin.City);

            planner.SelectCommand.Execute(planner.Items.SelectMany(s => s).First(i => i.Type == ItemType.Origin));
            await Until(() => AppSession.Screen<SupplierServicesViewModel>() != null);
            planner = await Open<MovePlannerViewModel>(MenuType.MovePlanner, p => p.Origin != null);
            planner.SelectCommand.Execute(planner.Items.SelectMany(s => s).First(i => i.Type == ItemType.Checklist));
            await Until(() => AppSession.Screen<CheckListViewModel>()?.CheckListGroups?.Count == 2);
        });

        [Fact]
        public void TasksAreCreatedFilteredOpenedEditedTickedAndDeleted() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<TaskModel>(1001);
            // The office's task the member has not opened yet.
            var system = store.First(t => t.Type == TaskType.System);
            system.IsViewed = false;
            var main = await Open<TasksMainViewModel>(MenuType.Tasks, m => m.TaskList.TaskGroups != null && m.CheckList.CheckListGroups != null);

            Tap(Resource.Id.menu_add_task);
            var edit = await Shown<TaskEditViewModel>(e => e.Categories != null);
            Tap(Resource.Id.menu_update);
            Assert.Equal("TASK_NAMEREQUIRED\nMOBILE_LENGTHMORETHAN200", edit.ValidationErrors["Description"]);
            edit.Description = "Buy boxes";
            edit.DueDate = DateTimeOffset.Now.AddDays(3);
            edit.Categories.Selected = edit.Categories.First(c => c.Id == "OTH");
            Tap(Resource.Id.menu_update);
            await Until(() => main.TaskList.TaskGroups.SelectMany(g => g).Any(w => w.Dto.Description == "Buy boxes"));
            var created = store.Single(t => t.Description == "Buy boxes");

            main.TaskList.TaskGroups.SelectMany(g => g).First(w => w.Dto.TaskId == created.TaskId).ViewTaskCommand.Execute();
            await Shown<TaskDetailsViewModel>(d => d.TaskDto?.TaskId == created.TaskId);
            Tap(Resource.Id.menu_task_edit);
            edit = await Shown<TaskEditViewModel>(e => e.Categories != null);
            edit.Comments = "Twenty medium boxes";
            Tap(Resource.Id.menu_update);
            var details = await Shown<TaskDetailsViewModel>(d => d.TaskDto.Comments == "Twenty medium boxes");
            Assert.Equal("Twenty medium boxes", store.Single(t => t.TaskId == created.TaskId).Comments);

            Tap(Resource.Id.menu_task_delete);
            Confirm();
            await Until(() => !store.Any(t => t.TaskId == created.TaskId));

            // The office's task is marked viewed when opened.
            main = await Shown<TasksMainViewModel>(m => m.TaskList.TaskGroups.SelectMany(g => g).Any(w => w.Dto.TaskId == system.TaskId && w.IsNew));
            main.TaskList.TaskGroups.SelectMany(g => g).First(w => w.Dto.TaskId == system.TaskId).ViewTaskCommand.Execute();
            await Until(() => store.First(t => t.TaskId == system.TaskId).IsViewed);
            AndroidHost.PressBack();

            main = await Shown<TasksMainViewModel>(m => m.TaskList.TaskGroups != null);
            main.TaskList.FilterCommand.Execute();
            var filter = await Shown<TaskFilterViewModel>(f => f.Categories != null);
            filter.Categories.Selected = filter.Categories.First(c => c.Id == "DOC");
            Tap(Resource.Id.menu_submit);
            await Until(() => main.TaskList.TaskGroups.SelectMany(g => g).Any() && main.TaskList.TaskGroups.SelectMany(g => g).All(w => w.Dto.CategoryId == "DOC"));

            var item = main.CheckList.CheckListGroups.SelectMany(g => g).First(i => i.Task == null);
            main.CheckList.ItemClickCommand.Execute(item);
            edit = await Shown<TaskEditViewModel>(e => e.Categories != null);
            Assert.Equal((item.Description, item.TaskCategoryId), (edit.Description, edit.Categories.Selected.Id));
            edit.DueDate = DateTimeOffset.Now.AddDays(5);
            edit.SwitchToggledOnDroid = true;
            Tap(Resource.Id.menu_update);
            await Until(() => main.CheckList.CheckListGroups.SelectMany(g => g).Any(i => i.Description == item.Description && i.Task?.IsCompleted == true));
            InStore(() => store.RemoveAll(t => t.Description == item.Description));
        });

        [Fact]
        public void TripsAreCreatedEditedWithDependantsChangedCancelledAndDeleted() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<Freedom7Server.TripRecord>(1001);
            var list = await Open<TripListViewModel>(MenuType.Trips, l => l.Trips != null);
            Tap(Resource.Id.toolbar_menu_plus);
            var edit = await Shown<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0);
            FillTrip(edit);
            // A harmless mistake: a dependant without a TIN in the move profile.
            Tick(edit, "DependantsTravelling", "true");
            Tap(Resource.Id.menu_save);
            await Until(() => edit.ServiceError.Value == "_MOBILE_TRIPVALIDATIONMOVEPROFILEMESSAGE");
            Tick(edit, "DependantsTravelling", "false");
            Tap(Resource.Id.menu_save);
            await Until(() => store.Any(r => r.Trip.DepartureCity == "Moncton"));
            var trip = store.Single(r => r.Trip.DepartureCity == "Moncton").Trip;
            Assert.Equal((TripStatus.Submitted, 1), (trip.TripStatus, trip.Persons.Single().PersonId));

            // Edited: a dependant travels too.
            list = await Shown<TripListViewModel>(l => l.Trips?.Any(t => t.Item.TripId == trip.TripId) == true);
            await list.ItemClickCommand.ExecuteAsync(list.Trips.First(t => t.Item.TripId == trip.TripId));
            await Shown<TripDetailsViewModel>(d => d.DataLoaded);
            Tap(Resource.Id.trip_edit_button);
            edit = await Shown<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0);
            Tick(edit, "DependantsTravelling", "true");
            await Field(edit, "DependantsTravelling").PersonInfoCommand.ExecuteAsync();
            var dependants = await Shown<TripEditDependantsViewModel>(d => d.Dependants != null);
            foreach (var d in dependants.Dependants)
            {
                d.Selected = d.Dependant.Name.StartsWith("Emma");
            }
            Tap(Resource.Id.header_save_button);
            edit = await Shown<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0 && AppSession.Screen<TripEditDependantsViewModel>() == null);
            Tap(Resource.Id.menu_save);
            await Until(() => store.Single(r => r.Trip.TripId == trip.TripId).Trip.Persons.Count == 2);

            // The travel agency books it; a change then is a child trip of it, listed under it.
            using (var http = new HttpClient())
            {
                (await http.PostAsync($"{TestHost.ServerUrl}/_travelagent/1001/trips/{trip.TripId}/book", null)).EnsureSuccessStatusCode();
            }
            AndroidHost.PressBack();
            list = await Shown<TripListViewModel>(l => l.Trips?.Any(t => t.Item.TripId == trip.TripId && t.Item.TripStatus == TripStatus.Booked) == true);
            await list.ItemClickCommand.ExecuteAsync(list.Trips.First(t => t.Item.TripId == trip.TripId));
            await Shown<TripDetailsViewModel>(d => d.DataLoaded);
            Tap(Resource.Id.trip_edit_button);
            edit = await Shown<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0);
            edit.ReturnDate = edit.ReturnDate.Value.AddDays(2);
            Tap(Resource.Id.menu_save);
            await Until(() => store.Any(r => r.ParentTripId == trip.TripId));
            AndroidHost.PressBack();
            list = await Shown<TripListViewModel>(l => l.Trips?.FirstOrDefault(t => t.Item.TripId == trip.TripId)?.Item.ChildTrips?.Count == 1);
            await list.ItemClickCommand.ExecuteAsync(list.Trips.First(t => t.Item.TripId == trip.TripId));
            var children = await Shown<ChildTripsViewModel>(c => c.Trips?.Count == 2);

            // The change is cancelled from its details, then deleted from the list of changes.
            await children.ItemClickCommand.ExecuteAsync(children.Trips.Last());
            await Shown<TripDetailsViewModel>(d => d.DataLoaded);
            Tap(Resource.Id.trip_remove_button);
            Confirm();
            var child = store.Single(r => r.ParentTripId == trip.TripId).Trip;
            await Until(() => child.TripStatus == TripStatus.Cancelled);
            children = await Shown<ChildTripsViewModel>(c => c.Trips?.LastOrDefault()?.Item.TripStatus == TripStatus.Cancelled);
            children.Trips.Last().DeleteCommand.Execute();
            Confirm();
            await Until(() => !store.Any(r => r.ParentTripId == trip.TripId));
            InStore(() => store.RemoveAll(r => r.Trip.TripId == trip.TripId));
        });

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

    /// <summary>
    /// What the section tests do as a user does.
    /// </summary>
    internal static class Sections
    {
        /// <summary>
        /// Runs the test as Android runs the app: every continuation back on one thread, one at a time.
        /// </summary>
        public static void OnUiThread(Func<Task> test)
        {
            var previous = SynchronizationContext.Current;
            var loop = new Loop();
            SynchronizationContext.SetSynchronizationContext(loop);
            try
            {
                var run = test();
                run.ContinueWith(_ => loop.Complete(), TaskScheduler.Default);
                loop.Run();
                run.GetAwaiter().GetResult();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        private sealed class Loop : SynchronizationContext
        {
            private readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();

            /// <summary>
            /// What is posted after the test has ended runs on the thread pool.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                try
                {
                    _queue.Add((d, state));
                }
                catch (InvalidOperationException)
                {
                    base.Post(d, state);
                }
            }

            public void Complete() => _queue.CompleteAdding();

            public void Run()
            {
                foreach (var (d, state) in _queue.GetConsumingEnumerable())
                {
                    d(state);
                }
            }
        }

        public static async Task<T> Open<T>(MenuType section, Func<T, bool> loaded) where T : class
        {
            await AppSession.SignIn();
            await Until(() => AppSession.Menu() != null);
            AppSession.Menu().Items.First(g => g.Type == section).SelectItem();
            return await Shown(loaded);
        }

        public static async Task<T> Shown<T>(Func<T, bool> loaded) where T : class
        {
            await Until(() => AppSession.Screen<T>() is T screen && loaded(screen));
            return AppSession.Screen<T>();
        }

        /// <summary>
        /// Waits, up to 20 s on a busy machine, for what a tap started; the stand-in's store is read as its routes
        /// read it, under its lock.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            bool Check()
            {
                lock (TestHost.Store)
                {
                    return condition();
                }
            }

            for (var i = 0; i < 400 && !Check(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(Check(), "The app did not get there in time.");
        }

        /// <summary>Changes the stand-in's store as its routes do, under its lock.</summary>
        public static void InStore(Action change)
        {
            lock (TestHost.Store)
            {
                change();
            }
        }

        public static AndroidX.Fragment.App.Fragment Fragment() => AppSession.Fragments.Last();

        public static void Tap(int menuItem) => Assert.True(AndroidHost.CurrentActivity.OptionsMenu.PerformIdentifierAction(menuItem, 0));

        public static AlertDialog LastDialog() => AndroidHost.Dialogs.LastOrDefault() as AlertDialog;

        public static void Confirm() => LastDialog().GetButton((int)DialogButtonType.Positive).PerformClick();

        /// <summary>The first weekday at least that many days ahead.</summary>
        public static DateTime Weekday(int days)
        {
            var day = DateTime.Today.AddDays(days);
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
            {
                day = day.AddDays(1);
            }
            return day;
        }

        /// <summary>A file of that size chosen in the system picker the upload screen opens.</summary>
        public static void Pick(AndroidX.Fragment.App.Fragment upload, string name, int size)
        {
            var file = Path.Combine(Path.GetTempPath(), "freedom7-" + Guid.NewGuid().ToString("N"), name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, new byte[size]);
            upload.View.FindViewById<ImageButton>(Resource.Id.btn_chose_files).PerformClick();
            AndroidHost.OutsideIntents.Last().Reply(Result.Ok, new Intent { Data = Android.Net.Uri.FromFile(new Java.IO.File(file)) });
        }

        public static void FillTrip(TripEditViewModel edit)
        {
            edit.DepartureCity = "Moncton";
            edit.DestinationCity = "Halifax";
            edit.DepartureDate = DateTimeOffset.Now.Date.AddDays(20);
            edit.ReturnDate = DateTimeOffset.Now.Date.AddDays(25);
            Tick(edit, "MemberTravelling", "true");
            Tick(edit, "TravelRulesRead", "true");
        }

        public static TripsDynamicFieldDetailsWrapper Field(TripEditViewModel edit, string name) =>
            edit.DynamicFieldsWrapper.First(f => f.DynamicFieldInfo.FieldName == name);

        public static void Tick(TripEditViewModel edit, string name, string value) => Field(edit, name).DynamicFieldValue.FieldValue = value;
    }
}
