/*
 * Backs a read-only expense detail screen. Prepare keeps the expense id from the navigation
 * parameter, and OnCurrentMoveSettingInit caches the current move and runs RefreshData.
 * RefreshData loads the expense, the dynamic fields of its subtype with any dropdown dictionaries,
 * and the receipt, which comes first as thumbnails and then as full-size images. The table the
 * view binds to is rebuilt from the current properties on every read of Items2D: a flat item list
 * is grouped into sections by GroupId. Commands navigate to the edit, claim, claim-selection and
 * tooltip screens, or confirm and delete the expense.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using System.Collections.ObjectModel;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseDetailViewModel : BaseViewModel<ExpenseEditParameter>
    {

        #region Variables

        /// <summary>
        /// Stays 0 when the parameter is null or carries no ExpenseId; RefreshData passes it
        /// unchanged to GetExpense.
        /// </summary>
        private int _expenseId;
        /// <summary>
        /// Set in OnCurrentMoveSettingInit. RefreshData, InitImages, delete and
        /// CheckReceiptIsRequired read its MoveId, so they depend on that hook having run first.
        /// </summary>
        private Services.DTO.MoveChooser.MoveChooserItem _currentMove;

        private ExpenseEditParameter ExpenseEditParameter;
        private IExpenseService _dataService;
        private IReceiptService _receiptService;
        public Contracts.IDialogService _dialogService;

        private IMvxAsyncCommand _viewTooltipTotalAmountCommand;
        private IMvxAsyncCommand _viewClaimCommand;
        private IMvxAsyncCommand _downloadReceiptCommad;
        private IMvxCommand<int> _editCommand;
        private IMvxCommand _editCommandIOS;
        private IMvxCommand<int> _deleteExpenseCommand;
        private IMvxCommand _deleteExpenseIOS;
        private IMvxAsyncCommand _selectClaimCommand;

        private string _downloadSuccessful;
        private bool _dataLoaded;
        private IEnumerable<ReceiptPageModel> _receiptPages;

        private string _receiptFileName;
        private ObservableCollection<DynamicFieldDetailsWrapper> _dynamicFieldsWrapper;

        public Services.DTO.Finance.Expenses.ExpenseModel ExpenseDto { get; private set; }

        /// <summary>
        /// Resolved from the MvvmCross IoC container on first access and cached in the public
        /// field.
        /// </summary>
        public Contracts.IDialogService DialogService => _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<Contracts.IDialogService>());

        #endregion

        #region Service

        public IExpenseService DataService => _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<IExpenseService>());


        public IReceiptService ReceiptService => _receiptService ?? (_receiptService = Mvx.IoCProvider.Resolve<IReceiptService>());

        #endregion

        #region Life Cycle

        /// <summary>
        /// Only records the id. Loading waits until the move is known, so a null parameter or a
        /// missing ExpenseId leaves _expenseId as it was.
        /// </summary>
        public override void Prepare(ExpenseEditParameter expenseEditParameter)
        {
            ExpenseEditParameter = expenseEditParameter;

            if (ExpenseEditParameter != null)
            {
                if (ExpenseEditParameter.ExpenseId.HasValue)
                {
                    _expenseId = ExpenseEditParameter.ExpenseId.Value;
                }
            }
        }

        /// <summary>
        /// async void because it overrides a void lifecycle method, so no caller can await
        /// MonitorAppSettings or observe its exceptions.
        /// </summary>
        public override async void ViewAppearing()
        {  
            base.ViewAppearing();
            await MonitorAppSettings(true);
        }

        /// <summary>
        /// The move is cached before RefreshData starts because every service call in RefreshData
        /// needs its MoveId.
        /// </summary>
        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            return LaunchServAction(RefreshData, false);
        }

        #endregion

        #region Load Data

        /// <summary>
        /// Order matters: expense, subtype fields, dropdown dictionaries, thumbnails, property
        /// notifications, then full-size images. A null expense returns before DataLoaded is set. A
        /// null field list or null dictionary returns after DynamicFieldsWrapper was replaced, so
        /// the collection is left partly filled and no notifications are raised.
        /// </summary>
        public async Task RefreshData()
        {
            //Get Receipt
            ReceiptModel receipt = null;
            
            ExpenseDto = await DataService.GetExpense(_currentMove.MoveId, _expenseId);

            if (ExpenseDto == null) return;

            // A fresh collection on each refresh keeps rows from an earlier load from lingering;
            // the setter raises the change.
            DynamicFieldsWrapper = new ObservableCollection<DynamicFieldDetailsWrapper>();

            if (ExpenseDto != null)
            {

                var typeDynamicFields = await DataService.GetSubtypeDynamicFields(_currentMove.MoveId, ExpenseDto.ExpenseSubTypeId);
                if (typeDynamicFields == null) return;

                foreach (var fieldInfo in typeDynamicFields)
                {
                    // A field without TypeInfo is reported through ServiceError and skipped, and
                    // the loop goes on. When several fields lack it, only the last report remains.
                    if (fieldInfo.TypeInfo == null)
                    {
                        ServiceError = new KeyValuePair<string, string>("JSON Reader Error", $"TypeInfo is empty for dynamic field {fieldInfo.FieldName}");
                        continue;
                    }

                    IEnumerable<Services.DTO.Dictionary.DictionaryItem> dictItems = null;

                    // Only dropdown fields fetch a dictionary; others get null dropDownValues. The
                    // stored value is matched by FieldId, and it is null when the expense has no
                    // value for that field or no DynamicFields at all.
                    if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Dropdown)
                    {

                        dictItems = await DataService.GetDictionatyForDynamicDropDown(_currentMove.MoveId, fieldInfo.TypeInfo.AdditionalInfo);
                        if (dictItems == null) return;

                    }

                    //add to collection
                    DynamicFieldsWrapper.Add(new DynamicFieldDetailsWrapper(fieldInfo,
                                                                            new DynamicFieldValueWrapper(ExpenseDto.DynamicFields?.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId)),
                                                                                                         dropDownValues: dictItems));


                }
            }

            //show image 
            if (ReceiptId != null)
            {
                //get receipt
                receipt = await ReceiptService.Get(_currentMove.MoveId, ReceiptId.Value);

                if (receipt != null)
                {
                    // The file name shown comes from the first page; null Pages gives a null name.
                    this.ReceiptFileName = receipt.Pages?.First()?.FileName;

                    //Load Images
                    await InitImages(receipt.Pages, true);
                }
            }

            // RaiseAllPropertiesChanged makes bindings re-read the computed properties such as
            // Name and Status that now reflect ExpenseDto.
            DataLoaded = true;
            RaiseAllPropertiesChanged();
            RaisePropertyChanged(() => Items2D);

            //Loading receipt images
            if (receipt != null)
            {
                // Busy is cleared before the full-size download so the screen can be used with
                // thumbnails. The second InitImages overwrites RawData on the same page objects
                // and resets ReceiptPages, which rebuilds the rows.
                IsBusy = false;
                await InitImages(receipt.Pages, false);
            }
        }

        /// <summary>
        /// Downloads run in parallel, and results are matched back by order: both loops apply the
        /// same IsImageOrPDF filter, so the counter i lines up with the task list. Example: pages
        /// a.jpg, b.txt, c.pdf give tasks for a and c; a takes tasks[0] and c takes tasks[1], and
        /// the PDF bytes are then dropped because only images get RawData.
        /// </summary>
        private async Task InitImages(IEnumerable<ReceiptPageModel> pages, bool isThumb)
        {
            //download receipt page(s)
            var tasks = new List<Task<byte[]>>();
            foreach (var page in pages)
            {
                if (page.FileName.IsImageOrPDF())
                {
                    tasks.Add(Task.Run(async () => {
                        // The field is already set, because RefreshData went through
                        // ReceiptService before calling this method.
                        return await _receiptService.DownloadReceiptPage(_currentMove.MoveId, page.ReceiptPageId, isThumb);
                    }));
                }
            }
            // All downloads finish before any RawData is assigned, and a failure in any one of
            // them propagates from here.
            await Task.WhenAll(tasks);

            //Init page raw data
            int i = 0;
            foreach (var page in pages)
            {
                if (!page.FileName.IsImageOrPDF()) continue;

                var rawData = await tasks[i++];
                if (page.FileName.IsImage())
                {
                    page.RawData = rawData;
                }
            }
            
            // The setter also raises Items2D, so the receipt row appears or refreshes.
            ReceiptPages = pages;


        }
        #endregion

        #region Commands

        public IMvxAsyncCommand ViewTooltipTotalAmountCommand
        {
            get
            {
                return _viewTooltipTotalAmountCommand ?? (_viewTooltipTotalAmountCommand = new MvxAsyncCommand(async () =>{                     
                     // The first text is the tooltip body and the second its title.
                     await Navigator.Navigate<TooltipViewModel, TooltipParameter>(new TooltipParameter(TextSource.GetText("EXPENSES_TOTALAMOUNTTOOLTIP"), TextSource.GetText("EXPENSES_TOTALAMOUNT")));                   
                }));
            }
        }

        public IMvxAsyncCommand ViewClaimCommand
        {
            get
            {
                return _viewClaimCommand ?? (_viewClaimCommand = new MvxAsyncCommand(async () => {

                    // ClaimId maps 0 to null, so an expense without a claim does nothing here.
                    if (ClaimId == null) return;

                    // The claim screen takes its claim from AppSettings rather than from a
                    // parameter, so this must be set before navigating.
                    AppSettings.CurrentClaimId = ClaimId.Value;

                    //navigate claim detail viewmodel
                    await Navigator.Navigate<ClaimDetailViewModel>();
                }));
            }
        }

        public IMvxAsyncCommand DownloadReceiptCommad
        {
            get
            {
                return _downloadReceiptCommad ?? (_downloadReceiptCommad = new MvxAsyncCommand(async () =>
                {
                }));
            }
        }

        public IMvxCommand<int> EditCommand
        {
            get
            {

                // Navigate's task is not awaited, so the finally block clears IsBusy as soon as
                // navigation has started.
                return _editCommand ?? (_editCommand = new MvxCommand<int>(expenseId => {

                    try
                    {
                        if (!IsBusy) IsBusy = true;

                        Navigator.Navigate<ExpenseEditViewModel, ExpenseEditParameter>(new ExpenseEditParameter { ExpenseId = expenseId });

                        
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }));
            }
        }

        public IMvxCommand EditCommandIOS
        {
            get
            {

                return _editCommandIOS ?? (_editCommandIOS = new MvxCommand(() => {

                    // Forwards the loaded expense's id to EditCommand for bindings that pass no
                    // parameter; it needs ExpenseDto loaded.
                    EditCommand.Execute(ExpenseDto.ExpenseId);

                }));
            }
        }


        public IMvxCommand<int> DeleteExpenseCommand
        {
            get
            {

                return _deleteExpenseCommand ?? (_deleteExpenseCommand = new MvxCommand<int>(expenseId => {


                    var assignedHintText = TextSource.GetText("EXPENSES_DELETEASSIGNDLG");
                    var unassignedHintText = TextSource.GetText("EXPENSES_DELETEDLG");


                    // Assigned expenses get a different warning text. The delete runs only from
                    // the confirm callback.
                    DialogService.ShowConfirmationDialog(TextSource.GetText("EXPENSES_DELETEDLGHEAD"), ExpenseDto.Status == Services.DTO.Finance.Expenses.ExpenseStatus.Assigned ? assignedHintText : unassignedHintText, TextSource.GetText("TASK_OKBTN"), TextSource.GetText("TRIP_CANCELBTN"),
                        async () =>
                        {
                            var result = await DataService.Delete(_currentMove.MoveId, expenseId);
                            // The screen closes only when the service reports success; false
                            // leaves it open with no message.
                            if (result)
                            {
                                //back to expense list
                                await Navigator.Close(this);
                            }

                        }
                        );
                }));
            }
        }

        public IMvxCommand DeleteExpenseIOS
        {
            get
            {

                return _deleteExpenseIOS ?? (_deleteExpenseIOS = new MvxCommand(() => {

                    // Parameterless counterpart of DeleteExpenseCommand, using the loaded
                    // expense's id.
                    DeleteExpenseCommand.Execute(ExpenseDto.ExpenseId);

                }));
            }
        }

        public IMvxCommand BackBtnClickCommand
        {
            // Unlike the other commands, this one is built again on every get instead of being
            // cached.
            get { return new MvxAsyncCommand(() => Navigator.Close(this)); }
        }

        public IMvxAsyncCommand SelectClaimCommand
        {
            get
            {
                return _selectClaimCommand ?? (_selectClaimCommand = new MvxAsyncCommand(async () =>
                {
                    // Passes the whole expense model as the navigation parameter.
                    await Navigator.Navigate<ExpenseSelectClaimViewModel, Services.DTO.Finance.Expenses.ExpenseModel>(ExpenseDto);
                }));
            }
        }

        #endregion

        #region Properties

        public string ViewClaimTitle => TextSource.GetText("EXPENSES_VIEWCLAIMBTN");

        public string DownloadSuccessfull
        {
            get { return _downloadSuccessful; }
            set
            {
                _downloadSuccessful = value;
                RaisePropertyChanged(() => DownloadSuccessfull);
            }
        }

        public bool DataLoaded
        {
            get { return _dataLoaded; }
            set
            {
                _dataLoaded = value;
                RaisePropertyChanged(() => DataLoaded);
            }
        }

        public IEnumerable<ReceiptPageModel> ReceiptPages
        {
            get { return _receiptPages; }
            set { _receiptPages = value; RaisePropertyChanged(() => ReceiptPages); RaisePropertyChanged(() => Items2D); }
        }

        public string LostReceiptDescription => TextSource.GetText("EXPENSES_RECEIPTLOSTMSG");
        public string Title => TextSource.GetText("EXPENSES_DETAILSTITLE");
        public string InvalidTitle => TextSource.GetText("CLAIMS_INVALID");
        /// <summary>
        /// False when nothing is loaded.
        /// </summary>
        public bool IsValid => ExpenseDto?.IsValid ?? false;
        public string ReceiptFileName
        {
            get { return _receiptFileName; }
            set { _receiptFileName = value; RaisePropertyChanged(() => ReceiptFileName); }
        }
        /// <summary>
        /// A ReceiptId of 0 means no receipt: 0 gives null, 15 gives 15. With no expense, null == 0
        /// is false and the null ReceiptId is returned.
        /// </summary>
        public int? ReceiptId => ExpenseDto?.ReceiptId == 0 ? (int?)null : ExpenseDto?.ReceiptId;
        public string Name => ExpenseDto?.Name ?? "";
        public int? ClaimId => ExpenseDto?.ClaimId == 0 ? (int?)null : ExpenseDto?.ClaimId;
        public string MerchantName => ExpenseDto?.MerchantName ?? "";
        /// <summary>
        /// Draft is the fallback when no expense is loaded.
        /// </summary>
        public Services.DTO.Finance.Expenses.ExpenseStatus Status => ExpenseDto?.Status ?? Services.DTO.Finance.Expenses.ExpenseStatus.Draft;
        public string StatusLabel
        {
            get
            {

                // Statuses not listed also show the draft label.
                switch (Status)
                {
                    case Services.DTO.Finance.Expenses.ExpenseStatus.Draft:
                        return TextSource.GetText("EXPENSES_DRAFTST");

                    case Services.DTO.Finance.Expenses.ExpenseStatus.Submitted:
                        return TextSource.GetText("EXPENSES_SUBMITTEDST");

                    case Services.DTO.Finance.Expenses.ExpenseStatus.Assigned:
                        return TextSource.GetText("EXPENSES_ASSIGNEDST");

                    default:
                        return TextSource.GetText("EXPENSES_DRAFTST");
                }
            }
        }
        /// <summary>
        /// Null when there is no expense or no date, so the date row shows an empty string.
        /// </summary>
        public DateTimeOffset? TransactionDate => ExpenseDto?.TransactionDate;
        public string CategoryName => ExpenseDto?.ExpenseCategoryName ?? "";
        public int CategoryId => ExpenseDto?.ExpenseCategoryId ?? 0;

        public string SubTypeName => ExpenseDto?.ExpenseSubTypeName ?? "";
        public int SubTypeId => ExpenseDto?.ExpenseSubTypeId ?? 0;

        public decimal Amount => ExpenseDto?.Amount ?? 0;
        public string Description => ExpenseDto?.Description ?? "";
        public bool ReceiptIsLost => ExpenseDto?.ReceiptIsLost ?? false;

        public decimal? Tax1Amount => ExpenseDto.Tax1Amount;
        public Services.DTO.Finance.Expenses.Tax1Type? Tax1 => ExpenseDto.Tax1;
        public Services.DTO.Finance.Expenses.Tax2Type? Tax2 => ExpenseDto.Tax2;
        public decimal? Tax2Amount => ExpenseDto.Tax2Amount;

        public ObservableCollection<DynamicFieldDetailsWrapper> DynamicFieldsWrapper//observable collection
        {
            get
            {
                return _dynamicFieldsWrapper;
            }

            set
            {
                _dynamicFieldsWrapper = value;
                RaisePropertyChanged(() => DynamicFieldsWrapper);
            }
        }

        /// <summary>
        /// Recomputed on every read, which includes a service call.
        /// </summary>
        public bool ReceiptRequired
        {
            get
            {
                return CheckReceiptIsRequired();
            }
        }
        #endregion

        #region Validation


        /// <summary>
        /// An Amount dynamic field decides first. Its AdditionalInfo is compared case-insensitively
        /// with its stored value. If they differ, no receipt is required. If they match and there
        /// is no receipt, one is required. If they match and a receipt exists, or either string is
        /// empty, the subtype decides. Example: "Yes" against "yes" with ReceiptId null returns
        /// true. The method reads DynamicFieldsWrapper.Count, so RefreshData must have created the
        /// collection.
        /// </summary>
        private bool CheckReceiptIsRequired()
        {

            //check based on Amount field
            if (DynamicFieldsWrapper.Count > 0)
            {
                var dynamicField = DynamicFieldsWrapper.FirstOrDefault(s => s.DynamicFieldInfo.TypeInfo.FieldType == DynamicFieldType.Amount);
                if (dynamicField != null && !string.IsNullOrEmpty(dynamicField.DynamicFieldInfo.TypeInfo.AdditionalInfo) && dynamicField.DynamicFieldValue != null && !string.IsNullOrEmpty(dynamicField.DynamicFieldValue.FieldValue))
                {
                    if (dynamicField.DynamicFieldInfo.TypeInfo.AdditionalInfo.ToLower() != dynamicField.DynamicFieldValue.FieldValue.ToLower()) return false;
                    else if (ReceiptId == null) return true;
                }
            }

            // .Result blocks the calling thread until the subtype list arrives. First throws
            // InvalidOperationException when the expense's subtype is missing from the list.
            var expenseSubType = Task.Run(async () => {
                return await DataService.GetExpenseSubTypes(_currentMove.MoveId, CategoryId);
            }).Result.First(s => s.ExpenseSubTypeId == ExpenseDto.ExpenseSubTypeId);

            if (expenseSubType.IsReceiptRequired)
            {
                return true;
            }

            return false;

        }

        #endregion

        #region Table items

        private IList<IList<IEditableTableViewItem>> CreateItems2D()
        {
            // GroupBy keeps the order in which groups first appear, and the comparer groups by
            // GroupId only. This gives sections 0, 1, 2, 5, 6 and an optional 8. The Collection
            // group is replaced by one section holding the dynamic field wrappers.
            var items2d = Items.GroupBy(a => a as Item, new ItemViewModelComparer()).SelectMany(group =>
            {

                if (group.Key.ItemType == ItemType.Collection)
                {
                    // An empty collection gives an empty section instead of a null one; the setter
                    // raises the change.
                    if (DynamicFieldsWrapper == null)
                        DynamicFieldsWrapper = new ObservableCollection<DynamicFieldDetailsWrapper>();
                    return new[] { DynamicFieldsWrapper.ToList<IEditableTableViewItem>() };
                }

                return new[] { group.ToList() };
            }).ToArray();

            return items2d;
        }

        private List<IEditableTableViewItem> CreateItemList()
        {

            // Six rows share GroupId 0 and form the first section. The date uses quoted slashes,
            // so the separator is '/' whatever the culture's date separator is.
            var lists = new List<IEditableTableViewItem>()
            {
                new Item
                {
                   GroupId = 0,
                   Title = TextSource.GetText("EXPENSES_NAME"),
                   ItemType = Utility.ItemType.Text,
                   Text = Name
                },
                new Item
                {
                   GroupId = 0,
                   Title = TextSource.GetText("EXPENSES_MERCHANTNAME"),
                   ItemType = Utility.ItemType.Text,
                   Text = MerchantName
                },
                new Item
                {
                   GroupId = 0,
                   Title = TextSource.GetText("EXPENSES_COLUMNSTATUS"),
                   ItemType = Utility.ItemType.Status,
                   Text = Status.ToString(),
                   IsValid = IsValid,
                   InvalidTitle = InvalidTitle
                }
                ,
                new Item
                {
                   GroupId = 0,
                   Title = TextSource.GetText("EXPENSES_COLUMNTRANSDATE"),
                   ItemType = Utility.ItemType.Text,
                   Text = TransactionDate == null ? string.Empty : TransactionDate.Value.ToString("dd'/'MM'/'yyyy")
                }
            };

            lists.Add(new Item
            {
                GroupId = 0,
                Title = TextSource.GetText("EXPENSES_CATEGORY"),
                ItemType = Utility.ItemType.Text,
                Text = CategoryName
            });


            lists.Add(new Item
            {
                GroupId = 0,
                Title = TextSource.GetText("EXPENSES_COLUMNSUBTYPE"),
                ItemType = Utility.ItemType.Text,
                Text = SubTypeName
            });

            // A placeholder row: CreateItems2D swaps this group for the wrappers, and the delegate
            // reads DynamicFieldsWrapper when it is called, not when the row is built.
            lists.Add(new Item
            {
                GroupId = 1,
                GetDynamicDicts = () => DynamicFieldsWrapper,
                ItemType = Utility.ItemType.Collection
            });

            // "#,#.00#" shows two or three decimals: 1234.5 gives "$1,234.50" and 1234.567 gives
            // "$1,234.567". A zero amount gives "$.00" because # prints no integer zero.
            lists.Add(new Item
            {
                GroupId = 2,
                Title = TextSource.GetText("_MOBILE_AMOUNT"),
                ItemType = Utility.ItemType.Decimal,
                Text = "$" + Amount.ToString("#,#.00#")
            });

            lists.Add(new Item
            {
                GroupId = 5,
                Title = TextSource.GetText("EXPENSES_COMMENTS"),
                ItemType = Utility.ItemType.Comment,
                Text = Description
            });

            lists.Add(new Item
            {
                GroupId = 6,
                Title = TextSource.GetText("EXPENSES_LOSTRECEIPT"),
                Text = ReceiptIsLost ? TextSource.GetText("_MOBILE_YES") : TextSource.GetText("_MOBILE_NO"),
                ItemType = Utility.ItemType.Text
            });

            // ReceiptPages may be null even when ReceiptId is set. InitImages sets
            // ReceiptPages only when the receipt fetch returned something, so a missing receipt
            // leaves the receipt row out.
            if (ReceiptId != null && ReceiptPages != null && ReceiptPages.Any())
            {
                // The receipt row uses the receipt file name as its title.
                lists.Add(new Item
                {
                    GroupId = 8,
                    Title = ReceiptFileName,
                    ReceiptPages = ReceiptPages.ToList(),
                    ItemType = Utility.ItemType.Receipts
                });
            }
            return lists;

        }

        /// <summary>
        /// Equality and hash both use GroupId alone, so every row with the same GroupId lands in
        /// one group.
        /// </summary>
        private class ItemViewModelComparer : IEqualityComparer<Item>
        {
            public bool Equals(Item x, Item y)
            {
                return x.GroupId == y.GroupId;
            }

            public int GetHashCode(Item obj)
            {
                return obj.GroupId.GetHashCode();
            }
        }

        /// <summary>
        /// A display-only row: IsEditable is always false, and Clear does nothing.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged, IEditableTableViewItem
        {
            private List<ReceiptPageModel> _receiptPages;
            public int GroupId { get; set; }
            public ItemType ItemType { get; set; }
            public string Title { get; set; }
            public string Text { get; set; }

            public bool IsValid { get; set; }
            public string InvalidTitle { get; set; }

            public List<ReceiptPageModel> ReceiptPages
            {
                get
                {
                    return _receiptPages;
                }

                set
                {
                    _receiptPages = value;
                    RaisePropertyChanged(() => ReceiptPages);
                }
            }

            public bool IsEditable => false;

            public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);


            /// <summary>
            /// Calls the delegate each time. Only the collection placeholder sets it, so reading
            /// this on any other row throws NullReferenceException.
            /// </summary>
            public ObservableCollection<DynamicFieldDetailsWrapper> DynamicDicts { get => GetDynamicDicts(); }
            public Func<ObservableCollection<DynamicFieldDetailsWrapper>> GetDynamicDicts;

            //tooltip command
            public IMvxCommand ShowTotalAmountInfoCommand
            {
                get
                {
                    // The parameter and command are created again on each get.
                    var param = new TooltipParameter(TextSource.GetText("_MOBILE_TOTALAMOUNTTOOLTIP"), null);

                    return new MvxAsyncCommand(() =>
                    {
                        return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                    });
                }
            }

            public IMvxCommand ShowTax1InfoCommand
            {
                get
                {
                    var param = new TooltipParameter(TextSource.GetText("EXPENSES_TAX1TOOLTIP"), null);

                    return new MvxAsyncCommand(() =>
                    {
                        return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                    });
                }
            }

            public void Clear()
            {
            }

        }

        /// <summary>
        /// Nothing is cached: each read rebuilds the flat list and the grouping from the current
        /// properties.
        /// </summary>
        public IList<IList<IEditableTableViewItem>> Items2D
        {
            get
            {
                return CreateItems2D();
            }
        }

        private List<IEditableTableViewItem> Items
        {
            get
            {
                return CreateItemList();
            }
        }

        #endregion
    }
}
