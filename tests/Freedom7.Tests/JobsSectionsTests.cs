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
    /// Jobs 6, 7, 8 and 9 from the start: signed in with the seeded account, each section opened from the app's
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
            await Until(() => AppSession.Screen<SupplierServicesViewModel>()?.Services != null);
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
            await Until(() => edit.ValidationErrors.ContainsKey("Description"));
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
    }
}
