/*
 * Lists the planning sessions of the current move in groups and sends the user on to create, open
 * or delete a session. RefreshData loads the sensitive message and the sessions for cpk.MoveId and
 * builds Sessions. Confirmed or New sessions form one current group. The rest are sorted by time
 * and filed as today's, past, or under a header for their date. The create commands act on the
 * flags that the refresh leaves behind. The item commands store the chosen session in AppSettings
 * before they navigate. The Droid variants also close this screen first.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList
{
    public class SessionListViewModel : BaseViewModel
    {
        /// <summary>
        /// Becomes true once RefreshData finds any session whose Status is Confirmed or New. Both
        /// create commands refuse to open the save screen while it is set.
        /// </summary>
        private bool _hasConfirmedSession;
        private IPlanningSessionsService _dataService;
        private IDialogService _dialogService;
        /// <summary>
        /// Holds the raw list from the last refresh. The select handlers look sessions up in it by
        /// Id, so RefreshData must have run before them.
        /// </summary>
        private List<SessionDetails> _sessionList;
        private List<SessionGroup> _sessions;
        private IMvxAsyncCommand _refreshCommand;
        private IMvxCommand _createMeeting;
        private IMvxCommand _createMeetingDroid;
        private IMvxCommand<SessionDetails> _itemClickCommand;
        private IMvxCommand<SessionDetails> _itemClickCommandDroid;
      
        public string Title
        {
            get
            {
                return TextSource.GetText("PLANNING_SESSIONS");
            }
        }

        /// <summary>
        /// Resolved from the IoC container on first use and then cached. RefreshData reads this
        /// property, which also fills _dataService for Delete.
        /// </summary>
        public IPlanningSessionsService DataService
        {
            get
            {
                return _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<IPlanningSessionsService>());
            }
        }

        public SessionDetails SessionDetailsDto { get; private set; }

        public List<SessionGroup> Sessions
        {
            get{ return _sessions; }
            set{ SetProperty(ref _sessions, value); }
        }

        /// <summary>
        /// Stays empty until RefreshData loads it. A non-empty value makes the create commands show
        /// it instead of opening the save screen, unless a confirmed session stops them first.
        /// </summary>
        private string _sensitiveMessage = string.Empty;

        public SessionListViewModel()
        {
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        public async override void ViewCreated()
        {
            // IsBusy is set before the base call and cleared in finally, whether or not the
            // refresh completes.
            IsBusy = true;
            base.ViewCreated();
            try
            {
                await LaunchServAction(RefreshData, false);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // cpk is set before the base handler runs. RefreshData and Delete read its MoveId.
            cpk = AppSettings.CurrentMove;
            await base.OnCurrentMoveSettingInit();
        }

        public IMvxAsyncCommand RefreshCommand
        {
            get
            {
                return _refreshCommand ?? (_refreshCommand = new MvxAsyncCommand(async () => { await LaunchServAction(RefreshData, false); }));
            }
        }

        public async Task RefreshData()
        {
            _sensitiveMessage = await DataService.GetSensitiveMessageAsync(cpk.MoveId);
            _sessionList = await DataService.GetSessionsAsync(cpk.MoveId);
            // Status strings are matched exactly. Confirmed and New together count as the current
            // appointment.
            _hasConfirmedSession = _sessionList.Any(x => x.Status == "Confirmed" || x.Status == "New");

            // Holds every other status, oldest meeting first. Past sessions are therefore filed
            // before today's and future ones.
            var completeSessionList = _sessionList.Where(x => x.Status != "Confirmed" && x.Status != "New").OrderBy(x => x.MeetingDateTime).ToList();

            var confirmedList = new SessionGroup("CURRENT_APPOINTMENT", "CURRENT_APPOINTMENT");

            var dict = new Dictionary<int, SessionGroup>();

            if (_hasConfirmedSession)
            {
                confirmedList.AddRange(_sessionList.Where(x => x.Status == "Confirmed" || x.Status == "New").ToList());

                // Key 1 is kept for the confirmed group, and the other fixed groups are placed
                // relative to offset.
                dict.Add(1, confirmedList);
            }

            int offset = 0;
            if (dict.Count > 0)
            {
                // When a confirmed group exists, offset is 1. The today slot, 0+offset, is then
                // key 1, the confirmed group's own key, so today's other sessions join that same
                // group. The past group moves to key 3.
                offset = 1;
            }
            foreach (var item in completeSessionList)
            {
                SessionGroup list;
                int key;
                // Today's sessions are tested first, so a session earlier today lands here and
                // never in the past group.
                if (IsCurrentSession(item))
                {
                    if (dict.TryGetValue(0 + offset, out list))
                    {
                        list.Add(item);
                    }
                    else
                    {
                        var newList = new SessionGroup("CURRENT_APPOINTMENT", "CURRENT_APPOINTMENT");
                        newList.Add(item);
                        dict.Add(0 + offset, newList);
                    }

                    continue;
                }

                if (IsApptInThePast(item))
                {
                    if (dict.TryGetValue(2 + offset, out list))
                    {
                        list.Add(item);
                    }
                    else
                    {
                        var newList = new SessionGroup("PAST_APPOINTMENTS", "PAST_APPOINTMENTS");
                        newList.Add(item);
                        dict.Add(2 + offset, newList);
                    }

                    continue;
                }

                // A date group takes the key one above the largest key in use. Example: with the
                // confirmed group at 1 and the past group at 3, the first future date gets key 4.
                // With an empty dictionary it gets 0.
                key = dict.Count > 0 ? dict.Keys.Max() + 1 : 0;

                int found = -1;
                // An existing group whose HeaderText equals this date's formatted header is
                // reused, so several sessions on one day share a group.
                foreach (var entry in dict)
                {
                    if (entry.Value.HeaderText == DateHeaderText(item.MeetingDateTime))
                    {
                        found = entry.Key;
                        break;
                    }
                }

                // Minus one stands for "not found"; keys are never negative, so a date group at
                // any key, including 0, is matched again.
                if (found == -1)
                {
                    var newList = new SessionGroup(DateHeaderText(item.MeetingDateTime), DateHeaderText(item.MeetingDateTime));
                    newList.Add(item);
                    dict.Add(key, newList);
                }
                else
                {
                    if (dict.TryGetValue(found, out list))
                    {
                        list.Add(item);
                    }
                    else
                    {
                        var newList = new SessionGroup("CURRENT_APPOINTMENT", "CURRENT_APPOINTMENT");
                        newList.Add(item);
                        dict.Add(found, newList);
                    }
                }
            }
            // Sessions takes the groups in the dictionary's enumeration order, and its setter
            // notifies bound views. IsBusy is cleared here as well as in ViewCreated.
            Sessions = dict.Values.ToList();
            IsBusy = false;
        }

        /// <summary>
        /// A session of today, whatever its time.
        /// </summary>
        private bool IsCurrentSession(SessionDetails session)
        {
            return session.MeetingDateTime.Date == DateTime.Today;
        }

        private bool IsApptInThePast(SessionDetails session)
        {
            // Compares the full date and time with the local clock. Because IsCurrentSession is
            // checked first, this only catches sessions on earlier days.
            return session.MeetingDateTime < DateTime.Now;
        }

        /// <summary>
        /// The header of a date group: the date in the user's date format.
        /// </summary>
        private string DateHeaderText(DateTime date)
        {
            // The implicit conversion gives Utc values a zero offset and other kinds the local
            // offset before the date is formatted.
            return ((DateTimeOffset)date).ToLocalizedDateFormat();
        }

        public IMvxCommand CreateMeetingCommand
        {
            get
            {
                return _createMeeting ?? (_createMeeting = new MvxAsyncCommand(async () =>
                {

                    // The checks run in order. An existing Confirmed or New session stops with a
                    // fixed warning; otherwise a non-empty sensitive message is shown; only after
                    // both does the save screen open. Each dialog gets an empty second button text
                    // and no callback.
                    if (_hasConfirmedSession)
                    {
                        DialogService.ShowConfirmationDialog(
                            TextSource.GetText("_MOBILE_WARNING"),
                            TextSource.GetText("CREATE_SESSION_DIALOG_MESSAGE"),
                            TextSource.GetText("_MOBILE_OK"),
                            "",
                            null);
                    }
                    else if (!string.IsNullOrEmpty(_sensitiveMessage))
                    {
                        DialogService.ShowConfirmationDialog(
                            TextSource.GetText("_MOBILE_WARNING"),
                            _sensitiveMessage,
                            TextSource.GetText("_MOBILE_OK"),
                            "",
                            null);
                    }
                    else
                    {
                        // Id 0 and a null status clear any session chosen earlier before the save
                        // screen opens.
                        AppSettings.CurrentSessionId = 0;
                        AppSettings.CurrentSessionStatus = null;
                        await Navigator.Navigate<SessionSaveViewModel>();
                    }
                }));
            }
        }

        public IMvxCommand CreateMeetingCommandDroid
        {
            get
            {
                return _createMeetingDroid ?? (_createMeetingDroid = new MvxAsyncCommand(async () =>
                {

                    if (_hasConfirmedSession)
                    {
                        DialogService.ShowConfirmationDialog(
                            TextSource.GetText("_MOBILE_WARNING"),
                            TextSource.GetText("CREATE_SESSION_DIALOG_MESSAGE"),
                            TextSource.GetText("_MOBILE_OK"),
                            "",
                            null);
                    }
                    else if (!string.IsNullOrEmpty(_sensitiveMessage))
                    {
                        DialogService.ShowConfirmationDialog(
                            TextSource.GetText("_MOBILE_WARNING"),
                            _sensitiveMessage,
                            TextSource.GetText("_MOBILE_OK"),
                            "",
                            null);
                    }
                    else
                    {
                        AppSettings.CurrentSessionId = 0;
                        AppSettings.CurrentSessionStatus = null;
                        // This screen is closed first, and then the save screen is opened.
                        await Navigator.Close(this);
                        await Navigator.Navigate<SessionSaveViewModel>();
                    }
                }));
            }
        }

        public IMvxCommand<SessionDetails> ItemClickCommand
        {
            get
            {
                return _itemClickCommand
                       ?? (_itemClickCommand = new MvxAsyncCommand<SessionDetails>(async item =>
                       {
                           // The chosen session's Id and Status are stored in AppSettings, since
                           // the detail screen is opened with no parameters.
                           AppSettings.CurrentSessionId = item.Id;
                           AppSettings.CurrentSessionStatus = item.Status;

                           await Navigator.Navigate<SessionDetailViewModel>();
                       }));
            }
        }

        public IMvxCommand<SessionDetails> ItemClickCommandDroid
        {
            get
            {
                return _itemClickCommandDroid
                       ?? (_itemClickCommandDroid = new MvxAsyncCommand<SessionDetails>(async item =>
                       {
                           //Close notifications
                           if (NotificationListViewModel.Instance != null)
                               await Navigator.Close(NotificationListViewModel.Instance);

                           // After any open notification list is closed, the same session state as
                           // in ItemClickCommand is stored. This screen is then closed before the
                           // detail screen opens.
                           AppSettings.CurrentSessionId = item.Id;
                           AppSettings.CurrentSessionStatus = item.Status;

                           await Navigator.Close(this);

                           await Navigator.Navigate<SessionDetailViewModel>();
                       }));
            }
        }

        public IMvxCommand<SessionGroup> SelectCommandItem
        {
            get
            {
                // A new command is built on each read of this property. First throws
                // InvalidOperationException when no session in _sessionList has the group's Id.
                return new MvxCommand<SessionGroup>(item =>
                {
                    var selected = _sessionList.Where(c => c.Id == item.Id).First();
                    ItemClickCommand.Execute(selected);
                });
            }
        }

        public void SelectCommand(SessionGroup item)
        {
            // Does the same lookup as SelectCommandItem but runs the Droid item command, which
            // closes this screen before navigating.
            var selected = _sessionList.Where(c => c.Id == item.Id).First();
            ItemClickCommandDroid.Execute(selected);
        }

        public IDialogService DialogService
        {
            get
            {
                // Resolved once from the IoC container and cached, in the same way as DataService.
                return _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());
            }
        }

        public void ConfirmDelete(int sessionId)
        {
            // Asks the user to confirm. Only the confirm callback runs Delete, through
            // LaunchServAction, with the given session id.
            DialogService.ShowConfirmationDialog(
               TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
               TextSource.GetText("CLAIMS_DELETECLAIMDLG"),
                TextSource.GetText("ADVANCES_OKBTN"),
               TextSource.GetText("CLAIMS_CANCELBTN"),
               async () => { await LaunchServAction(Delete, sessionId, false); });
        }

        private async Task Delete(int sessionId)
        {

            // Uses the cached field, which the first read of DataService fills. Sessions is not
            // reloaded here.
            await _dataService.DeleteSessionAsync(cpk.MoveId, sessionId);

        }
    }

}
