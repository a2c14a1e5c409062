/*
 * Edits one advance expense category (requested amount, comment, attached documents and
 * server-defined dynamic fields) and shows them as groups of rows. Prepare takes the category
 * model from the navigation parameter and snapshots its editable values. Initialize subscribes to
 * document and comment messages and builds the base rows. RefreshData loads the field definitions
 * and puts a group of field rows in front. Row and wrapper edits write back into the shared
 * category model, which is published in an AdvanceEditCategoryMessage on save, or on back after
 * the snapshot is restored.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using static MvvmCross.Mvx;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    /// <summary>
    /// Items is a list of row groups. When RefreshData has supplied fields, the groups run: dynamic
    /// fields, then requested amount and comment, then documents. The documents group is always
    /// last, and UpdateDocumentItems relies on that.
    /// </summary>
    public class AdvanceCategoryViewModel : BaseViewModel<AdvanceExpenseCategoryParemeter>
    {
        /// <summary>
        /// This is the model object taken from the navigation parameter. Every edit made on this
        /// screen writes into it, and the same object is published when the screen closes.
        /// </summary>
        private AdvanceExpenseCategoryModel AdvanceCategoryDTO { get; set; }

        /// <summary>
        /// Guards Initialize so that it subscribes and builds rows only once per Prepare. Prepare
        /// sets it back to false.
        /// </summary>
        private bool _isInit = false;

        private bool? _isSaved = null;

        #region Restore cancel data

        /// <summary>
        /// These snapshots hold the category's values as they were in Prepare. BackBtnClickCommand
        /// writes them back into the category before publishing, so leaving by back discards the
        /// edits.
        /// </summary>
        private List<AdvanceDocumentModel> documentsBeforEdit;
        private List<DynamicFieldValue> dynamicFieldsBeforEdit;
        private string commentBeforeEdit;
        private decimal? requestedAmountBeforeEdit;

        #endregion Restore cancel data

        /// <summary>
        /// Tokens for the two messenger subscriptions. They are needed to unsubscribe in
        /// ProceedSave and ViewDestroy.
        /// </summary>
        private MvxSubscriptionToken _addDocumentToken;
        private MvxSubscriptionToken _addCommentToken;

        /// <summary>
        /// Backing list for Documents. Prepare fills it directly, without the setter, so the
        /// category's own document list object stays in place until a document message arrives.
        /// </summary>
        private ObservableCollection<AdvanceDocumentModelWrapper> _documents;

        public Action<int, int, string> DownloadFile;

        /// <summary>
        /// Runs before Initialize. It stores the category, sets the title from the category name,
        /// takes the snapshots used by back, wraps the current documents and works out whether this
        /// is an info category.
        /// </summary>
        public override void Prepare(AdvanceExpenseCategoryParemeter parameter)
        {
            AdvanceCategoryDTO = parameter.AdvanceExpenseCategoryModel;
            IsMandatoryFieldValid = parameter.IsMandatoryFieldValid;
            Title = AdvanceCategoryDTO.ExpenseCategoryName;
            _isSaved = parameter.IsSaved;
            _isInit = false;

            // The snapshot is a new list holding the same document objects. Removing a document
            // from the category's list later does not remove it from this snapshot.
            documentsBeforEdit = AdvanceCategoryDTO.Documents?.Select(s => s).ToList();
            // The category's own document rows can be deleted before any document message arrives.
            _documents = new ObservableCollection<AdvanceDocumentModelWrapper>((AdvanceCategoryDTO.Documents ?? new List<AdvanceDocumentModel>()).Select(CreateDocumentWrapper));
            // Copies each field value, so edits made in place to these field values do not alter
            // the snapshot restored by the back command.
            dynamicFieldsBeforEdit = AdvanceCategoryDTO.DynamicFields?.Select(s => new DynamicFieldValue { FieldValueId = s.FieldValueId, FieldId = s.FieldId, FieldValue = s.FieldValue }).ToList();
            // Strings and nullable decimals are values, so plain assignment is enough to snapshot
            // the comment and the amount.
            commentBeforeEdit = AdvanceCategoryDTO.Comments;
            requestedAmountBeforeEdit = AdvanceCategoryDTO.RequestedAmount;

            // Category ids 11 and 12 mark an info category. For such a category, AddItems shows
            // the info marker on check rows.
            IsInfoCategory = AdvanceCategoryDTO.ExpenseCategoryId == 11 || AdvanceCategoryDTO.ExpenseCategoryId == 12;
        }

        public override async Task Initialize()
        {
            // Prepare can run again, which clears the flag. Without the guard, a repeated
            // Initialize would add a second pair of subscriptions.
            if (!_isInit)
            {
                // The subscriptions are made before any rows exist. A document or comment message
                // therefore rebuilds rows that CreateItems has already laid down.
                InitializeMessenger();

                // Builds the amount, comment and document groups from the category as it is now.
                // This gives AddItems and UpdateDocumentItems an Items list to work on.
                CreateItems();

                await MonitorAppSettings(true);

                _isInit = true;
            }
        }

        /// <summary>
        /// Reads the current move into cpk and reloads the category data for that move. RefreshData
        /// needs cpk.MoveId to be set first.
        /// </summary>
        protected override Task OnCurrentMoveSettingInit()
        {
            cpk = AppSettings.CurrentMove;
            return RefreshData();
        }

        /// <summary>
        /// Loads the dynamic field definitions for this category and move, gives each one a value
        /// held in the category, and wraps them for editing. It then rebuilds every row group. If
        /// the field request returns null, the previous DynamicFieldsWrapper is kept, and AddItems
        /// uses it again.
        /// </summary>
        public async Task RefreshData()
        {
            var expCategories = await AdvanceService.GetExpenseCategories(cpk.MoveId);

            if (expCategories != null)
            {
                var currenctCategory = expCategories.FirstOrDefault(IsCurrentCategory);
                if (currenctCategory != null)
                {
                    // The list's category holds neither the currency nor a requested amount to copy.
                }
            }

            // Field definitions are fetched per move and category id. Each definition becomes one
            // row, in the order returned.
            var fields = await AdvanceService.GetCategoryDynamicFields(cpk.MoveId, AdvanceCategoryDTO.ExpenseCategoryId);

            if (fields != null)
            {
                // A category that has never had fields gets an empty list. The loop below can then
                // add values to it.
                if (AdvanceCategoryDTO.DynamicFields == null)
                {
                    AdvanceCategoryDTO.DynamicFields = new List<DynamicFieldValue>();
                }

                var wrappers = new ObservableCollection<DynamicFieldDetailsWrapper>();
                foreach (var fieldInfo in fields)
                {
                    // A field the category holds no value for gets one, so its row has a value to
                    // write back into the category.
                    var dynamicFieldValue = AdvanceCategoryDTO.DynamicFields.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId);
                    if (dynamicFieldValue == null)
                    {
                        dynamicFieldValue = new DynamicFieldValue { FieldId = fieldInfo.FieldId };
                        AdvanceCategoryDTO.DynamicFields.Add(dynamicFieldValue);
                    }

                    // A drop-down lists the dictionary named by the field's AdditionalInfo.
                    List<DictionaryItem> dropDown = null;
                    // Single-select and multi-select drop-downs both load their choice list. Any
                    // other field type keeps dropDown as null.
                    if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Dropdown || fieldInfo.TypeInfo.FieldType == DynamicFieldType.MultiSelectDropDown)
                    {
                        dropDown = await DictionaryService.Get(fieldInfo.TypeInfo.AdditionalInfo);
                    }
                    else
                    {
                        // This applies only when both the screen and the field allow
                        // auto-generation. The stored value is then replaced by the field's
                        // default, on every refresh.
                        if (AutoGenerateAmount && fieldInfo.AutoGenerateAmount)
                        {
                            dynamicFieldValue.FieldValue = fieldInfo.DefaultValue;
                        }
                    }

                    // The row edits the wrapper, and every change is copied back into the
                    // category's value.
                    DynamicFieldValueWrapper valueWrapper = null;
                    // valueWrapper is declared before it is built so that the callback can read
                    // the wrapper it belongs to. When called, the callback copies the wrapper's
                    // FieldValue into the category's value object.
                    valueWrapper = new DynamicFieldValueWrapper(dynamicFieldValue, () => dynamicFieldValue.FieldValue = valueWrapper.FieldValue);
                    wrappers.Add(new DynamicFieldDetailsWrapper(fieldInfo, valueWrapper, dropDownValues: dropDown));
                }
                // The whole collection is swapped at once, so bindings see a single change.
                DynamicFieldsWrapper = wrappers;
            }
            // CreateItems rebuilds the amount/comment and document groups from scratch, and
            // AddItems then places the new field group in front of them. Calling AddItems alone
            // would keep stale rows.
            CreateItems();
            AddItems();
        }

        public override void AddValidationRules()
        {
            // Comments are required unless IsTripExpenseCategory is set. A non-empty comment must
            // be at most 255 characters. For example, an empty comment on a trip category passes,
            // and a 300-character comment fails with the max-length message.
            Validator.AddRule(nameof(Comments), () =>
                {
                    var assertion = !(string.IsNullOrEmpty(Comments) && !IsTripExpenseCategory);
                    var error = TextSource.GetText("ADVANCES_COMMENTSREQUIRED");

                    // The length check runs only when the first check passed and there is text.
                    // This way an empty comment reports the required message, not the length
                    // message.
                    if (assertion && !string.IsNullOrEmpty(Comments))
                    {
                        assertion = Comments?.Length <= 255;
                        error = TextSource.GetText("ADVANCES_MAXLENGTH255");
                    }

                    return RuleResult.Assert(assertion, error);
                });

            // The required rule catches a missing amount. The rule below also rejects zero and
            // negative amounts, because null is read as 0 and 0 is not greater than 0.
            Validator.AddRequiredRule(() => RequestedAmount, TextSource.GetText("ADVANCES_REQAMOUNTREQUIRED"));

            Validator.AddRule(nameof(RequestedAmount), () => RuleResult.Assert((RequestedAmount ?? 0) > 0m, TextSource.GetText("_MOBILE_EXPENSEAMOUNTNONNEGATIVE")));
        }

        public override KeyValuePair<string, string> PopupValidationError
        {
            get
            {
                // When PopupRequired is false, this returns an empty pair with null key and value.
                // Otherwise it returns the first error whose key contains "Comments", or that same
                // empty pair if there is none.
                return !PopupRequired
                    ? new KeyValuePair<string, string>()
                    : ValidationErrors.FirstOrDefault(c => c.Key.Contains(nameof(Comments)));
            }
        }

        public override bool Validate()
        {
            // After the base validation, every row is told to re-raise its validation properties,
            // so the rows show the new error state.
            var result = base.Validate();
            RaiseValidationProperties();
            return result;
        }

        private void RaiseValidationProperties()
        {
            foreach (var group in Items)
            {
                foreach (var item in group)
                {
                    item.RaiseValidationProperties();
                }
            }
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();
            // Both tokens are set together in InitializeMessenger, so a non-null document token
            // means both subscriptions were made.
            if (_addDocumentToken != null)
            {
                Messenger.Unsubscribe<AdvanceEditCategoryMessage>(_addDocumentToken);
                Messenger.Unsubscribe<AdvancesAddCommentMessage>(_addCommentToken);
            }
        }

        private void InitializeMessenger()
        {
            // A document message carries the category as edited on the document selection screen.
            // A comment message carries the text entered on the comment screen.
            _addDocumentToken = Messenger.Subscribe<AdvanceEditCategoryMessage>(message =>
            {
                OnDocumentMessage(message);
            });

            _addCommentToken = Messenger.Subscribe<AdvancesAddCommentMessage>(message =>
            {
                OnCommentMessage(message);
            });
        }

        private void OnDocumentMessage(AdvanceEditCategoryMessage message)
        {
            // The incoming category's documents replace the list. The Documents setter also writes
            // them into this screen's category.
            Documents = new ObservableCollection<AdvanceDocumentModelWrapper>(message.ExpenseCategory.Documents.Select(s=> new AdvanceDocumentModelWrapper(s,this)));
            // Only the document group is rebuilt, and then every property is raised so that all
            // bindings refresh.
            UpdateDocumentItems();
            this.RaiseAllPropertiesChanged();
        }

        private void OnCommentMessage(AdvancesAddCommentMessage message)
        {
            // Only comments sent with IsAdvanceComment false are for this screen, which matches
            // what AddCommentCommand sends. Others are ignored.
            if (!message.IsAdvanceComment)
            {
                Comments = message.Comment;

                // Rows are rebuilt so that the comment row's Info shows the new text. AddItems
                // puts the field group back in front.
                CreateItems();
                AddItems();
            }
        }

        /// <summary>
        /// A new command is created on each read. Selecting a row does something only for the
        /// comment row, which opens the comment editor.
        /// </summary>
        public IMvxCommand<Item> SelectCommandItem
        {
            get
            {
                return new MvxCommand<Item>(item =>
                {
                    if (item.ItemType == ItemType.Comment)
                    {
                        AddCommentCommand.Execute();
                    }
                });
            }
        }

        private bool IsCurrentCategory(ExpenseCategoryModel s) => s.ExpenseCategoryId == AdvanceCategoryDTO.ExpenseCategoryId;

        private AdvanceDocumentModelWrapper CreateDocumentWrapper(AdvanceDocumentModel s) => new AdvanceDocumentModelWrapper(s, this);

        /// <summary>
        /// True when RefreshData has not yet supplied fields or the category has none.
        /// </summary>
        public bool DynamicFieldsIsEmpty => DynamicFieldsWrapper == null || DynamicFieldsWrapper.Count == 0;

        public ObservableCollection<AdvanceDocumentModelWrapper> Documents
        {
            get => _documents;
            set
            {
                _documents = value;
                RaisePropertyChanged(() => Documents);

                // Setting Documents keeps the category in step: it gets a new list of the wrapped
                // models. Setting null gives the category an empty list.
                if (value != null)
                {
                    AdvanceCategoryDTO.Documents = value.Select(s => s.Item).ToList();
                }
                else
                {
                    AdvanceCategoryDTO.Documents = new List<AdvanceDocumentModel>();
                }
            }
        }

        private bool _autoGenerateAmount;

        /// <summary>
        /// False unless set from outside. RefreshData reads it to decide whether fields flagged for
        /// auto-generation take their default value.
        /// </summary>
        public bool AutoGenerateAmount
        {
            get => _autoGenerateAmount;
            set
            {
                _autoGenerateAmount = value;
                RaisePropertyChanged(() => AutoGenerateAmount);
            }
        }
        public string Title { get; set; }

        public string AddDocButtonTitle => TextSource.GetText("ADVANCES_ADDDOCSBTN");

        public IDictionaryService DictionaryService => IoCProvider.Resolve<IDictionaryService>();

        private List<Group> _items;

        /// <summary>
        /// Setting Items raises a change, so callers build a new list and assign it, instead of
        /// changing the current one in place.
        /// </summary>
        public List<Group> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        private ObservableCollection<DynamicFieldDetailsWrapper> _dynamicFieldsWrapper;

        public ObservableCollection<DynamicFieldDetailsWrapper> DynamicFieldsWrapper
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
        /// Holds the date of each date row, keyed by the row's title. Entries outlive row rebuilds,
        /// so an edited date survives AddItems being called again. Date fields that share a title
        /// share one entry.
        /// </summary>
        private Dictionary<string, DateTimeOffset> dyndates = new Dictionary<string, DateTimeOffset>();

        /// <summary>
        /// Copied from the navigation parameter in Prepare.
        /// </summary>
        private bool IsMandatoryFieldValid = true;

        public AdvanceCategoryViewModel()
        {
        }

        /// <summary>
        /// One row on the screen. Depending on ItemType, it either binds to a category property
        /// through the Get/Set delegates, or writes into its dynamic field wrapper's value.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
			private object _info;

			public Item(AdvanceCategoryViewModel parent, string key) : base(parent, key, false)
			{
				Model = parent;
			}

			public ItemType ItemType { get; set; }

            public int Id { get; set; }
            public string Title { get; set; }
            public bool ShowInfo { get; set; }
            /// <summary>
            /// Setting Info on a check, decimal, number or text row also writes the value as text
            /// into Wrapper's field value. Any other type only stores it. Wrapper must be set
            /// before Info is assigned on those four types, and Info must hold the matching type:
            /// bool, decimal, int or string.
            /// </summary>
            public object Info
            {
                get => _info;
                set
                {
                    _info = value;
                    if (ItemType == ItemType.Check)
                        Wrapper.DynamicFieldValue.FieldValue = ((bool)_info).ToString();
                    if (ItemType == ItemType.Decimal)
                        Wrapper.DynamicFieldValue.FieldValue = ((decimal)_info).ToString();
                    if (ItemType == ItemType.Number)
                        Wrapper.DynamicFieldValue.FieldValue = ((int)_info).ToString();
                    if (ItemType == ItemType.Text)
                        Wrapper.DynamicFieldValue.FieldValue = _info == null ? string.Empty : (string)_info;
                }
            }
            public string Text { get; set; }
            public DynamicFieldDetailsWrapper Wrapper { get; set; }
            public Action<DictionaryItemStringModel> SetSelectedItem;


            public SelectableListModel<DictionaryItemStringModel> DropDownStringValues { get; set; }

            public DictionaryItemStringModel _ctype;

            /// <summary>
            /// Setting the selection passes it to SetSelectedItem, which AddItems points at the
            /// drop-down's Selected.
            /// </summary>
            public DictionaryItemStringModel CType
            {
                get => _ctype;
                set
                {
                    _ctype = value;
                    SetSelectedItem?.Invoke(value);
                }
            }

            public Func<DateTime> GetDate;
            public Action<DateTime> SetDate;

            /// <summary>
            /// Reading a date calls GetDate, which AddItems sets only for date rows. Setting one
            /// stores the date through SetDate and writes it into the field value as a
            /// DateTimeOffset string. Local or unspecified times take the local offset, and UTC
            /// times take a zero offset.
            /// </summary>
            public DateTime Date
            {
                get => GetDate();
                set
                {
                    SetDate?.Invoke(value);
                    var Value = new DateTimeOffset(value);
                    Wrapper.DynamicFieldValue.FieldValue = Value.ToString();
                    RaisePropertyChanged(() => Date);
                }
            }

            public Func<string> GetText;
            public Action<string> SetText;

            /// <summary>
            /// EditText reads and writes through GetText and SetText. For the requested amount row
            /// these go to RequestedAmountString.
            /// </summary>
            public string EditText
            {
                get => GetText();
                set
                {
                    SetText?.Invoke(value);
                    RaisePropertyChanged(() => EditText);
                }
            }

            public AdvanceCategoryViewModel Model { get; set; }

            /// <summary>
            /// Check, comment, document, add and read rows are not edited in place.
            /// </summary>
            public bool IsEditable => ItemType == ItemType.DropDown ||
                                      ItemType == ItemType.Text ||
                                      ItemType == ItemType.Decimal ||
                                      ItemType == ItemType.Number ||
                                      ItemType == ItemType.Date;

            /// <summary>
            /// This and the two commands below are built on each read. Deleting asks for
            /// confirmation through the parent.
            /// </summary>
            public IMvxCommand DeleteDocumentCommand => new MvxCommand(() => Model.DeleteDocument(Id));
            public IMvxCommand AddDocumentCommand => new MvxCommand(() =>
            {
                if (ItemType == ItemType.Add)
                {
                    Model.AddDocumentCommand.Execute();
                }
            });
            public IMvxCommand ShowTooltip => new MvxCommand(() =>
            {
                if (ItemType == ItemType.Check)
                {
                    Model.OpenTooltipCommand.Execute();
                }
            });

            /// <summary>
            /// Resets the row by type. A date row resets to the current UTC time, a drop-down to
            /// its default choice, and decimal and text rows to empty text. All other types are
            /// left as they are.
            /// </summary>
            public void Clear()
            {
                switch (ItemType)
                {
                    case ItemType.Date:
                        Date = DateTime.Now.ToUniversalTime();
                        break;

                    case ItemType.DropDown:
                        DropDownStringValues.SelectDefault();
                        break;

                    case ItemType.Decimal:
                    case ItemType.Text:
                        EditText = string.Empty;
                        break;

                    case ItemType.Destination:
                    case ItemType.Document:
                        break;
                }
            }
        }

        /// <summary>
        /// One section of rows. Items holds the groups in display order.
        /// </summary>
        public class Group : List<Item>
        {
            public Group()
            {
            }
        }

        /// <summary>
        /// Builds one row per dynamic field and puts that group in front of the existing Items.
        /// Items must already exist, which CreateItems ensures. If DynamicFieldsWrapper is null,
        /// nothing changes.
        /// </summary>
        private void AddItems()
        {
            var group = new Group();
            if (DynamicFieldsWrapper != null)
            {
                foreach (DynamicFieldDetailsWrapper w in DynamicFieldsWrapper)
                {
                    // The row's validation key is the field name.
                    var ditem = new Item(this, w.DynamicFieldInfo.FieldName);
                    {
                        ditem.Title = w.DynamicFieldInfo.Title;
                        // A field titled "Meal Verbiage" is shown with an empty title. That empty
                        // title is also the key its date would use in dyndates.
                        if (ditem.Title == w.DynamicFieldInfo.Title && w.DynamicFieldInfo.Title == "Meal Verbiage")
                        {
                            ditem.Title = "";
                        }
                        if (string.IsNullOrEmpty(w.DynamicFieldValue.FieldValue))
                        {
                            ditem.Info = w.DynamicFieldInfo.AutoGenerateAmount ? "" : w.DynamicFieldInfo.DefaultValue;
                        }
                        else
                        {
                            ditem.Info = w.DynamicFieldValue.FieldValue;
                        }
                        ditem.Wrapper = w;
                        switch (w.DynamicFieldInfo.TypeInfo.FieldType)
                        {
                            case DynamicFieldType.Date:
                                ditem.ItemType = ItemType.Date;
                                DateTimeOffset value_date = new DateTimeOffset();
                                // Info is still the stored text at this point. A value that does
                                // not parse shows today's date, but only the parsed or fallback
                                // date is kept for the row. The field value is not rewritten here.
                                if (DateTimeOffset.TryParse((string)ditem.Info, out value_date))
                                {
                                    ditem.Info = value_date;
                                }
                                else
                                {
                                    ditem.Info = new DateTimeOffset(DateTime.Now);
                                }
                                // Only the first build adds an entry. Later rebuilds keep the date
                                // already held, including one the user has set, and do not read
                                // the stored text again.
                                if (!dyndates.ContainsKey(ditem.Title))
                                {
                                    dyndates.Add(ditem.Title, (DateTimeOffset)ditem.Info);
                                }
                                ditem.Text = TextSource.GetText("_MOBILE_DDMMYYYY");
                                // The delegates look up the entry by title each time, so edits
                                // made through Date are read back on the next get.
                                ditem.GetDate = () =>
                                {
                                    return dyndates[ditem.Title].DateTime;
                                };
                                ditem.SetDate = s =>
                                {
                                    dyndates[ditem.Title] = s;
                                };

                                break;
                            case DynamicFieldType.Boolean:
                            case DynamicFieldType.BooleanRequired:
                            case DynamicFieldType.BooleanTripPersonSelect:
                            case DynamicFieldType.BooleanReceiptRequired:
                                ditem.ItemType = ItemType.Check;
                                // All four boolean kinds become checkboxes. Text that does not
                                // parse as true or false becomes false, and the field value is
                                // then rewritten as "True" or "False".
                                if (Boolean.TryParse((string)ditem.Info, out var valuebool))
                                {
                                    ditem.Info = valuebool;
                                }
                                else
                                {
                                    ditem.Info = false;
                                }
                                ditem.Wrapper.DynamicFieldValue.FieldValue = ditem.Info.ToString();
                                ditem.ShowInfo = IsInfoCategory;
                                break;
                            // A multi-select drop-down's selection and a file upload's file are not
                            // true/false values, so they are shown as read and kept as stored.
                            case DynamicFieldType.MultiSelectDropDown:
                            case DynamicFieldType.FileUpload:
                                ditem.ItemType = ItemType.Read;
                                break;
                            // The decimal row keeps Info as text and writes that same text back
                            // into the field value.
                            case DynamicFieldType.Decimal:
                                ditem.ItemType = ItemType.Decimal;
                                ditem.Wrapper.DynamicFieldValue.FieldValue = ditem.Info.ToString();
                                break;
                            case DynamicFieldType.Dropdown:

                                // The drop-down row shares the wrapper's choice list, so a
                                // selection made on the row sets the wrapper's Selected.
                                ditem.ItemType = ItemType.DropDown;
                                ditem.SetSelectedItem = s =>
                                {
                                    w.DropDownValues.Selected = s;
                                };
                                ditem.DropDownStringValues = w.DropDownValues;
                                break;
                            // The integer row also keeps Info as text and writes that same text
                            // back into the field value.
                            case DynamicFieldType.Integer:
                                ditem.ItemType = ItemType.Number;
                                ditem.Wrapper.DynamicFieldValue.FieldValue = ditem.Info.ToString();
                                break;
                            // With ItemType already Text, assigning Info goes through the setter,
                            // which writes the string into the field value. The next line writes
                            // it again.
                            case DynamicFieldType.String:
                                ditem.ItemType = ItemType.Text;
                                ditem.Info = (string)ditem.Info;
                                ditem.Wrapper.DynamicFieldValue.FieldValue = ditem.Info.ToString();
                                break;
                            // Static instructions are read-only rows that show the stored or
                            // default text.
                            case DynamicFieldType.StaticInstruction:
                                ditem.ItemType = ItemType.Read;
                                ditem.Info = (string)ditem.Info;
                                ditem.Wrapper.DynamicFieldValue.FieldValue = ditem.Info.ToString();
                                break;
                        }
                        group.Add(ditem);
                    }
                }

                // The field group goes first, and the previously built groups keep their order
                // behind it.
                var newItems = new List<Group>();
                newItems.Add(group);
                foreach (var item in Items)
                {
                    newItems.Add(item);
                }
                Items = newItems;
            }
        }

        /// <summary>
        /// Replaces Items with the base layout. The first group holds the requested amount and
        /// comment rows. The second holds one row per category document plus a closing add-document
        /// row. Any field group is dropped until AddItems runs again.
        /// </summary>
        private void CreateItems()
        {
            Items = new List<Group>();

            var requestedAmountGroup = new Group();
            // Keyed by property name, the same names the validation rules use. The amount row
            // edits through RequestedAmountString, so text that does not parse leaves the amount
            // unchanged.
            requestedAmountGroup.Add(new Item(this, nameof(RequestedAmount))
            {
                ItemType = ItemType.Decimal,
                Title = $"{TextSource.GetText("ADVANCES_REQUESTEDAMOUNT")}, $",
                GetText = () => RequestedAmountString,
                SetText = s => RequestedAmountString = s,
            });
            // ItemType is set before Info in the initializer. The Info setter therefore sees a
            // comment row and does not touch Wrapper, which is null here.
            requestedAmountGroup.Add(new Item(this, nameof(Comments))
            {
                ItemType = ItemType.Comment,
                Title = TextSource.GetText("ADVANCES_COMMENTS"),
                Info = Comments,
            });

            Items.Add(requestedAmountGroup);

            var documentsGroup = new Group();

            // Document rows have no validation key. Their Id carries the FileId that
            // DeleteDocument searches for.
            if (AdvanceCategoryDTO.Documents != null)
            {
                foreach (var doc in AdvanceCategoryDTO.Documents)
                {
                    documentsGroup.Add(new Item(this, null)
                    {
                        ItemType = ItemType.Document,
                        Title = doc.FileName,
                        Id = doc.FileId
                    });
                }
            }

            // The add row always closes the documents group, even when there are no documents.
            documentsGroup.Add(new Item(this, null)
            {
                ItemType = ItemType.Add,
                Title = TextSource.GetText("ADVANCES_ADDDOCSBTN"),
            });

            Items.Add(documentsGroup);
        }

        /// <summary>
        /// Rebuilds only the documents group from the category's list and puts it in place of the
        /// last group. Items must hold at least one group, with documents last, as CreateItems and
        /// AddItems leave it.
        /// </summary>
        private void UpdateDocumentItems()
        {
            var documentsGroup = new Group();

            if (AdvanceCategoryDTO.Documents != null)
            {
                foreach (var doc in AdvanceCategoryDTO.Documents)
                {
                    documentsGroup.Add(new Item(this, null)
                    {
                        ItemType = ItemType.Document,
                        Title = doc.FileName,
                        Id = doc.FileId
                    });
                }
            }

            documentsGroup.Add(new Item(this, null)
            {
                ItemType = ItemType.Add,
                Title = TextSource.GetText("ADVANCES_ADDDOCSBTN"),
            });

            var newItems = new List<Group>();
            foreach (var item in Items)
            {
                newItems.Add(item);
            }
            // The last group is dropped and the new documents group is added in its place. The
            // field group and the amount/comment group keep their positions.
            newItems.RemoveAt(newItems.Count - 1);
            newItems.Add(documentsGroup);
            Items = newItems;
        }

        /// <summary>
        /// Asks for confirmation before removing a document. Declining leaves both Documents and
        /// the category untouched.
        /// </summary>
        public void RemoveDocument(AdvanceDocumentModelWrapper doc)
        {
            IoCProvider.Resolve<Contracts.IDialogService>().ShowConfirmationDialog(
                TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
                TextSource.GetText("ADVANCES_REMOVEFILEDLG"),
                "Yes", "Cancel", () =>
                {
                    // Runs only once the dialog is confirmed, so the rows are refreshed here to
                    // drop the removed one.
                    Documents.Remove(doc);
                    // Removing from the collection does not go through the Documents setter, so
                    // the first document in the category's list with the same FileId is removed
                    // separately.
                    var removeDoc = AdvanceCategoryDTO.Documents.FirstOrDefault(s => s.FileId == doc.Item.FileId);
                    if (removeDoc != null)
                    {
                        AdvanceCategoryDTO.Documents.Remove(removeDoc);
                    }
                    UpdateDocumentItems();
                });
        }

        /// <summary>
        /// Finds the first wrapped document with this FileId and passes it to RemoveDocument.
        /// </summary>
        public void DeleteDocument(int docId)
        {
            var doc = Documents.Where(s => s.Item.FileId == docId).FirstOrDefault();
            RemoveDocument(doc);
        }

        /// <summary>
        /// Passes this screen's category to the document selection screen. The result comes back as
        /// an AdvanceEditCategoryMessage, which OnDocumentMessage handles.
        /// </summary>
        public IMvxCommand AddDocumentCommand =>
          new MvxAsyncCommand(async () => await Navigator.Navigate<AdvanceSelectDocumentViewModel, AdvanceExpenseCategoryModel>(AdvanceCategoryDTO));

        public IMvxAsyncCommand OpenTooltipCommand
        {
            get
            {
                // Built once and cached. It opens a read-only comment screen with the confirmation
                // tooltip text and no header.
                return _openTooltipCommand ?? (_openTooltipCommand = new MvxAsyncCommand(async () =>
                {
                    var param = new AdvanceCommentParameter
                    {
                        Comment = TextSource.GetText("_MOBILE_CLAIMS_CONFIRM_TOOLTIP"),
                        Title = TextSource.GetText("_MOBILE_ADDITIONALINFO"),
                        ShowHeader = false,
                    };
                    await Navigator.Navigate<AdvanceShowCommentViewModel, AdvanceCommentParameter>(param);
                }));
            }
        }

        private IMvxAsyncCommand _openTooltipCommand;

        /// <summary>
        /// Restores the snapshot taken in Prepare and then publishes and closes exactly as a save
        /// would. The parent therefore receives the category with its original values.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxCommand(async () =>
        {
            AdvanceCategoryDTO.Documents = documentsBeforEdit;
            AdvanceCategoryDTO.DynamicFields = dynamicFieldsBeforEdit;
            AdvanceCategoryDTO.Comments = commentBeforeEdit;
            AdvanceCategoryDTO.RequestedAmount = requestedAmountBeforeEdit;
            await ProceedSave();
        });

        public IMvxAsyncCommand _saveCommand;

        public IMvxAsyncCommand SaveCommand
        {
            get
            {
                // Built once and cached. It publishes the category with its current edits and
                // closes the screen.
                return _saveCommand ?? (_saveCommand = new MvxAsyncCommand(async () =>
                {
                    await ProceedSave();
                }));
            }
        }

        private async void SaveAndClose()
        {
            await ProceedSave();
        }

        /// <summary>
        /// The document subscription is dropped before publishing. Otherwise this screen would
        /// receive its own AdvanceEditCategoryMessage and rebuild its documents from it. The
        /// comment subscription stays until ViewDestroy.
        /// </summary>
        private async Task ProceedSave()
        {
            Messenger.Unsubscribe<AdvanceEditCategoryMessage>(_addDocumentToken);
            Messenger.Publish(new AdvanceEditCategoryMessage(this)
            {
                ExpenseCategory = AdvanceCategoryDTO,
            });
            await Navigator.Close(this);
        }

        /// <summary>
        /// Resolved once, when the view model is constructed.
        /// </summary>
        public IAdvanceService AdvanceService = IoCProvider.Resolve<IAdvanceService>();

        private IMvxAsyncCommand _addCommentCommand;

        /// <summary>
        /// Opens the comment editor with the current comment, marked as not an advance comment. The
        /// edited text comes back through OnCommentMessage.
        /// </summary>
        public IMvxAsyncCommand AddCommentCommand
        {
            get
            {
                return _addCommentCommand ?? (_addCommentCommand = new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<AdvanceAddCommentViewModel, AdvanceCommentParameter>
                    (
                        new AdvanceCommentParameter { Comment = Comments, IsAdvanceComment = false }
                    );

                }));
            }
        }

        /// <summary>
        /// Reading gives the amount as text, or an empty string when there is none. Empty input
        /// clears the amount. Text that parses as a decimal replaces it, and any other text leaves
        /// it as it was. For example, "abc" keeps the previous amount. A change is raised for
        /// RequestedAmount.
        /// </summary>
        public string RequestedAmountString
        {
            get => AdvanceCategoryDTO.RequestedAmount.ToString();
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    AdvanceCategoryDTO.RequestedAmount = default(decimal?);
                }

                if (decimal.TryParse(value, out var val))
                {
                    AdvanceCategoryDTO.RequestedAmount = val;
                }

                RaisePropertyChanged(() => RequestedAmount);
            }
        }

        /// <summary>
        /// Writes straight into the category, then calls RemoveValidationError with the new value
        /// and the property name before raising the change.
        /// </summary>
        public decimal? RequestedAmount
        {
            get => AdvanceCategoryDTO.RequestedAmount;
            set
            {
                AdvanceCategoryDTO.RequestedAmount = value;
                RemoveValidationError(value, nameof(RequestedAmount));
                RaisePropertyChanged(() => RequestedAmount);
            }
        }

        /// <summary>
        /// Stored in the category. The setter calls RemoveValidationError in the same way as
        /// RequestedAmount.
        /// </summary>
        public string Comments
        {
            get => AdvanceCategoryDTO.Comments;
            set
            {
                AdvanceCategoryDTO.Comments = value;
                RemoveValidationError(value, nameof(Comments));
                RaisePropertyChanged(() => Comments);
            }
        }

        /// <summary>
        /// When true, the comment rule accepts an empty comment.
        /// </summary>
        public bool IsTripExpenseCategory { get; set; }

        /// <summary>
        /// Set in Prepare from the category id. AddItems copies it into ShowInfo on check rows.
        /// </summary>
        public bool IsInfoCategory { get; set; }

        /// <summary>
        /// Controls whether PopupValidationError reports the first comment error.
        /// </summary>
        public bool PopupRequired = true;

    }
}
