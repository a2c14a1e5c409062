/*
 * Builds the side menu's groups and tracks the active one in two ways: with an Active flag and
 * with an "_active" suffix on its icon. It also keeps the notifications badge matched to the
 * server's count. The constructor subscribes to active-item and notification-count messages, and
 * ViewDestroy unsubscribes from both. Initialize builds the groups and marks Dashboard before
 * monitoring settings. A language change rebuilds every group under the new texts and marks the
 * section that was active again. Commands cover fixed destinations, the relocation policy page and
 * sign-out.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MovePlanner;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Notifications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Support;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu
{
    /// <summary>
    /// The main side menu: one group per section, the active one marked, the notifications count on
    /// its group, and sign-out.
    /// </summary>
    public class MenuViewModel : BaseViewModel
    {
        private readonly IAuthTokenRequestService _requestTokenService;
        private readonly INotificationService _notificationService;
        private readonly ILanguageService _languageService;
        /// <summary>
        /// The tokens are kept in fields because the MvvmCross messenger's default subscription
        /// lives only as long as its token is referenced.
        /// </summary>
        private readonly MvxSubscriptionToken _activeMenuItemToken;
        private readonly MvxSubscriptionToken _notificationsCountToken;
        private ObservableCollection<MenuListGroup> _items;
        private string _appVersion;

        /// <summary>
        /// Raised after a floating action of the menu has run, so the view can close the drawer.
        /// </summary>
        public event EventHandler FabClickDone;

        public MenuViewModel(IAuthTokenRequestService requestTokenService, INotificationService notificationService, ILanguageService languageService)
        {
            _requestTokenService = requestTokenService;
            _notificationService = notificationService;
            _languageService = languageService;
            // Any sender can move the highlight without navigating.
            _activeMenuItemToken = Messenger.Subscribe<ActiveMenuItemChangedMessage>(message => SetActiveItem(message.MenuType));
            // Each update message makes this view model read the count from the server again; the
            // message itself carries no count that is used.
            _notificationsCountToken = Messenger.Subscribe<UpdateNotificationsCountMessage>(async message => await LaunchServAction(RefreshNotificationsCount, false));
        }

        public ObservableCollection<MenuListGroup> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public string AppVersion
        {
            get => _appVersion;
            set => SetProperty(ref _appVersion, value);
        }

        public override async Task Initialize()
        {
            // Items has to exist before SetActiveItem runs, because SetActiveItem does nothing
            // while Items is null.
            Items = CreateItems();
            SetActiveItem(MenuType.Dashboard);
            await MonitorAppSettings(true);
        }

        /// <summary>
        /// The badge is first loaded here, once the move settings are ready.
        /// </summary>
        protected override Task OnCurrentMoveSettingInit() => RefreshNotificationsCount();

        protected override Task OnCurrentLanguageChanged()
        {
            // The active section is read before rebuilding, because the new groups start unmarked
            // with plain icons; Dashboard is the fallback. For example, if Trips was active, the
            // rebuilt Trips group gets the icon "menu_trips_active".
            var active = Items.FirstOrDefault(g => g.Active)?.Type ?? MenuType.Dashboard;
            // A rebuild is needed because each group reads its text once, when it is created.
            Items = CreateItems();
            SetActiveItem(active);
            return RefreshNotificationsCount();
        }

        /// <summary>
        /// Each group holds the view model it opens; MyRelocationPolicy, Support and SignOut run
        /// their commands instead.
        /// </summary>
        private ObservableCollection<MenuListGroup> CreateItems()
        {
            // IoCConstruct creates a new view model for each group every time the list is built,
            // so a language change also replaces those instances.
            MenuListGroup Group<TViewModel>(string textKey, string icon, MenuType type, bool dividerAfter = false) where TViewModel : class, IMvxViewModel
            {
                return new MenuListGroup(Enumerable.Empty<MenuListItem>(), this, Mvx.IoCProvider.IoCConstruct<TViewModel>(), TextSource.GetText(textKey), icon, type, dividerAfter);
            }

            // A group built this way holds a null view model.
            MenuListGroup Action(string textKey, string icon, MenuType type)
            {
                return new MenuListGroup(Enumerable.Empty<MenuListItem>(), this, null, TextSource.GetText(textKey), icon, type);
            }

            // The collection's order is the menu's order: 13 groups with view models and 3 action
            // entries. Only the Knowledge Centre group sets dividerAfter. The planning sessions
            // entry takes its text from a dashboard key.
            return new ObservableCollection<MenuListGroup>
            {
                Group<DashboardViewModel>("MENU_DASHBOARD", "menu_dashboard", MenuType.Dashboard),
                Group<MovePlannerViewModel>("MENU_MOVEPLANNER", "menu_move_planner", MenuType.MovePlanner),
                Group<TasksMainViewModel>("MENU_TASKS", "menu_tasks", MenuType.Tasks),
                Group<TripListViewModel>("MENU_TRIPS", "menu_trips", MenuType.Trips),
                Group<FinancesViewModel>("MENU_FINANCES", "menu_finances", MenuType.Finances),
                Group<SupplierMainViewModel>("MENU_SUPPLIERS", "menu_suppliers", MenuType.Suppliers),
                Group<DestinationViewModel>("MENU_DESTINATION", "menu_destination", MenuType.Destination),
                Group<CommunicationViewModel>("MENU_COMMUNICATIONS", "menu_communications", MenuType.Communication),
                Group<NotificationsMainViewModel>("MENU_NOTIFICATIONS", "menu_notifications", MenuType.Notifications),
                Group<SessionListViewModel>("DASHBOARD_PLANNINGSESSIONTITLE", "menu_planning_sessions", MenuType.PlanningSessions),
                Group<DocumentListViewModel>("MENU_DOCUMENTS", "menu_documents", MenuType.Documents),
                Group<KnowledgeCenterViewModel>("MENU_KNOWLEDGECENTRE", "menu_knowledge_centre", MenuType.KC, true),
                Action("MENU_RELOCATIONPOLICY", "menu_relocation_policy", MenuType.MyRelocationPolicy),
                Group<HelpViewModel>("MENU_HELP", "menu_help", MenuType.Help),
                Action("SUPPORT", "menu_support", MenuType.Support),
                Action("PROFILE_SIGNOUTBTN", "menu_sign_out", MenuType.SignOut)
            };
        }

        private async Task RefreshNotificationsCount()
        {
            // Returns without a call while the list is not yet built or cpk is null.
            var group = Items?.FirstOrDefault(g => g.Type == MenuType.Notifications);
            if (group == null || cpk == null)
            {
                return;
            }
            var count = await _notificationService.GetNotificationsCount(cpk.MoveId);
            // A count of 0 clears the text to null, while 3 becomes "3".
            group.NotificationsCount = count > 0 ? count.ToString() : null;
        }

        /// <summary>
        /// Opens the view model of the chosen entry.
        /// </summary>
        public void SelectItem(IMvxViewModel viewModel, object parameter)
        {
            // Opens the given instance rather than a type, so the view model that the group built
            // in CreateItems is the one shown.
            Navigator.Navigate(viewModel);
        }

        /// <summary>
        /// Un-marks every entry and takes the "_active" suffix off its icon.
        /// </summary>
        public void ClearActiveItem()
        {
            // Replace removes every "_active" in the icon name, so the icon returns to its base
            // name.
            foreach (var group in Items)
            {
                if (group.Active)
                {
                    group.Active = false;
                    group.Icon = group.Icon.Replace("_active", string.Empty);
                }
                // Child items carry their own markers, so they are cleared separately from their
                // group.
                foreach (var item in group.Where(i => i.Active))
                {
                    item.Active = false;
                    item.Icon = item.Icon.Replace("_active", string.Empty);
                }
            }
        }

        private void SetActiveItem(MenuType type)
        {
            // An already active group is skipped, which keeps the suffix from being added twice
            // ("menu_trips_active_active").
            var group = Items?.FirstOrDefault(g => g.Type == type);
            if (group != null && !group.Active)
            {
                // Clearing first leaves the chosen group as the only marked group.
                ClearActiveItem();
                group.Active = true;
                // For example, "menu_finances" becomes "menu_finances_active".
                group.Icon = group.Icon + "_active";
            }
        }

        public void OnFabClickDone()
        {
            // Nothing happens when no handler is attached.
            FabClickDone?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each read of these properties builds a new command. Unlike NavigateDestinationCommand,
        /// none of them changes the highlighted entry.
        /// </summary>
        public IMvxCommand ShowDashboardCommand => new MvxAsyncCommand(() => Navigator.Navigate<DashboardViewModel>());

        public IMvxCommand ShowNotificationsCommand => new MvxAsyncCommand(() => Navigator.Navigate<NotificationListViewModel>());

        public IMvxCommand ShowCorrespondenceCommand => new MvxAsyncCommand(() => Navigator.Navigate<CorrespondenceListViewModel>());

        public IMvxCommand ShowPlanningSessionsCommand => new MvxAsyncCommand(() => Navigator.Navigate<SessionListViewModel>());

        public IMvxCommand ShowRecordingsCommand => new MvxAsyncCommand(() => Navigator.Navigate<RecordingListViewModel>());

        public IMvxCommand ShowTasksCommand => new MvxAsyncCommand(() => Navigator.Navigate<TasksMainViewModel>());

        public IMvxCommand ShowDocumentsCommand => new MvxAsyncCommand(() => Navigator.Navigate<DocumentListViewModel>());

        public IMvxCommand ShowSupportCommand => new MvxAsyncCommand(() => Navigator.Navigate<SupportViewModel>());

        public IMvxCommand NavigateDestinationCommand => new MvxAsyncCommand(async () =>
        {
            await Navigator.Navigate<DestinationViewModel>();
            // The highlight moves only after the navigation call has completed.
            SetActiveItem(MenuType.Destination);
        });

        /// <summary>
        /// The relocation directive in the app's language, in the browser.
        /// </summary>
        public IMvxCommand MyRelocationPolicyCommand => new MvxCommand(() =>
        {
            // Any language other than French gets the "en" version of the directive.
            Mvx.IoCProvider.Resolve<IMvxWebBrowserTask>().ShowWebPage(UrlConstants.TravelDirective(_languageService.CurrentLanguage == Language.FR ? "fr" : "en"));
        });

        /// <summary>
        /// Signs out on the server and here (the user's keys are removed), then opens sign-in.
        /// </summary>
        public IMvxCommand SignOutCommand => new MvxAsyncCommand(async () =>
        {
            // The server logout goes through LaunchServAction; its outcome is not checked before
            // sign-in opens.
            await LaunchServAction(_requestTokenService.Logout);
            await Navigator.Navigate<LoginViewModel>();
        });

        public override void ViewDestroy()
        {
            // Releases the two subscriptions made in the constructor, so no messages reach this
            // view model after its view is destroyed.
            Messenger.Unsubscribe<ActiveMenuItemChangedMessage>(_activeMenuItemToken);
            Messenger.Unsubscribe<UpdateNotificationsCountMessage>(_notificationsCountToken);
            base.ViewDestroy();
        }
    }
}
