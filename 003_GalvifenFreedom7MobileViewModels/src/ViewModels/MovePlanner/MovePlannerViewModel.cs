/*
 * Builds the move-planner menu from five sections (tasks, travel, finances, suppliers and places
 * of interest), whose rows go through SelectCommand to the matching screen. Initialization runs
 * once, from whichever of Start or Initialize comes first, and starts app-settings monitoring. The
 * OnCurrentMoveSettingInit override then takes AppSettings.CurrentMove and builds the Origin and
 * Destination supplier items from its address fields. The supplier rows depend on those items.
 * Until they exist, selecting a supplier row does nothing; after that, the chosen location is
 * stored in AppSettings before navigating.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Destination;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.PaymentHistory;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Trips;
using MvvmCross;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MovePlanner
{
    public class MovePlannerViewModel : BaseViewModel
    {

        private readonly IMoveChooserService _service;
        public IMoveChooserService MoveChooserService => Mvx.IoCProvider.Resolve<IMoveChooserService>();
        private IMvxCommand<Item> _selectCommand;
        /// <summary>
        /// Guards DoInitialize so that only the first of Start or Initialize runs it.
        /// </summary>
        private bool _initialized;
        private SupplierItemViewModel _origin;
        private SupplierItemViewModel _destination;
		public MovePlannerViewModel(IMoveChooserService service)
        {
            _service = service;
        }

        /// <summary>
        /// The setter goes through SetProperty, but InitializeSuppliers writes the backing field
        /// directly and raises the notification itself.
        /// </summary>
        public SupplierItemViewModel Origin
        {
            get { return _origin; }
            set
            {
                SetProperty(ref _origin, value);
            }
        }

        public SupplierItemViewModel Destination
        {
            get { return _destination; }
            set
            {
                SetProperty(ref _destination, value);
            }
        }

        /// <summary>
        /// The backing field _currentMove is not declared in this class; it comes from the base
        /// class.
        /// </summary>
        public MoveChooserItem CurrentMove
        {
            get { return _currentMove; }
            set
            {
                SetProperty(ref _currentMove, value);
            }
        }
        public string Title => TextSource.GetText("_MOBILE_MOVEPLANNER");
        /// <summary>
        /// Rebuilt by CreateItems on every read, so section and row titles follow the current
        /// language and each access returns a new list.
        /// </summary>
        public IList<IList<Item>> Items => CreateItems();


        public override async void Start()
        {
            // The flag is set before the await. A Start or Initialize call that arrives while
            // DoInitialize is still running therefore sees true and skips a second run.
            if (!_initialized)
            {
                _initialized = true;
                await DoInitialize();
            }
        }

        /// <summary>
        /// Shares the once-only guard with Start. Whichever runs first does the initialization, and
        /// the other only completes.
        /// </summary>
        public override async Task Initialize()
        {
            if (!_initialized)
            {
                _initialized = true;
                await DoInitialize();
            }
            await CompletedTask;
        }

        private async Task DoInitialize()
        {
            await MonitorAppSettings(true);
        }

        /// <summary>
        /// Assigns through the CurrentMove setter so bindings are notified, then builds both
        /// supplier items from that same move.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            CurrentMove = AppSettings.CurrentMove;
            InitializeSuppliers(CurrentMove);
            await CompletedTask;
        }
        /// <summary>
        /// The move's origin and destination fields are read directly, so move must not be null.
        /// Each call creates both items afresh and replaces any earlier ones.
        /// </summary>
        private void InitializeSuppliers(MoveChooserItem move)
        {
            // The fields are assigned directly, bypassing SetProperty, which is why both
            // notifications are raised explicitly below.
            _origin = new SupplierItemViewModel(move)
            {
                Name = TextSource.GetText("_MOBILE_ORIGIN"),
                City = move.OriginCity,
                Province = move.OriginProvince,
                ZipCode = move.OriginZipCode,
                Country = move.OriginCountry,
                Location = SupplierLocation.Origin
            };

            _destination = new SupplierItemViewModel(move)
            {
                Name = TextSource.GetText("_MOBILE_DESTINATION"),
                City = move.DestinationCity,
                Province = move.DestinationProvince,
                ZipCode = move.DestinationZipCode,
                Country = move.DestinationCountry,
                Location = SupplierLocation.Destination
            };

            // Without these two notifications, bound views would keep showing the previous Origin
            // and Destination.
            RaisePropertyChanged(() => Origin);
            RaisePropertyChanged(() => Destination);
        }
        /// <summary>
        /// Returns five sections in a fixed order: tasks, travel, finances, suppliers, places of
        /// interest. Each array is passed to ToList with its upper-cased localized section title.
        /// For example, the tasks section gets the _MOBILE_TASKS text in upper case, which is also
        /// the title of its first row.
        /// </summary>
        private IList<IList<Item>> CreateItems()
        {
            var list = new List<IList<Item>>();
            var tasks = new Item[]
            {
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_TASKS"),
                    Image = "check",
                    Type = ItemType.Tasks
                },
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_CHECKLIST"),
                    Image = "checklist",
                    Type = ItemType.Checklist
                }
            }.ToList(TextSource.GetText("_MOBILE_TASKS").ToUpper());


            var travel = new Item[]
            {
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_TRIPS"),
                    Image = "site",
                    Type = ItemType.Trips
                }
            }.ToList(TextSource.GetText("_MOBILE_TRAVEL").ToUpper());


            var finance = new Item[]
            {
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_MYBUDGET"),
                    Image = "check",
                    Type = ItemType.MyBudget
                },
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_ADVANCES"),
                    Image = "advances",
                    Type = ItemType.Advances
                },
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_RECEIPTS"),
                    Image = "receipts",
                    Type = ItemType.Receipts
                },
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_CLAIMS"),
                    Image = "claims",
                    Type = ItemType.Claims
                },
                new Item
                {
                    Title = TextSource.GetText("PAYMENT_HISTORY"),
                    Image = "school",
                    Type = ItemType.Payments
                },
                new Item
                {
                    Title = TextSource.GetText("FSA_TITLE"),
                    Image = "expences",
                    Type = ItemType.FinalStatement
                }
            }.ToList(TextSource.GetText("_MOBILE_FINANCES").ToUpper());

            // Both supplier rows share the same image and title pattern; only Type tells them
            // apart in SelectCommand.
            var suppliers = new Item[]
            {
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_ORIGIN"),
                    Image = "suppliers_menu",
                    Type = ItemType.Origin
                },
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_DESTINATION"),
                    Image = "suppliers_menu",
                    Type = ItemType.Destination
                }
            }.ToList(TextSource.GetText("_MOBILE_SUPPLIERS").ToUpper());

            // The places-of-interest section reuses the _MOBILE_DESTINATION text as its only row
            // title.
            var map = new Item[]
            {
                new Item
                {
                    Title = TextSource.GetText("_MOBILE_DESTINATION"),
                    Image = "map",
                    Type = ItemType.MapDestination
                }
            }.ToList(TextSource.GetText("PLACES_OF_INTEREST").ToUpper());

            list.Add(tasks);
            list.Add(travel);
            list.Add(finance);
            list.Add(suppliers);
            list.Add(map);
            return list;
        }

        /// <summary>
        /// Created once and cached. The Navigate calls are started without awaiting, so the command
        /// returns immediately after dispatching.
        /// </summary>
        public IMvxCommand<Item> SelectCommand =>
            _selectCommand = _selectCommand ?? (_selectCommand = new MvxCommand<Item>(item =>
            {
                switch (item.Type)
                {
                    case ItemType.Checklist:
                        Navigator.Navigate<CheckListViewModel>();
                        break;
                    case ItemType.Tasks:
                        Navigator.Navigate<TaskListViewModel>();
                        break;
                    case ItemType.Trips:
                        Navigator.Navigate<TripListViewModel>();
                        break;
                    case ItemType.MyBudget:
                        Navigator.Navigate<MyBudgetViewModel>();
                        break;
                    case ItemType.Advances:
                        Navigator.Navigate<AdvanceListViewModel>();
                        break;
                    case ItemType.Receipts:
                        Navigator.Navigate<ReceiptListViewModel>();
                        break;
                    case ItemType.Claims:
                        Navigator.Navigate<ClaimsSummaryViewModel>();
                        break;
                    case ItemType.Origin:
                        // Origin stays null until OnCurrentMoveSettingInit has run, so a tap
                        // before then is ignored.
                        if (Origin == null)
                            break;
                        // Both supplier rows navigate to the same SupplierServicesViewModel. The
                        // only difference between their actions is the location stored here before
                        // navigating.
                        AppSettings.CurrentSupplierLocation = Origin.Location;
                        Navigator.Navigate<SupplierServicesViewModel>();
                        break;
                    case ItemType.Destination:
                        if (Destination == null)
                            break;
                        AppSettings.CurrentSupplierLocation = Destination.Location;
                        Navigator.Navigate<SupplierServicesViewModel>();
                        break;
                    case ItemType.MapDestination:
                        Navigator.Navigate<DestinationViewModel>();
                        break;
                    case ItemType.Payments:
                        Navigator.Navigate<PaymentHistoryViewModel>();
                        break;
                    case ItemType.FinalStatement:
                        Navigator.Navigate<FinalStatementViewModel>();
                        break;
                    default:
                        break;
                }
            }));

        /// <summary>
        /// Plain row data without change notification. Type selects the action in SelectCommand.
        /// </summary>
        public class Item
        {
            public string Title { get; set; }
            public string Image { get; set; }
            public ItemType Type { get; set; }
        }
    }
}
