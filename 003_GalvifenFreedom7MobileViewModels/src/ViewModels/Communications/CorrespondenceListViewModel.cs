/*
 * Backs a correspondence screen that shows the current move's correspondence groups, newest first,
 * alongside the advisor's contact details and the ways to reach them. Initialize subscribes to
 * filter messages, starts watching app settings and loads the list. RefreshList fetches the
 * advisor for `_currentMove` and then the correspondence data, and it runs again each time the
 * view appears and whenever a filter message arrives. A filter message also raises flags that ask
 * the view to collapse groups and scroll to the top. The commands either start phone or email
 * tasks or navigate to the detail, chat, email, filter and move-info screens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.PhoneCall;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Core;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Text.RegularExpressions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class CorrespondenceListViewModel : BaseCorrespondenceViewModel
    {
		/// <summary>
		/// Resolved from the IoC container once, when the type is first used, and shared by every
		/// instance, so both tasks must already be registered by then.
		/// </summary>
		protected static readonly IMvxPhoneCallTask PhoneCallTask = Mvx.IoCProvider.Resolve<IMvxPhoneCallTask>();
		protected static readonly IMvxComposeEmailTask ComposeEmailTask = Mvx.IoCProvider.Resolve<IMvxComposeEmailTask>();

		/// <summary>
		/// Replaced whole by RefreshList rather than edited in place, so one change notification
		/// covers the list.
		/// </summary>
		List<CorrespondenceListGroup> _correspondence;

        /// <summary>
        /// Held from Initialize so that ViewDestroy can unsubscribe the same subscription.
        /// </summary>
        MvxSubscriptionToken _token;

        string _messageStatus;

        /// <summary>
        /// Set to true after a filter is applied; nothing here sets it back to false.
        /// </summary>
        bool _shouldScrollTop;

        bool _shouldCollapseExpandedGroups;

        Advisor _advisor;

        IMvxCommand _callToAdvisorCommand;



        public CorrespondenceListViewModel() { }




        public MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set
            {
                _currentMove = value;
                RaisePropertyChanged(() => CurrentMove);
            }
        }

        public string MessageStatus
        {
            get => _messageStatus;
            set => SetProperty(ref _messageStatus, value);
        }

        /// <summary>
        /// Reevaluated on each read but announced only when Advisor is set. A start time of 14:00
        /// local gives false at 13:59 until something re-raises the property.
        /// </summary>
        public bool CanJoinLiveMeeting
        {
            get
            {
                if (Advisor != null && Advisor.LiveMeetingStartTime.HasValue
                    && Advisor.LiveMeetingStartTime.Value.LocalDateTime <= DateTime.Now
                    && !String.IsNullOrEmpty(Advisor.LiveMeetingUrl))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Offered only while the agent is offline and a general chat URL exists.
        /// </summary>
        public bool CanInitiateGeneralChat
        {
            get
            {
                if (Advisor != null
                    && !Advisor.IsAgentOnline
                    && !String.IsNullOrEmpty(Advisor.GeneralChatUrl))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Same offline condition as general chat, but it needs a general mailbox address instead
        /// of a URL.
        /// </summary>
        public bool CanInitiateGeneralMailboxChat
        {
            get
            {
                if (Advisor != null
                    && !Advisor.IsAgentOnline
                    && !String.IsNullOrEmpty(Advisor.GeneralMailbox))
                    return true;
                else
                    return false;
            }
        }

        public string AdvisorTitle => TextSource.GetText("ADVISOR_TITLE");

        public string Title => TextSource.GetText("_MOBILE_CORRESPONDENCELISTTITLE");

        public bool ShouldScrollTop
        {
            get => _shouldScrollTop;
            set
            {
                _shouldScrollTop = value;
                RaisePropertyChanged(() => ShouldScrollTop);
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

        /// <summary>
        /// Every derived advisor property is computed from this field, so the setter raises each of
        /// them. It raises no notification for Advisor itself.
        /// </summary>
        public Advisor Advisor
        {
            get => _advisor;
            set
            {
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
        /// Never null: with no advisor, both parts concatenate as empty and the result is a single
        /// space.
        /// </summary>
        public string AdvisorName => Advisor?.FirstName + " " + Advisor?.LastName;
        public string AdvisorFirstName => Advisor?.FirstName;
        public string AdvisorPhone => Advisor?.Phone;

        public List<CorrespondenceListGroup> Correspondence
        {
            get => _correspondence;
            set
            {
                _correspondence = value;
                RaisePropertyChanged(() => Correspondence);
            }
        }

        /// <summary>
        /// Created once and cached. Removing every non-digit turns "+1 (555) 010-2000" into
        /// "15550102000". No call is made while the phone number is empty.
        /// </summary>
        public IMvxCommand CallToAdvisorCommand => _callToAdvisorCommand ?? (_callToAdvisorCommand = new MvxCommand(() =>
        {
			if (!String.IsNullOrEmpty(AdvisorPhone))
			{
				var sanatizedPhone = Regex.Replace(AdvisorPhone, @"[^\d]", "");
				PhoneCallTask.MakePhoneCall(AdvisorName ?? "", sanatizedPhone);
			}
		}));

        /// <summary>
        /// A new command is built on each read. The subject prefix comes from
        /// AppSettings.CurrentMove, not from the CurrentMove property.
        /// </summary>
        public IMvxCommand EmailToAdvisorCommand => new MvxCommand(() =>
        {
            ComposeEmailTask.ComposeEmail(AdvisorEmail, null, $"{AppSettings.CurrentMove.GalvifenRefNumber}: Need help", null, false);
        });

        public IMvxCommand EmailToGeneralMailBoxCommand => new MvxCommand(() =>
        {
            if (!String.IsNullOrEmpty(Advisor?.GeneralMailbox))
            {
                ComposeEmailTask.ComposeEmail(Advisor?.GeneralMailbox, null, $"{AppSettings.CurrentMove.GalvifenRefNumber}: Need help", null, false);
            }
        });

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>());

        /// <summary>
        /// Passes the current filter parameters so the filter screen starts from them.
        /// </summary>
        public IMvxCommand FilterCommand => new MvxCommand(() => Navigator.Navigate<CorrespondenceFilterViewModel, CorrespondenceFilterParameters>(_filterParameters));

        /// <summary>
        /// Passes only the enclosing group. ItemClick passes the group and the tapped item, and
        /// picks the chat or email screen by type.
        /// </summary>
        public IMvxCommand ItemClickiOS => new MvxCommand<CorrespondenceListItem>((item) =>
        {
            var toPass = GetGroup(item, Correspondence);
            Navigator.Navigate<CorrespondenceDetailViewModel, CorrespondenceListGroup>(toPass);
        });

        public IMvxCommand ItemClick => new MvxCommand<CorrespondenceListItem>((item) =>
        {
            var toPass = Tuple.Create(GetGroup(item, Correspondence), item);
            if (item.CorrespondenceType == CorrespondenceType.Chat)
                Navigator.Navigate<CorrespondenceChatViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(toPass);
            else
                Navigator.Navigate<CorrespondenceEmailViewModel, Tuple<CorrespondenceListGroup, CorrespondenceListItem>>(toPass);
        });



        /// <summary>
        /// RefreshList reads `_currentMove.MoveId`, which the settings hooks below fill from
        /// AppSettings, so the settings watch runs first. The result of the version check is not
        /// used here.
        /// </summary>
        public override async Task Initialize()
        {
            _token = Messenger.Subscribe<CorrespondenceFilterMessage>(OnFilterMessageReceived);
            await MonitorAppSettings();
            await RefreshList();
            await AppSettings.AppSettingsApi.GetLatestVersionAsync();
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            // Clears the busy flag when the view leaves, whether or not a refresh is still
            // running.
            IsBusy = false;
        }

        protected override Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;
            return CompletedTask;
        }

        protected override Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = AppSettings.CurrentMove;
            return CompletedTask;
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            Messenger.Unsubscribe<CorrespondenceFilterMessage>(_token);
        }

        /// <summary>
        /// Messenger callbacks return void, so this async void wrapper awaits the real handler. Its
        /// exceptions cannot reach the publisher.
        /// </summary>
        async private void OnFilterMessageReceived(CorrespondenceFilterMessage message)
        {
            await OnMessage(message);
        }

        /// <summary>
        /// Stores the parameters before refreshing so that RefreshList sees them. The flags are
        /// raised afterwards, so collapsing and scrolling apply to the new list.
        /// </summary>
        private async Task OnMessage(CorrespondenceFilterMessage message)
        {
            _filterParameters = message.Parameters;
            await RefreshList();
            ShouldCollapseExpandedGroups = true;
            ShouldScrollTop = true;
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await RefreshList();
        }

        /// <summary>
        /// A MinValue date means "no date" and becomes null. Any other date is cut to midnight;
        /// because `.Date` yields a DateTime, converting it back applies the local offset. A
        /// FromDate of 14:30 on a day becomes 00:00 that day.
        /// </summary>
        public void FixFilterValues()
        {
            if (_filterParameters != null)
            {
                if (_filterParameters.FromDate == DateTimeOffset.MinValue)
                {
                    _filterParameters.FromDate = null;
                }

                if (_filterParameters.FromDate != null)
                {
                    _filterParameters.FromDate = _filterParameters.FromDate.Value.Date;
                }

                if (_filterParameters.ToDate == DateTimeOffset.MinValue)
                {
                    _filterParameters.ToDate = null;
                }

                if (_filterParameters.ToDate != null)
                {
                    _filterParameters.ToDate = _filterParameters.ToDate.Value.Date;
                }
            }
        }

        /// <summary>
        /// The advisor is loaded before the data, and the groups are then sorted by their Date,
        /// newest first, before replacing Correspondence.
        /// </summary>
        public async Task RefreshList()
        {
            Advisor = await _communicationsService.GetCurrentAdvisor(_currentMove.MoveId);
            var correspondences = await GetCorrespondenceData();

            var orderedCorrespondences = correspondences
                .OrderByDescending(c => c.Date);

            Correspondence = orderedCorrespondences.ToList();
        }
	}
}
