/*
 * Shows the current move's notifications grouped by calendar day, newest first, next to that
 * move's advisor and ways to reach them by phone, email, live meeting or chat. RefreshList fetches
 * the advisor and the notifications from the communications service using CurrentMove and the
 * stored filter, builds the day groups, then assigns Advisor and Notifications. It runs each time
 * the view appears, when the current move changes, and after a NotificationFilterMessage arrives,
 * which NotificationsFilterViewModel publishes on submit. Initialize subscribes to that message
 * and sets CurrentMove; ViewDestroy unsubscribes. CurrentMove must be set before RefreshList or
 * SetNotificationRead, because both read CurrentMove.MoveId.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using MvvmCross.Plugin.PhoneCall;
using MvvmCross.Plugin.Email;
using MvvmCross;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using MvvmCross.Plugin.Messenger;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications
{
    public class NotificationListViewModel : BaseViewModel
    {
        /// <summary>
        /// Each constructor call overwrites this, so it points at the most recently created
        /// instance, not necessarily the one on screen.
        /// </summary>
        public static NotificationListViewModel Instance;

        private ICommunicationsService _communicationsService;
        private List<NotificationListGroup> _notifications;

        /// <summary>
        /// Null means no filter: it is passed as is to GetNotifications and to the filter screen.
        /// After a submit it holds the same object the filter screen edited, because the message
        /// carries that object itself.
        /// </summary>
        private NotificationFilterParameters _filterParameters = null;
        /// <summary>
        /// The MvvmCross messenger holds subscriptions weakly by default, so this token must stay
        /// referenced for the subscription to live; ViewDestroy also uses it to unsubscribe.
        /// </summary>
        private MvxSubscriptionToken _token;

        private MoveChooserItem currentMove;
        private string _messageStatus;
        private bool _shouldScrollTop;
        private bool _shouldCollapseExpandedGroups;

        private Advisor _advisor;

        /// <summary>
        /// Static initializers resolve these once, when the type is first used, so both plugins
        /// must already be registered in the IoC container by then.
        /// </summary>
        protected static readonly IMvxPhoneCallTask PhoneCallTask = Mvx.IoCProvider.Resolve<IMvxPhoneCallTask>();
        protected static readonly IMvxComposeEmailTask ComposeEmailTask = Mvx.IoCProvider.Resolve<IMvxComposeEmailTask>();

        public NotificationListViewModel(ICommunicationsService communicationsService)
        {
            Instance = this;
            _communicationsService = communicationsService;
        }

        public string AdvisorTitle => TextSource.GetText("ADVISOR_TITLE");
        public string Title => TextSource.GetText("_MOBILE_NOTIFICATIONLISTTITLE");

        public MoveChooserItem CurrentMove
        {
            get => currentMove;
            set
            {
                currentMove = value;
                RaisePropertyChanged(() => CurrentMove);
            }
        }

        public string MessageStatus
        {
            get => _messageStatus;
            set
            {
                SetProperty(ref _messageStatus, value);
            }
        }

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
        /// This is async void, so callers cannot await it or catch its exceptions. It neither
        /// refreshes Notifications nor changes any item's IsViewed locally.
        /// </summary>
        public async void SetNotificationRead(int notificationId)
        {
            await _communicationsService.SetNotificationRead(CurrentMove.MoveId, notificationId);
        }

        public bool CanJoinLiveMeeting
        {
            // True only when the start time has passed in device local time and a meeting URL
            // exists. For example, a 10:00 start read at 09:59 gives false. Nothing re-raises it
            // as time passes; it changes only when Advisor is set or the view reads it again.
            get
            {
                if (Advisor != null)
                    if (Advisor.LiveMeetingStartTime.HasValue)
                        if (Advisor.LiveMeetingStartTime.Value.LocalDateTime <= DateTime.Now)
                            return !string.IsNullOrEmpty(Advisor.LiveMeetingUrl);

                return false;
            }
        }

        /// <summary>
        /// Both chat flags are offered only while the agent is not online.
        /// </summary>
        public bool CanInitiateGeneralChat => Advisor != null && !Advisor.IsAgentOnline && !string.IsNullOrEmpty(Advisor.GeneralChatUrl);

        public bool CanInitiateGeneralMailboxChat => Advisor != null && !Advisor.IsAgentOnline && !string.IsNullOrEmpty(Advisor.GeneralMailbox);

        public Advisor Advisor
        {
            get => _advisor;
            // Raises change notifications for each derived advisor property so bindings re-read
            // them; it raises none for Advisor itself.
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
        /// With no advisor this gives a single space, not null. A missing part becomes empty, so
        /// first name "Ann" with a null last name gives "Ann ".
        /// </summary>
        public string AdvisorName => Advisor?.FirstName + " " + Advisor?.LastName;
        public string AdvisorFirstName => Advisor?.FirstName;
        public string AdvisorPhone => Advisor?.Phone;

        public List<NotificationListGroup> Notifications
        {
            get => _notifications;

            set
            {
                _notifications = value;
                RaisePropertyChanged(() => Notifications);
            }
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new command. The subject uses
        /// AppSettings.CurrentMove, not the CurrentMove property.
        /// </summary>
        public IMvxCommand EmailToGeneralMailBoxCommand => new MvxCommand(() =>
        {
            if (!string.IsNullOrEmpty(Advisor?.GeneralMailbox))
                ComposeEmailTask.ComposeEmail(Advisor?.GeneralMailbox
                                             , null
                                             , AppSettings.CurrentMove.GalvifenRefNumber + ": Need help");
        });

        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>());

        /// <summary>
        /// Hands the current filter, which may be null, to the filter screen; the result comes back
        /// through NotificationFilterMessage, not through a navigation result.
        /// </summary>
        public IMvxCommand FilterCommand => new MvxCommand(() => Navigator.Navigate<NotificationsFilterViewModel, NotificationFilterParameters>(_filterParameters));

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        /// <summary>
        /// Subscribes before setting the move. It loads no data; the first fetch happens in
        /// ViewAppearing.
        /// </summary>
        public override async Task Initialize()
        {
            _token = Messenger.Subscribe<NotificationFilterMessage>(OnFilterMessageReceived);
            await OnCurrentMoveSettingInit();
        }

        /// <summary>
        /// Only copies the move; the list is fetched when the view appears.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;

            await CompletedTask;
        }

        protected override async Task OnCurrentMoveSettingChanged()
        {
            CurrentMove = AppSettings.CurrentMove;
            await RefreshList();
        }

        /// <summary>
        /// Refetches every time the view appears, using the current filter. Being async void, any
        /// service failure here is not returned to a caller.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            await RefreshList();
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();

            Messenger.Unsubscribe<NotificationFilterMessage>(_token);
        }

        private IMvxCommand _callToAdvisorCommand;

        /// <summary>
        /// Unlike the other commands, this one is cached in a field and reused.
        /// </summary>
        public IMvxCommand CallToAdvisorCommand => _callToAdvisorCommand
                ?? (_callToAdvisorCommand = new MvxCommand(() =>
                {
                    if (!string.IsNullOrEmpty(AdvisorPhone))
                    {
                        var title = AdvisorName ?? "";
                        // Keeps only digits, so "(555) 123-4567" becomes "5551234567"; a leading
                        // "+" is dropped as well.
                        var phone = Regex.Replace(AdvisorPhone, @"[^\d]", "");
                        PhoneCallTask.MakePhoneCall(title, phone);
                    }
                }));

        public IMvxCommand EmailToAdvisorCommand => new MvxCommand(() =>
        {
            ComposeEmailTask.ComposeEmail(AdvisorEmail
                                         , null
                                         , AppSettings.CurrentMove.GalvifenRefNumber + ": Need help");
        });

        /// <summary>
        /// Turns the sentinel DateTime.MinValue (in UTC) into null and cuts any remaining value to
        /// its calendar day. For example, 14:30 becomes midnight of the same day. Because
        /// DateTimeOffset.Date returns an unspecified-kind DateTime, the stored value takes the
        /// local offset.
        /// </summary>
        public void FixFilterValues()
        {
            if (_filterParameters != null)
            {
                if (_filterParameters.FromDate == DateTime.MinValue.ToUniversalTime()) _filterParameters.FromDate = null;
                if (_filterParameters.FromDate.HasValue) _filterParameters.FromDate = _filterParameters.FromDate.Value.Date;

                if (_filterParameters.ToDate == DateTime.MinValue.ToUniversalTime()) _filterParameters.ToDate = null;
                if (_filterParameters.ToDate.HasValue) _filterParameters.ToDate = _filterParameters.ToDate.Value.Date;
            }
        }

        /// <summary>
        /// Both service calls finish before any property changes. If either call throws, Advisor
        /// and Notifications keep their old values.
        /// </summary>
        public async Task RefreshList()
        {
            var advisor = await _communicationsService.GetCurrentAdvisor(CurrentMove.MoveId);
            var notifications = await _communicationsService.GetNotifications(CurrentMove.MoveId, _filterParameters);

            // Drops items whose date is the default minimum and keeps one key per calendar day.
            var groupedList = notifications.Where(s => s.Date.Date > DateTime.MinValue)
                            .GroupBy(t => t.Date.Date)
                            .Select(s => s.Key).ToList();

            // Sorts day keys newest first by swapping the compare order.
            groupedList.Sort((t1, t2) => t2.CompareTo(t1));


            var finalList = new List<NotificationListGroup>();

            groupedList.ForEach(s =>
            {
                var listGroup = new NotificationListGroup();
                listGroup.Date = s;
                // Scans the full notification list once for each day, so the cost grows with days
                // times items.
                var items = notifications.Where(t => t.Date.Date == s.Date).ToList();
                // A group's unread count covers only items whose IsViewed is false. For example,
                // three items with one viewed give 2.
                listGroup.UnreadCount = items.Where(r => r.IsViewed == false).ToList().Count;

                var notifs = new List<NotificationListItem>();

                items.ForEach(t =>
                {
                    var notif = new NotificationListItem
                    {
                        NotificationId = t.NotificationId,
                        Title = t.Title,
                        Text = t.Text,
                        Date = t.Date,
                        IsViewed = t.IsViewed
                    };

                    notifs.Add(notif);
                });

                // Within a day, the newest notification comes first, compared by full timestamp.
                notifs.Sort((t1, t2) => t2.Date.CompareTo(t1.Date));

                listGroup.AddRange(notifs);

                finalList.Add(listGroup);
            });

            // Keeps the groups newest day first by their Date.
            finalList.Sort((t1, t2) => t2.Date.CompareTo(t1.Date));

            // Assigning Advisor raises all its dependent properties; the list is assigned last, as
            // one new object, so bindings see it only once it is complete.
            Advisor = advisor;

            Notifications = finalList;
        }

        /// <summary>
        /// Stores the new filter, reloads, then sets the UI flags. Their setters raise a change
        /// even when the value is already true, so each filter submit tells the view again to
        /// collapse groups and scroll to the top.
        /// </summary>
        private async Task OnMessage(NotificationFilterMessage message)
        {
            _filterParameters = message.Parameters;

            await RefreshList();

            ShouldCollapseExpandedGroups = true;

            ShouldScrollTop = true;
        }

        /// <summary>
        /// Messenger.Subscribe takes an Action, so this async void method adapts the Task-returning
        /// handler to it.
        /// </summary>
        private async void OnFilterMessageReceived(NotificationFilterMessage message)
        {
            await OnMessage(message);
        }
    }
}
