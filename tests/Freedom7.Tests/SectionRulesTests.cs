using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Trips;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Eligibility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.HomePurchaseGeneralInfo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.RentalExpenses.GeneralEligibilityHomeowner;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Support;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using MvvmCross;
using Xunit;
using static Freedom7.Tests.Sections;

namespace Freedom7.Tests
{
    /// <summary>
    /// The rules the task, trip, document, planning-session, communication, support and address jobs rest on, run as the
    /// screens run them. The texts are the resx keys. Each test takes back from the stand-in what it put there.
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

        [Fact]
        public void ATaskDeletedFromItsDetailsLeavesTheList() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<TaskModel>(1001);
            var task = new TaskModel { TaskId = 900100, Type = TaskType.User, CategoryId = "OTH", Description = "Book the movers", DueDate = DateTimeOffset.Now.AddDays(2), IsViewed = true };
            InStore(() => store.Add(task));
            try
            {
                await Open<TasksMainViewModel>(MenuType.Tasks, m => m.TaskList.TaskGroups?.SelectMany(g => g).Any(w => w.Dto.TaskId == task.TaskId) == true);
                // The user looks at the task and comes back first: the tabs come back once, not beside new copies.
                AppSession.TapRow(nameof(TaskListViewModel.TaskGroups), w => (w as TaskListModelWrapper)?.Dto.TaskId == task.TaskId);
                await Shown<TaskDetailsViewModel>(d => d.TaskDto?.TaskId == task.TaskId);
                AndroidHost.PressBack();
                await Shown<TasksMainViewModel>(m => AppSession.Fragments.Last() is TaskMainFragment);
                Assert.Single(AppSession.Bindings().Where(b => b.Member == "Dto.Description" && ((Android.Widget.TextView)b.View).Text == task.Description));
                AppSession.TapRow(nameof(TaskListViewModel.TaskGroups), w => (w as TaskListModelWrapper)?.Dto.TaskId == task.TaskId);
                await Shown<TaskDetailsViewModel>(d => d.TaskDto?.TaskId == task.TaskId);
                AppSession.Tap(Resource.Id.menu_task_delete);
                await AppSession.Confirm();

                await Shown<TasksMainViewModel>(m => !store.Contains(task) && m.TaskList.TaskGroups.SelectMany(g => g).All(w => w.Dto.TaskId != task.TaskId));
                // The rows shown, not only the view model, leave it.
                Assert.DoesNotContain(task.Description, AppSession.Bindings().Where(b => b.Member == "Dto.Description").Select(b => ((Android.Widget.TextView)b.View).Text));
            }
            finally
            {
                InStore(() => store.Remove(task));
            }
        });

        /// <summary>
        /// Trips are put in the state the office or the travel agency leaves them in; the details screen offers edit and
        /// remove as the status allows, and removing says why it can't be done; the submit button goes once the trip is
        /// cancelled, completed or waiting for an approval.
        /// </summary>
        [Theory]
        [InlineData(TripStatus.Draft, 10, 1, true, "TRIP_DELETEDLG", true)]
        [InlineData(TripStatus.Submitted, 10, 1, true, "TRIP_CANCELDLG", true)]
        [InlineData(TripStatus.Submitted, -2, 1, true, "TRIP_SUBMITTED_DATE_PAST", true)]
        [InlineData(TripStatus.Submitted, 10, 2, true, "TRIP_SUBMITTED_CANEDIT_FALSE", true)]
        [InlineData(TripStatus.Booked, 10, 1, true, "TRIP_CANCELDLG", true)]
        [InlineData(TripStatus.Cancelled, 10, 1, false, null, false)]
        [InlineData(TripStatus.WaitingForFreedom, 10, 1, false, null, false)]
        public void TheTripStatusDecidesWhatTheDetailsOffer(TripStatus status, int departureInDays, int tripType, bool offered, string removeMessage, bool submitShown) => OnUiThread(async () =>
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
                await Open<TripListViewModel>(MenuType.Trips, l => l.Trips?.Any(t => t.Item.TripId == trip.TripId) == true);
                AppSession.TapRow(nameof(TripListViewModel.Trips), t => ((TripListModelWrapper)t).Item.TripId == trip.TripId);
                var details = await Shown<TripDetailsViewModel>(d => d.DataLoaded);
                var menu = AndroidHost.CurrentActivity.OptionsMenu;
                Assert.Equal((offered, offered), (menu.FindItem(Resource.Id.trip_edit_button).IsVisible, menu.FindItem(Resource.Id.trip_remove_button).IsVisible));
                Assert.Equal(submitShown, AppSession.ViewById<Android.Views.View>(Resource.Id.submit_button).Visibility == Android.Views.ViewStates.Visible);

                if (offered)
                {
                    var dialogs = AndroidHost.Dialogs.Count;
                    AppSession.Tap(Resource.Id.trip_remove_button);
                    Assert.Equal(dialogs + 1, AndroidHost.Dialogs.Count);
                    Assert.Equal(removeMessage, (await AppSession.Dialog()).Message);
                }
            }
            finally
            {
                InStore(() => store.RemoveAll(r => r.Trip.TripId == trip.TripId));
            }
        });

        /// <summary>
        /// A draft whose submit the server refuses is submitted again once the office mends it: the details screen then
        /// closes, as after a first submit.
        /// </summary>
        [Fact]
        public void ATripSubmittedAfterARefusalClosesItsDetails() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<Freedom7Server.TripRecord>(1001);
            var trip = new TripModel
            {
                TripId = "rule-" + Guid.NewGuid().ToString("N"),
                TripTypeId = 1,
                TripStatus = TripStatus.Draft,
                DepartureCity = "Moncton",
                DestinationCity = "Halifax",
                DepartureDate = DateTimeOffset.Now.AddDays(-5),
                ReturnDate = DateTimeOffset.Now.AddDays(-2),
                Persons = new List<TripPersonModel> { new TripPersonModel { PersonId = Freedom7Server.Trips.MemberPersonId, Type = PersonDataType.Member } },
                DynamicFields = new List<DynamicFieldValue> { new DynamicFieldValue { FieldId = 104, FieldValue = "true" } }
            };
            InStore(() => store.Add(new Freedom7Server.TripRecord { Trip = trip }));
            try
            {
                await Open<TripListViewModel>(MenuType.Trips, l => l.Trips?.Any(t => t.Item.TripId == trip.TripId) == true);
                AppSession.TapRow(nameof(TripListViewModel.Trips), t => ((TripListModelWrapper)t).Item.TripId == trip.TripId);
                await Shown<TripDetailsViewModel>(d => d.DataLoaded);
                AppSession.ViewById<Android.Views.View>(Resource.Id.submit_button).PerformClick();
                await AppSession.Confirm();
                await AppSession.Confirm("The departure date is in the past.");

                InStore(() => (trip.DepartureDate, trip.ReturnDate) = (DateTimeOffset.Now.AddDays(10), DateTimeOffset.Now.AddDays(13)));
                AppSession.ViewById<Android.Views.View>(Resource.Id.submit_button).PerformClick();
                await AppSession.Confirm();
                await Shown<TripListViewModel>(l => AppSession.Screen<TripDetailsViewModel>() == null);
                Assert.Equal(TripStatus.Submitted, store.Single(r => r.Trip.TripId == trip.TripId).Trip.TripStatus);
            }
            finally
            {
                InStore(() => store.RemoveAll(r => r.Trip.TripId == trip.TripId));
            }
        });

        /// <summary>
        /// A divider among a trip type's fields gets no row (and no value) on the trip edit screen.
        /// </summary>
        [Fact]
        public void ATripTypesDividerGetsNoRowOnTheEditScreen() => OnUiThread(async () =>
        {
            var policy = TestHost.Store.Content.Trips;
            var divider = new DynamicFieldInfo { FieldId = 190, FieldName = "TravelDivider", TypeInfo = new DynamicFieldTypeInfo { FieldType = DynamicFieldType.Divider } };
            InStore(() =>
            {
                policy.Fields.Add(divider);
                policy.Types[0].FieldIds.Insert(0, divider.FieldId);
            });
            try
            {
                await Open<TripListViewModel>(MenuType.Trips, l => l.Trips != null);
                AppSession.Tap(Resource.Id.toolbar_menu_plus);
                await Shown<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0);
                var rows = AppSession.Items(AppSession.Bound(nameof(TripEditViewModel.DynamicFieldsWrapper), "ItemsSource")).Cast<TripsDynamicFieldDetailsWrapper>();
                Assert.Equal(new[] { "MemberTravelling", "SpouseTravelling", "DependantsTravelling", "TravelRulesRead" }, rows.Select(r => r.DynamicFieldInfo.FieldName));
            }
            finally
            {
                InStore(() =>
                {
                    policy.Fields.Remove(divider);
                    policy.Types[0].FieldIds.Remove(divider.FieldId);
                });
            }
        });

        /// <summary>
        /// The edit screen shows the status and car rental of the trip it loaded, not those of the empty trip its views
        /// read before the load; so a booked trip is saved as a change of it.
        /// </summary>
        [Fact]
        public void ATripIsEditedWithItsOwnStatus() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<Freedom7Server.TripRecord>(1001);
            var trip = new TripModel
            {
                TripId = "rule-" + Guid.NewGuid().ToString("N"), TripTypeId = 1, TripStatus = TripStatus.Booked, CarRentalRequiredAtDest = 1,
                DepartureCity = "Moncton", DestinationCity = "Halifax", DepartureDate = DateTimeOffset.Now.AddDays(10), ReturnDate = DateTimeOffset.Now.AddDays(13),
                PreferredDepartureTime = PreferredTimeForTravel.Morning, PreferredReturnTime = PreferredTimeForTravel.Morning,
                Persons = new List<TripPersonModel>(), DynamicFields = new List<DynamicFieldValue>()
            };
            InStore(() => store.Add(new Freedom7Server.TripRecord { Trip = trip }));
            try
            {
                await Open<TripListViewModel>(MenuType.Trips, l => l.Trips?.Any(t => t.Item.TripId == trip.TripId) == true);
                AppSession.TapRow(nameof(TripListViewModel.Trips), t => ((TripListModelWrapper)t).Item.TripId == trip.TripId);
                await Shown<TripDetailsViewModel>(d => d.DataLoaded);
                AppSession.Tap(Resource.Id.trip_edit_button);
                var edit = await Shown<TripEditViewModel>(e => e.DynamicFieldsWrapper?.Count > 0);

                await Until(() => AppSession.Shown(nameof(edit.StatusLabel)) == "TRIP_BOOKEDSTATUS");
                Assert.True(((Android.Widget.CompoundButton)AppSession.Bound(nameof(edit.CarRequiredAtDest), "Checked")).Checked);
            }
            finally
            {
                InStore(() => store.RemoveAll(r => r.Trip.TripId == trip.TripId));
            }
        });

        /// <summary>
        /// The dashboard lists the open tasks only, the soonest due first, as they arrive.
        /// </summary>
        [Fact]
        public void TheDashboardListsTheOpenTasksSoonestFirst() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<TaskModel>(1001);
            var done = new TaskModel { TaskId = 900200, Type = TaskType.User, CategoryId = "OTH", Description = "Done task", DueDate = DateTimeOffset.Now, IsCompleted = true, IsViewed = true };
            var soon = new TaskModel { TaskId = 900201, Type = TaskType.User, CategoryId = "OTH", Description = "Soon task", DueDate = DateTimeOffset.Now.AddDays(1), IsViewed = true };
            InStore(() => store.AddRange(new[] { done, soon }));
            try
            {
                await Open<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard.DashboardViewModel>(MenuType.Dashboard, d => d.DashboardItems != null);
                var shown = AppSession.Rows(AppSession.Bound("TaskList", "ItemsSource")).Select(r => ((Android.Widget.TextView)AppSession.Bound(nameof(TaskModel.Description), "Text", r)).Text).ToList();
                Assert.Equal("Soon task", shown.First());
                Assert.DoesNotContain("Done task", shown);
            }
            finally
            {
                InStore(() => store.RemoveAll(t => t == done || t == soon));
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
                AppSession.Tap(Resource.Id.action_upload);
                var upload = await Shown<DocumentUploadViewModel>(u => u.Folders != null);
                Pick(Fragment(), name, size);
                if (mode == 2)
                {
                    Pick(Fragment(), name, size);
                    Assert.Equal((title, message, 1), (upload.ServiceError.Key, upload.ServiceError.Value, upload.Documents.Count));
                    return;
                }

                AppSession.Tap(Resource.Id.action_upload);
                if (title == null)
                {
                    Assert.Equal(message, upload.Documents.Single().ErrorMessage);
                    Assert.DoesNotContain(TestHost.Store.ForMove<Freedom7Server.DocumentRecord>(1001), d => d.Info.FileName == name);
                    return;
                }
                Assert.Equal(message, (await AppSession.Dialog(title)).Message);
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

        /// <summary>After a past session and one of today, later sessions on two dates each get their own date group.</summary>
        [Fact]
        public void LaterSessionsOnTwoDatesEachGetTheirGroup() => OnUiThread(async () =>
        {
            var store = TestHost.Store.ForMove<SessionDetails>(1001);
            var sessions = new[] { -3, 0, 3, 4 }.Select(d => new SessionDetails { Id = 900100 + d, MoveId = 1001, MeetingDateTime = DateTime.Today.AddDays(d).AddHours(9), MeetingDateTimeString = "9:00 AM", Status = "Cancelled", InventoryID = 1 }).ToList();
            InStore(() => store.AddRange(sessions));
            try
            {
                var list = await Open<SessionListViewModel>(MenuType.PlanningSessions, l => l.Sessions?.Count > 0);
                Assert.Equal(new[] { "PAST_APPOINTMENTS", "CURRENT_APPOINTMENT", ((DateTimeOffset)sessions[2].MeetingDateTime).ToLocalizedDateFormat(), ((DateTimeOffset)sessions[3].MeetingDateTime).ToLocalizedDateFormat() },
                    list.Sessions.Select(g => g.HeaderText));
            }
            finally
            {
                InStore(() => sessions.ForEach(s => store.Remove(s)));
            }
        });

        [Fact]
        public async Task AnEmailWithoutAttachmentsOpensWithItsBody()
        {
            await AppSession.SignIn();
            var item = new CorrespondenceListItem { Id = "E-1001-1", StartTime = DateTimeOffset.Now };
            var email = ViewModelHost.Make<CorrespondenceEmailViewModel>();
            email.Prepare(Tuple.Create(new CorrespondenceListGroup(new[] { item }, item.StartTime), item));

            await email.Initialize();

            Assert.StartsWith("Hello Alex", email.Body);
            email.ViewDestroy();
        }

        /// <summary>
        /// The support page is asked for in the language the screens show: the profile's English once signed in, though the
        /// app started in French, then French once it is chosen on the profile. The taps run in the flow the app started in.
        /// </summary>
        [Fact]
        public void TheSupportPageIsAskedForInTheLanguageShown()
        {
            TestHost.EnsureApp();
            ExecutionContext.Run(TestHost.StartFlow, _ => OnUiThread(async () =>
            {
                var account = TestHost.Store.FindAccount(AppSession.Email);
                var kept = account.Profile.LanguagePreference;
                try
                {
                    await Open<SupportViewModel>(MenuType.Support, s => s.URL != null);
                    Assert.Contains("&lang=en&", await SupportPage());
                    AppSession.TapMenu(MenuType.Dashboard);
                    await Shown<DashboardViewModel>(d => true);
                    await AppSession.TapAndWait(nameof(DashboardViewModel.MyProfileCommand));
                    await Shown<UserProfileViewModel>(p => p.LanguagePreferences != null && !p.IsBusy);
                    AppSession.TapRow(nameof(UserProfileViewModel.LanguagePreferences), l => ((DictionaryItemModel)l).Id == (int)Language.FR);
                    AppSession.Tap(Resource.Id.header_save_button, answersTrue: false);
                    await AppSession.Confirm("PROFILE_PROFILESUCCESS");
                    AppSession.TapMenu(MenuType.Support);
                    Assert.Contains("&lang=fr&", await SupportPage());
                }
                finally
                {
                    account.Profile.LanguagePreference = kept;
                    Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(Language.EN);
                }
            }), null);
        }

        /// <summary>The address of the support page that the shown support screen loads.</summary>
        private static async Task<string> SupportPage()
        {
            await Shown<SupportViewModel>(s => s.URL != null);
            var page = AppSession.ViewIn<Galvifen.Freedom7.Mobile.Droid.Fragments.Support.SupportFragment, Android.Webkit.WebView>();
            await Until(() => page.Url != null);
            return page.Url;
        }

        /// <summary>
        /// Each listed country has provinces to choose from; abroad, "Other" asks for the province's name.
        /// </summary>
        [Fact]
        public async Task AnAddressAbroadTakesItsProvinceAsText()
        {
            await AppSession.SignIn();
            var countries = (await Mvx.IoCProvider.Resolve<IDictionaryService>().Get("countries")).Select(d => new DictionaryItemStringModel(d)).ToList();
            var owner = ViewModelHost.Make<PraViewModel>();
            var address = new AddressInfoViewModel(new AddressInfo(), countries, owner);
            await address.Initialize();

            address.Countries.Selected = address.Countries.Single(c => c.Id == "FRA");
            await AppSession.Until(() => address.Provincies.Any(p => p.Id == "Other"));

            address.Provincies.Selected = address.Provincies.Single(p => p.Id == "Other");
            Assert.True(address.ShowProvinceOther);
        }

        /// <summary>The weekday's four times are offered in the planning-session job test.</summary>
        [Fact]
        public void NoFreeTimeIsOfferedOnAWeekend() => OnUiThread(async () =>
        {
            await Open<SessionListViewModel>(MenuType.PlanningSessions, l => l.Sessions != null);
            AppSession.Tap(Resource.Id.action_new_item);
            await Shown<SessionSaveViewModel>(s => true);
            await AppSession.PickDate(nameof(SessionSaveViewModel.SelectTimeCommand), Enumerable.Range(2, 7).Select(d => DateTime.Today.AddDays(d)).First(d => d.DayOfWeek == DayOfWeek.Saturday));

            var offered = await Shown<SessionSaveRequestTimeViewModel>(t => t.CompletedDataCheck);
            Assert.Empty(offered.Times);
        });

        /// <summary>
        /// A utilities draft reopened at its eligibility page, its destination in a country whose provinces the app has
        /// not read yet, for a profile that has not said whether the dependants are in a third location: the origin shows
        /// the profile's province and the destination the draft's.
        /// </summary>
        [Fact]
        public void AUtilitiesDraftReopensOnTheProfilesAndItsOwnProvinces()
        {
            WithUsaProvinces(() => InADraft<UtilitiesEligibilityViewModel>(8, "PT_U_1", null, "{\"destinAddress\":{\"Address\":\"3 Main Street\",\"CountryId\":\"USA\",\"ProvinceId\":\"NY\"}}",
                p => (p.OriginAddress?.SelectedProvince?.Id, p.DestinationAddress?.SelectedProvince?.Id), ("ON", "NY")));
        }

        /// <summary>
        /// A profile that has not said whether the dependants are in a third location gives the rental expenses page's
        /// origin its residence: the country and, from that country's list, the province.
        /// </summary>
        [Fact]
        public void TheRentalExpensesOriginShowsTheProfilesProvinceWhenTheThirdLocationIsUnsaid() =>
            InADraft<GeneralEligibilityHomeownerViewModel>(5, "RE_GENERAL_ELIGIBILITY", null, "{}", p => (p.OriginAddress?.SelectedCountry?.Id, p.OriginAddress?.SelectedProvince?.Id), ("CAN", "ON"));

        /// <summary>
        /// The home sale page's origin shows the profile's province when the profile has not said whether the dependants
        /// are in a third location, and a reopened draft's province when they are.
        /// </summary>
        [Theory]
        [InlineData(null, "{}", "ON")]
        [InlineData(true, "{\"originAddress\":{\"Address\":\"12 Elm Street\",\"CountryId\":\"CAN\",\"ProvinceId\":\"NS\"}}", "NS")]
        public void AHomeSaleDraftReopensOnItsOriginsProvince(bool? thirdLocation, string details, string province) =>
            InADraft<HomeExpensesGeneralInfoHSViewModel>(4, "GeneralCategoryHSViewModel", thirdLocation, details, p => p.OriginAddress?.SelectedProvince?.Id, province);

        /// <summary>
        /// Runs the test while the server has a province list for the USA, which the app has not read yet.
        /// </summary>
        internal static void WithUsaProvinces(Action test)
        {
            InStore(() => TestHost.Store.Dictionaries["provinces/USA"] = new List<Freedom7Server.SeedItem> { new Freedom7Server.SeedItem { Id = "AL", Title = "Alabama" }, new Freedom7Server.SeedItem { Id = "NY", Title = "New York" } });
            try
            {
                test();
            }
            finally
            {
                InStore(() => TestHost.Store.Dictionaries.Remove("provinces/USA"));
            }
        }

        /// <summary>
        /// Opens a draft of that flow at that step with those details, as the claims tab opens a draft, for a profile
        /// whose residence is in Ontario and whose third-location flag is as given, and waits for the page to show that
        /// and still show it once its requests have ended.
        /// </summary>
        internal static void InADraft<T>(int flow, string step, bool? thirdLocation, string details, Func<T, object> shown, object expected) where T : ClaimBaseViewModel
        {
            AppSession.SignIn().GetAwaiter().GetResult();
            ClaimRulesTests.InADraft(flow, "{\"step\":\"" + step + "\",\"details\":" + details + "}", async () =>
            {
                var page = await Shown<T>(p => !p.IsBusy && Equals(shown(p), expected));
                await AppSession.Settle();
                Assert.Equal(expected, shown(page));
            }, p =>
            {
                p.BasicInfo.LocatedInThirdLocation = thirdLocation;
                (p.MoveDetails.PrincipalResidence.CountryId, p.MoveDetails.PrincipalResidence.ProvinceId) = ("CAN", "ON");
            });
        }
    }
}
