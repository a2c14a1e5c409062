/*
 * Backs the communications screen: it shows the current move's advisor contact details and a fixed
 * menu of four communication sections, and turns taps into phone, email, in-browser or navigation
 * actions. Start or Initialize, whichever runs first, starts MonitorAppSettings once. The
 * overrides OnCurrentMoveSettingInit and OnCurrentMoveSettingChanged fetch the advisor and the
 * message status from ICommunicationsService. ReadAdvisor copies the advisor into bindable
 * properties. The Can… flags derived from those properties gate the live-meeting and general-chat
 * commands and pick the general button's title.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using MvvmCross.Plugin.Email;
using MvvmCross.Plugin.PhoneCall;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using MvvmCross.Plugin.WebBrowser;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class CommunicationViewModel : BaseViewModel
    {
        /// <summary>
        /// A menu entry whose title and icon name drive display, while Navigate lets SelectCommand
        /// open the entry's screen without knowing its view model type.
        /// </summary>
        public interface Item
        {
            string Title { get; set; }
            string LeftIconFileName { get; set; }
            Task Navigate(IMvxNavigationService navigator);
        }


        public List<Item> Items
        {
            get
            {
                // A new list is built on every read, so each title is looked up through TextSource
                // in the language current at that moment; each entry navigates to the view model
                // given as its type argument.
                var items = new List<Item>
                {
                    new Item<SessionListViewModel> { Title=TextSource.GetText("PLANNING_SESSIONS") , LeftIconFileName="headset" } ,
                    new Item<CorrespondenceListViewModel> { Title=TextSource.GetText("_MOBILE_CORRESPONDENCE") , LeftIconFileName="email" } ,
                    new Item<RecordingListViewModel> { Title=TextSource.GetText("_MOBILE_RECORDINGS") , LeftIconFileName="recordings" },
                    new Item<NotificationListViewModel> { Title=TextSource.GetText("_MOBILE_NOTIFICATIONS") , LeftIconFileName="notification" }   };
                return items;
            }
        }

        /// <summary>
        /// Ties a menu entry to a view model type; Navigate opens that view model through the
        /// navigator without passing any parameter.
        /// </summary>
        class Item<TViewModel> : Item where TViewModel : IMvxViewModel
        {
            public string Title { get; set; }
            public string LeftIconFileName { get; set; }

            public Task Navigate(IMvxNavigationService navigator)
            {
                return navigator.Navigate<TViewModel>();
            }
        }

        private ICommunicationsService _communicationsService;

        /// <summary>
        /// Static initializers run once, when the type is first initialized, so the IoC container
        /// must already hold these registrations before any CommunicationViewModel is used.
        /// </summary>
        protected static readonly IMvxPhoneCallTask PhoneCallTask = Mvx.IoCProvider.Resolve<IMvxPhoneCallTask>();
        protected static readonly IMvxComposeEmailTask ComposeEmailTask = Mvx.IoCProvider.Resolve<IMvxComposeEmailTask>();
        
        private string _advisor;

        public string IsAllowedToCommunicate
        { get => _isAllowedToCommunicate; set => SetProperty(ref _isAllowedToCommunicate, value, nameof(IsAllowedToCommunicate));
        }

        private string _isAllowedToCommunicate;

        private bool _initialized;

        private MoveChooserItem _currentMove;

        public MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set => SetProperty(ref _currentMove, value, nameof(CurrentMove));
        }

        /// <summary>
        /// Reads AppSettings.CurrentMove directly rather than the CurrentMove property, so it
        /// follows the setting even before OnCurrentMoveSettingChanged copies it; a move with
        /// reference R1 gives "R1: " followed by the localized help text.
        /// </summary>
        public string EmailSubject => $"{AppSettings.CurrentMove.GalvifenRefNumber}: {TextSource.GetText("ACCOUNT_NEEDHELP")}";

        public string MettingButtonName
        {
            get => _btnMeeting;
            set => SetProperty(ref _btnMeeting, value, nameof(MettingButtonName));
        }
        public string AdvisorT
        {
            get => _advisor;
            set => SetProperty(ref _advisor, value, nameof(AdvisorT));
        }
        public string MessageStatus
        {
            get => _messageStatus;
            set => SetProperty(ref _messageStatus, value, nameof(MessageStatus));
        }
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value, nameof(Name));
        }

        public string Phone
        {
            get => _phone;
            set => SetProperty(ref _phone, value, nameof(Phone));
        }

        public string Email
        {
            get => _email;
            set => SetProperty(ref _email, value, nameof(Email));
        }

        public string Chat
        {
            get => _chat;
            set => SetProperty(ref _chat, value, nameof(Chat));
        }

        public string ChatURL
        {
            get => _chatUrl;
            set => SetProperty(ref _chatUrl, value, nameof(ChatURL));
        }

        public string AvatarURL
        {
            get => _avatarURL;
            set => SetProperty(ref _avatarURL, value, nameof(AvatarURL));
        }

        public bool IsAgentOnline
        {
            get => _isAgentOnline;
            set => SetProperty(ref _isAgentOnline, value, nameof(IsAgentOnline));
        }

        public string LiveMeetingUrl
        {
            get => _liveMeetingUrl;
            set => SetProperty(ref _liveMeetingUrl, value, nameof(LiveMeetingUrl));
        }

        public string GeneralChatUrl
        {
            get => _generalChatUrl;
            set => SetProperty(ref _generalChatUrl, value, nameof(GeneralChatUrl));
        }

        public string GeneralMailBox
        {
            get => _generalMailBox;
            set => SetProperty(ref _generalMailBox, value, nameof(GeneralMailBox));
        }

        public DateTimeOffset? LiveMeetingStartTime
        {
            get => _liveMeetingStartTime;
            set => SetProperty(ref _liveMeetingStartTime, value, nameof(LiveMeetingStartTime));
        }

        private string _messageStatus;
        private string _name;
        private string _avatarURL;
        private string _chat;
        private string _chatUrl;
        private string _phone;
        private string _email;
        private bool _isAdvisorExist;
        private string _btnMeeting;
        private bool _isAgentOnline;
        private string _liveMeetingUrl;
        private string _generalChatUrl;
        private string _generalMailBox;
        private DateTimeOffset? _liveMeetingStartTime;
        private readonly IMvxWebBrowserTask _webBrowser;

        public bool IsAdvisorExist
        {
            get => _isAdvisorExist;
            // The three notifications are raised on every assignment, even when SetProperty finds
            // the value unchanged, so bindings to the Can… flags refresh whenever this is set; the
            // IsAgentOnline and URL setters do not raise them.
            set
            {
                SetProperty(ref _isAdvisorExist, value, nameof(IsAdvisorExist));
                RaisePropertyChanged(() => CanJoinLiveMeeting);
                RaisePropertyChanged(() => CanInitiateGeneralChat);
                RaisePropertyChanged(() => CanInitiateGeneralMailboxChat);
            }
        }

        public IMvxCommand MoveInfoCommand
        {
            get
            {
                // A new command object is created on every read of this property, unlike
                // SelectCommand, which is cached.
                return new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<MoveInfoViewModel>();
                });
            }
        }

        public IMvxCommand CallToAdvisorCommand
        {
            get
            {
                // Name is passed as the display name and Phone as the number; both stay null until
                // ReadAdvisor has filled them.
                return new MvxCommand(() => PhoneCallTask.MakePhoneCall(Name, Phone));
            }
        }

        public IMvxCommand EmailToAdvisorCommand
        {
            get
            {
                return new MvxCommand(() => ComposeEmailTask.ComposeEmail(Email));
            }
        }

        public IMvxCommand ChatToAdvisorCommand
        {
            get
            {
                return new MvxCommand(() => ComposeEmailTask.ComposeEmail(Email));
            }
        }

        public IMvxCommand JoinLiveMittingCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    // The command is built without a can-execute predicate, so the condition is
                    // checked here at execution time and a tap does nothing when joining is not
                    // possible.
                    if (CanJoinLiveMeeting) 
                    {
                        _webBrowser.ShowWebPage(LiveMeetingUrl);
                    }
                });
            }
        }
        

        public IMvxCommand GeneralChatCommand
        {
            get
            {
                return new MvxCommand(() => {
                    if (CanInitiateGeneralChat)
                    {
                        _webBrowser.ShowWebPage(GeneralChatUrl);
                    }
                });
            }
        }

        public bool CanJoinLiveMeeting
        {
            // Live meeting needs the agent online, while both general options need it offline, so
            // CanJoinLiveMeeting and the general flags are never true together; e.g. with the
            // agent online and a meeting URL set, only this flag is true.
            get => IsAdvisorExist && IsAgentOnline && !string.IsNullOrEmpty(LiveMeetingUrl);
        }

        public bool CanInitiateGeneralChat
        {
            get => IsAdvisorExist && !IsAgentOnline && !string.IsNullOrEmpty(GeneralChatUrl);
        }

        public bool CanInitiateGeneralMailboxChat
        {
            get => IsAdvisorExist && !IsAgentOnline && !string.IsNullOrEmpty(GeneralMailBox);
        }

        public string GeneralButtonTitle
        {
            // With the agent offline, a chat URL and an empty mailbox, chat is possible and
            // mailbox is not, giving the chat title; if both URLs are set, or the agent is online,
            // the mailbox title is shown.
            get => (CanInitiateGeneralChat == false) || CanInitiateGeneralMailboxChat == true ? GeneraMailBoxTitle : GeneralChatTitle;
        }

        public string Title => TextSource.GetText("_MOBILE_COMMUNICATIONS");
        public string GeneraMailBoxTitle => TextSource.GetText("ADVISOR_GENERALMAILBOX");
        public string GeneralChatTitle => TextSource.GetText("ADVISOR_GENERALCHAT");        

        public CommunicationViewModel(ICommunicationsService communicationsService,IMvxWebBrowserTask webBrowser)
        {
            _communicationsService = communicationsService;
            _webBrowser = webBrowser;
        }

        /// <summary>
        /// The move is copied into the bindable property first, then the advisor and message status
        /// are reloaded for it.
        /// </summary>
        protected async override Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = AppSettings.CurrentMove;
            await OnCurrentMoveSettingInit();
        }

        /// <summary>
        /// Start and Initialize may both run; _initialized makes MonitorAppSettings subscribe only
        /// once, whichever comes first.
        /// </summary>
        /// <summary>
        /// The current move's advisor and its message status are read when the move is known.
        /// </summary>
        protected async override Task OnCurrentMoveSettingInit()
        {
            // The advisor is read before the message status, and both requests use the same move
            // id.
            ReadAdvisor(await _communicationsService.GetCurrentAdvisor(cpk.MoveId));
            MessageStatus = await _communicationsService.GetSensitiveFileMessage(cpk.MoveId);
        }

        public async override void Start()
        {
            // Shares the _initialized guard with Initialize, so monitoring starts once whichever
            // of the two runs first.
            if (_initialized == false)
            {
                _initialized = true;
                await MonitorAppSettings();
            }
        }

        public override async Task Initialize()
        {
            if (_initialized == false)
            {
                _initialized = true;
                await MonitorAppSettings();
            }
            await CompletedTask;
        }

        /// <summary>
        /// Expects a non-null advisor, since every field is read from it. Name joins first and last
        /// name with a space. IsAdvisorExist is set last so the notifications it raises for the
        /// Can… flags run after IsAgentOnline and the URLs already hold the new values.
        /// </summary>
        private void ReadAdvisor(Advisor advisor)
        {
            Email = advisor.Email;
            Phone = advisor.Phone;
            Name = $"{advisor.FirstName} {advisor.LastName}";
            AdvisorT = TextSource.GetText("ADVISOR_TITLE");
            Chat = $"{TextSource.GetText("ADVISOR_CHATWITH")} {advisor.FirstName}";
            MettingButtonName = TextSource.GetText("ADVISOR_JOINMEETINGBTN");
            ChatURL = advisor.GeneralChatUrl;
            AvatarURL = advisor.AvatarUrl;
            IsAgentOnline = advisor.IsAgentOnline;
            LiveMeetingUrl = advisor.LiveMeetingUrl;
            LiveMeetingStartTime = advisor.LiveMeetingStartTime;
            GeneralChatUrl = advisor.GeneralChatUrl;
            GeneralMailBox = advisor.GeneralMailbox;
            IsAdvisorExist = true;
        }

        private IMvxCommand<Item> _selectCommand;

        public IMvxCommand<Item> SelectCommand
        {
            get
            {
                // Created on first read and reused afterwards; each tap delegates to the selected
                // item's own Navigate, so the command needs no knowledge of the target view model.
                _selectCommand = _selectCommand ?? new MvxAsyncCommand<Item>(async item =>
                {                    
                    await item.Navigate(Navigator);
                });
                return _selectCommand;
            }
        }

        protected async override Task OnCurrentLanguageChanged()
        {
            // Only the message status is refetched on a language change; the advisor labels built
            // by ReadAdvisor keep their earlier text until the advisor is read again.
            var msgstatus = await _communicationsService.GetSensitiveFileMessage(cpk.MoveId);
            MessageStatus = msgstatus;
        }
    }
}
