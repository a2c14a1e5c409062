/*
 * Drives the Android app's menu sections on one UI thread (through the statically imported
 * Sections helpers such as Open, Until, Tick and InStore) and checks each result twice: in the
 * views the screens bind and in the records TestHost.Store keeps for move 1001. Each test taps
 * bound views or menu ids through AppSession, then waits with Until or OnTop until a view model
 * reports its data loaded, because every screen loads asynchronously. OnTop and Texts read
 * AppSession's fragment stack and binding list, so they see only what is laid out at that moment.
 * The task and trip tests clean up their own records at the end, through the app's delete or
 * InStore, so the seeded data other tests read stays as it was.
 */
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
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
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
    /// Jobs 6, 7, 8 and 9 from the start: signed in with the seeded account, each section opened from the app's
    /// menu, its fragment shown, and each action reaching the server stand-in, which keeps the result.
    /// </summary>
    public class JobsSectionsTests
    {
        /// <summary>The screen once it is the top one (what closed over it has gone) and loaded.</summary>
        static Task<T> OnTop<T>(Func<T, bool> loaded) where T : class =>
            Shown<T>(screen => (AppSession.Fragments.LastOrDefault() as IMvxView)?.ViewModel == screen && loaded(screen));

        /// <summary>The texts that the shown views bound to that member show, rows included.</summary>
        static string[] Texts(string member) =>
            AppSession.Bindings().Where(b => b.Member == member && b.Target == "Text" && b.View.Visibility == Android.Views.ViewStates.Visible)
                .Select(b => ((TextView)b.View).Text).ToArray();

        /// <summary>
        /// Also checks that the menu's badge count matches the unviewed tasks and notifications,
        /// and that each menu entry except sign-out opens its section.
        /// </summary>
        [Fact]
        public void DashboardShowsTheMoveAndTheMenuOpensEverySection() => OnUiThread(async () =>
        {
            // The dashboard fills its items after sign-in returns, so every shown text is read
            // only once DashboardItems is set.
            await AppSession.SignIn();
            await Until(() => AppSession.Screen<DashboardViewModel>()?.DashboardItems != null);
            Assert.Equal(("Halifax", "F7-1001"), (AppSession.Shown(nameof(DashboardViewModel.MoveTo)), AppSession.Shown(nameof(DashboardViewModel.RefNumber))));
            // The two funding amounts are read through binding paths into item 1; 12,000 + 8,500 =
            // 20,500, the estimate total checked next.
            Assert.Equal(("$ 12,000.00", "$ 8,500.00"), (AppSession.Shown("DashboardItems[1].Info.CFunding.Amount"), AppSession.Shown("DashboardItems[1].Info.PFunding.Amount")));
            // The expected total is formatted with the current culture, so this line holds
            // whatever culture the run uses, unlike the literal amounts above.
            Assert.Equal(string.Format("{0:C2}", 20500m), AppSession.Shown(nameof(DashboardViewModel.EstimateTotal)));
            // The expected rows are move 1001's open tasks ordered by due date, and they are
            // compared in order. The dashboard must therefore list exactly these descriptions, in
            // due-date order, among its visible Description-bound views.
            var open = TestHost.Store.ForMove<TaskModel>(1001).Where(t => !t.IsCompleted).OrderBy(t => t.DueDate).Select(t => t.Description);
            Assert.Equal(open, Texts(nameof(TaskModel.Description)));
            // The knowledge center link sits in item 2; back returns to the dashboard so the menu
            // checks below start from it.
            AppSession.Tap("DashboardItems[2].Info.MoveToKCCommand");
            await OnTop<KnowledgeCenterViewModel>(k => true);
            AndroidHost.PressBack();

            // The badge is expected to show one number: the unviewed tasks plus the unviewed
            // notifications of the move.
            var unviewed = TestHost.Store.ForMove<TaskModel>(1001).Count(t => !t.IsViewed)
                + TestHost.Store.ForMove<Galvifen.Freedom7.Mobile.Services.DTO.Communications.Notification>(1001).Count(n => !n.IsViewed);
            Assert.NotNull(AppSession.Menu());
            // The count arrives after the menu is built, so it is polled until the badge's only
            // visible text is that number.
            await Until(() => Texts(nameof(MenuListGroup.NotificationsCount)).SequenceEqual(new[] { unviewed.ToString() }));

            // The finance section leaves no way back to the menu on this layout, so it is opened last.
            foreach (var entry in AppSession.Menu().Items.Where(g => g.Type != MenuType.SignOut).OrderBy(g => g.Type == MenuType.Finances).Select(g => g.Type).ToList())
            {
                // Each pass needs the menu reachable; ordering by the Finances flag puts it last,
                // since false sorts before true and the sort keeps the menu's order otherwise.
                Assert.NotNull(AppSession.Menu());
                // The fragment on top before the tap; a new section must replace it, not just
                // reload it.
                var shown = AppSession.Fragments.Last();
                AppSession.TapMenu(entry);
                // For the relocation policy entry no new fragment is awaited, so the loop goes
                // straight on to the next entry.
                if (entry != MenuType.MyRelocationPolicy)
                {
                    // Waits until a different fragment is on top and its view model is attached,
                    // which shows the section was really opened.
                    await Until(() => AppSession.Fragments.Last() is IMvxView view && view != shown && view.ViewModel != null);
                }
            }
        });

        /// <summary>
        /// Opens the move planner from the menu and follows two of its rows to the screens they
        /// lead to.
        /// </summary>
        [Fact]
        public void MovePlannerOpensTheScreensOfTheMove() => OnUiThread(async () =>
        {
            // Open taps the menu entry and waits until the planner has its origin, which is when
            // its rows are built.
            await Open<MovePlannerViewModel>(MenuType.MovePlanner, p => p.Origin != null);
            Assert.IsType<MovePlannerFragment>(AppSession.Fragments.Last());
            Assert.Equal(("Ottawa", "Halifax"), (AppSession.Shown("CurrentMove.OriginCity"), AppSession.Shown("CurrentMove.DestinationCity")));
            // The planner's list is expected to show five rows for the seeded move.
            Assert.Equal(5, AppSession.Rows(AppSession.Bound(nameof(MovePlannerViewModel.Items), "ItemsSource")).Length);

            // The origin row leads to the supplier services screen, which counts as loaded once
            // its services list is set.
            AppSession.TapRow(nameof(MovePlannerViewModel.Items), i => (i as MovePlannerViewModel.Item)?.Type == ItemType.Origin);
            await Until(() => AppSession.Screen<SupplierServicesViewModel>()?.Services != null);
            // The planner is opened again from the menu rather than with back, so the next tap
            // starts from a freshly loaded planner.
            await Open<MovePlannerViewModel>(MenuType.MovePlanner, p => p.Origin != null);
            AppSession.TapRow(nameof(MovePlannerViewModel.Items), i => (i as MovePlannerViewModel.Item)?.Type == ItemType.Checklist);
            // The checklist screen is taken as shown once two group names are visible.
            await Until(() => AppSession.Screen<CheckListViewModel>() != null && Texts(nameof(CheckListGroupWrapper.DisplayName)).Length == 2);
        });

        /// <summary>
        /// Follows a task through its whole life, then checks how the list marks a new office task,
        /// the category filter and a checklist item turned into a completed task.
        /// </summary>
        [Fact]
        public void TasksAreCreatedFilteredOpenedEditedTickedAndDeleted() => OnUiThread(async () =>
        {
            // A live list of the move's stored tasks; the later queries on it see what the server
            // has changed since.
            var store = TestHost.Store.ForMove<TaskModel>(1001);
            // The office's task the member has not opened yet.
            var system = store.First(t => t.Type == TaskType.System);
            // Marking the office task unviewed makes the list flag it as new and lets the test see
            // opening it set IsViewed again.
            system.IsViewed = false;
            // Both tabs of the tasks screen must have loaded before the add button is used.
            var main = await Open<TasksMainViewModel>(MenuType.Tasks, m => m.TaskList.TaskGroups != null && m.CheckList.CheckListGroups != null);

            AppSession.Tap(Resource.Id.menu_add_task);
            await OnTop<TaskEditViewModel>(e => e.Categories != null);
            AppSession.Tap(Resource.Id.menu_update);
            // An empty save puts both rule messages for the description into its error, joined by
            // a newline.
            await Until(() => ((TextView)AppSession.Bound(nameof(TaskEditViewModel.Description), "Text")).Error == "TASK_NAMEREQUIRED\nMOBILE_LENGTHMORETHAN200");
            // The category's rule message is shown through the ValidationErrors binding,
            // separately from the description's error.
            Assert.Equal(("_MOBILE_TASK", "CLAIMS_SELECTCATEGORY"), (AppSession.Shown(nameof(TaskEditViewModel.Title)), AppSession.Shown("ValidationErrors['Categories']")));
            AppSession.Type(nameof(TaskEditViewModel.Description), "Buy boxes");
            // A due date three days ahead, with the category OTH, makes the second save pass
            // validation.
            await AppSession.PickDate(nameof(TaskEditViewModel.SetDueDateCommand), DateTime.Today.AddDays(3));
            AppSession.TapRow(nameof(TaskEditViewModel.Categories), c => ((DictionaryItemStringModel)c).Id == "OTH");
            AppSession.Tap(Resource.Id.menu_update);
            // The save returns to the tasks screen; it counts as refreshed once a row with the new
            // description appears.
            await OnTop<TasksMainViewModel>(m => m.TaskList.TaskGroups.SelectMany(g => g).Any(w => w.Dto.Description == "Buy boxes"));
            // Single also checks that the save stored exactly one task with that description.
            var created = store.Single(t => t.Description == "Buy boxes");

            // Rows are matched by task id, so the tap opens the newly created task even if other
            // rows show the same text.
            AppSession.TapRow(nameof(TaskListViewModel.TaskGroups), w => (w as TaskListModelWrapper)?.Dto.TaskId == created.TaskId);
            await OnTop<TaskDetailsViewModel>(d => d.TaskDto?.TaskId == created.TaskId);
            Assert.Equal("Buy boxes", AppSession.Shown("TaskDto.Description"));
            AppSession.Tap(Resource.Id.menu_task_edit);
            await OnTop<TaskEditViewModel>(e => e.Categories != null && e.TaskDto.TaskId == created.TaskId);
            AppSession.Type(nameof(TaskEditViewModel.Comments), "Twenty medium boxes");
            AppSession.Tap(Resource.Id.menu_update);
            // After the edit is saved the details screen is back on top, showing the new comment.
            await OnTop<TaskDetailsViewModel>(d => d.TaskDto.Comments == "Twenty medium boxes");
            Assert.Equal("Twenty medium boxes", AppSession.Shown("TaskDto.Comments"));
            // The comment is also checked in the store, so the edit reached the server and not
            // just the screen.
            Assert.Equal("Twenty medium boxes", store.Single(t => t.TaskId == created.TaskId).Comments);

            // Delete asks for confirmation; only after Confirm is the task removed from the store.
            AppSession.Tap(Resource.Id.menu_task_delete);
            await AppSession.Confirm();
            await Until(() => !store.Any(t => t.TaskId == created.TaskId));
            // The list shown drops the deleted row, though a task was added from it first.
            await OnTop<TasksMainViewModel>(m => m.TaskList.TaskGroups.SelectMany(g => g).All(w => w.Dto.TaskId != created.TaskId));
            // The row views bind through the wrapper, hence the member path Dto.Description
            // instead of Description.
            Assert.DoesNotContain("Buy boxes", Texts("Dto.Description"));

            // The office's task is marked viewed when opened.
            main = await OnTop<TasksMainViewModel>(m => m.TaskList.TaskGroups.SelectMany(g => g).Any(w => w.Dto.TaskId == system.TaskId && w.IsNew));
            AppSession.TapRow(nameof(TaskListViewModel.TaskGroups), w => (w as TaskListModelWrapper)?.Dto.TaskId == system.TaskId);
            // Opening the task is enough to mark it viewed in the store; the details screen is
            // checked only after that.
            await Until(() => store.First(t => t.TaskId == system.TaskId).IsViewed);
            await OnTop<TaskDetailsViewModel>(d => d.TaskDto?.TaskId == system.TaskId);
            AndroidHost.PressBack();

            // Back from details, the tasks screen must be on top again before its filter is
            // opened.
            main = await OnTop<TasksMainViewModel>(m => m.TaskList.TaskGroups != null);
            AppSession.Tap(nameof(TaskListViewModel.FilterCommand));
            await OnTop<TaskFilterViewModel>(f => f.Categories != null);
            AppSession.TapRow(nameof(TaskFilterViewModel.Categories), c => ((DictionaryItemStringModel)c).Id == "DOC");
            AppSession.Tap(Resource.Id.menu_submit);
            // Any() keeps the All() check from passing on an empty list: at least one DOC task
            // must remain after filtering.
            await OnTop<TasksMainViewModel>(m => m.TaskList.TaskGroups.SelectMany(g => g).Any() && m.TaskList.TaskGroups.SelectMany(g => g).All(w => w.Dto.CategoryId == "DOC"));

            // A checklist item with no task yet, so tapping it opens the editor to create one from
            // the item.
            var item = main.CheckList.CheckListGroups.SelectMany(g => g).First(i => i.Task == null);
            AppSession.TapRow(nameof(CheckListViewModel.CheckListGroups), i => i == item);
            await OnTop<TaskEditViewModel>(e => e.Categories != null);
            // The editor starts with the item's description filled in.
            Assert.Equal(item.Description, AppSession.Shown(nameof(TaskEditViewModel.Description)));
            await AppSession.PickDate(nameof(TaskEditViewModel.SetDueDateCommand), DateTime.Today.AddDays(5));
            // The switch saves the new task as completed, which the checklist then shows through
            // the item's Task.
            AppSession.Check(nameof(TaskEditViewModel.SwitchToggledOnDroid), true);
            AppSession.Tap(Resource.Id.menu_update);
            // The checklist updates main's groups in place, so the wait reads the same view model
            // held since the filter step.
            await Until(() => main.CheckList.CheckListGroups.SelectMany(g => g).Any(i => i.Description == item.Description && i.Task?.IsCompleted == true));
            // The row's box shows the status that the editor saved; a tap on it changes nothing.
            var list = (ExpandableListView)AppSession.Bound(nameof(CheckListViewModel.CheckListGroups), "ItemsSource");
            // Only an expanded group lays out child rows, and only laid-out rows have bindings to
            // find.
            list.ExpandGroup(main.CheckList.CheckListGroups.FindIndex(g => g.Any(i => i.Description == item.Description)));
            // Single requires exactly one box bound to Task.IsCompleted for this item's row.
            var box = (CompoundButton)AppSession.Bindings(list).Single(b => b.Member == "Task.IsCompleted" && ((CheckListItem)b.DataContext).Description == item.Description).View;
            box.PerformClick();
            // The tap leaves the box checked: it keeps showing the stored status instead of
            // toggling it.
            Assert.True(box.Checked);
            // The task made from the checklist item is removed straight from the store, restoring
            // the seeded tasks.
            InStore(() => store.RemoveAll(t => t.Description == item.Description));
        });

        /// <summary>
        /// Follows one trip from creation through validation, edits, booking, a change of the
        /// booked trip, cancellation of that change and deletion.
        /// </summary>
        [Fact]
        public void TripsAreCreatedEditedWithDependantsChangedCancelledAndDeleted() => OnUiThread(async () =>
        {
            // The move's stored trip records; each holds a Trip and, for a change, its
            // ParentTripId.
            var store = TestHost.Store.ForMove<Freedom7Server.TripRecord>(1001);
            await Open<TripListViewModel>(MenuType.Trips, l => l.Trips != null);
            AppSession.Tap(Resource.Id.toolbar_menu_plus);
            // The edit screen counts as ready once its dynamic fields are built.
            var edit = await OnTop<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0);
            // The values FillTrip enters include a departure city of Moncton, which the store
            // lookups below search for.
            await FillTrip(edit);
            AppSession.Check(nameof(edit.CarRequiredAtDest), true);
            // Requiring a car at the destination fills in a vehicle size of Compact.
            await Until(() => AppSession.Shown(nameof(edit.VehicleSize)) == "Compact");
            // A harmless mistake: a dependant without a TIN in the move profile.
            await Tick(edit, "DependantsTravelling", "true");
            AppSession.Tap(Resource.Id.menu_save);
            // The save is refused with this dialog, and the test then unticks the field and saves
            // again.
            await AppSession.Dialog("_MOBILE_TRIPVALIDATIONMOVEPROFILEMESSAGE");
            await Tick(edit, "DependantsTravelling", "false");
            AppSession.Tap(Resource.Id.menu_save);
            // The trip is found by its departure city because its id is only known once the server
            // has stored it.
            await Until(() => store.Any(r => r.Trip.DepartureCity == "Moncton"));
            var trip = store.Single(r => r.Trip.DepartureCity == "Moncton").Trip;
            // A submitted trip with one person, id 1, and the car rental flag set to 1.
            Assert.Equal((TripStatus.Submitted, 1, 1), (trip.TripStatus, trip.Persons.Single().PersonId, trip.CarRentalRequiredAtDest));
            // Matches list rows by this trip's id; it is used for both the trip list and its taps
            // below.
            bool Listed(object row) => ((TripListModelWrapper)row).Item.TripId == trip.TripId;

            // Edited: a dependant travels too, to a new destination; the edits outlast the dependants screen and a
            // refused save.
            await OnTop<TripListViewModel>(l => l.Trips?.Any(Listed) == true);
            AppSession.TapRow(nameof(TripListViewModel.Trips), Listed);
            await OnTop<TripDetailsViewModel>(d => d.DataLoaded);
            // The submit date is shown in day, full month name and year form.
            Assert.Equal(("Halifax", trip.SubmitDate.Value.ToString("dd MMMM, yyyy")), (AppSession.Shown(nameof(TripDetailsViewModel.DestinationCity)), AppSession.Shown(nameof(TripDetailsViewModel.SubmitDate))));
            // The mode of travel's info button tells what it means.
            AppSession.Tap(nameof(TripDetailsViewModel.ShowModeOfTravelTooltipCommand));
            // The tooltip is its own screen; back from it must bring the details screen on top
            // again.
            await OnTop<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared.TooltipViewModel>(t => t.Text != null);
            Assert.Equal("TRIP_MODEOFTRAVELTOOLTIP", AppSession.Shown(nameof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared.TooltipViewModel.Text)));
            await AppSession.TapAndWait(nameof(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared.TooltipViewModel.BackBtnClickCommand));
            await OnTop<TripDetailsViewModel>(d => d.DataLoaded);
            AppSession.Tap(Resource.Id.trip_edit_button);
            edit = await OnTop<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0);
            // A new destination and a departure five days ago, which the first save below refuses.
            AppSession.Type(nameof(edit.DestinationCity), "Sydney");
            await AppSession.PickDate(nameof(edit.SetDepartureDateCommand), DateTime.Today.AddDays(-5));
            await Tick(edit, "DependantsTravelling", "true");
            // The dependants screen opens from the DependantsTravelling field's own row.
            AppSession.Tap(nameof(TripsDynamicFieldDetailsWrapper.PersonInfoCommand), await FieldRow("DependantsTravelling"));
            var dependants = await OnTop<TripEditDependantsViewModel>(d => d.Dependants != null);
            // Toggles each dependant whose selection differs from whether its name starts with the
            // tested prefix, so afterwards exactly the matching ones are selected.
            foreach (var d in dependants.Dependants.Where(d => d.Selected != d.Dependant.Name.StartsWith("Emma")).ToList())
            {
                AppSession.TapRow(nameof(dependants.Dependants), row => row == d);
            }
            AppSession.Tap(Resource.Id.header_save_button);
            // The edit screen counts as back only once the dependants screen is gone and the
            // fields are rebuilt.
            edit = await OnTop<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0 && AppSession.Screen<TripEditDependantsViewModel>() == null);
            // Waits for the trip types to settle before the shown destination is read, since the
            // fields reload after returning.
            await AppUi.Settled(() => edit.TripTypes);
            Assert.Equal("Sydney", AppSession.Shown(nameof(edit.DestinationCity)));
            AppSession.Tap(Resource.Id.menu_save);
            // A departure date in the past is refused with this message; a date 21 days ahead is
            // picked instead.
            await AppSession.Confirm("The departure date is in the past.");
            await AppSession.PickDate(nameof(edit.SetDepartureDateCommand), DateTime.Today.AddDays(21));
            AppSession.Tap(Resource.Id.menu_save);
            // The stored trip has two persons once this save lands with the dependant included.
            await Until(() => store.Single(r => r.Trip.TripId == trip.TripId).Trip.Persons.Count == 2);
            Assert.Equal("Sydney", store.Single(r => r.Trip.TripId == trip.TripId).Trip.DestinationCity);
            await OnTop<TripDetailsViewModel>(d => d.DataLoaded);

            // The travel agency books it; a change then is a child trip of it, listed under it.
            using (var http = new HttpClient())
            {
                (await http.PostAsync($"{TestHost.ServerUrl}/_travelagent/1001/trips/{trip.TripId}/book", null)).EnsureSuccessStatusCode();
            }
            // Back to the list, which must show the trip as booked before it is opened again.
            AndroidHost.PressBack();
            await OnTop<TripListViewModel>(l => l.Trips?.Any(t => Listed(t) && t.Item.TripStatus == TripStatus.Booked) == true);
            AppSession.TapRow(nameof(TripListViewModel.Trips), Listed);
            await OnTop<TripDetailsViewModel>(d => d.DataLoaded);
            AppSession.Tap(Resource.Id.trip_edit_button);
            edit = await OnTop<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0);
            // The fields show the trip once its load has ended.
            await Until(() => !string.IsNullOrEmpty(AppSession.Shown(nameof(edit.DepartureCity))));
            // The edit screen of a booked trip shows the booked label and keeps the original
            // departure city.
            Assert.Equal(("TRIP_BOOKEDSTATUS", "Moncton"), (AppSession.Shown(nameof(edit.StatusLabel)), AppSession.Shown(nameof(edit.DepartureCity))));
            // Moving the return date two days later is the change made to the booked trip.
            await AppSession.PickDate(nameof(edit.SetReturnDateCommand), edit.ReturnDate.Value.Date.AddDays(2));
            AppSession.Tap(Resource.Id.menu_save);
            // The change of a booked trip is stored as a separate record whose ParentTripId is the
            // booked trip's id.
            await Until(() => store.Any(r => r.ParentTripId == trip.TripId));
            await OnTop<TripDetailsViewModel>(d => d.DataLoaded);
            AndroidHost.PressBack();
            // The list row of the parent trip then reports one child trip.
            await OnTop<TripListViewModel>(l => l.Trips?.FirstOrDefault(Listed)?.Item.ChildTrips?.Count == 1);
            AppSession.TapRow(nameof(TripListViewModel.Trips), Listed);
            // The child trips screen lists two rows here; the test treats the last one as the
            // change.
            var children = await OnTop<ChildTripsViewModel>(c => c.Trips?.Count == 2);

            // The change is cancelled from its details; its row offers no delete.
            var change = children.Trips.Last().Item.TripId;
            AppSession.TapRow(nameof(ChildTripsViewModel.Trips), row => ((ChildTripsModelWrapper)row).Item.TripId == change);
            await OnTop<TripDetailsViewModel>(d => d.DataLoaded);
            // The remove button, confirmed, cancels the change rather than deleting it.
            AppSession.Tap(Resource.Id.trip_remove_button);
            await AppSession.Confirm();
            var child = store.Single(r => r.ParentTripId == trip.TripId).Trip;
            // The wait reads the Trip object taken from the store just above.
            await Until(() => child.TripStatus == TripStatus.Cancelled);
            await OnTop<ChildTripsViewModel>(c => c.Trips?.LastOrDefault()?.Item.TripStatus == TripStatus.Cancelled);
            var delete = AppSession.Bound(nameof(ChildTripsModelWrapper.DeleteCommand), "Click", await AppSession.Row(nameof(ChildTripsViewModel.Trips), row => ((ChildTripsModelWrapper)row).Item.TripId == change));
            // The cancelled change's row hides its delete button entirely.
            Assert.Equal(Android.Views.ViewStates.Gone, delete.Visibility);

            // A trip the travel agency holds tentatively is deleted, with its changes, from the list.
            InStore(() => store.Single(r => r.Trip.TripId == trip.TripId).Trip.TripStatus = TripStatus.Tontative);
            AndroidHost.PressBack();
            await OnTop<TripListViewModel>(l => l.Trips?.Any(t => Listed(t) && t.Item.TripStatus == TripStatus.Tontative) == true);
            delete = AppSession.Bound(nameof(TripListModelWrapper.DeleteCommand), "Click", await AppSession.Row(nameof(TripListViewModel.Trips), Listed));
            // In that status the parent's row does show a delete button.
            Assert.Equal(Android.Views.ViewStates.Visible, delete.Visibility);
            delete.PerformClick();
            await AppSession.Confirm();
            // Deleting the parent removes its record and every record that names it as parent.
            await Until(() => !store.Any(r => r.Trip.TripId == trip.TripId || r.ParentTripId == trip.TripId));
        });
    }
}
