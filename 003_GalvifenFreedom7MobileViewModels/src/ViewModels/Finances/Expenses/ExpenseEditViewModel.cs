/*
 * Runs the screen that creates or edits an expense of the current move: it loads status, tax,
 * category and subtype lists and the expense, follows an attached receipt, and turns the subtype's
 * dynamic fields into rows with rules. RefreshData, run when the move setting is first read or
 * changes, fills ExpenseDto, which most bound properties read and write, and sets ExpenseOpenMode,
 * which picks create or update on save. The view reads Items2D, rebuilt and grouped by GroupId on
 * every read. Child screens report choices through messenger subscriptions made in Initialize and
 * dropped in ViewDestroy. A category pick reloads subtypes; a subtype pick rebuilds dynamic
 * fields.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Comment;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    /// <summary>
    /// The expense parameter arrives through Prepare before Initialize runs, as the MvvmCross
    /// lifecycle orders them. Initialize only subscribes and starts move monitoring; all loading
    /// happens in RefreshData, so no bound property should be relied on before that load has
    /// finished.
    /// </summary>
    public class ExpenseEditViewModel : DocumentPresenterViewModel<ExpenseEditParameter>
    {
        /// <summary>
        /// Tokens returned by the MvvmCross messenger in Initialize; ViewDestroy hands each back to
        /// Unsubscribe. MvvmCross subscriptions are weak by default, so holding the tokens in
        /// fields is also what keeps the four handlers subscribed while this view model lives.
        /// </summary>
        private MvxSubscriptionToken _token;
        private MvxSubscriptionToken _tokenComment;
        private MvxSubscriptionToken _tokenSelectedCategory;
        private MvxSubscriptionToken _tokenSelectedSubType;
        /// <summary>
        /// Copied from AppSettings.CurrentMove whenever the move setting is read or changes. Its
        /// MoveId is passed to the expense and receipt service calls, so it must be set before
        /// RefreshData or any command runs.
        /// </summary>
        MoveChooserItem _currentMove;

        public ExpenseOpenMode ExpenseOpenMode { get; set; }
        /// <summary>
        /// Set by Prepare. RefreshData treats a null parameter, or one whose ExpenseId is null, as
        /// a new expense, and in that case uses a ReceiptId above 0 to attach a receipt straight
        /// away.
        /// </summary>
        private ExpenseEditParameter _expenseEditParameter;
        /// <summary>
        /// Read by RefreshSubtypes: while true, a freshly loaded subtype list calls SelectDefault
        /// after any stored subtype is restored. RefreshData sets it false only around restoring an
        /// edited expense's category, so that refresh keeps the subtype saved on the expense.
        /// </summary>
        bool shouldChangeSubType = true;

        /// <summary>
        /// Every rule that RefreshDynamicFields adds to the validator is also kept here, so the
        /// next refresh can remove exactly those rules before adding the ones for the new subtype.
        /// </summary>
        private List<IValidationRule> _dynamicFieldsRules = new List<IValidationRule>();

        private IDialogService _dialogService = null;
        private IDictionaryService _dictionaryService;
        private IExpenseService _dataService = null;
        private IReceiptService _receiptService = null;

        /// <summary>
        /// Read and set by the SubTypes setter. While false, the first subtype list assigned only
        /// flips it to true and keeps the dynamic fields loaded with the expense; each later list
        /// clears them. Create mode sets it true up front, so even the first list clears the
        /// fields.
        /// </summary>
        bool setSubTypeOnDataLoad = false;

        /// <summary>
        /// Commands below are created on first read and cached in these fields, so bindings keep
        /// getting the same instance.
        /// </summary>
        private IMvxAsyncCommand _viewTooltipTotalAmountCommand;
        public IMvxCommand _setTransactionDateCommand;
        private IMvxAsyncCommand _viewClaimCommand;
        private IMvxAsyncCommand _saveCommand;
        private IMvxAsyncCommand _addReceiptCommand;
        private IMvxAsyncCommand _downloadReceiptCommad;
        private IMvxAsyncCommand _downloadAndShowReceiptCommad;

        public override void Prepare(ExpenseEditParameter expenseEditParameter)
        {
            _expenseEditParameter = expenseEditParameter;
        }

        /// <summary>
        /// Built by CreateItemsList on every read; nothing is cached, so each read reflects the
        /// current mode, receipt state, amount mode and dynamic fields.
        /// </summary>
        List<IEditableTableViewItem> Items
        {
            get
            {
                return CreateItemsList();
            }
        }

        /// <summary>
        /// Each read runs CreateItems2D over a freshly built row list, so raising Items2D makes the
        /// view rebuild all its sections. Most setters in this class raise it for that reason.
        /// </summary>
        public IList<IList<IEditableTableViewItem>> Items2D
        {
            get
            {
                return CreateItems2D();
            }
        }

        public IExpenseService DataService
        {
            get
            {
                // Resolved from the MvvmCross IoC container on first read and cached in the field;
                // the receipt, dictionary and dialog services below follow the same pattern.
                return _dataService ??= Mvx.IoCProvider.Resolve<IExpenseService>();
            }
        }

        public IReceiptService ReceiptService
        {
            get
            {
                return _receiptService ??= Mvx.IoCProvider.Resolve<IReceiptService>();
            }
        }

        public IDictionaryService DictionaryService
        {
            get
            {
                return _dictionaryService ??= Mvx.IoCProvider.Resolve<IDictionaryService>();
            }
        }

        public IDialogService DialogService
        {
            get
            {
                return _dialogService ??= Mvx.IoCProvider.Resolve<IDialogService>();
            }
        }

        /// <summary>
        /// Both the first read and any later change of the move setting store the move and reload
        /// everything, so switching moves replaces the lists, ExpenseDto and the title.
        /// </summary>
        protected override Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            return LaunchServAction(RefreshData, false);
        }

        protected override Task OnCurrentMoveSettingChanged()
        {
            _currentMove = AppSettings.CurrentMove;
            return LaunchServAction(RefreshData, false);
        }

        /// <summary>
        /// The four subscriptions are made before move monitoring is awaited. Each handler wraps an
        /// async method in an async lambda, so the messenger does not wait for the handler's work
        /// to finish.
        /// </summary>
        public override async Task Initialize()
        {
            _token = Messenger.Subscribe<ExpensesReceiptAddedMessage>(async (message) => { await OnMessage(message); });
            _tokenComment = Messenger.Subscribe<ExpenseCommentMessage>(async (message) => { await OnCommentsMessage(message); });
            _tokenSelectedCategory = Messenger.Subscribe<ExpenseSelectedMessage>(async (message) => { await OnSelectedMessage(message); });
            _tokenSelectedSubType = Messenger.Subscribe<ExpenseSelectSubTypeMessage>(async (message) => { await OnSelectedSybTypeMessage(message); });
            await MonitorAppSettings(true);
        }

        /// <summary>
        /// Builds the status and tax lists, loads the move's categories, then either loads the
        /// expense named by the parameter (edit) or starts a blank model (create), and finally
        /// raises bindings and loads full-size receipt pages when a receipt is attached.
        /// </summary>
        async Task RefreshData()
        {
            var _statusList = new List<DictionaryItem>();
            var count = 0;
            // Ids count from 1 in declaration order: the first ExpenseStatus value gets "1", the
            // second "2". Both the selection callback and the lookup in the edit branch treat an
            // id as the status's numeric value, so the two line up only while the enum's values
            // run 1, 2, 3 in that order.
            foreach (var value in Enum.GetValues(typeof(ExpenseStatus)))
            {
                _statusList.Add(new DictionaryItem { Id = (++count).ToString(), Title = value.ToString() });
            }

            var models = _statusList.Select(d => new DictionaryItemModel(d));
            Statuses = new SelectableListModel<DictionaryItemModel>(models, (c) => { ExpenseDto.Status = (ExpenseStatus)c.Id; });

            // A null category list ends the refresh here: ExpenseDto, the mode and the title keep
            // what they had, which on the first load means ExpenseDto stays null and the
            // null-guarded getters return their defaults.
            var categories = await DataService.GetExpenseCategories(_currentMove.MoveId);
            if (categories == null)
                return;

            // Label of the -1 entry added first to each tax list.
            var select = TextSource.GetText("_MOBILE_NOTSELECTED");

            // The callback casts each picked id to Tax1Type, -1 included. AddValidationRules reads
            // Tax1List.Selected.Id rather than Tax1, so an id of -1 on the selected entry is what
            // marks no tax chosen; 0 and 1 stand for the Federal and Provincial entries built
            // here.
            Tax1List = new SelectableListModel<DictionaryItemModel>((t1l) => { Tax1 = (Tax1Type)t1l.Id; });
            Tax1List.Add(new DictionaryItemModel(-1, select));
            Tax1List.Add(new DictionaryItemModel(0, Tax1Type.Federal.ToString()));
            Tax1List.Add(new DictionaryItemModel(1, Tax1Type.Provincial.ToString()));

            Tax2List = new SelectableListModel<DictionaryItemModel>((t2l) => { Tax2 = (Tax2Type)t2l.Id; });
            Tax2List.Add(new DictionaryItemModel(-1, select));
            Tax2List.Add(new DictionaryItemModel(0, Tax2Type.Federal.ToString()));
            Tax2List.Add(new DictionaryItemModel(1, Tax2Type.Provincial.ToString()));

            // Edit mode needs both a parameter and an ExpenseId; anything else falls to the create
            // branch below.
            if (_expenseEditParameter != null && _expenseEditParameter.ExpenseId != null)
            {
                var expense = await DataService.GetExpense(_currentMove.MoveId, _expenseEditParameter.ExpenseId.Value);
                // A missing expense ends the refresh with the tax and status lists rebuilt but
                // ExpenseDto, mode and title unchanged.
                if (expense == null)
                    return;

                ExpenseDto = new ExpenseEditModel(expense);

                // ExpenseDto was just replaced, and these two properties derive from it without
                // setters of their own, so they are raised by hand.
                RaisePropertyChanged(() => ExpenseCategoryName);
                RaisePropertyChanged(() => CanChangeCategory);

                ExpenseOpenMode = ExpenseOpenMode.Edit;
                Title = TextSource.GetText("EXPENSES_EDITTITLE");

                RaisePropertyChanged(() => Title);

                // An attached receipt is dropped from the model when ExpenseDto.IsValid is false;
                // the ReceiptId setter also raises Items2D.
                if (ExpenseDto.ReceiptId != null && !ExpenseDto.IsValid)
                    ReceiptId = null;

                // FirstOrDefault leaves Selected null when no status id equals the expense's
                // status value.
                Statuses.Selected = Statuses.FirstOrDefault(s => s.Id == (int)ExpenseDto.Status);

                // Picking a category writes its id and title into the model, then reloads subtypes
                // for it through RefreshSubtypes.
                Categories = new SelectableListModel<DictionaryItemModel>(categories.Select(s => new DictionaryItemModel(s.ExpenseCategoryId, s.Name)), (c) =>
                {
                    ExpenseDto.ExpenseCategoryId = c.Id;
                    ExpenseDto.ExpenseCategoryName = c.Title;
                    RefreshSubtypes();
                });

                // Cleared only around this assignment so that a subtype refresh run by this
                // selection restores the expense's stored subtype without SelectDefault replacing
                // it; it is set back to true straight after so later user picks take the default.
                shouldChangeSubType = false;
                // First throws InvalidOperationException when the expense's category is not among
                // those returned for the move.
                Categories.Selected = Categories.First(s => s.Id == ExpenseDto.ExpenseCategoryId);
                shouldChangeSubType = true;

                // An expense without a stored tax selects the -1 entry, so the tax amount rules
                // then require the amount to be empty.
                if (ExpenseDto.Tax1.HasValue)
                    Tax1List.Selected = Tax1List.FirstOrDefault(x => x.Id == (int)ExpenseDto.Tax1.Value);
                else
                    Tax1List.Selected = Tax1List.FirstOrDefault(x => x.Id == -1);

                if (ExpenseDto.Tax2.HasValue)
                    Tax2List.Selected = Tax2List.FirstOrDefault(x => x.Id == (int)ExpenseDto.Tax2.Value);
                else
                    Tax2List.Selected = Tax2List.FirstOrDefault(x => x.Id == -1);
            }
            else
            {
                // Set before any subtype list is assigned, so in create mode even the first list
                // clears the new model's dynamic fields.
                setSubTypeOnDataLoad = true;
                ExpenseDto = new ExpenseEditModel();
                ExpenseOpenMode = ExpenseOpenMode.Create;
                Title = TextSource.GetText("EXPENSES_CREATETITLE");
                RaisePropertyChanged(() => Title);

                Categories = new SelectableListModel<DictionaryItemModel>(categories.Select(s => new DictionaryItemModel(s.ExpenseCategoryId, s.Name)), (c) =>
                {
                    ExpenseDto.ExpenseCategoryId = c.Id;
                    ExpenseDto.ExpenseCategoryName = c.Title;
                    RefreshSubtypes();
                });
                shouldChangeSubType = true;
                // Lets the list choose its default category; whatever it selects reaches the model
                // only through the callback given above.
                Categories.SelectDefault();

                // A receipt passed in by the caller is attached at once and loaded with
                // thumbnails; the full-size pass runs at the end of this method.
                if (_expenseEditParameter != null && _expenseEditParameter.ReceiptId > 0)
                {
                    ReceiptId = _expenseEditParameter.ReceiptId;
                    await UpdateReceiptInfo(true);
                }

                // The -1 "not selected" entry was added first, so a new expense starts with no tax
                // chosen and empty tax amounts pass validation.
                Tax1List.Selected = Tax1List.FirstOrDefault();
                Tax2List.Selected = Tax2List.FirstOrDefault();

                RaisePropertyChanged(() => Items2D);
            }
            // Raised after both branches because the title, the rows and every other binding
            // depend on the new ExpenseDto and mode.
            RaisePropertyChanged(() => Title);

            RaisePropertyChanged(() => Items2D);
            RaiseAllPropertiesChanged();

            RaisePropertyChanged(() => ReceiptIsLost);

            // Runs for both modes whenever a receipt is attached: the full-size pass loads page
            // data and then starts Download for image pages. In create mode with a receipt from
            // the parameter, this follows the thumbnail pass above.
            if (ReceiptId != null && ReceiptId != 0)
            {
                IsBusy = false;
                await UpdateReceiptInfo(false);
            }
        }

        /// <summary>
        /// Each token is null when its subscription was never made, so the checks let the view be
        /// destroyed before Initialize finished.
        /// </summary>
        public override void ViewDestroy()
        {
            base.ViewDestroy();
            if (_token != null)
                Messenger.Unsubscribe<ExpensesReceiptAddedMessage>(_token);
            if (_tokenComment != null)
                Messenger.Unsubscribe<ExpenseCommentMessage>(_tokenComment);
            if (_tokenSelectedCategory != null)
                Messenger.Unsubscribe<ExpenseSelectedMessage>(_tokenSelectedCategory);
            if (_tokenSelectedSubType != null)
                Messenger.Unsubscribe<ExpenseSelectSubTypeMessage>(_tokenSelectedSubType);
        }

        /// <summary>
        /// Reloads subtypes for the selected category, blocking until the service returns. With no
        /// category selected the subtype list becomes null, and the row list then shows an empty
        /// subtype picker.
        /// </summary>
        private void RefreshSubtypes()
        {
            if (Categories.Selected == null)
            {
                SubTypes = null;
                return;
            }

            var subTypes = Task.Run(async () => await DataService.GetExpenseSubTypes(_currentMove.MoveId, Categories.Selected.Id)).Result;
            // Goes through the SubTypes setter, which clears the model's dynamic fields after the
            // first load and hooks the subtype callback on the new list.
            SubTypes = new SelectableListModel<DictionaryItemModel>(subTypes.Select(s => new DictionaryItemModel(s.ExpenseSubTypeId, s.Name)));
            
            // The stored subtype is restored only when the model has a subtype name and the new
            // list holds its id; otherwise Selected is left as the new list sets it.
            if (ExpenseDto.ExpenseSubTypeName != null && SubTypes.FirstOrDefault(s => s.Id == ExpenseDto.ExpenseSubTypeId) != null)
            {
                SubTypes.Selected = SubTypes.First(s => s.Id == ExpenseDto.ExpenseSubTypeId);
            }

            // True except while RefreshData restores an edited expense, so a user's category
            // change replaces any restored subtype with the list's default.
            if (shouldChangeSubType)
            {
                SubTypes.SelectDefault();
            }

            RaisePropertyChanged(() => Items2D);
        }
        /// <summary>
        /// Loads the attached receipt and its pages. isThumb is passed to every page download; a
        /// full-size pass (false) that finds the receipt also starts Download. When the expense has
        /// no receipt id, the receipt counts as lost and the model's dynamic fields are emptied.
        /// </summary>
        private async Task UpdateReceiptInfo(bool isThumb)
        {
            if (ReceiptId != null && ReceiptId != 0)
            {
                IsBusy = true;

                var receipt = await ReceiptService.Get(_currentMove.MoveId, ReceiptId.Value);
                // A receipt id the service cannot find marks the receipt lost and shows the
                // no-receipts message.
                if (receipt == null)
                {
                    ReceiptIsLost = true;
                    DownloadSuccessfull = NoReceiptsYetMsg;
                    IsBusy = false;
                }
                else
                {
                    ReceiptIsLost = false;

                    IEnumerable<ReceiptPageModel> receiptPhotos = null;

                    // Select is deferred, so pages are built each time receiptPhotos is
                    // enumerated; DownloadAction fetches a page only when it is called. The
                    // receipt's photos are its pages.
                    receiptPhotos = receipt.Pages.Select(p => new ReceiptPageModel() 
                    {
                        ReceiptPageId = p.ReceiptPageId,
                        ReceiptId = receipt.ReceiptId,
                        FileName = p.FileName,
                        DownloadAction = async () =>
                        {
                            return await ReceiptService.DownloadReceiptPage(_currentMove.MoveId, p.ReceiptPageId, isThumb);
                        }
                    });


                    // AutoGenerateAmount ends true when any dynamic field on the model is an
                    // integer field with an AmountMultiplier in the subtype's definitions; it then
                    // makes the total row read-only in CreateItemsList.
                    AutoGenerateAmount = false;
                    foreach (var val in ExpenseDto.DynamicFields)
                    {
                        // The subtype's field definitions are fetched again for each dynamic
                        // field, blocking on each call until it returns.
                        var t = System.Threading.Tasks.Task.Run(async () => await DataService.GetSubtypeDynamicFields(_currentMove.MoveId, ExpenseDto.ExpenseSubTypeId));

                        var fieldInfo = t.Result.FirstOrDefault(s => s.FieldId == val.FieldId);
                        if (fieldInfo != null && fieldInfo.TypeInfo.FieldType == DynamicFieldType.Integer && fieldInfo.AmountMultiplier != null)
                        {
                            AutoGenerateAmount = true;
                        }
                    }

                    // When the amount is generated, the total is first taken from the receipt,
                    // then each multiplier field is derived back from that total.
                    if (AutoGenerateAmount && receiptPhotos != null)
                    {
                        TotalAmount = receipt.Amount;

                        foreach (var val in ExpenseDto.DynamicFields)
                        {
                            var subtypeFieldsTask = System.Threading.Tasks.Task.Run(async () => await DataService.GetSubtypeDynamicFields(_currentMove.MoveId, ExpenseDto.ExpenseSubTypeId));

                            var fieldInfo = subtypeFieldsTask.Result.FirstOrDefault(s => s.FieldId == val.FieldId);
                            if (fieldInfo != null && fieldInfo.TypeInfo.FieldType == DynamicFieldType.Integer && fieldInfo.AmountMultiplier != null)
                            {
                                // The count is the total divided by the multiplier, rounded by
                                // Convert.ToInt32 to the nearest integer with halves going to
                                // even: 150 / 0.5 gives 300, and 25 / 10 = 2.5 gives 2. A
                                // multiplier of 0 throws DivideByZeroException.
                                val.FieldValue = Convert.ToInt32((TotalAmount / fieldInfo.AmountMultiplier)).ToString();
                            }
                        }
                    }

                    // ReceiptPages gets a list built from the deferred sequence, so later code
                    // works on those page models; ReceiptFileName comes from the first page and
                    // First throws when the receipt has no pages.
                    if(receiptPhotos != null)
                    { 
                        ReceiptPages = receiptPhotos.ToList();
                        // Enumerating the deferred sequence again builds new page models; only the
                        // first one's FileName is read.
                        ReceiptFileName = receiptPhotos.First().FileName;
                    }
                    else
                    {

                        // Downloads every page at once and waits for all of them, then copies the
                        // receipt's dynamic field values into the model and rebuilds the dynamic
                        // field rows.
                        var receiptfiles = await Task.WhenAll(receipt.Pages.Select(p =>
                                ReceiptService.DownloadReceiptPage(_currentMove.MoveId, p.ReceiptPageId, isThumb)
                                    .ContinueWith(t =>
                                    {
                                return t.Result;
                            })
                            ));

                        var dynValues = receipt.DynamicFields;

                        if (dynValues == null || dynValues.Count == 0)
                        {
                            // When the receipt carries no dynamic values, they are asked for
                            // separately, using the receipt's own move id.
                            dynValues = await ReceiptService.GetDynamicFieldsValues(receipt.MoveId, receipt.ReceiptId);
                        }

                        ExpenseDto.SetFromDynamic(dynValues);
                        await RefreshDynamicFields();
                    }

                    IsBusy = false;

                    // Only the full-size pass, with a receipt found, starts the page download;
                    // Download is async void, so this method returns without waiting for it.
                    if (isThumb == false && ReceiptIsLost == false)
                        Download();
                }
            }
            else
            {
                // No receipt id: the model's dynamic fields become an empty list, not null, so a
                // later RefreshDynamicFields builds an empty wrapper collection instead of
                // clearing it.
                ReceiptIsLost = true;
                ExpenseDto.DynamicFields = new List<DynamicFieldValue>();
            }
        }

        /// <summary>
        /// Rebuilds the dynamic field rows and their rules for the current subtype. Each value on
        /// the model is paired with the subtype's definition of the same FieldId; values the
        /// subtype does not define are skipped, so a model holding fields A and B under a subtype
        /// defining only A shows one row.
        /// </summary>
        private async Task RefreshDynamicFields()
        {
            // The rules of the fields shown before go first, so a field the new subtype lacks
            // blocks no save.
            _dynamicFieldsRules.ForEach(Validator.RemoveRule);
            // Cleared after removal so the rules removed here are not removed again on the next
            // refresh.
            _dynamicFieldsRules.Clear();

            // A null field list leaves the wrapper null; edit mode then omits the dynamic row, and
            // CreateItems2D replaces a null wrapper with an empty one when the row is present.
            if (ExpenseDto.DynamicFields == null)
            {
                DynamicFieldsWrapper = null;
                return;
            }

            // Fetched once per refresh; every definition lookup in the loop uses this list.
            var allfieldInfo = await DataService.GetSubtypeDynamicFields(_currentMove.MoveId, ExpenseDto.ExpenseSubTypeId);

            var lst = new ObservableCollection<DynamicFieldDetailsWrapper>();
            // Assigned before the loop, so the view receives the collection first and then each
            // row through ObservableCollection's add notifications.
            DynamicFieldsWrapper = lst;
            foreach (var val in ExpenseDto.DynamicFields)
            {
                var fieldInfo = allfieldInfo.FirstOrDefault(s => s.FieldId == val.FieldId);
                if (fieldInfo == null)
                    continue;

                // One wrapper per shown field; its value wrapper below edits the model's
                // DynamicFieldValue object, so edits land directly in ExpenseDto.DynamicFields.
                var w = new DynamicFieldDetailsWrapper(fieldInfo, null, this);

                var vi = new DynamicFieldValueWrapper(this, fieldInfo.FieldName, val) { TypeInfo = fieldInfo.TypeInfo };
                w.DynamicFieldValue = vi;
                vi.PropertyChanged += (s, e) =>
                {
                    // Only a multiplier field sets the total; other fields leave it as it is.
                    if (e.PropertyName == "FieldValue" && fieldInfo.AmountMultiplier != null)
                    {
                        if (!string.IsNullOrEmpty(vi.FieldValue))
                        {
                            // Editing a multiplier field recomputes the total as multiplier times
                            // the integer value, for example 0.5 × 300 = 150. Text that is not an
                            // integer leaves the total as it was.
                            if (int.TryParse(vi.FieldValue, out var count))
                                TotalAmount = fieldInfo.AmountMultiplier * count;
                            RaisePropertyChanged(() => Items2D);
                        }
                        else
                        {
                            // Clearing a multiplier field sets the total to 0, which the
                            // TotalAmount > 0 rule then rejects.
                            TotalAmount = 0;
                        }
                    }
                };

                // A null result means no numeric rule applies to this field; only rules actually
                // created are kept for removal.
                var numericRule = vi.AddNumericRule(fieldInfo.Required, fieldInfo.ValidationsInfo);
                if (numericRule != null)
                    _dynamicFieldsRules.Add(numericRule);

                lst.Add(w);

                if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.String)
                {
                    for (var y = 0; y < fieldInfo.ValidationsInfo.Count; y++)
                    {
                        // Validation type 0 is asserted as a case-insensitive comparison: the rule
                        // passes when the value differs from the validation's Value.
                        if(fieldInfo.ValidationsInfo[y].ValidationType == DynamicFieldValidationType.Required)
                        {
                            var regex = fieldInfo.ValidationsInfo[y].Value;
                            var message = fieldInfo.ValidationsInfo[y].ErrorMessage;

                            // Rules are added to the validator on each refresh and also kept in
                            // _dynamicFieldsRules, so the next refresh removes them.
                            _dynamicFieldsRules.Add(Validator.AddRule(
                                fieldInfo.FieldName + "Regex",
                                () => RuleResult.Assert((string.Compare(val.FieldValue, regex, true) != 0), TextSource.GetTextOrDef(fieldInfo.FieldName + "Regex", message)))
                            );
                        }
                    }
                }

                if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanReceiptRequired)
                {
                    // A receipt-type field passes when its value differs from AdditionalInfo,
                    // ignoring case (the value that asks for a receipt, as in the hint), or when
                    // ReceiptId is not null.
                    _dynamicFieldsRules.Add(Validator.AddRule(
                        fieldInfo.FieldName,
                        () => RuleResult.Assert(
                                ExpenseDto.DynamicFields.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId)?.FieldValue?.ToLower()
                                != fieldInfo.TypeInfo.AdditionalInfo.ToLower() || ReceiptId != null,
                                fieldInfo.ValidationsInfo?.FirstOrDefault()?.ErrorMessage
                                    ?? TextSource.GetText("REPORT_VALUENOTEMPTY"))));

                    // Runs on every property change of this value wrapper, not only FieldValue:
                    // the receipt-required message is recomputed and the field's own error
                    // cleared.
                    vi.PropertyChanged += (s, e) =>
                    {
                        RefreshReceiptValidationMessage();
                        if (vi != null)
                        {
                            RemoveValidationError(vi.FieldValue, fieldInfo.FieldName);
                        }
                    };
                }

                if (fieldInfo.Required)
                {
                    // A required rule under the field's name (an expression target can't hold the
                    // null check).
                    _dynamicFieldsRules.Add(Validator.AddRule(fieldInfo.FieldName,
                        () => RuleResult.Assert(!string.IsNullOrWhiteSpace(DynamicFieldsWrapper.FirstOrDefault(s => s.DynamicFieldInfo.FieldId == fieldInfo.FieldId)?.DynamicFieldValue.FieldValue),
                        TextSource.GetText("_MOBILE_REQUIRED"))));

                    vi.PropertyChanged += (s, e) => { RemoveValidationError(vi.FieldValue, fieldInfo.FieldName); };
                }
            }
        }

        /// <summary>
        /// Sets ReceiptRequired, which the add-receipt section shows. A lost receipt or loaded
        /// pages always clear it; a receipt-type dynamic field can settle it next; otherwise the
        /// selected subtype's IsReceiptRequired decides.
        /// </summary>
        private void RefreshReceiptValidationMessage()
        {
            // ReceiptPages being null makes the comparison false, so only a non-empty page list
            // counts as having a receipt.
            if (ReceiptIsLost || ReceiptPages?.Count() > 0)
            {
                ReceiptRequired = "";
                return;
            }

            // DynamicFieldsWrapper is null while the expense has no dynamic fields.
            if (DynamicFieldsWrapper?.Count > 0)
            {
                // Only the first receipt-type field is looked at; fields of other types never
                // decide the message.
                var receiptField = DynamicFieldsWrapper.FirstOrDefault(
                    s => s.DynamicFieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanReceiptRequired);

                if (receiptField != null
                    && !string.IsNullOrEmpty(receiptField.DynamicFieldInfo.TypeInfo.AdditionalInfo)
                    && receiptField.DynamicFieldValue != null
                    && !string.IsNullOrEmpty(receiptField.DynamicFieldValue.FieldValue))
                {
                    // The comparison ignores case by lowering both sides: with AdditionalInfo "A"
                    // and value "a" they match, so a receipt is asked for and the message shows
                    // while ReceiptId is null; with value "b" they differ and the message is
                    // cleared.
                    bool findReceipt = receiptField.DynamicFieldInfo.TypeInfo.AdditionalInfo.ToLower()
                                       != receiptField.DynamicFieldValue.FieldValue.ToLower();

                    if (findReceipt)
                    {
                        ReceiptRequired = "";
                        return;
                    }

                    // A matching value with a receipt attached falls through to the subtype check
                    // below.
                    if (ReceiptId == null)
                    {
                        ReceiptRequired = TextSource.GetText("EXPENSES_RECEIPTREQUIRED");
                        return;
                    }
                }
            }

            // Reloads the selected category's subtypes, blocking until they arrive. First throws
            // when the model's subtype id is not in that list, and a null selected category throws
            // before the call.
            var subtype = Task.Run(async () => await DataService.GetExpenseSubTypes(_currentMove.MoveId, Categories.Selected.Id)).Result
                .First(s => s.ExpenseSubTypeId == ExpenseDto.ExpenseSubTypeId);

            if (!subtype.IsReceiptRequired)
            {
                ReceiptRequired = "";
                return;
            }

            ReceiptRequired = TextSource.GetText("EXPENSES_RECEIPTREQUIRED");
        }

        public IMvxAsyncCommand ViewTooltipTotalAmountCommand
        {
            get => _viewTooltipTotalAmountCommand ??= new MvxAsyncCommand(
                    async () =>
                    {
                        await Navigator.Navigate<TooltipViewModel, TooltipParameter>(
                            new TooltipParameter(TextSource.GetText("EXPENSES_TOTALAMOUNTTOOLTIP"), TextSource.GetText("EXPENSES_TOTALAMOUNT")));
                    });
        }

        public IMvxCommand BackCommand => _backCommand;

        /// <summary>
        /// Expression-bodied, so each read creates a new command; BackCommand therefore never
        /// returns a cached instance.
        /// </summary>
        private IMvxCommand _backCommand => new MvxCommand(() => Navigator.Close(this));

        /// <summary>
        /// With no model loaded the command does nothing; otherwise the picker opens on the current
        /// date, a picked date is written back, and the clear action sets it to null, which the
        /// date rule then rejects.
        /// </summary>
        public IMvxCommand SetTransactionDateCommand
        {
            get => _setTransactionDateCommand ??= new MvxCommand(
                    () =>
                    {
                        if (ExpenseDto == null)
                        {
                            return;
                        }

                        DialogService.ShowDatePicker(
                            TransactionDate,
                            null,
                            null,
                            (date) => TransactionDate = date,
                            () => TransactionDate = null);
                    });
        }

        /// <summary>
        /// ClaimDetailViewModel is opened without a parameter, so the claim id goes through
        /// AppSettings.CurrentClaimId first. ClaimId maps 0 to null, so an expense with claim id 0
        /// does nothing here.
        /// </summary>
        public IMvxAsyncCommand ViewClaimCommand
        {
            get => _viewClaimCommand ??= new MvxAsyncCommand(
                    async () =>
                    {
                        if (!ClaimId.HasValue)
                        {
                            return;
                        }

                        AppSettings.CurrentClaimId = ClaimId.Value;
                        await Navigator.Navigate<ClaimDetailViewModel>();
                    });
        }

        public IMvxAsyncCommand SaveCommand
        {
            get => _saveCommand ??= new MvxAsyncCommand(
                    async () =>
                    {
                        // ExpenseOpenMode, set by RefreshData, decides between create and update
                        // for the same model.
                        async Task DoSave()
                        {
                            var result = ExpenseOpenMode == ExpenseOpenMode.Create
                               ? await DataService.CreateExpense(_currentMove.MoveId, ExpenseDto)
                               : await DataService.UpdateExpense(_currentMove.MoveId, ExpenseDto);

                            if (result != null)
                            {
                                Navigator.Close(this);
                            }
                        }

                        // The save runs through LaunchServAction; the screen closes only when the
                        // service returns a non-null result.
                        await LaunchServAction(DoSave);
                    });
        }

        /// <summary>
        /// Opens receipt selection with the current model. A receipt added to the expense reaches
        /// this screen as ExpensesReceiptAddedMessage, which OnMessage handles.
        /// </summary>
        public IMvxAsyncCommand AddReceiptCommand
        {
            get => _addReceiptCommand ??= new MvxAsyncCommand(
                    async () =>
                    {
                        await Navigator.Navigate<ExpenseSelectReceiptViewModel, ExpenseModel>(ExpenseDto);
                    });
        }

        public IMvxAsyncCommand DownloadReceiptCommad
        {
            get => _downloadReceiptCommad ??= new MvxAsyncCommand(
                    async () =>
                    {
                        async Task DownloadReceipt()
                        {
                            // ReceiptId.Value throws InvalidOperationException when no receipt is
                            // attached. A null download shows the no-receipts message; otherwise
                            // the file name and success message are updated.
                            var receiptfiles = await ReceiptService.DownloadReceipt(_currentMove.MoveId, ReceiptId.Value, false);
                            if (receiptfiles == null)
                            {
                                DownloadSuccessfull = NoReceiptsYetMsg;
                                return;
                            }

                            ReceiptFileName = receiptfiles.FileName;
                            DownloadSuccessfull = DownloadSuccessMsg;
                        }

                        await LaunchServAction(DownloadReceipt);
                    });
        }

        public IMvxAsyncCommand DownloadAndShowReceiptCommad
        {
            get => _downloadAndShowReceiptCommad ??= new MvxAsyncCommand(
                    async () =>
                    {
                        async Task DownloadReceipt()
                        {
                            // Only a failed, null download changes state here, setting the
                            // no-receipts message; a downloaded file is not stored by this
                            // command.
                            var receiptfiles = await ReceiptService.DownloadReceipt(_currentMove.MoveId, ReceiptId.Value, false);
                            if (receiptfiles == null)
                            {
                                DownloadSuccessfull = NoReceiptsYetMsg;
                                return;
                            }
                        }

                        await LaunchServAction(DownloadReceipt);
                    });
        }

        /// <summary>
        /// Opens the same receipt selection screen as AddReceiptCommand; async void, so callers
        /// cannot await it.
        /// </summary>
        private async void AttachReceipt()
        {
            await Navigator.Navigate<ExpenseSelectReceiptViewModel, ExpenseModel>(ExpenseDto);
        }

        public IMvxAsyncCommand _deleteReceiptFromExpenseCommand;
        public IMvxAsyncCommand DeleteReceiptFromExpenseCommand
        {
            get
            {
                if (_deleteReceiptFromExpenseCommand == null)
                {
                    _deleteReceiptFromExpenseCommand = new MvxAsyncCommand(
                        async () =>
                        {
                            // The receipt id is cleared by DeleteReceipt, which runs only on
                            // confirm, so cancelling keeps the receipt.
                            var cancel = TextSource.GetText("CLIENTUSER_CANCELBTN");
                            var title = TextSource.GetText("DIALOG_RECEIPT_DELETE_TITLE");
                            var body = TextSource.GetText("DIALOG_RECEIPT_DELETE_BODY");
                            var confirm = TextSource.GetText("DIALOG_RECEIPT_DELETE_CONFIRM");

                            // DeleteReceipt is passed as the confirm action only; the dialog's
                            // cancel path runs nothing.
                            DialogService.ShowConfirmationDialog(title, body, confirm, cancel, DeleteReceipt);
                        });
                }
                return _deleteReceiptFromExpenseCommand;
            }
        }

        /// <summary>
        /// Clears the receipt id; UpdateReceiptInfo then marks the receipt lost and empties the
        /// dynamic fields before the expense is saved.
        /// </summary>
        private async void DeleteReceipt()
        {
            ReceiptId = null;
            await UpdateReceiptInfo(true);
            // The save runs through SaveCommand, so create or update follows ExpenseOpenMode and
            // the screen closes once the service returns a result.
            SaveCommand.Execute();
        }

        private string _downloadSuccessful;
        /// <summary>
        /// The receipt id from the message is written into the model first, so both receipt passes
        /// that follow load the new receipt.
        /// </summary>
        private Task OnMessage(ExpensesReceiptAddedMessage message)
        {
            ReceiptId = message.ReceiptID;
            RaisePropertyChanged(() => Items2D);
            return LaunchServAction(RefreshReceiptInfoAfterAdded, false);
        }

        /// <summary>
        /// The thumbnail pass loads the receipt, pages and any derived amount; the full-size pass
        /// then reloads it and starts Download for image pages.
        /// </summary>
        private async Task RefreshReceiptInfoAfterAdded()
        {
            await UpdateReceiptInfo(true);
            IsBusy = false;
            await UpdateReceiptInfo(false);
        }

        /// <summary>
        /// The Description setter already raises Description; Items2D is raised so the comment row
        /// shows the new text.
        /// </summary>
        private async Task OnCommentsMessage(ExpenseCommentMessage message)
        {
            Description = message.Comment;
            RaisePropertyChanged(() => Description);
            RaisePropertyChanged(() => Items2D);
            await Task.FromResult(true);
        }

        private async Task OnSelectedMessage(ExpenseSelectedMessage message)
        {
            // The selected item from the category screen is assigned as it is; Categories itself
            // is raised so bindings read the list again.
            Categories.Selected = message.Selected;
            RaisePropertyChanged(() => Categories);

            await CompletedTask;
        }

        private async Task OnSelectedSybTypeMessage(ExpenseSelectSubTypeMessage message)
        {
            // Throws NullReferenceException if no subtype list exists when the message arrives.
            SubTypes.Selected = message.Selected;
            RaisePropertyChanged(() => SubTypes);
            await CompletedTask;
        }

        bool _autoGenerateAmount;
        IEnumerable<ReceiptPageModel> _receiptPages;
        string _receiptFileName;

        #region Bindings
        public string ExpenseCategoryName => ExpenseDto?.ExpenseCategoryName ?? "";

        /// <summary>
        /// True for a draft or for an expense without a claim: a submitted expense with no claim
        /// can change category, a submitted one with a claim cannot.
        /// </summary>
        public bool CanChangeCategory => ExpenseDto?.Status == ExpenseStatus.Draft || ExpenseDto?.ClaimId == null;

        public string StatusTitle => TextSource.GetText("EXPENSES_COLUMNSTATUS");

        public string AddReceiptTitle => TextSource.GetText("_MOBILE_ADDRECEIPT");

        private string NoReceiptsYetMsg => TextSource.GetText("EXPENSES_NORECEIPTSFOUNDDLG");

        private string DownloadSuccessMsg => TextSource.GetText("RECEIPTS_DOWNLOADSUCCESS");

        /// <summary>
        /// Runs the download action of each of the receipt's image pages, then sets the pages again
        /// so the view shows them.
        /// </summary>
        private async void Download()
        {
            await LaunchServAction(async () =>
            {
                var pages = ReceiptPages.ToList();
                foreach (var page in pages.Where(p => p.FileName.IsImage()))
                {
                    page.RawData = await page.DownloadAction();
                }
                ReceiptPages = pages;
            }, false);
        }

        public string DownloadSuccessfull
        {
            get => _downloadSuccessful;
            set
            {
                _downloadSuccessful = value;
                RaisePropertyChanged(() => DownloadSuccessfull);
            }
        }

        public bool AutoGenerateAmount
        {
            get => _autoGenerateAmount;
            set
            {
                _autoGenerateAmount = value;
                RaisePropertyChanged(() => AutoGenerateAmount);
            }
        }

        /// <summary>
        /// Null until RefreshData loads or creates a model. Most getters below guard against that
        /// with null-conditional reads; the tax getters and ClaimId read it directly.
        /// </summary>
        public ExpenseEditModel ExpenseDto { get; private set; }

        public IEnumerable<ReceiptPageModel> ReceiptPages
        {
            get => _receiptPages;
            set
            {
                _receiptPages = value;
                RaisePropertyChanged(() => ReceiptPages);
            }
        }

        public string LostReceiptDescription => TextSource.GetText("EXPENSES_RECEIPTLOSTMSG");

        public bool IsEditMode => ExpenseOpenMode == ExpenseOpenMode.Edit;

        public ExpenseStatus Status => ExpenseDto?.Status ?? ExpenseStatus.Draft;

        public string ReceiptFileName
        {
            get => _receiptFileName;
            set
            {
                _receiptFileName = value;
                RaisePropertyChanged(() => ReceiptFileName);
            }
        }

        public int? ReceiptId
        {
            // Reads 0 when no model is loaded and null when the model has no receipt, so callers
            // test for both null and 0.
            get => ExpenseDto == null ? 0 : ExpenseDto.ReceiptId;
            set
            {
                // Requires a loaded model. Raising Items2D swaps the receipt rows between the lost
                // switch and the receipt view.
                ExpenseDto.ReceiptId = value;
                RaisePropertyChanged(() => ReceiptId);

                RaisePropertyChanged(() => Items2D);
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public string TransactionDateLabel => TextSource.GetText("EXPENSES_COLUMNTRANSDATE");

        public DateTimeOffset? TransactionDate
        {
            // Null while no date is set, so the date rule asks for one.
            get => ExpenseDto?.TransactionDate;
            set
            {
                ExpenseDto.TransactionDate = value;

                RaisePropertyChanged(() => TransactionDate);
                RemoveValidationError(value);
            }
        }

        /// <summary>
        /// Reads the model without a null check; a claim id of 0 is treated as no claim.
        /// </summary>
        public int? ClaimId => ExpenseDto.ClaimId == 0 ? (int?)null : ExpenseDto.ClaimId;

        public string Name
        {
            get => ExpenseDto?.Name ?? "";
            set
            {
                ExpenseDto.Name = value;
                RaisePropertyChanged(() => Name);
                RemoveValidationError(value);
            }
        }

        public string Description
        {
            get => ExpenseDto?.Description ?? "";
            set
            {
                ExpenseDto.Description = value;
                RaisePropertyChanged(() => Description);
                RemoveValidationError(value);
            }
        }

        public string MerchantName
        {
            get => ExpenseDto?.MerchantName ?? "";
            set
            {
                ExpenseDto.MerchantName = value;
                RaisePropertyChanged(() => MerchantName);
                RemoveValidationError(value);
            }
        }

        /// <summary>
        /// Reads as 0 when either the model or its amount is null, so the &gt; 0 rule in
        /// AddValidationRules rejects a missing amount.
        /// </summary>
        public decimal? TotalAmount
        {
            get => ExpenseDto?.AmountNullable ?? 0;
            set
            {
                ExpenseDto.AmountNullable = value;
                RaisePropertyChanged(() => TotalAmount);
                RemoveValidationError(value);
            }
        }

        private string _receiptRequired;

        public bool ReceiptIsLost
        {
            // Counts as lost while no model is loaded. The setter requires a model, rebuilds the
            // rows so the add row or lost label shows, and recomputes the receipt-required
            // message.
            get => ExpenseDto?.ReceiptIsLost ?? true;
            set
            {
                ExpenseDto.ReceiptIsLost = value;

                RaisePropertyChanged(() => ReceiptIsLost);
                RaisePropertyChanged(() => Items2D);
                RemoveValidationError(value, forceRemove: true);

                RefreshReceiptValidationMessage();
            }
        }

        public Tax1Type? Tax1
        {
            // Tax getters and setters read and write the model directly and throw
            // NullReferenceException before a model is loaded.
            get => ExpenseDto.Tax1;
            set
            {
                ExpenseDto.Tax1 = value;
                RaisePropertyChanged(() => Tax1);
            }
        }

        public Tax2Type? Tax2
        {
            get => ExpenseDto.Tax2;
            set
            {
                ExpenseDto.Tax2 = value;
                RaisePropertyChanged(() => Tax2);
            }
        }

        public SelectableListModel<DictionaryItemModel> Tax1List
        {
            get => _tax1;
            set
            {
                _tax1 = value;
                RaisePropertyChanged(() => Tax1List);
            }
        }
        public SelectableListModel<DictionaryItemModel> Tax2List
        {
            get => _tax2;
            set
            {
                _tax2 = value;
                RaisePropertyChanged(() => Tax2List);
            }
        }

        public decimal? Tax1Amount
        {
            get => ExpenseDto.Tax1Amount;
            set
            {
                ExpenseDto.Tax1Amount = value;
                RaisePropertyChanged(() => Tax1Amount);
            }
        }

        public decimal? Tax2Amount
        {
            get => ExpenseDto.Tax2Amount;
            set
            {
                ExpenseDto.Tax2Amount = value;
                RaisePropertyChanged(() => Tax2Amount);
            }
        }

        SelectableListModel<DictionaryItemModel> _tax1;
        SelectableListModel<DictionaryItemModel> _tax2;
        string _title;
        private SelectableListModel<DictionaryItemModel> _statuses;

        public SelectableListModel<DictionaryItemModel> Statuses
        {
            get => _statuses;
            set
            {
                _statuses = value;
                RaisePropertyChanged(() => Statuses);
            }
        }

        private SelectableListModel<DictionaryItemModel> _categories;
        public SelectableListModel<DictionaryItemModel> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }

        private SelectableListModel<DictionaryItemModel> _subTypes;

        public SelectableListModel<DictionaryItemModel> SubTypes
        {
            get => _subTypes;
            set
            {
                // Assigning the same instance again returns early, so it neither clears dynamic
                // fields nor re-hooks the callback.
                if (_subTypes == value)
                {
                    return;
                }

                _subTypes = value;
                RaisePropertyChanged(() => SubTypes);
                RaisePropertyChanged(() => Items2D);

                // In edit mode the first subtype list keeps the dynamic fields loaded with the
                // expense; every later list, such as after a category change, clears them. Create
                // mode starts with the flag true, so its first list clears them too.
                if (setSubTypeOnDataLoad == false)
                {
                    setSubTypeOnDataLoad = true;
                }
                else
                {
                    ExpenseDto.DynamicFields?.Clear();
                }

                // Picking a subtype writes its id and title into the model, then rebuilds the
                // dynamic rows and their rules before recomputing the receipt message, which
                // depends on those rows.
                SubTypes.SetAction(async (_) =>
                {
                    ExpenseDto.ExpenseSubTypeId = _.Id;
                    ExpenseDto.ExpenseSubTypeName = _.Title;
                    RaisePropertyChanged(() => Items2D);

                    await RefreshDynamicFields();
                    RefreshReceiptValidationMessage();
                });
            }
        }

        ObservableCollection<DynamicFieldDetailsWrapper> _dynamicFieldsWrapper;
        public ObservableCollection<DynamicFieldDetailsWrapper> DynamicFieldsWrapper
        {
            get => _dynamicFieldsWrapper;
            set
            {
                _dynamicFieldsWrapper = value;
                RaisePropertyChanged(() => DynamicFieldsWrapper);
            }
        }

        /// <summary>
        /// Items2D is raised too because CreateItems2D passes this text into the add-receipt
        /// section.
        /// </summary>
        public string ReceiptRequired
        {
            get => _receiptRequired;
            set
            {
                _receiptRequired = value;
                RaisePropertyChanged(() => ReceiptRequired);
                RaisePropertyChanged(() => Items2D);
            }
        }

        public string StatusLabel
        {
            get
            {
                // Any status outside the three named cases shows the draft label.
                switch (Status)
                {
                    case ExpenseStatus.Draft: return TextSource.GetText("EXPENSES_DRAFTST");
                    case ExpenseStatus.Submitted: return TextSource.GetText("EXPENSES_SUBMITTEDST");
                    case ExpenseStatus.Assigned: return TextSource.GetText("EXPENSES_ASSIGNEDST");
                    default: return TextSource.GetText("EXPENSES_DRAFTST");
                }
            }
        }

        #endregion

        /// <summary>
        /// Registers the fixed rules once; dynamic-field rules are added and removed separately by
        /// RefreshDynamicFields.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => Name, TextSource.GetText("EXPENSES_NAMEREQUIRED"));
            Validator.AddRequiredRule(() => MerchantName, TextSource.GetText("EXPENSES_MERCHANTNAMEREQUIRED"));
            Validator.AddRequiredRule(() => TotalAmount, TextSource.GetText("EXPENSES_TOTALAMOUNTREQUIRED"));
            Validator.AddRule(nameof(Name), () => RuleResult.Assert(string.IsNullOrEmpty(Name) || Name.Length <= 255, TextSource.GetText("MOVEPROFILE_MAXLENGTH255")));
            // nameof(ExpenseDto.Description) is also "Description", so this 255-character rule and
            // the 1000-character rule at the end both apply under that name: a 300-character
            // comment fails this one and passes the other.
            Validator.AddRule(nameof(ExpenseDto.Description), () => RuleResult.Assert(string.IsNullOrEmpty(ExpenseDto.Description) || ExpenseDto.Description.Length <= 255, TextSource.GetText("EXPENSES_MAXLENGTH255")));
            Validator.AddRule(nameof(MerchantName), () => RuleResult.Assert(string.IsNullOrEmpty(MerchantName) || MerchantName.Length <= 255, TextSource.GetText("MOVEPROFILE_MAXLENGTH255")));
            Validator.AddRule(nameof(TransactionDate), () => RuleResult.Assert(TransactionDate.HasValue, TextSource.GetText("EXPENSES_TRANSDATEREQUIRED")));
            // A null amount compares false, but the getter already turns null into 0, so a missing
            // amount fails here with the non-negative message.
            Validator.AddRule(nameof(TotalAmount), () => RuleResult.Assert(TotalAmount > 0, TextSource.GetText("_MOBILE_EXPENSEAMOUNTNONNEGATIVE")));
            // With the -1 entry selected, any amount fails with the select-tax message, so an
            // amount needs a tax chosen; with a tax chosen the amount must be above 0, and null
            // also fails.
            Validator.AddRule(nameof(Tax1Amount), () =>
            {
                if (Tax1List.Selected.Id == -1)
                    return RuleResult.Assert(Tax1Amount == null, TextSource.GetText("_MOBILE_EXPENSESELECTTAX1"));

                return RuleResult.Assert(Tax1Amount > 0, TextSource.GetText("_MOBILE_EXPENSETAX1AMOUNTNONNEGATIVE"));

            });
            Validator.AddRule(nameof(Tax2Amount), () =>
            {
                if (Tax2List.Selected.Id == -1)
                    return RuleResult.Assert(Tax2Amount == null, TextSource.GetText("_MOBILE_EXPENSESELECTTAX2"));

                return RuleResult.Assert(Tax2Amount > 0, TextSource.GetText("_MOBILE_EXPENSETAX2AMOUNTNONNEGATIVE"));

            });
            Validator.AddRule(nameof(Description), () => RuleResult.Assert(string.IsNullOrEmpty(Description) || Description.Length <= 1000, TextSource.GetText("_MOBILE_LENGTHMORETHAN1000")));
        }

        /// <summary>
        /// Validation results are computed first; then each validated row in every section raises
        /// its validation properties so the view shows the errors. Items2D is built once for the
        /// loop and then raised, so the view rebuilds from fresh rows.
        /// </summary>
        public override bool Validate()
        {
            var valid = base.Validate();

            foreach (var items in Items2D)
            {
                foreach (var validated in items.OfType<ValidatedItemModel>())
                {
                    validated.RaiseValidationProperties();
                }
            }

            RaisePropertyChanged(() => Items2D);

            return valid;
        }

        /// <summary>
        /// One table row. Its getters and setters delegate to the view model's properties, so the
        /// row holds no field values itself; GroupId places it in a section, and the key passed to
        /// the base names the validation target the row reports.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            public Item(IValidatorOwner parent, string key) : base(parent, key)
            {
            }


            public int GroupId { get; set; }
            public ItemType ItemType { get; set; }
            public string Title { get; set; }

            /// <summary>
            /// Getter delegates are called without null checks, so reading Text, Date, Amount,
            /// IsOn, Dicts or DynamicDicts on a row that never set the matching delegate throws
            /// NullReferenceException; setter delegates are optional and skipped when null.
            /// </summary>
            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDate;
            public Func<bool> GetBool;
            public Action<bool> SetBool;
            public Func<string> GetText;
            public Action<string> SetText;
            public Func<decimal?> GetAmount;
            public Action<decimal?> SetAmount;
            public Func<IMvxCommand> GetDeleteCommand;
            public Func<IMvxCommand> GetDownloadCommand;
            public Func<SelectableListModel<DictionaryItemModel>> GetDicts;
            public Func<ObservableCollection<DynamicFieldDetailsWrapper>> GetDynamicDicts;
            private List<ReceiptPageModel> _receiptPages;

            public bool HasToolTip { get; set; }
            public bool IsReadMode { get; set; }

            /// <summary>
            /// Each read creates a new command with a fresh tooltip parameter.
            /// </summary>
            public IMvxCommand ShowTotalAmountInfoCommand
            {
                get
                {
                    TooltipParameter param = new TooltipParameter(TextSource.GetText("_MOBILE_TOTALAMOUNTTOOLTIP"), null);
                    return new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param));
                }
            }

            public IMvxCommand ShowTax1InfoCommand
            {
                get
                {
                    // The assignment inside the argument goes through the Text setter, so a row's
                    // SetText, when set, receives the tooltip text before the tooltip opens.
                    TooltipParameter param = new TooltipParameter(Text = TextSource.GetText("EXPENSES_TAX1TOOLTIP"), null);
                    return new MvxAsyncCommand(() => Navigator.Navigate<TooltipViewModel, TooltipParameter>(param));
                }
            }

            public string Text
            {
                get => GetText();
                set
                {
                    SetText?.Invoke(value);
                    RaisePropertyChanged(() => Text);
                }
            }

            /// <summary>
            /// Each assignment goes through its setter, so it writes through the row's delegates
            /// and raises the matching property.
            /// </summary>
            public void Clear()
            {
                Text = "";
                Amount = null;
                Date = null;
            }

            public bool IsEditable
            {
                // Only edit, date and decimal rows count as editable; pickers, switches and
                // receipt rows do not.
                get => ItemType == ItemType.Edit || ItemType == ItemType.Date || ItemType == ItemType.Decimal;
            }

            public IMvxCommand DeleteCommand
            {
                get
                {
                    return GetDeleteCommand();
                }
            }

            public IMvxCommand DownloadCommand
            {
                get
                {
                    return GetDownloadCommand();
                }
            }

            public decimal? Amount
            {
                get => GetAmount();
                set
                {
                    SetAmount?.Invoke(value);
                    RaisePropertyChanged(() => Amount);
                }
            }

            public SelectableListModel<DictionaryItemModel> Dicts
            {
                get => GetDicts();
            }

            public ObservableCollection<DynamicFieldDetailsWrapper> DynamicDicts
            {
                get => GetDynamicDicts();
            }

            public DateTime? Date
            {
                get => GetDate();
                set
                {
                    SetDate?.Invoke(value);
                    RaisePropertyChanged(() => Date);
                }
            }

            public bool IsOn
            {
                get => GetBool();
                set
                {
                    SetBool?.Invoke(value);
                    RaisePropertyChanged(() => IsOn);
                }
            }

            public List<ReceiptPageModel> ReceiptPages
            {
                get => _receiptPages;
                set
                {
                    _receiptPages = value;
                    RaisePropertyChanged(() => ReceiptPages);
                }
            }
        }

        public IMvxCommand<IEditableTableViewItem> SelectCommand
        {
            get
            {
                if (_selectCommand == null)
                {
                    // Dispatches a tapped row by its type. Date and edit rows are edited in place,
                    // so nothing happens for them; pickers, comments and subtypes open child
                    // screens whose results come back through messenger subscriptions.
                    _selectCommand = new MvxCommand<IEditableTableViewItem>((item) =>
                    {
                        if (item is Item editItem)
                        {
                            switch (editItem.ItemType)
                            {
                                case ItemType.Date:
                                    break;
                                case ItemType.Edit:
                                    break;
                                case ItemType.Picker:
                                    {
                                        // Not awaited; the chosen category returns as
                                        // ExpenseSelectedMessage. Categories.Selected must not be
                                        // null here.
                                        Navigator.Navigate<ExpenseSelectCategoryViewModel, ExpenseSelectedParameter>
                                            (new ExpenseSelectedParameter()
                                            {
                                                ExpenseId = ExpenseDto.ExpenseId,
                                                SelectedCategoryId = Categories.Selected.Id
                                            });
                                    }
                                    break;
                                case ItemType.Comment:
                                    {
                                        // The current comment is passed in; the edited text
                                        // returns as ExpenseCommentMessage.
                                        var param = new PageInfoParameter() { Text = Description };
                                        Navigator.Navigate<ExpenseCommentViewModel, PageInfoParameter>(param);
                                        break;
                                    }
                                case ItemType.Add:
                                    {
                                        AddReceiptCommand.Execute();
                                    }
                                    break;
                                case ItemType.Select:
                                    {
                                        // The chosen subtype returns as
                                        // ExpenseSelectSubTypeMessage; a missing subtype list or
                                        // selection passes a null id.
                                        Navigator.Navigate<ExpenseSelectSubTypeViewModel, ExpenseSelectedParameter>
                                            (new ExpenseSelectedParameter()
                                            {
                                                ExpenseId = ExpenseDto.ExpenseId,
                                                SelectedCategoryId = Categories.Selected.Id,
                                                SelectedSybTypeId = SubTypes?.Selected?.Id
                                            });
                                    }
                                    break;
                            }
                        }
                    });
                }
                return _selectCommand;
            }
        }

        private IMvxCommand<IEditableTableViewItem> _selectCommand;

        /// <summary>
        /// Builds the rows in display order from the mode and receipt state. Edit mode adds a
        /// status row and includes the dynamic row only when the wrapper exists; create mode always
        /// includes it. Without a receipt id the lost-receipt switch shows, followed by the add row
        /// or the lost label; with one, only the receipt view shows.
        /// </summary>
        private List<IEditableTableViewItem> CreateItemsList()
        {

            var list = new List<IEditableTableViewItem>() { };

            // Name and merchant share group 0, so CreateItems2D puts them in one section.
            var fillItems = new List<IEditableTableViewItem>(new IEditableTableViewItem[]
            {
                new Item(this, nameof(Name))
                {
                    GroupId = 0,
                    Title = TextSource.GetText("EXPENSES_NAME"),
                    ItemType = ItemType.Edit,
                    GetText = () => Name,
                    SetText = (s) => Name = s
                },
                new Item(this, nameof(MerchantName))
                {
                    GroupId = 0,
                    Title = TextSource.GetText("EXPENSES_MERCHANTNAME"),
                    ItemType = ItemType.Edit,
                    GetText = () => MerchantName,
                    SetText = (s) => MerchantName = s
                }
            });

            var dateItem = new Item(this, nameof(TransactionDate))
            {
                GroupId = 2,
                Title = TextSource.GetText("EXPENSES_COLUMNTRANSDATE"),
                ItemType = ItemType.Date,
                GetDate = () => TransactionDate.HasValue ? TransactionDate.Value.DateTime : DateTime.Now,
                SetDate = (DateTime? s) => TransactionDate = s.HasValue ? new DateTimeOffset(s.GetValueOrDefault()) : (DateTimeOffset?)null
            };

            // The category and subtype rows share group 2 with the date row, and their null key
            // ties them to no validation name.
            var catergories = new List<IEditableTableViewItem>(new IEditableTableViewItem[]
            {
                new Item(this, null)
                {
                    GroupId = 2,
                    Title = TextSource.GetText("EXPENSES_CATEGORY"),
                    ItemType =  ItemType.Picker,
                    GetDicts = () => {return Categories;}
                },
                new Item(this, null)
                {
                    GroupId = 2,
                    Title = TextSource.GetText("EXPENSES_COLUMNSUBTYPE"),
                    ItemType =  ItemType.Select,
                    GetDicts = () => {return SubTypes;},
                }
            });

            // 3 Dynamic fields.
            var dynamicFields = new Item(this, null)
            {
                GroupId = 3,
                GetDynamicDicts = () => { return DynamicFieldsWrapper; },
                ItemType = ItemType.Collection
            };
            Item amount = new Item(this, null);

            // The two branches differ only in IsReadMode: a total derived from a multiplier field
            // is shown read-only, any other total is editable.
            if (AutoGenerateAmount)
            {
                amount = new Item(this, nameof(TotalAmount))
                {
                    GroupId = 4,
                    Title = $"{TextSource.GetText("EXPENSES_TOTALAMOUNT")}, $",
                    ItemType = ItemType.Decimal,
                    GetAmount = () => TotalAmount,
                    SetAmount = (decimal? s) => TotalAmount = s,
                    HasToolTip = true,
                    IsReadMode = true
                };
            }
            else
            {
                amount = new Item(this, nameof(TotalAmount))
                {
                    GroupId = 4,
                    Title = $"{TextSource.GetText("EXPENSES_TOTALAMOUNT")}, $",
                    ItemType = ItemType.Decimal,
                    GetAmount = () => TotalAmount,
                    SetAmount = (decimal? s) => TotalAmount = s,
                    HasToolTip = true,
                    IsReadMode = false

                };
            }

            // No SetText is given, so the comment is changed only through the comment screen
            // opened by SelectCommand.
            var descriptionItem = new Item(this, nameof(Description))
            {
                GroupId = 5,
                Title = TextSource.GetText("EXPENSES_COMMENTS"),
                ItemType = ItemType.Comment,
                GetText = () => Description
            };

            // Toggling writes ReceiptIsLost, whose setter rebuilds the rows so the add row or lost
            // label replaces the other.
            var receiptLostOn = new Item(this, null)
            {
                GroupId = 6,
                Title = TextSource.GetText("EXPENSES_LOSTRECEIPT"),
                ItemType = ItemType.Switch,

                GetBool = () => ReceiptIsLost,
                SetBool = s =>
                {
                    ReceiptIsLost = s;
                }
            };

            var receiptAdd = new Item(this, null)
            {
                GroupId = 7,
                Title = TextSource.GetText("_MOBILE_ADDRECEIPT"),
                ItemType = ItemType.Add,
            };

            // Title and pages are copied when the list is built, so later changes to ReceiptPages
            // or ReceiptFileName reach this row only when Items2D is read again.
            var receiptView = new Item(this, null)
            {
                GroupId = 10,
                Title = ReceiptFileName,
                ReceiptPages = ReceiptPages?.ToList(),
                ItemType = ItemType.Receipts,
                GetDeleteCommand = () => DeleteReceiptFromExpenseCommand,
                GetDownloadCommand = () => DownloadAndShowReceiptCommad
            };

            var receiptLabel = new Item(this, null)
            {
                GroupId = 11,
                Title = TextSource.GetText("EXPENSES_RECEIPTLOSTMSG"),
                ItemType = ItemType.Text,
            };

            if (ExpenseOpenMode == ExpenseOpenMode.Edit)
            {
                list.AddRange(fillItems);

                list.Add(new Item(this, null)
                {
                    GroupId = 1,
                    Title = TextSource.GetText("EXPENSES_COLUMNSTATUS"),
                    ItemType = ItemType.Status,
                    GetText = () => Statuses.Selected?.Title
                });

                list.Add(dateItem);
                list.AddRange(catergories);
                // A null wrapper here means the expense has no dynamic fields, and edit mode then
                // shows no dynamic section.
                if (DynamicFieldsWrapper != null)
                {
                    list.Add(dynamicFields);
                }
                list.Add(amount);
                list.Add(descriptionItem);


                // Both null and 0 count as no receipt, matching the ReceiptId getter's 0 when no
                // model is loaded.
                if (ReceiptId == null || ReceiptId == 0)
                {
                    list.Add(receiptLostOn);
                    if (ReceiptIsLost == false)
                    {
                        list.Add(receiptAdd);
                    }
                    else
                    {
                        list.Add(receiptLabel);
                    }
                }
                else
                {
                    list.Add(receiptView);
                }
            }

            if (ExpenseOpenMode == ExpenseOpenMode.Create)
            {
                list.AddRange(fillItems);
                list.Add(dateItem);
                list.AddRange(catergories);
                // Always added in create mode; CreateItems2D creates an empty wrapper when none
                // exists.
                list.Add(dynamicFields);
                list.Add(amount);
                list.Add(descriptionItem);

                if (ReceiptId == null || ReceiptId == 0)
                {
                    list.Add(receiptLostOn);
                    if (ReceiptIsLost == false)
                    {
                        list.Add(receiptAdd);
                    }
                    else
                    {
                        list.Add(receiptLabel);
                    }
                }
                else
                {
                    list.Add(receiptView);
                }
            }


            return list;
        }
        private IList<IList<IEditableTableViewItem>> CreateItems2D()
        {
            // Groups rows by GroupId only, keeping sections in the order their first row appears:
            // edit mode gives [name, merchant], [status], [date, category, subtype], the dynamic
            // fields, [amount], [comments], then the receipt rows. Each group becomes one section.
            return
              Items
                  .GroupBy(a => a as Item, new ItemViewModelComparer())
                  .SelectMany((group) =>
                  {
                      var item = group.Key;

                      if (item.ItemType == ItemType.Collection)
                      {
                          // A null wrapper is replaced through the setter, so reading Items2D
                          // raises DynamicFieldsWrapper as a side effect.
                          if (DynamicFieldsWrapper == null)
                          {
                              DynamicFieldsWrapper = new ObservableCollection<DynamicFieldDetailsWrapper>();
                          }

                          // The placeholder row itself is dropped; each dynamic field wrapper
                          // becomes its own row in this section.
                          return new[]
                          {
                          DynamicFieldsWrapper.ToList<IEditableTableViewItem>()
                      };
                      }

                      if (item.ItemType == ItemType.Add)
                      {
                          // The add-receipt section is built through a ToList overload that also
                          // receives the current ReceiptRequired text.
                          return new[]
                          {
                          group.ToList(ReceiptRequired)
                      };
                      }

                      return new[]
                      {
                      group.ToList()
                  };
                  })
                  .ToArray();
        }

        /// <summary>
        /// Two rows are equal when their GroupId matches, whatever their other content, which is
        /// what merges rows into shared sections.
        /// </summary>
        private class ItemViewModelComparer : IEqualityComparer<Item>
        {
            public bool Equals(Item x, Item y) => x.GroupId == y.GroupId;
            public int GetHashCode(Item obj) => obj.GroupId.GetHashCode();
        }

    }
}
