using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions
{
    /// <summary>
    /// Creates a session, or changes the one whose id is in AppSettings.CurrentSessionId, at the
    /// date stored in AppSettings and the time slot picked on the time screen.
    /// </summary>
    public class SessionSaveViewModel : BaseViewModel
    {
        private readonly IPlanningSessionsService _dataService;
        private MvxSubscriptionToken _token;
        private DictionaryItemModel _selectedTime;

        public SessionSaveViewModel(IPlanningSessionsService dataService)
        {
            _dataService = dataService;
        }

        public string Title => TextSource.GetText("PLANNING_SESSION");

        /// <summary>
        /// The day and time picked on the time screen; until one is picked, the label that asks
        /// for it.
        /// </summary>
        public string RequestedTime => _selectedTime == null ? TextSource.GetText("REQUESTED_TIME") : $"{AppSettings.CreateSessionSelectedDate:d} {_selectedTime.Title}";

        public override async Task Initialize()
        {
            _token = Messenger.Subscribe<SessionTimeSelectedMessage>(message =>
            {
                _selectedTime = message.Selected;
                RaisePropertyChanged(() => RequestedTime);
            });
            await MonitorAppSettings();
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            Messenger.Unsubscribe<SessionTimeSelectedMessage>(_token);
        }

        private IMvxCommand _saveBtnClickCommandDroid;
        public IMvxCommand SaveBtnClickCommandDroid => _saveBtnClickCommandDroid ?? (_saveBtnClickCommandDroid = new MvxAsyncCommand(async () =>
        {
            await LaunchServAction(Save);
            if (ServiceSucceeded)
            {
                await BackToList();
            }
        }));

        private IMvxCommand _selectTimeCommand;
        /// <summary>
        /// The user picks the day; the time screen then lists that day's free times, and the one
        /// picked there comes back in a SessionTimeSelectedMessage.
        /// </summary>
        public IMvxCommand SelectTimeCommand => _selectTimeCommand ?? (_selectTimeCommand = new MvxCommand(() =>
            Mvx.IoCProvider.Resolve<IDialogService>().ShowDatePicker(null, null, null, async date =>
            {
                AppSettings.CreateSessionSelectedDate = date.Date;
                await Navigator.Navigate<SessionSaveRequestTimeViewModel>();
            }, () => { })));

        private IMvxCommand _backBtnClickCommandDroid;
        public IMvxCommand BackBtnClickCommandDroid => _backBtnClickCommandDroid ?? (_backBtnClickCommandDroid = new MvxAsyncCommand(BackToList));

        private async Task Save()
        {
            var sessionId = AppSettings.CurrentSessionId;
            var session = sessionId == 0 ? new SessionDetails { MoveId = cpk.MoveId } : await _dataService.GetSessionAsync(cpk.MoveId, sessionId);
            session.MeetingDateTime = AppSettings.CreateSessionSelectedDate;
            session.MeetingDateTimeString = AppSettings.CreateSessionSelectedTimeString;
            session.InventoryID = _selectedTime?.Id ?? session.InventoryID;

            if (sessionId == 0)
            {
                await _dataService.CreateSessionAsync(cpk.MoveId, session);
            }
            else
            {
                await _dataService.UpdateSessionAsync(cpk.MoveId, session);
            }
        }

        /// <summary>
        /// The list is opened anew, so it shows the sessions as they are now.
        /// </summary>
        private async Task BackToList()
        {
            await Navigator.Close(this);
            await Navigator.Navigate<SessionList.SessionListViewModel>();
        }
    }
}
