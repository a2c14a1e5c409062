/*
 * Loads the dashboard for the current move and turns it into a list of cards for the view.
 * RefreshData fetches the budget, tasks, moves and knowledge-centre items at the same time and
 * stores them in fields. It then passes the matching move to ChangeCurrentMove, which fills the
 * headline fields and calls CreateItems to build the task, finance and knowledge-centre cards. The
 * finance card's commands swap the list between CreateItems and ExpandFinance, and both read the
 * stored budget and task list, so RefreshData must have run first. KCItemWrapper picks each
 * knowledge-centre entry's icon and decides whether a tap downloads a file or opens a content
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Generic;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PlanningSessions.SessionList;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;


namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard
{
    public class DashboardViewModel : BaseViewModel
    {
        /// <summary>
        /// Budget of the current move, set by RefreshData. CreateItems, ExpandFinance and the
        /// budget total properties all read it.
        /// </summary>
        private Services.DTO.Finance.Budget.MyBudgetInfo _budgetInfo;
        /// <summary>
        /// Incomplete tasks of the current move, ordered by due date. CreateItems and ExpandFinance
        /// take their first three entries, and NavigateTaskDetail looks tasks up by id here.
        /// </summary>
        private List<Services.DTO.Tasks.TaskModel> _taskList;

        public DashboardViewModel()
        {
        }

        /// <summary>
        /// Set by the view. Knowledge-centre factsheet taps call it with a file name and a download
        /// link; while it is unset, those taps do nothing.
        /// </summary>
        public Action<string, string> DownloadFile;
        /// <summary>
        /// Tells the view which cell template to use for a DashboardItem. CreateItems produces
        /// TaskHeaderCol, FinanceHeaderCol and KCenterHeaderCol, while ExpandFinance produces
        /// TaskHeaderCol and FinanceItem.
        /// </summary>
        public enum PropertyType
        {
            TaskHeaderCol,
            FinanceHeaderCol,
            FinanceItem,
            KCenterHeaderCol,
            PlanningSessionCell
        }

        /// <summary>
        /// One card of the dashboard list. Info holds the header info object that matches PType,
        /// for example a FinaceHeaderInfo for FinanceHeaderCol or FinanceItem.
        /// </summary>
        public class DashboardItem
        {
            public object Info { get; set; }
            public string SeeAllTitle { get; set; }
            public PropertyType PType { get; set; }
        }

        /// <summary>
        /// One task row on the task card. When there are fewer than three tasks, the spare rows are
        /// built from an empty TaskModel.
        /// </summary>
        public class TaskInfo
        {
            public string Title { get; set; }
            public DateTimeOffset? DueDate { get; set; }
            public string Id { get; set; }
            public DashboardViewModel Model { get; set; }

            /// <summary>
            /// A new command is built on each read. Model must be set, because the command goes
            /// through the dashboard's own task lookup.
            /// </summary>
            public IMvxAsyncCommand MoveToTaskCommand => new MvxAsyncCommand(async () =>
            {
                await Model.NavigateTaskDetail(Id);
            });
        }

        public class KCInfo
        {
            public string Key { get; set; }
            public string Value { get; set; }
        }

        public class TaskHeaderInfo
        {
            public string Title { get; set; }
            public TaskInfo Task1Info { get; set; }
            public TaskInfo Task2Info { get; set; }
            public TaskInfo Task3Info { get; set; }

            public IMvxAsyncCommand MoveToTasksCommand => new MvxAsyncCommand(async () =>
            {
                await Navigator.Navigate<TaskListViewModel>();
            });

        }

        public class FundingInfo
        {
            public string Title { get; set; }
            public string Amount { get; set; }
        }

        public class FinanceTotalInfo
        {
            public string Title { get; set; }
            public int SpentPercent { get; set; }
        }

        /// <summary>
        /// Finance card. In collapsed form only the two funding amounts are filled in;
        /// ExpandFinance also fills Estimated, Claimed and Loaded.
        /// </summary>
        public class FinaceHeaderInfo
        {
            public string Title { get; set; }
            public FundingInfo CFunding { get; set; }
            public FundingInfo PFunding { get; set; }
            public FinanceTotalInfo Estimated { get; set; }
            public FinanceTotalInfo Claimed { get; set; }
            public FinanceTotalInfo Loaded { get; set; }
            public DashboardViewModel Model { get; set; }

            public IMvxCommand NavigateMyBudgetViewModel => new MvxAsyncCommand(() =>
            {
                return Navigator.Navigate<MyBudgetViewModel>();
            });

            /// <summary>
            /// Rebuilds the whole dashboard list in its expanded form. That list has no
            /// knowledge-centre card.
            /// </summary>
            public IMvxCommand ExpandFinanceCommand => new MvxCommand(() =>
            {
                Model.ExpandFinance();
            });

            /// <summary>
            /// Collapses by rebuilding the default three-card list from the stored data. No reload
            /// takes place.
            /// </summary>
            public IMvxCommand CollapseFinanceCommand => new MvxCommand(() =>
            {
                Model.CreateItems();
            });

        }

        public class KCenterHeaderInfo
        {
            public string Title { get; set; }
            public DashboardViewModel Model { get; set; }
            public List<KCItemWrapper> KCItems { get; set; }

            public IMvxAsyncCommand MoveToKCCommand => new MvxAsyncCommand(async () =>
            {
                await Navigator.Navigate<KnowledgeCenterViewModel>();
            });
        }

        public bool TasksCountCalculated { get; set; }

        private List<KCItemWrapper> kcItems;
        /// <summary>
        /// Filled by RefreshData with one wrapper per item returned by the knowledge-centre
        /// service. CreateItems hands this same list to the knowledge-centre card.
        /// </summary>
        public List<KCItemWrapper> KCItems
        {
            get => kcItems;
            set
            {
                kcItems = value;
                RaisePropertyChanged(() => KCItems);
            }
        }

        /// <summary>
        /// These six stay null until a budget is loaded, and any null part of the budget yields
        /// null. RefreshData raises change notifications for all properties after it stores the
        /// budget.
        /// </summary>
        public decimal? EstimateSpent => _budgetInfo?.TotalEstimate?.Spent;
        public decimal? EstimateTotal => _budgetInfo?.TotalEstimate?.Total;
        public decimal? ClaimedSpent => _budgetInfo?.TotalClaimed?.Spent;
        public decimal? ClaimedTotal => _budgetInfo?.TotalClaimed?.Total;
        public decimal? LoadedSpent => _budgetInfo?.TotalLoadedToReloCard?.Spent;
        public decimal? LoadedTotal => _budgetInfo?.TotalLoadedToReloCard?.Total;

        public List<TaskModel> TaskList
        {
            get { return _taskList; }
            set { SetProperty(ref _taskList, value); }
        }

        private decimal _customFunding;
        public decimal CustomFunding
        {
            get { return _customFunding; }
            set { SetProperty(ref _customFunding, value); }
        }
        private decimal _personalisedFunding;
        public decimal PersonalisedFunding
        {
            get { return _personalisedFunding; }
            set { SetProperty(ref _personalisedFunding, value); }
        }

        private Services.DTO.MoveChooser.MoveChooserItem _currentMove;
        public Services.DTO.MoveChooser.MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set => SetProperty(ref _currentMove, value);
        }

        public string SelectMoveTitle => TextSource.GetText("_MOBILE_SELECTMOVE");
        public string ProjectNameTitle => "GALVIFEN";
        public string KnowledgeCentreTitle => TextSource.GetText("DASHBOARD_KC_TOP_FIVE");
        public string TasksTitle => TextSource.GetText("MENU_TASKS");
        /// <summary>
        /// The three total titles end in ": " so that a view can put an amount straight after them.
        /// </summary>
        public string TotalEstimateTitle => TextSource.GetText("DASHBOARD_TOTALESTIMATE") + ": ";
        public string TotalClaimedTitle => TextSource.GetText("DASHBOARD_TOTALCLAIMED") + ": ";
        public string TotalLoadedTitle => TextSource.GetText("DASHBOARD_TOTALLOADED") + ": ";
        public string PlanningSessionTitle => TextSource.GetText("DASHBOARD_PLANNINGSESSIONTITLE");
        public string PlanningSessionBody => TextSource.GetText("DASHBOARD_PLANNINGSESSIONBODY");

        private string _projectName_ReferenceNumberTitle;
        /// <summary>
        /// Set in ChangeCurrentMove as the project name, a space and the reference-number title. It
        /// reads "GALVIFEN " followed by whatever text the MOVECHOOSER_REFNUMBER key gives.
        /// </summary>
        public string ProjectName_ReferenceNumberTitle
        {
            get => _projectName_ReferenceNumberTitle;
            set
            {
                _projectName_ReferenceNumberTitle = value;
                RaisePropertyChanged(() => ProjectName_ReferenceNumberTitle);
            }
        }
        private string _referenceNumberTitle;
        public string ReferenceNumberTitle
        {
            get => _referenceNumberTitle;
            set
            {
                _referenceNumberTitle = value;
                RaisePropertyChanged(() => ReferenceNumberTitle);
            }
        }

        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        private string _moveToTitle;
        public string MoveToTitle
        {
            get => _moveToTitle;
            set
            {
                _moveToTitle = value;
                RaisePropertyChanged(() => MoveToTitle);
            }
        }

        private string _cosDateTitle;
        public string CosDateTitle
        {
            get => _cosDateTitle;
            set
            {
                _cosDateTitle = value;
                RaisePropertyChanged(() => CosDateTitle);
            }
        }

        private string _seeAll;
        public string SeeAllTitle
        {
            get => _seeAll;
            set
            {
                _seeAll = value;
                RaisePropertyChanged(() => SeeAllTitle);
            }
        }

        private string _moveTo;
        public string MoveTo
        {
            get => _moveTo;
            set
            {
                SetProperty(ref _moveTo, value);
            }
        }

        private string _moveToCountry;
        public string MoveToCountry
        {
            get => _moveToCountry;
            set
            {
                SetProperty(ref _moveToCountry, value);
            }
        }

        private string _refNumber;
        public string RefNumber
        {
            get => _refNumber;
            set
            {
                SetProperty(ref _refNumber, value);
            }
        }

        private string _cosDate;
        /// <summary>
        /// Holds the move's COS date as formatted by ToLocalizedDateFormat. It is null when there
        /// is no move.
        /// </summary>
        public string COSDate
        {
            get => _cosDate;
            set
            {
                _cosDate = value;
                RaisePropertyChanged(() => COSDate);
            }
        }
        private List<DashboardItem> _list;
        public List<DashboardItem> DashboardItems
        {
            get => _list;
            set
            {
                _list = value;
                RaisePropertyChanged(() => DashboardItems);
            }
        }

        /// <summary>
        /// Resolved from the IoC container on first use and kept afterwards. The service properties
        /// below, in contrast, resolve again on each read.
        /// </summary>
        public IDialogService _dialogService;
        public IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());

        /// <summary>
        /// A new array is built on each read, holding only the move chooser type.
        /// </summary>
        public Type[] ViewModels
        {
            get
            {

                return new Type[]
                {
                    typeof (MoveChooserViewModel)
                };
            }
        }

        /// <summary>
        /// Requires CurrentMove to be non-null, since its MoveId is read before any request starts.
        /// If any of the four requests fails, Task.WhenAll throws and the message is shown in a
        /// dialog. In that case none of the later fields are updated.
        /// </summary>
        public async Task RefreshData()
        {
            try
            {
                var budgetTask = BudgetService.GetMyBudgetInfo(CurrentMove.MoveId);
                var taskTask = TaskService.GetTasks(CurrentMove.MoveId);
                var moveTask = MoveService.GetAllMoves();
                var kcTask = KCService.GetDashboardItems();


                await Task.WhenAll(budgetTask, taskTask, moveTask, kcTask);

                _budgetInfo = await budgetTask;
                // The budget totals are read from _budgetInfo, so their views read them again.
                await RaiseAllPropertiesChanged();
                AppSettings.MyBudgetDate = _budgetInfo.LastSyncTime;
                // Keeps only incomplete tasks, ordered by due date, earliest first. A null result
                // from the service leaves TaskList null.
                TaskList = (await taskTask)?.Where(s => !s.IsCompleted)?.OrderBy(s => s.DueDate)?.ToList();
                // The wrappers are built with no file name or URL, so the constructor's
                // empty-string defaults apply.
                KCItems = (await kcTask)?.Select(item => new KCItemWrapper(this, item)).ToList();

                var moves = await moveTask;
                // If the stored move is no longer in the returned list, the first move is used
                // instead. For example, with moves 7 and 9 and a stored move of 5, move 7 is
                // passed on. Because 7 differs from the stored move, it is made current rather
                // than shown.
                var currentMove = moves?.FirstOrDefault(s => s.MoveId == CurrentMove.MoveId);

                if (currentMove == null)
                {
                    await ChangeCurrentMove(moves?.FirstOrDefault()).ConfigureAwait(false);
                }
                else
                {
                    await ChangeCurrentMove(currentMove).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
                DialogService.ShowInformationDialog(ex.Message, TextSource.GetText("CLIENTUSER_OKBTN"));
            }
        }

        /// <summary>
        /// Clears the shown flag first, so that a non-empty notification opens even if one was
        /// shown before.
        /// </summary>
        private async Task OpenNotificationAfterRecon(string notification)
        {
            AppSettings.HasShownInternalNotification = false;
            await OpenNotification(notification);
        }

        private async Task OpenNotification(string notification)
        {
            // The flag is set before navigating, so a second call made while the first is still
            // open does not show the page again. Empty or null text is never shown.
            if (!string.IsNullOrEmpty(notification) && !AppSettings.HasShownInternalNotification)
            {
                AppSettings.HasShownInternalNotification = true;
                await Navigator.Navigate<WebViewModalViewModel, string>(notification);
            }
        }

        #region Services

        public IBudgetService BudgetService => Mvx.IoCProvider.Resolve<IBudgetService>();
        public IReconRecoveryService ReconService => Mvx.IoCProvider.Resolve<IReconRecoveryService>();
        public ITaskService TaskService => Mvx.IoCProvider.Resolve<ITaskService>();
        public IMoveChooserService MoveService => Mvx.IoCProvider.Resolve<IMoveChooserService>();
        public IKnowledgeCenterService KCService => Mvx.IoCProvider.Resolve<IKnowledgeCenterService>();
        public INotificationService NotificationService => Mvx.IoCProvider.Resolve<INotificationService>();

        #endregion

        #region Commands

        /// <summary>
        /// Unlike the two cached commands further down, each of these command properties builds a
        /// new command on every read.
        /// </summary>
        public IMvxCommand BackButtonCommand => new MvxCommand(async () =>
            await Navigator.Close(this));

        /// <summary>
        /// Any type not matched here, including null, falls through to the move chooser.
        /// </summary>
        public IMvxCommand<Type> SelectViewModelCommand => new MvxCommand<Type>(item =>
        {
            if (item == typeof(MoveChooserViewModel))
            {
                new MvxAsyncCommand(() =>
                    Navigator.Navigate<MoveChooserViewModel>()
                ).Execute();
            }
            else if (item == typeof(TasksMainViewModel))
            {
                new MvxAsyncCommand(() =>
                    Navigator.Navigate<TasksMainViewModel>()
                ).Execute();

            }
            else if (item == typeof(FinancesViewModel))
            {

                new MvxAsyncCommand(() =>
                    Navigator.Navigate<FinancesViewModel>()
                ).Execute();
            }
            else if (item == typeof(KnowledgeCenterViewModel))
            {
                new MvxAsyncCommand(() =>
                    Navigator.Navigate<KnowledgeCenterViewModel>()
                ).Execute();
            }
            else
            {
                new MvxAsyncCommand(() =>
                    Navigator.Navigate<MoveChooserViewModel>()
                ).Execute();
            }
        });

        public IMvxCommand NavigateMoveChooserCommand => new MvxAsyncCommand(() =>
            Navigator.Navigate<MoveChooserViewModel>());

        public IMvxCommand MyProfileCommand => new MvxAsyncCommand(() =>
           Navigator.Navigate<UserProfileViewModel>());

        public IMvxCommand PlanningSessionsCommand => new MvxAsyncCommand(() =>
            Navigator.Navigate<SessionListViewModel>());

        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() =>
        {
            // Resets the move profile to its first tab before it opens.
            AppSettings.MoveProfileSelectedTab = 0;
            return Navigator.Navigate<MoveProfileReadViewModel>();
        });

        public IMvxCommand NavigateDestinationCommand => new MvxAsyncCommand(async () =>
        {
            await Navigator.Navigate<DestinationViewModel>();
            // The menu highlight is published only after navigation completes. The other navigate
            // commands below follow the same order.
            Messenger.Publish(new ActiveMenuItemChangedMessage(this) { MenuType = MenuType.Destination });
        });

        public async Task NavigateTaskDetail(string taskId)
        {
            // Converts the string id back to an int and passes the first task with that id. If no
            // task matches, null is passed to the details page.
            var task = _taskList.Where(s => s.TaskId == Convert.ToInt32(taskId)).FirstOrDefault();
            await Navigator.Navigate<TaskDetailsViewModel, object>(task);
        }

        public async Task NavigatePreviewFile(string fileName, string fileURL)
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<PreviewFileViewModel, KCParameter>(
                new KCParameter()
                {
                    FileName = fileName,
                    URL = fileURL
                });
        }

        /// <summary>
        /// Built once and cached in _navigateTasksCommand. The task click command below is cached
        /// the same way.
        /// </summary>
        public IMvxAsyncCommand NavigateTasksCommand => _navigateTasksCommand ?? (_navigateTasksCommand = new MvxAsyncCommand(async () =>
                                                                  {
                                                                      await Navigator.Navigate<TasksMainViewModel>();
                                                                      Messenger.Publish(new ActiveMenuItemChangedMessage(this) { MenuType = MenuType.Tasks });
                                                                  }));

        public IMvxAsyncCommand<TaskModel> TaskClickCommand => _taskClickCommand ??
                                                                                 (_taskClickCommand =
                                                                                     new MvxAsyncCommand<TaskModel>(
                                                                                         async item =>
                                                                                         {
                                                                                             await Navigator
                                                                                                 .Navigate<
                                                                                                     TaskDetailsViewModel
                                                                                                     , object>(item);
                                                                                         }));

        private bool _shouldCallRefreshData = true;

        /// <summary>
        /// IsBusy is cleared in the finally block, so it is reset even when navigation throws.
        /// </summary>
        public IMvxCommand NavigateFinancesCommand => new MvxAsyncCommand(async () =>
        {
            try
            {
                IsBusy = true;
                await Navigator.Navigate<FinancesViewModel>();
                Messenger.Publish(new ActiveMenuItemChangedMessage(this)
                { MenuType = MenuType.Finances });
            }
            finally
            {
                IsBusy = false;
            }

        });
        private IMvxAsyncCommand _navigateTasksCommand;
        public IMvxAsyncCommand<TaskModel> _taskClickCommand;
        #endregion

        /// <summary>
        /// Sets the page title before the base class starts watching the app settings.
        /// </summary>
        public override async Task Initialize()
        {
            Title = TextSource.GetText("MENU_DASHBOARD");

            await MonitorAppSettings(true);
        }

        /// <summary>
        /// Marks Dashboard as the active menu item each time the view is about to appear.
        /// </summary>
        public override void ViewAppearing()
        {
            Messenger.Publish(new ActiveMenuItemChangedMessage(this) { MenuType = MenuType.Dashboard });
        }

        /// <summary>
        /// Writes the backing field directly, so no change is raised here. RefreshData raises
        /// change notifications for all properties once the budget arrives.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            await LaunchServAction(RefreshData, false);
        }

        /// <summary>
        /// Goes through the property setter, so the view is notified of the new move before the
        /// data is reloaded for it.
        /// </summary>
        protected override Task OnCurrentMoveSettingChanged()
        {
            _shouldCallRefreshData = true;
            CurrentMove = AppSettings.CurrentMove;
            return LaunchServAction(RefreshData, false);
        }

        /// <summary>
        /// Reloads all data, so that texts fetched from the server and built from TextSource use
        /// the new language.
        /// </summary>
        protected override Task OnCurrentLanguageChanged()
        {
            _shouldCallRefreshData = true;
            return LaunchServAction(RefreshData, false);
        }

        /// <summary>
        /// Waits five seconds after the notification is fetched, then opens it in a page through
        /// OpenNotificationAfterRecon. The awaited continuation finishes as soon as the
        /// MvxNotifyTask is created, so the navigation itself runs inside that task. Errors from
        /// fetching the notification are caught and ignored, so they never reach this async void
        /// method's caller.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            try
            {
                var notification = await NotificationService.GetInternalNotification();
                await Task.Delay(5000).ContinueWith(t =>
                {
                    MvxNotifyTask.Create(async () =>
                    {
                        await OpenNotificationAfterRecon(notification);
                    });
                });
            }
            catch (Exception ex)
            {
            }
        }

        #region Main Functionality

        private void CreateItems()
        {
            // Each slot falls back to an empty TaskModel, so the task card always has three rows.
            // With two tasks, for example, the third row comes from the empty model.
            var firstTask = _taskList != null && _taskList.Count() > 0 ? _taskList[0] : new TaskModel();
            var secondTask = _taskList != null && _taskList.Count() > 1 ? _taskList[1] : new TaskModel();
            var thirdTask = _taskList != null && _taskList.Count() > 2 ? _taskList[2] : new TaskModel();

            // Builds three cards: tasks, collapsed finance and knowledge centre. The funding
            // amounts are read from _budgetInfo, and the format "$ {0:#,#.00}" turns 1234.5 into
            // "$ 1,234.50" with the current culture's separators.
            DashboardItems = new List<DashboardViewModel.DashboardItem>
            {
                new DashboardItem(){SeeAllTitle = SeeAllTitle, Info = new TaskHeaderInfo()
                {
                    Title = TextSource.GetText("DASHBOARD_TASKSGROUP").ToUpper(),
                    Task1Info = new TaskInfo()
                    {
                        Id = firstTask.TaskId.ToString(),
                        Title = firstTask.Description, DueDate = firstTask.DueDate, Model = this},
                    Task2Info = new TaskInfo()
                    {
                        Id = secondTask.TaskId.ToString(),
                        Title = secondTask.Description, DueDate = secondTask.DueDate, Model = this},
                    Task3Info = new TaskInfo()
                    {
                        Id = thirdTask.TaskId.ToString(),
                        Title = thirdTask.Description, DueDate = thirdTask.DueDate, Model = this}
                },PType = PropertyType.TaskHeaderCol},
                new DashboardItem(){SeeAllTitle = SeeAllTitle, PType = PropertyType.FinanceHeaderCol, Info = new FinaceHeaderInfo()
                {
                    Title = TextSource.GetText("DASHBOARD_FINANCESGROUP").ToUpper(),
                    Model = this,
                    CFunding = new FundingInfo()
                    {
                        Title = TextSource.GetText("MOBILE_CUSTOMFUNDING"),
                        Amount = string.Format("$ {0:#,#.00}", _budgetInfo.CustomFunding.Total)
                    },
                    PFunding = new FundingInfo()
                    {
                        Title = TextSource.GetText("MOBILE_PERSONFUNDING"),
                        Amount = string.Format("$ {0:#,#.00}", _budgetInfo.PersonalisedFunding.Total)
                    }
                }},
                new DashboardItem(){SeeAllTitle = SeeAllTitle, PType = PropertyType.KCenterHeaderCol, Info = new KCenterHeaderInfo()
                {
                    Title = KnowledgeCentreTitle.ToUpper(),
                    Model= this,
                    KCItems = KCItems
                }}
            };
        }

        /// <summary>
        /// Builds the same task card as CreateItems, followed by a finance card of type FinanceItem
        /// that adds the three totals. Each total shows its spent amount and the spent share as a
        /// whole percent.
        /// </summary>
        private void ExpandFinance()
        {
            var firstTask = _taskList != null && _taskList.Count() > 0 ? _taskList[0] : new TaskModel();
            var secondTask = _taskList != null && _taskList.Count() > 1 ? _taskList[1] : new TaskModel();
            var thirdTask = _taskList != null && _taskList.Count() > 2 ? _taskList[2] : new TaskModel();

            DashboardItems = new List<DashboardViewModel.DashboardItem>
            {
                new DashboardItem(){SeeAllTitle = SeeAllTitle, Info = new TaskHeaderInfo()
                {
                    Title = TextSource.GetText("DASHBOARD_TASKSGROUP").ToUpper(),
                    Task1Info = new TaskInfo()
                    {
                        Id = firstTask.TaskId.ToString(),
                        Title = firstTask.Description, DueDate = firstTask.DueDate, Model = this},
                    Task2Info = new TaskInfo()
                    {
                        Id = secondTask.TaskId.ToString(),
                        Title = secondTask.Description, DueDate = secondTask.DueDate, Model = this},
                    Task3Info = new TaskInfo()
                    {
                        Id = thirdTask.TaskId.ToString(),
                        Title = thirdTask.Description, DueDate = thirdTask.DueDate,Model = this}
                },PType = PropertyType.TaskHeaderCol},
                new DashboardItem(){SeeAllTitle = SeeAllTitle, PType = PropertyType.FinanceItem, Info = new FinaceHeaderInfo()
                {
                    Title = TextSource.GetText("DASHBOARD_FINANCESGROUP").ToUpper(),
                    Model = this,
                    CFunding = new FundingInfo()
                    {
                        Title = TextSource.GetText("MOBILE_CUSTOMFUNDING"),
                        Amount = string.Format("$ {0:#,#.00}", _budgetInfo.CustomFunding.Total)
                    },
                    PFunding = new FundingInfo()
                    {
                        Title = TextSource.GetText("MOBILE_PERSONFUNDING"),
                        Amount = string.Format("$ {0:#,#.00}", _budgetInfo.PersonalisedFunding.Total)
                    },
                    Estimated = new FinanceTotalInfo()
                    {
                        Title = string.Format("{0} : $ {1:#,#.00}", TextSource.GetText("DASHBOARD_TOTALESTIMATE"), _budgetInfo.TotalEstimate.Spent),
                        SpentPercent = CalculateSpentInPercent(_budgetInfo.TotalEstimate)
                    },
                    Claimed = new FinanceTotalInfo()
                    {
                        Title = string.Format("{0} : $ {1:#,#.00}", TextSource.GetText("DASHBOARD_TOTALCLAIMED"), _budgetInfo.TotalClaimed.Spent),
                        SpentPercent = CalculateSpentInPercent(_budgetInfo.TotalClaimed)
                    },
                    Loaded = new FinanceTotalInfo()
                    {
                        Title = string.Format("{0} : $ {1:#,#.00}", TextSource.GetText("DASHBOARD_TOTALLOADED"), _budgetInfo.TotalLoadedToReloCard.Spent),
                        SpentPercent = CalculateSpentInPercent(_budgetInfo.TotalLoadedToReloCard)
                    }
                }}
            };
        }

        /// <summary>
        /// Shows the move's headline and the dashboard items of the data just loaded. A move other
        /// than the stored current one is made current first, which loads the dashboard again for
        /// it.
        /// </summary>
        private async Task ChangeCurrentMove(Services.DTO.MoveChooser.MoveChooserItem move)
        {
            if (move != null && move.MoveId != AppSettings.CurrentMove?.MoveId)
            {
                await MoveService.SetCurrentMove(move);
                return;
            }

            // Reached when the move is already the stored current one, or when there is no move at
            // all. In the no-move case, the move fields become null and the cards are still built.
            CurrentMove = move;
            MoveToTitle = TextSource.GetText("MOVECHOOSER_MOVETO");
            CosDateTitle = TextSource.GetText("MOVECHOOSER_COSDATE");
            ReferenceNumberTitle = TextSource.GetText("MOVECHOOSER_REFNUMBER");
            // Joins the project name and the reference-number title with a single space.
            ProjectName_ReferenceNumberTitle = ProjectNameTitle + " " + ReferenceNumberTitle;
            SeeAllTitle = TextSource.GetText("MOBILE_SEEALL");
            MoveTo = move?.DestinationCity;
            MoveToCountry = move?.DestinationCountry;
            RefNumber = move?.GalvifenRefNumber;
            // The null-conditional operator skips the formatting when there is no move, so COSDate
            // becomes null.
            COSDate = move?.COSDate.ToLocalizedDateFormat();
            // The cards are built last, so they pick up the SeeAllTitle just set.
            CreateItems();
        }

        /// <summary>
        /// Returns the spent share of Total as a whole percent, truncated toward zero. Spent 250 of
        /// 1000 gives 25, 1 of 3 gives 33, and 1500 of 1000 gives 150, since there is no upper cap.
        /// A Total of zero gives 0 instead of dividing.
        /// </summary>
        private int CalculateSpentInPercent(Services.DTO.Finance.Budget.MyBudgetInfoItem bi)
        {
            // A missing Spent is written back to the budget item as 0. This changes the stored
            // budget data, not just a local copy.
            if (!bi.Spent.HasValue)
                bi.Spent = 0;
            if (bi.Total == 0)
                return 0;
            return decimal.ToInt32(100 * (bi.Spent.Value / bi.Total));
        }
        #endregion
    }

    /// <summary>
    /// Wraps one knowledge-centre item together with the dashboard that owns it. This lets the
    /// row's command use the dashboard's download callback.
    /// </summary>
    public class KCItemWrapper
    {
        public KCItemWrapper(DashboardViewModel dashboardViewModel, DashboardItem item, string fileName = "", string fileURL = "")
        {
            DashboardViewModel = dashboardViewModel;
            Item = item;
            FileName = fileName;
            FileURL = fileURL;
            // A null item leaves IconName null. Factsheets and any template code not listed here
            // get the factsheets icon.
            if (Item != null)
                switch (Item.TemplateCode)
                {
                    case TemplaceCode.faqs:
                        IconName = "faq";
                        break;
                    case TemplaceCode.quicktips:
                        IconName = "quick_tips";
                        break;
                    case TemplaceCode.vips:
                        IconName = "vip";
                        break;
                    case TemplaceCode.factsheets:
                    default:
                        IconName = "factsheets";
                        break;
                }
        }

        public string IconName { get; set; }

        public string FileName { get; set; }

        public string FileURL { get; set; }

        public DashboardItem Item { get; set; }

        public DashboardViewModel DashboardViewModel { get; set; }

        /// <summary>
        /// Factsheets go to the dashboard's DownloadFile callback with a link built from FileURL.
        /// FAQs, quick tips and VIPs open their page, with the item's id passed as ContentId. Any
        /// other template code does nothing on tap.
        /// </summary>
        public ICommand NavigateToOrDownloadItem =>
            new MvxAsyncCommand(async () =>
            {
                switch (Item.TemplateCode)
                {
                    case TemplaceCode.factsheets:
                        DashboardViewModel.DownloadFile?.Invoke(FileName, UrlConstants.GetKCDownloadLink(FileURL));
                        break;
                    case TemplaceCode.faqs:
                        await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<FAQViewModel, KCParameter>(new KCParameter(){ ContentId = Item.Id.ToString() });
                        break;
                    case TemplaceCode.quicktips:
                        await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<QuickTipViewModel, KCParameter>(new KCParameter() { ContentId = Item.Id.ToString() });
                        break;
                    case TemplaceCode.vips:
                        await MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<VIPViewModel, KCParameter>(new KCParameter() { ContentId = Item.Id.ToString() });
                        break;
                }
            });
    }

    public class DashboardPlanningSessionCellInfo
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public DashboardViewModel Model { get; set; }
    }
}
