/*
 * Backs the budget screen of the current move: RefreshData loads budgets, funding figures and the
 * personalized section through the budget service, derives the funding cards and summary texts,
 * and then CreateItems flattens all of it into one list of typed Item rows that the view binds
 * through BudgetList. A filter, stored from a MyBudgetFilterMessage or edited through
 * FilterCommand, narrows the budgets by expense category and funding envelope the next time
 * RefreshData runs. Loading is started from OnCurrentMoveSettingInit and from RefreshCommand, both
 * through LaunchServAction. Each Item holds a reference back to this view model so that its row
 * commands can reach the screen's navigation commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.ReconRecovery;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget
{
    public partial class MyBudgetViewModel : BaseViewModel
    {
        /// <summary>
        /// Null until a filter message arrives or FilterCommand runs; while it is null RefreshData
        /// shows every budget unfiltered.
        /// </summary>
        private MyBudgetFilterParameter _filterParameters;
        private MoveChooserItem _currentMove;
        private bool _shouldHidePersonalizedSection;

        private List<MyBudgetModelWrapper> _budgets;
        private List<BudgetSummaryWrapper> _budgetSummaries;
        private List<FundingWrapper> _fundings;
        /// <summary>
        /// The unfiltered budgets from the last RefreshData; a null service result is replaced by
        /// an empty list, so it is not null after a refresh.
        /// </summary>
        private List<MyBudgetModel> _originalBudgets;
        /// <summary>
        /// May be null; every property that reads it uses null-conditional access, and RefreshData
        /// falls back to zero for missing figures.
        /// </summary>
        private MyBudgetInfo _info;
        /// <summary>
        /// Kept so that ViewDestroy can unsubscribe the same subscription that ViewCreated made.
        /// </summary>
        private MvxSubscriptionToken _token;

        private IBudgetService _budgetService;
        private IReconRecoveryService _reconService;

        private IMvxCommand<MyBudgetModelWrapper> _itemClickCommand;
        private IMvxCommand _filterCommand;
        private IMvxCommand _customFundingCommand;
        private IMvxCommand _personFundingCommand;

        private IMvxCommand _loadedTotalCommand;
        private IMvxCommand _claimedTotalCommand;
        private IMvxCommand _estimatedTotalCommand;
        private IMvxAsyncCommand _refreshCommand;

        /// <summary>
        /// Rows built by CreateItems, exposed to the view as BudgetList.
        /// </summary>
        private List<Item> _lst;
        public string Title => TextSource.GetText("FINANCESCOMMON_BUDGETSEC");

        public IMvxWebBrowserTask WebBrowser => Mvx.IoCProvider.Resolve<IMvxWebBrowserTask>();

        /// <summary>
        /// Page opened in the device browser by GotoReloCardPageCommand.
        /// </summary>
        private string _berkleypaymentServer = "https://cardportal.example";

        public bool ShouldHidePersonalizedSection
        {
            get
            {
                return _shouldHidePersonalizedSection;
            }
            set
            {
                SetProperty(ref _shouldHidePersonalizedSection, value);
            }
        }

        public List<MyBudgetModelWrapper> Budgets
        {
            get => _budgets;
            set
            {
                _budgets = value;
                RaisePropertyChanged(() => Budgets);
            }
        }

        public List<BudgetSummaryWrapper> BudgetSummaries
        {
            get => _budgetSummaries;
            set
            {
                _budgetSummaries = value;
                RaisePropertyChanged(() => BudgetSummaries);
            }
        }

        public List<FundingWrapper> Fundings
        {
            get => _fundings;
            set
            {
                _fundings = value;
                RaisePropertyChanged(() => Fundings);
            }
        }

        public List<Item> BudgetList
        {
            get => _lst;
            set
            {
                _lst = value;
                RaisePropertyChanged(() => BudgetList);
            }
        }

        public decimal? CustomFunding
        {
            get
            {
                // Remaining funding is Total minus Spent; if either side is null the lifted
                // subtraction yields null. Example: Total 500 and Spent 120 give 380.
                return (_info?.CustomFunding?.Total - _info?.CustomFunding?.Spent);
            }
        }

        public decimal? PersonalisedFunding
        {
            get
            {
                return (_info?.PersonalisedFunding?.Total - _info?.PersonalisedFunding?.Spent);
            }
        }

        /// <summary>
        /// These three totals read only Spent, and RefreshData turns them into the summary rows.
        /// </summary>
        public decimal? TotalEstimate => _info?.TotalEstimate?.Spent;

        public decimal? TotalClaimed => _info?.TotalClaimed?.Spent;

        public decimal? TotalLoadedToReloCard => _info?.TotalLoadedToReloCard?.Spent;

        public decimal TotalEstimateSum { get; set; } = 0;

        public decimal TotalActualSum { get; set; } = 0;

        public decimal TotalAdvancedSum { get; set; } = 0;

        public decimal TotalRemainingfSum { get; set; } = 0;

        /// <summary>
        /// The service is resolved from the IoC container on first read and cached in the backing
        /// field.
        /// </summary>
        public IBudgetService BudgetService => _budgetService ?? (_budgetService = Mvx.IoCProvider.Resolve<IBudgetService>());

        public IReconRecoveryService ReconService => _reconService ?? (_reconService = Mvx.IoCProvider.Resolve<IReconRecoveryService>());

        /// <summary>
        /// The override returns void, so the settings check is awaited here and not by the caller.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            await MonitorAppSettings(true);
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            // A load still running when the view goes away would otherwise leave the busy flag
            // set.
            if (IsBusy)
            {
                IsBusy = false;
            }       
        }
       
        public override void ViewCreated()
        {
            base.ViewCreated();
                    
            // The filter screen reports its choice through the messenger rather than a navigation
            // result.
            _token = Messenger.Subscribe<MyBudgetFilterMessage>(async (message) => await OnMessage(message));
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();

            if (_token != null)
            {
                Messenger.Unsubscribe<MyBudgetFilterMessage>(_token);
            }
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // The move must be captured before refreshing, because RefreshData reads
            // _currentMove.MoveId.
            _currentMove = AppSettings.CurrentMove;
            await LaunchServAction(RefreshData);
        }

        /// <summary>
        /// Reads the budgets, the funding totals and whether the move has a personalized section,
        /// then rebuilds the cards and rows with the current filter.
        /// </summary>
        public async Task RefreshData()
        {
            // The three service calls run one after another, each awaited before the next starts.
            var moveId = _currentMove.MoveId;
            _originalBudgets = await BudgetService.GetMyBudgets(moveId) ?? new List<MyBudgetModel>();
            _info = await BudgetService.GetMyBudgetInfo(moveId);
            var personalizedSection = await BudgetService.GetMyBudgetPersonalizedSection(moveId);
            // The personalized card and filter option are hidden when the section comes back null
            // or empty.
            ShouldHidePersonalizedSection = personalizedSection == null || !personalizedSection.Any();

            // Core has no limit; what was claimed on it is the actual spending of its items.
            var coreClaimed = _originalBudgets.Where(b => b.Items != null).SelectMany(b => b.Items)
                .Where(i => i.FundingEnvelope == FundingEnvelopeType.Core).Sum(i => i.Actual);
            // The order is a contract with CreateItems, which reads index 0 as Core, 1 as Custom
            // and 2 as Personalized. Core gets a total of 0; Custom with Spent 120 and Total 500
            // becomes a card built from 120 and 500.
            Fundings = new List<FundingWrapper>
            {
                new FundingWrapper(FundingEnvelopeType.Core, (double)coreClaimed, 0),
                new FundingWrapper(FundingEnvelopeType.Custom, (double)(_info?.CustomFunding?.Spent ?? 0), (double)(_info?.CustomFunding?.Total ?? 0)),
                new FundingWrapper(FundingEnvelopeType.Personalized, (double)(_info?.PersonalisedFunding?.Spent ?? 0), (double)(_info?.PersonalisedFunding?.Total ?? 0))
            };
            // CreateItems reads these by index 0 to 2. The format "$ #,#.00" renders 1234.5 as "$
            // 1,234.50".
            BudgetSummaries = new List<BudgetSummaryWrapper>
            {
                new BudgetSummaryWrapper(BudgetSummaryType.Estimate, (TotalEstimate ?? 0).ToString("$ #,#.00")),
                new BudgetSummaryWrapper(BudgetSummaryType.ExpensesProcessed, (TotalClaimed ?? 0).ToString("$ #,#.00")),
                new BudgetSummaryWrapper(BudgetSummaryType.FundsPaid, (TotalLoadedToReloCard ?? 0).ToString("$ #,#.00"))
            };

            // The stored filter takes effect here, so a filter received by OnMessage shows only
            // after the next refresh.
            var budgets = _filterParameters == null ? _originalBudgets : ApplyFilters(_originalBudgets);
            Budgets = budgets.Select(b => new MyBudgetModelWrapper(b)).ToList();
            // CreateItems must run after Fundings, BudgetSummaries and Budgets are assigned,
            // because it indexes and iterates them.
            BudgetList = CreateItems();
            // Computed properties such as CustomFunding have no setters, so their change
            // notifications come only from this call.
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Filters in three steps: by exact category id, then by funding envelope within each
        /// budget's items, then dropping budgets left with null or empty Items. The last step runs
        /// even when neither filter field is set.
        /// </summary>
        private List<MyBudgetModel> ApplyFilters(List<MyBudgetModel> budget)
        {
            // The result is a new list, but it holds the same model objects as the input.
            var b = new List<MyBudgetModel>();
            b.AddRange(budget);
            if (!string.IsNullOrEmpty(_filterParameters.ExpenseCategoryId))
            {
                b = b.Where(s => s.ExpenseCategoryId == _filterParameters.ExpenseCategoryId.ToString()).ToList();
            }

            if (_filterParameters.Funding != null)
            {
                b = b.Where(s => s.Items != null).ToList();
                foreach (var a in b)
                {
                    // Items is reassigned on the shared model objects, so the narrowed lists are
                    // also what _originalBudgets holds afterwards.
                    a.Items = a.Items.Where(s => s.FundingEnvelope == _filterParameters.Funding).ToList();
                }
            }

            // Example: a budget whose three items are all Core disappears when the filter asks for
            // Custom, since its Items becomes empty.
            return b.Where(s => s.Items != null && s.Items.Count() > 0).ToList();      
        }

        /// <summary>
        /// Opens the category detail for the tapped budget and carries the current funding filter,
        /// if any, along with it.
        /// </summary>
        public IMvxCommand<MyBudgetModelWrapper> ItemClickCommand => _itemClickCommand ?? (_itemClickCommand = new MvxCommand<MyBudgetModelWrapper>((item) =>
        {
            var parameters = new MyBudgetFilterParameter
            {
                ExpenseCategoryId = item.ExpenseCategoryId,
                Funding = _filterParameters?.Funding
            };

            Navigator.Navigate<MyBudgetExpenseCategoryViewModel, MyBudgetFilterParameter>(parameters);
        }));

        /// <summary>
        /// These two commands are created anew on each read rather than cached.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>());

        /// <summary>
        /// The same _filterParameters instance is passed on, so the filter screen starts from the
        /// current choice plus the hide flag of the personalized section.
        /// </summary>
        public IMvxCommand FilterCommand => _filterCommand ?? (_filterCommand = new MvxCommand(() =>
        {
            if (_filterParameters == null)
            {
                _filterParameters = new MyBudgetFilterParameter();
            }

            _filterParameters.ShouldHidePersonalized = ShouldHidePersonalizedSection;
            Navigator.Navigate<MyBudgetFilterViewModel, MyBudgetFilterParameter>(_filterParameters);
        }));

        /// <summary>
        /// The funding info screens receive only an envelope, with no category.
        /// </summary>
        public IMvxCommand ShowCustomFundingCommand =>
            _customFundingCommand ?? (_customFundingCommand = new MvxCommand(() =>
            {
                var parameters = new MyBudgetFilterParameter
                {
                    Funding = Services.DTO.Finance.FundingEnvelopeType.Custom
                };
                Navigator.Navigate<MyBudgetInfoViewModel, MyBudgetFilterParameter>(parameters);
            }));

        public IMvxCommand ShowPersonFundingCommand =>
            _personFundingCommand ?? (_personFundingCommand = new MvxCommand(() =>
            {
                var parameters = new MyBudgetFilterParameter
                {
                    Funding = Services.DTO.Finance.FundingEnvelopeType.Personalized
                };
                Navigator.Navigate<MyBudgetInfoViewModel, MyBudgetFilterParameter>(parameters);
            }));

        public IMvxCommand ShowLoadedTotalCommand =>
            _loadedTotalCommand ?? (_loadedTotalCommand = new MvxCommand(() =>
            {
                // These three totals screens receive only a fixed category id string and no
                // envelope.
                var parameters = new MyBudgetFilterParameter
                {
                    ExpenseCategoryId = "3"
                };
                Navigator.Navigate<MyBudgetInfoViewModel, MyBudgetFilterParameter>(parameters);
            }));

        public IMvxCommand ShowClaimedTotalCommand =>
            _claimedTotalCommand ?? (_claimedTotalCommand = new MvxCommand(() =>
            {
                var parameters = new MyBudgetFilterParameter
                {
                    ExpenseCategoryId = "2"
                };
                Navigator.Navigate<MyBudgetInfoViewModel, MyBudgetFilterParameter>(parameters);
            }));

        public IMvxCommand ShowEstimatedTotalCommand =>
            _estimatedTotalCommand ?? (_estimatedTotalCommand = new MvxCommand(() =>
            {
                var parameters = new MyBudgetFilterParameter
                {
                    ExpenseCategoryId = "1"
                };
                Navigator.Navigate<MyBudgetInfoViewModel, MyBudgetFilterParameter>(parameters);
            }));

        public IMvxCommand GotoReloCardPageCommand => new MvxCommand(() =>
        {
            WebBrowser.ShowWebPage(_berkleypaymentServer);
        });

        /// <summary>
        /// Uses the same LaunchServAction path as the first load, so both go through the same
        /// base-class wrapper.
        /// </summary>
        public IMvxAsyncCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new MvxAsyncCommand(async () =>
        {
            await LaunchServAction(RefreshData);
        }));

        /// <summary>
        /// Only stores the parameters; no reload is started here.
        /// </summary>
        private Task OnMessage(MyBudgetFilterMessage message)
        {
            _filterParameters = message.Parameters;
            return CompletedTask;
        }

        public IMvxCommand<Item> SelectCommandItem => new MvxCommand<Item>((item) =>
        {
            // Only category rows navigate; CreateItems puts the budget's ExpenseCategoryId into
            // Text for these rows, and the funding filter is carried along.
            if (item.ItemType == PropertyType.Category)
            {
                var parameters = new MyBudgetFilterParameter
                {
                    ExpenseCategoryId = item.Text,
                    Funding = _filterParameters?.Funding
                };

                Navigator.Navigate<MyBudgetExpenseCategoryViewModel, MyBudgetFilterParameter>(parameters);
            }
        });

        /// <summary>
        /// Builds rows in a fixed order: funding title and cards, summary title and three
        /// summaries, the filter row, three rows per budget that has items, then the two grand
        /// totals. Fundings and BudgetSummaries must already hold three entries each.
        /// </summary>
        public List<Item> CreateItems()
        {
            List<Item> lst = new List<Item>
            {
                new Item
                {
                    ItemType = PropertyType.Title,
                    Title = TextSource.GetText("MY_BUDGET_FUNDING_AVAILABLE"),
                },
                new Item
                {
                    ItemType = PropertyType.Funding,
                    Fundings = Fundings[0]
                },
                new Item
                {
                    ItemType = PropertyType.Funding,
                    Fundings = Fundings[1]
                }
            };

            // Fundings[2] is read only when the personalized section is shown.
            if (!ShouldHidePersonalizedSection)
            {
                lst.Add(new Item
                {
                    ItemType = PropertyType.Funding,
                    Fundings = Fundings[2]
                });
            }

            lst.AddRange(new List<Item>
            {

                new Item
                {
                    ItemType = PropertyType.Title,
                    Title = TextSource.GetText("MY_BUDGET_BUDGET_SUMMARY"),
                },
                new Item
                {
                    ItemType = PropertyType.BudgetSummary,
                    BudgetSummary = BudgetSummaries[0]
                },

                new Item
                {
                    ItemType = PropertyType.BudgetSummary,
                    BudgetSummary = BudgetSummaries[1]
                },

                new Item
                {
                    ItemType = PropertyType.BudgetSummary,
                    BudgetSummary = BudgetSummaries[2]
                },

                new Item
                {
                    ItemType = PropertyType.Filter,
                    Title = TextSource.GetText("MYBUDGET_EXPENSECATEGORY").ToUpper(),
                    Model = this
                }
            });

            // Column 0 holds the current category's subtotals and column 1 the running grand
            // totals, each row being estimate, actual, advanced and remaining. Example: categories
            // with actuals 100 and 50 show subtotals 100 and 50 and a grand total of 150.
            decimal[,] total = new decimal[4, 2];
            if (Budgets != null)
            {
                foreach (var b in Budgets)
                {
                    // Budgets with null Items produce no rows and add nothing to the totals.
                    if (b.Items != null)
                    {
                        //Init
                        for (int i = 0; i < 4; i++)
                        {
                            // Only column 0 is reset for each category, so column 1 keeps
                            // accumulating across all budgets.
                            total[i, 0] = 0;
                        }
                        foreach (var s in b.Items)
                        {
                            total[0, 0] += s.Estimate;
                            total[1, 0] += s.Actual;
                            total[2, 0] += s.Advanced;
                            total[3, 0] += s.RemainingEstimate;
                        }

                        lst.AddRange(new List<Item>()
                        {
                            new Item
                            {
                                ItemType = PropertyType.Category,
                                Title = b.ExpenseCategoryName,
                                Text = b.ExpenseCategoryId
                            },

                            new Item
                            {
                                ItemType = PropertyType.Simple,
                                Title = TextSource.GetText("_MOBILE_SUBTOTALESTIMATE"),
                                Text =  total[0,0].ToString("$ #,#.00"),
                            },
                            new Item
                            {
                                ItemType = PropertyType.Simple,
                                Title = TextSource.GetText("_MOBILE_SUBTOTALACTUAL"),
                                Text = total[1,0].ToString("$ #,#.00"),
                            }
                        });
                        // The finished subtotals are added to the grand totals after the category
                        // rows are built.
                        total[0, 1] += total[0, 0];
                        total[1, 1] += total[1, 0];
                        total[2, 1] += total[2, 0];
                        total[3, 1] += total[3, 0];
                    }
                }


                // The total rows are added whenever Budgets is not null; with an empty list they
                // show zero totals.
                lst.AddRange(new List<Item>()
                {
                    new Item
                    {
                        ItemType = PropertyType.SimpleTotalEx,
                        Title = TextSource.GetText("MYBUDGET_TOTALESTIMATE"),
                        Text = total[0,1].ToString("$ #,#.00"),
                    },

                    new Item
                    {
                        ItemType = PropertyType.SimpleTotal,
                        Title = TextSource.GetText("_MOBILE_TOTALACTUAL"),
                        Text = total[1,1].ToString("$ #,#.00"),
                    }
                });
            }

            // All with a predicate that always returns true visits every row, so it works as a
            // loop that sets Model on each one, the filter row included.
            lst.All(s =>
            {
                s.Model = this; //Model for Relocard buttons
                return true;
            });
            return lst;
        }

        /// <summary>
        /// Row kinds stored in Item.ItemType; CreateItems decides the row order and Item's commands
        /// choose their action by it.
        /// </summary>
        public enum PropertyType
        {
            CFunding,
            PFunding,
            ETotal,
            CTotal,
            Filter,
            Category,
            Simple, //SUbtotal
            SimpleTotal, //Total
            SimpleTotalEx, //Total Estimate
            Relocard,
            BudgetSummary,
            Funding,
            Title
        }

        public class ReloCardInfo
        {
            public string Text { get; set; }

            public string LinkText { get; set; }

            public string Amount { get; set; }

            public string Description { get; set; }
        }

        /// <summary>
        /// One row of BudgetList; which properties are filled depends on ItemType, and Model must
        /// be set before any command runs because each one calls through it.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged
        {
            public PropertyType ItemType { get; set; }

            public string Title { get; set; }

            public string Text { get; set; }

            public ReloCardInfo Info { get; set; }

            public BudgetSummaryWrapper BudgetSummary { get; set; }

            public FundingWrapper Fundings { get; set; }

            public MyBudgetViewModel Model { get; set; }

            public bool IsEditable => true;

            /// <summary>
            /// Acts only for the filter row and then defers to the view model's FilterCommand.
            /// </summary>
            public IMvxCommand FilterCommand => new MvxCommand(() =>
            {
                if (ItemType == PropertyType.Filter)
                {
                    Model.FilterCommand.Execute();
                }
            });

            public IMvxCommand OpenReloCardPage => new MvxCommand(() =>
            {
                Model.GotoReloCardPageCommand.Execute();
            });

            /// <summary>
            /// Picks the info screen by row kind; any ItemType not listed here makes the command do
            /// nothing.
            /// </summary>
            public IMvxCommand ShowInfoCommand => new MvxCommand(() =>
            {
                if (ItemType == PropertyType.CFunding)
                {
                    Model.ShowCustomFundingCommand.Execute();
                }

                if (ItemType == PropertyType.PFunding)
                {
                    Model.ShowPersonFundingCommand.Execute();
                }

                if (ItemType == PropertyType.CTotal)
                {
                    Model.ShowClaimedTotalCommand.Execute();
                }

                if (ItemType == PropertyType.Relocard)
                {
                    Model.ShowLoadedTotalCommand.Execute();
                }

                if (ItemType == PropertyType.ETotal)
                {
                    Model.ShowEstimatedTotalCommand.Execute();
                }
            });
        }
    }
}
