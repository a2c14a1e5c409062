/*
 * Shows one planning session as a list of labelled rows and offers edit, back and delete actions
 * for it. Initialize starts app-settings monitoring, and OnCurrentMoveSettingInit stores
 * AppSettings.CurrentMove in cpk. ViewCreated then runs GetSession. GetSession reads the session
 * id from AppSettings, loads the session and related lookups through the planning sessions
 * service, and publishes the rows through TableRowItems. CompletedDataCheck is false while loading
 * and true once the rows are set. Deletion goes through a confirmation dialog, and the Droid
 * variants of back and delete reopen the session list after closing this view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Converters;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions
{
    public class
        SessionDetailViewModel : BaseViewModel
    {
        private IPlanningSessionsService _dataService;
        private List<SimpleListItem> _tableRows;

        public SessionDetailViewModel()
        {
        }

        public string Title => TextSource.GetText("PLANNING_SESSION");

        /// <summary>
        /// Resolved on first use, by GetSession; its later calls and the delete paths read
        /// _dataService directly.
        /// </summary>
        public IPlanningSessionsService DataService => _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<IPlanningSessionsService>());
     

        /// <summary>
        /// Rows for missing optional data are removed before assignment, so the list holds no null
        /// items. A row's label can still be null (see CategoryDescriptionProcessing).
        /// </summary>
        public List<SimpleListItem> TableRowItems
        {
            get => _tableRows;
            set => SetProperty(ref _tableRows, value);
        }

        private bool _completedDataCheck;
        public bool CompletedDataCheck
        {
            get => _completedDataCheck;
            set => SetProperty(ref _completedDataCheck, value);
        }

        private IMvxCommand _editButtonClickCommand;
        public IMvxCommand EditBtnClickCommand
        {
            get
            {
                // Cached, so every read returns the same command. The detail view closes before
                // the save view opens, and no parameter is passed to the save view.
                return _editButtonClickCommand ?? (_editButtonClickCommand = new MvxAsyncCommand(async () =>
                {
                    await Navigator.Close(this);

                    await Navigator.Navigate<SessionSaveViewModel>();

                }));
            }
        }


        /// <summary>
        /// Builds a new command on each read, and that command only closes this view. Delete also
        /// runs it after the service call finishes.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        private IMvxCommand _backBtnClickCommandDroid;
        public IMvxCommand BackBtnClickCommandDroid
        {
            get
            {
                // Cached like the edit command. Unlike BackBtnClickCommand, it opens the session
                // list again after closing.
                return _backBtnClickCommandDroid ?? (_backBtnClickCommandDroid = new MvvmCross.Commands.MvxAsyncCommand(async () =>
                {

                    await Navigator.Close(this);

                    await Navigator.Navigate<SessionList.SessionListViewModel>();
                }));
            }
        }

        private bool _canEditOrDelete;
        public bool CanEditOrDelete
        {
            get => _canEditOrDelete;
            // Raises the change on every set, even when the value is unchanged, unlike the
            // SetProperty setters above.
            set
            {
                _canEditOrDelete = value;
                RaisePropertyChanged(() => CanEditOrDelete);
            }
        }

      
        

        public override async Task Initialize()
        {
            await MonitorAppSettings();
        }

        /// <summary>
        /// async void: an exception from GetSession is caught here, and CompletedDataCheck stays
        /// false.
        /// </summary>
        public override async void ViewCreated()
        {
            base.ViewCreated();
            CompletedDataCheck = false;
            try
            {
                await GetSession();
            }
            catch (Exception ex)
            {
                Services.Logger.Instance.Error(ex);
            }
        }

        /// <summary>
        /// Every service call in this class uses cpk.MoveId, so cpk must be set here before
        /// GetSession runs.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            cpk = AppSettings.CurrentMove;
            await base.OnCurrentMoveSettingInit();
        }

        public async Task GetSession()
        {
            // The session id is not passed in. It is read from AppSettings on each call, as the
            // delete commands also do.
            int sessionId = AppSettings.CurrentSessionId;

            var sessionDetails =
                await DataService.GetSessionAsync(cpk.MoveId, sessionId);
            // Only an open session can be changed or cancelled, as in the list.
            CanEditOrDelete = new SessionList.SessionInfo(sessionDetails).CanEditOrDelete;

            // GetSpouseName and the later helpers use _dataService, which the DataService call
            // above has already set.
            string spouse = await GetSpouseName();

            // Optional rows are written as null and removed below, and the order here is the
            // display order. For en-US the date is formatted MM/dd/yyyy, otherwise through
            // ToLocalizedDateFormat. The time is first written as 24-hour HH:mm with a literal
            // colon, then parsed and printed with the current culture's short time pattern; for
            // example, 14:05 becomes 2:05 PM under en-US. The contact-method row looks up PrefPh
            // among the move's contact methods by ID.
            var listAll = new List<SimpleListItem>()
            {
                new SimpleListItem(TextSource.GetText("MEETING_WITH"), sessionDetails.FirstName),
                GetCancelledBy(sessionDetails),
                
                new SimpleListItem(TextSource.GetText("DATE"),
                    AppSettings.LocaleString == "en-US" ?
                    sessionDetails.MeetingDateTime.ToString("MM/dd/yyyy") : ((DateTimeOffset)sessionDetails.MeetingDateTime).ToLocalizedDateFormat()),
                new SimpleListItem(TextSource.GetText("TIME"),
                    DateTime.Parse(sessionDetails.MeetingDateTime.ToString(@"HH\:mm")).ToString("t")),
                new SimpleListItem(TextSource.GetText("SPOUSE"),
                    spouse),
                string.IsNullOrWhiteSpace(sessionDetails.AreaCode) ? null : new SimpleListItem(TextSource.GetText("AREA"),
                    sessionDetails.AreaCode),
                string.IsNullOrWhiteSpace(sessionDetails.Notes) ? null : new SimpleListItem(TextSource.GetText("NOTES"),
                    sessionDetails.Notes),
                new SimpleListItem(TextSource.GetText("STATUS"),
                    new SessionStatusToStringConverter().Convert(sessionDetails.Status)),
                sessionDetails.PrefPh == null ? null : new SimpleListItem(TextSource.GetText("DEFAULT_COMMUNICATION_METHOD_CAMEL"),
                    (await _dataService.GetPrefContactMethodsAsync(cpk.MoveId)).FirstOrDefault(x => x.ID == sessionDetails.PrefPh).Value
                    ),
                await CategoryDescriptionProcessing(sessionDetails),
                new SimpleListItem(TextSource.GetText("INTERMEDIATE_TYPE"),
                    sessionDetails.IntermediateType == null ? TextSource.GetText("NONE_IND") : sessionDetails.IntermediateType)
            };

            // Drops the null placeholders for the optional rows: cancelled-by, area, notes,
            // contact method and category.
            TableRowItems =
                listAll.Where(x => x != null).ToList();

            CompletedDataCheck = true;
        }

        /// <summary>
        /// Row label is the CategoryDescription of the phone entry whose Method equals PrefPh, or
        /// none when no entry matches; value is the matching category description.
        /// </summary>
        private async Task<SimpleListItem> CategoryDescriptionProcessing(SessionDetails sessionDetails)
        {
            // The phone list is fetched before the Category check, so the request runs even when
            // no row results.
            var phoneNoResult = await _dataService.GetPhoneNumbersAsync(cpk.MoveId);

            var sessionCategories = await _dataService.SessionCategoriesAsync(cpk.MoveId);

            // A blank or whitespace Category gives no row. Otherwise the value comes from
            // GetCategory, which is null when no category id matches.
            if (!string.IsNullOrWhiteSpace(sessionDetails.Category))
            {
                return new SimpleListItem(phoneNoResult.FirstOrDefault(x => x.Method == sessionDetails.PrefPh)?.CategoryDescription, await GetCategory(sessionDetails.Category));
            }

            return null;
        }

        private async Task<string> GetSpouseName()
        {
            // Only the first family entry is used. A null or empty result gives the localized none
            // text.
            var result = await _dataService.TransfereeFamilyDetailsAsync(cpk.MoveId);

            var spouse = result?.FirstOrDefault();

            if (spouse == null)
            {
                return TextSource.GetText("NONE_IND");
            }

            // Parts are joined with single spaces, so a missing middle name leaves two spaces
            // between the first and last names.
            return $"{spouse.FirstName} {spouse.MiddleName} {spouse.LastName}";
        }

        private async Task<string> GetCategory(string category)
        {
            var sessionCategories = await _dataService.SessionCategoriesAsync(cpk.MoveId);

            // Category holds an id as text and is matched against the string form of each category
            // Id. Null is returned when none matches.
            return sessionCategories.FirstOrDefault(x => x.Id.ToString() == category)?.Value;
        }

        private SimpleListItem GetCancelledBy(SessionDetails sessionDetails)
        {
            // A CancelledBy of "0" shows the localized member label. Any other value, null
            // included, shows a fixed literal.
            if (sessionDetails.Status == "Cancelled")
                return new SimpleListItem(TextSource.GetText("CANCELLED_BY"), sessionDetails.CancelledBy == "0" ? TextSource.GetText("CLAIMS_MEMBER") : "GALVIFEN");
            return null;
        }
        public IMvxCommand DeleteSessionCommand
        {
            get
            {
                // Each read of the property makes a new command, and the session id is read when
                // the command runs, not when it is built.
                return new MvxCommand(() =>
                {
                    ConfirmDelete(AppSettings.CurrentSessionId);
                });
            }
        }

        public IMvxCommand DeleteSessionCommandDroid
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ConfirmDeleteDroid(AppSettings.CurrentSessionId);
                });
            }
        }

        private IDialogService _dialogService;
        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());
        /// <summary>
        /// Nothing is deleted here. Delete runs only from the callback given to the dialog.
        /// </summary>
        public void ConfirmDelete(int sessionId)
        {
            DialogService.ShowConfirmationDialog(
               TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
               TextSource.GetText("DELETE_SESSION_DIALOG_MESSAGE"),
               TextSource.GetText("PROFILE_YESLBL"),
               TextSource.GetText("KC_NOBTN"),
               async () =>
               {
                   await Delete(sessionId);
               });
        }

        /// <summary>
        /// Same dialog as ConfirmDelete, but its callback runs DeleteDroid.
        /// </summary>
        public void ConfirmDeleteDroid(int sessionId)
        {
            DialogService.ShowConfirmationDialog(
               TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
               TextSource.GetText("DELETE_SESSION_DIALOG_MESSAGE"),
               TextSource.GetText("PROFILE_YESLBL"),
               TextSource.GetText("KC_NOBTN"),
               async () =>
               {
                   await DeleteDroid(sessionId);
               });
        }
        private async Task Delete(int sessionId)
        {
            // If the service call throws, the view is not closed.
            await _dataService.DeleteSessionAsync(cpk.MoveId, sessionId);
            BackBtnClickCommand.Execute();
        }

        private async Task DeleteDroid(int sessionId)
        {
            // Same delete as Delete, but after closing it reopens the session list, matching
            // BackBtnClickCommandDroid.
            await _dataService.DeleteSessionAsync(cpk.MoveId, sessionId);

            await Navigator.Close(this);

            await Navigator.Navigate<SessionList.SessionListViewModel>();
        }
    }
}
