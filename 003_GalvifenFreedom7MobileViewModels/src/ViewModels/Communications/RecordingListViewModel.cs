/*
 * Drives the recordings screen: it loads the current move's advisor and recordings from the
 * communications service, groups the recordings by local day for display, and exposes advisor
 * contact and navigation commands. Initialize watches app settings, subscribes to filter messages
 * and fetches the sensitive-file status, and RefreshList reloads the data each time the view
 * appears. A filter message stores new parameters, reloads, then asks the view to collapse groups
 * and scroll to the top. The loaded groups are also published to RecordingStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.PhoneCall;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Microsoft.AppCenter.Analytics;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class RecordingListViewModel : BaseViewModel
    {
        private ICommunicationsService _communicationsService;
        private List<RecordingListGroup> _recordings;
        private RecordingFilterParameters _filterParameters;
        private MvxSubscriptionToken _token;
        private string _messageStatus;
        private bool _shouldScrollTop; 
        private bool _shouldCollapseExpandedGroups;
        /// <summary>
        /// Resolved once, when the type is first initialized, so these services must be registered
        /// in the IoC container before the class is touched.
        /// </summary>
        protected static readonly IMvxPhoneCallTask PhoneCallTask = MvvmCross.Mvx.IoCProvider.Resolve<IMvxPhoneCallTask>();
        protected static readonly IMvxComposeEmailTask ComposeEmailTask = MvvmCross.Mvx.IoCProvider.Resolve<IMvxComposeEmailTask>();
       
        private Advisor _advisor;
        private IMvxCommand _itemClick;
        private IMvxCommand _itemClickiOS;
        private ICommand _filterCommand;
        private IMvxCommand _callToAdvisorCommand;
        private IMvxCommand _emailToAdvisorCommand;

        public RecordingListViewModel(ICommunicationsService communicationsService)
        {
            _communicationsService = communicationsService;
        }
        
        public bool ShouldScrollTop
        {
            get => _shouldScrollTop;
            set 
            {
                // A plain assignment plus a raise, so assigning true again still notifies the
                // view; MessageStatus below uses SetProperty, which notifies only on change.
                _shouldScrollTop = value;
                RaisePropertyChanged(() => ShouldScrollTop);
            }
        }
        public string MessageStatus
        {
            get { return _messageStatus; }
            set
            {
                SetProperty(ref _messageStatus, value);
            }
        }
        public bool ShouldCollapseExpandedGroups
        {
            get => _shouldCollapseExpandedGroups;
            set
            {
                _shouldCollapseExpandedGroups = value;
                RaisePropertyChanged(() => ShouldCollapseExpandedGroups);
            }
        }
        public string AdvisorTitle => TextSource.GetText("ADVISOR_TITLE");
        public string Title => TextSource.GetText("_MOBILE_RECORDINGLISTTITLE");

        public bool CanJoinLiveMeeting
        {
            get
            {
                // True only when an advisor is set, its live meeting start has passed in local
                // time, and a meeting URL is present; a missing start time yields false.
                if (Advisor != null)
                {
                    if (Advisor.LiveMeetingStartTime.HasValue)
                    {
                        if (Advisor.LiveMeetingStartTime.Value.LocalDateTime <= DateTime.Now)
                        {
                            return !string.IsNullOrEmpty(Advisor.LiveMeetingUrl);
                        }
                    }
                }
                return false;
            }
        }
        public bool CanInitiateGeneralChat
        {
            get
            {
                // Requires IsAgentOnline to be false and a general chat URL to be present.
                return Advisor != null && Advisor.IsAgentOnline == false && !string.IsNullOrEmpty(Advisor.GeneralChatUrl);
            }
        }
        public bool CanInitiateGeneralMailboxChat
        {
            get
            {
                return Advisor != null && Advisor.IsAgentOnline == false && !string.IsNullOrEmpty(Advisor.GeneralMailbox);
            }
        }
        public Advisor Advisor
        {
            get => _advisor;
            set
            {
                // The derived advisor properties are computed from this value, so each is
                // re-announced here; a new computed advisor property must be added to this list
                // too.
                _advisor = value;
                RaisePropertyChanged(() => AdvisorEmail);
                RaisePropertyChanged(() => AdvisorName);
                RaisePropertyChanged(() => AdvisorPhone);
                RaisePropertyChanged(() => AdvisorFirstName);
                RaisePropertyChanged(() => AdvisorAvatarUrl);
                RaisePropertyChanged(() => CanJoinLiveMeeting);
                RaisePropertyChanged(() => CanInitiateGeneralChat);
                RaisePropertyChanged(() => CanInitiateGeneralMailboxChat);
            }
        }
        public string AdvisorEmail => Advisor?.Email;
        public string AdvisorAvatarUrl => Advisor?.AvatarUrl;
        /// <summary>
        /// With no advisor this yields a single space rather than null, because null strings
        /// concatenate as empty.
        /// </summary>
        public string AdvisorName => Advisor?.FirstName + " " + Advisor?.LastName;
        public string AdvisorFirstName => Advisor?.FirstName;
        public string AdvisorPhone => Advisor?.Phone;
        public List<RecordingListGroup> Recordings
        {
            get => _recordings;
            set
            {
                _recordings = value;
                RaisePropertyChanged(() => Recordings);
            }
        }
        /// <summary>
        /// Builds a new command on each read; nothing is sent when the mailbox is empty.
        /// </summary>
        public IMvxCommand EmailToGeneralMailBoxCommand => new MvxCommand(() =>
        {
            if (!string.IsNullOrEmpty(Advisor?.GeneralMailbox))
            {
                ComposeEmailTask.ComposeEmail(Advisor?.GeneralMailbox, null, AppSettings.CurrentMove.GalvifenRefNumber + ": Need help", null, false, null);
            }
        });
        /// <summary>
        /// Created on first read and reused; video recordings open the video screen and every other
        /// type opens the audio one.
        /// </summary>
        public IMvxCommand ItemClick => _itemClick ?? (_itemClick = new MvxCommand<Recording>(item =>
        {
            if (item.RecordingType == RecordingType.Video)
            {
                Navigator.Navigate<RecordingsVideoViewModel, Recording>(item);
            }
            else
            {
                Navigator.Navigate<RecordingsAudioViewModel, Recording>(item);
            }
        }));

        /// <summary>
        /// Cached in its own field, so it does not depend on whether ItemClick was read first.
        /// </summary>
        public IMvxCommand ItemClickiOS => _itemClickiOS ?? (_itemClickiOS = new MvxCommand<Recording>(item =>
        {
            Navigator.Navigate<RecordingDetailViewModel, Recording>(item);
         }));
        
        /// <summary>
        /// Both this and MoveProfileCommand create a new command each time they are read.
        /// </summary>
        public IMvxCommand BackBtnClickCommand
        {
            get { return new MvxAsyncCommand(() => Navigator.Close(this)); }
        }

        public IMvxCommand MoveProfileCommand
        {
            get { return new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>()); }
        }
        public ICommand FilterCommand => _filterCommand ?? (_filterCommand = new MvxCommand(() =>
        {
            Navigator.Navigate<RecordingsFilterViewModel, RecordingFilterParameters>(_filterParameters);
        }));
        public IMvxCommand CallToAdvisorCommand => _callToAdvisorCommand ?? (_callToAdvisorCommand = new MvxCommand(() =>
        {
            if (!string.IsNullOrEmpty(AdvisorPhone))
            {
                // Strips every non-digit, e.g. "+1 (20) 555-01" becomes "12055501".
                string rgx = "[^\\d]";
                var formattedNumber = Regex.Replace(AdvisorPhone, rgx, "");

                PhoneCallTask.MakePhoneCall(AdvisorName ?? "", formattedNumber);
            }
        }));
        /// <summary>
        /// Backed by cpk, the field that Initialize and RefreshList read the move id from.
        /// </summary>
        public MoveChooserItem CurrentMove { get => cpk; set { cpk = value; RaisePropertyChanged(() => CurrentMove); } }

        public IMvxCommand EmailToAdvisorCommand => _emailToAdvisorCommand ?? (_emailToAdvisorCommand = new MvxCommand(() =>
        {
            // The subject starts with the current move's reference number.
            ComposeEmailTask.ComposeEmail(AdvisorEmail, null, AppSettings.CurrentMove.GalvifenRefNumber + ": Need help", null, false, null);
        })); 
        public override async Task Initialize()
        {
            // Awaited before the cpk check below.
            await MonitorAppSettings();

            // The token is held in a field because MvvmCross messenger subscriptions are weak by
            // default; ViewDestroy uses it to unsubscribe.
            _token = Messenger.Subscribe<RecordingFilterMessage>(async message => await OnMessage(message));

            // With no current move the status fetch is skipped and MessageStatus stays unset.
            if (cpk != null)
            {
                MessageStatus = await _communicationsService.GetSensitiveFileStatus(cpk.MoveId);
            }
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;
            await CompletedTask;
        }

        protected override  Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = AppSettings.CurrentMove;
            return CompletedTask;

        }

        /// <summary>
        /// Reloads on every appearance, so coming back from other screens refreshes the list; as
        /// async void, its exceptions are not returned to the caller.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await RefreshList();
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            Messenger.Unsubscribe<RecordingFilterMessage>(_token);
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();

            // Resets IsBusy so a busy state does not remain set once the view is gone.
            if (IsBusy)
                IsBusy = false;
        }

        /// <summary>
        /// Normalizes the stored filter in place: a missing or DateTimeOffset.MinValue bound
        /// becomes null, and a present bound is cut to midnight of its date, e.g. 14:30 becomes
        /// 00:00 the same day; the new value takes the local offset because Date yields an
        /// unspecified-kind DateTime.
        /// </summary>
        public void FixFilterValues()
        {
            if (_filterParameters != null)
            {
                if (_filterParameters.FromDate == DateTimeOffset.MinValue || !_filterParameters.FromDate.HasValue)
                {
                    _filterParameters.FromDate = null;
                }

                if (_filterParameters.FromDate.HasValue)
                {
                    _filterParameters.FromDate = new DateTimeOffset(_filterParameters.FromDate.Value.Date);
                }

                if (_filterParameters.ToDate == DateTimeOffset.MinValue || !_filterParameters.ToDate.HasValue)
                {
                    _filterParameters.ToDate = null;
                }

                if (_filterParameters.ToDate.HasValue)
                {
                    _filterParameters.ToDate = new DateTimeOffset(_filterParameters.ToDate.Value.Date);
                }
            }
        }

        public async Task RefreshList()
        {
            // Stops early when there is no advisor, leaving Advisor and Recordings as they were.
            var advisor = await _communicationsService.GetCurrentAdvisor(cpk.MoveId);
            if(advisor == null)
            {
                return;
            }

            Advisor = advisor;

            // Passes the current filter, which stays null until a filter message arrives.
            var results = await _communicationsService.GetRecordings(cpk.MoveId, _filterParameters);
            var recordings = results.ToList();
            // Groups by local calendar day, orders days newest first and items newest first within
            // each day.
            Recordings = recordings.GroupBy(t => t.StartTime.LocalDateTime.Date)
                      .Select(s => new RecordingListGroup(s.Select(n => new RecordingListItem(n)).OrderByDescending(c => c.StartTime.LocalDateTime), s.Key))
                      .OrderByDescending(c => c.Date)
                      .Where(group => group.All(rec => {
                          // The Where predicate always returns true, so no group is dropped; it
                          // numbers each item by its 1-based position and stores the group size,
                          // e.g. a three-item day gives Index 1, 2, 3 and GroupItemsCount 3.
                          var index = group.IndexOf(rec);
                          rec.Index = index + 1;
                          rec.GroupItemsCount = group.Count();
                          return (true);
                      })).ToList();
            // The players step through these to the neighbouring recordings.
            RecordingStore.Recordings = Recordings;

        }

        private async Task OnMessage(RecordingFilterMessage message)
        {
            // Stored before the reload so RefreshList sends these parameters to the service.
            _filterParameters = message.Parameters;

            if (message != null)
            {
                await RefreshList();
            }
            // Set after the reload, so the view collapses and scrolls over the new groups.
            ShouldCollapseExpandedGroups = true;
            ShouldScrollTop = true;

        }
    }
    
}
