/*
 * Drives the screen that creates or edits one checklist task. Prepare takes a CheckListItem and
 * either reuses its attached TaskModel or builds a new one from the item's category and
 * description, and every bound property then reads and writes that single model. When the
 * current-move setting is initialised, StartAsync reloads a saved task from ITaskService, sets the
 * title, loads task categories from IDictionaryService once, and signals the view. ItemsEdit
 * builds a new sectioned list of Item rows on every read: editable rows for an open task, mostly
 * read-only rows for a completed one, with each row reaching back into this view model through
 * delegates. UpdateTaskCommand sends the model to the service and then routes back, and comment
 * edits made on another page come back through a messenger subscription that ViewDestroy removes.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Helpers.Extencions;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using UIResource = Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources.Strings;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks
{
    public class TaskEditViewModel : BaseViewModel<CheckListItem>
    {
        /// <summary>
        /// The one model that every bound property reads and writes. Prepare sets it, and
        /// StartAsync replaces it when a saved task loads. Most getters dereference it without a
        /// null check, so Prepare must run before the view binds.
        /// </summary>
        TaskModel _taskDto;
        /// <summary>
        /// Set only by Init and passed as the first argument to UpdateTaskAsync. It is separate
        /// from _taskDto.TaskId, which StartAsync uses when loading.
        /// </summary>
        private int _taskId;
        /// <summary>
        /// Built once in StartAsync and kept for later calls, so a category selected earlier
        /// survives a reload.
        /// </summary>
        SelectableListModel<DictionaryItemStringModel> _categories;
        readonly ITaskService _dataService;
        readonly IDictionaryService _dictionaryService;
        readonly IDialogService _dialogService;
        IMvxCommand _updateTaskCommand;
        IMvxCommand _setDueDateCommand;
        IMvxCommand _setCompletedDateCommand;
        IMvxCommand _cancelTaskCommand;            
        /// <summary>
        /// Kept so that ViewDestroy can unsubscribe the comment handler registered in the
        /// constructor.
        /// </summary>
        MvxSubscriptionToken _tokenComment;
        string _title;
        /// <summary>
        /// Shared by Start and Initialize so that MonitorAppSettings(true) runs at most once for
        /// each instance.
        /// </summary>
        bool _initialized = false;
        /// <summary>
        /// Records the last toggle from the Android switch. The model's completion state comes from
        /// IsCompleted, which can reject the toggle.
        /// </summary>
        bool _switchToggledOnDroid;

        public const string EmptyValueKey = "";
        public string EmptyValue => TextSource.GetText(nameof(UIResource.COMMON_DROPDOWNHINT));


        

        /// <summary>
        /// Raised at the end of StartAsync, after Title, Categories and the rows are ready.
        /// </summary>
        public event Action TitleInitialized;

        public TaskEditViewModel(ITaskService dataService, IDictionaryService dictionaryService, IDialogService dialogService)
        {            
            _dataService = dataService;
            _dictionaryService = dictionaryService;
            _dialogService = dialogService;

            // Subscribed in the constructor so that a comment edited on the comment page reaches
            // this instance. The handler stores the text and rebinds the rows.
            _tokenComment = Messenger.Subscribe<ExpenseCommentMessage>(message => OnCommentsMessage(message));            
        }

        public override async void Start()
        {
            // Start and Initialize can both run for the same instance, and this flag makes sure
            // the settings monitor is started only once. Navigation calls Start before Prepare,
            // and then Initialize starts it, once the task is known.
            if (!_initialized && _taskDto != null)
            {
                _initialized = true;                
                await MonitorAppSettings(true);
            }           
        }

        /// <summary>
        /// Unlike Start, this does not wait for a prepared task before starting the settings
        /// monitor.
        /// </summary>
        public override async Task Initialize()
        {
            if (!_initialized)
            {
                _initialized = true;                
                await MonitorAppSettings(true);
            }
            await CompletedTask;
        }

        public override void ViewDestroy()
        {
            // Releases the constructor's subscription, so comment messages stop reaching this view
            // model once its view is gone.
            Messenger.Unsubscribe<ExpenseCommentMessage>(_tokenComment);
            base.ViewDestroy();
        }

        private Task OnCommentsMessage(ExpenseCommentMessage message)
        {
            // The Comments setter writes into TaskDto and clears any comment validation error.
            // ItemsEdit is raised so the comment row shows the new text.
            Comments = message.Comment;
            RaisePropertyChanged(() => Comments);
            RaisePropertyChanged(() => this.ItemsEdit);
            return CompletedTask;
        }

        /// <summary>
        /// Stores the id that the save call receives. It has no effect on loading.
        /// </summary>
        public void Init(int taskId)
        {
            _taskId = taskId;
        }

        public override void Prepare(CheckListItem selectedItem)
        {
            // A new model carries only the item's category id and description. StartAsync calls
            // the service only when the model's TaskId is nonzero.
            if (selectedItem.Task != null)
                _taskDto = selectedItem.Task;
            else
                _taskDto = new TaskModel { CategoryId = selectedItem.TaskCategoryId, Description = selectedItem.Description };
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // Stores the current move in cpk, which GetTaskAsync and UpdateTaskAsync receive
            // later. StartAsync then runs through LaunchServAction with false.
            this.cpk = AppSettings.CurrentMove;
            await LaunchServAction(StartAsync, false);
        }

        #region Properties

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }
        public TaskModel TaskDto
        {
            get { return _taskDto; }
            set
            {
                _taskDto = value;
                RaisePropertyChanged(() => TaskDto);
                RaisePropertyChanged(() => ItemsEdit);
                // All properties are raised because nearly every property reads through TaskDto,
                // so swapping the model changes them all.
                RaiseAllPropertiesChanged();
            }
        }

        public string Description
        {
            get { return TaskDto.Description; }
            set
            {
                TaskDto.Description = value;
                // Clears the Description error as soon as the user types, so a stale message does
                // not stay on screen until the next Validate.
                RemoveValidationError(value, nameof(Description));
                RaisePropertyChanged(() => Description);
            }
        }
        
        public SelectableListModel<DictionaryItemStringModel> Categories
        {
            get { return _categories; }
            set
            { 
                _categories = value; 
                RaisePropertyChanged(() => Categories); 
            }
        }

        public string DueDateLabel => TextSource.GetText(nameof(UIResource.TASK_DUEDATE));

        public string  CompletedDateLabel => TextSource.GetText(nameof(UIResource.TASK_COPMLETEDDATE));


        public DateTimeOffset? DueDate
        {
            get { return TaskDto.DueDate; }
            set
            {
                TaskDto.DueDate = (DateTimeOffset?)value;
                RemoveValidationError(value, nameof(DueDate));
                RaisePropertyChanged(() => DueDate);
            }
        }
       
        /// <summary>
        /// Turning the switch on first runs every validation rule. If any rule fails, the setter
        /// calls itself with false, which clears CompletedDate, stores false and raises the
        /// changes, so the switch snaps back. On success, CompletedDate is stamped with the current
        /// time. Turning the switch off clears the date. ItemsEdit is raised because the row layout
        /// depends on this flag.
        /// </summary>
        public bool IsCompleted
        {
            get { return TaskDto?.IsCompleted ?? false; }
            set 
            { 
                if(value == true)
                {
                    // At this point the model is still not completed, so the rule that requires a
                    // completion date when IsCompleted is true passes during this check.
                    if (!Validate())
                    {
                        IsCompleted = false;
                        return;
                    }
                        
                    TaskDto.CompletedDate = DateTimeOffset.Now;
                }
                else
                    TaskDto.CompletedDate = null;

                TaskDto.IsCompleted = value;
                RaisePropertyChanged(() => IsCompleted);
                RaisePropertyChanged(() => CompletedDate);
                RaisePropertyChanged(() => ItemsEdit);
            }
        }
        
        /// <summary>
        /// The toggle is routed through IsCompleted so that validation and date stamping apply.
        /// After a rejected toggle, this field can hold true while IsCompleted is false.
        /// </summary>
        public bool SwitchToggledOnDroid
        {
            get => _switchToggledOnDroid;
            set
            {                
                _switchToggledOnDroid = value;
                IsCompleted = value;
            }
        }        

      public string Status
        {
            get
            {
                // Reads the model flag directly, and it needs a non-null TaskDto, unlike the
                // IsCompleted getter.
                return TaskDto.IsCompleted? TextSource.GetText(nameof(UIResource.TASK_COMPLETED)): TextSource.GetText(nameof(UIResource.TASK_STATUSINCOMPLETE));
            }
        }

        public DateTimeOffset? CompletedDate
        {
            get { return TaskDto.CompletedDate; }
            set
            {
                // Setting the date here leaves IsCompleted unchanged, and the date rules are only
                // checked on the next Validate.
                TaskDto.CompletedDate = (DateTimeOffset?)value;
                RemoveValidationError(value, nameof(CompletedDate));
                RaisePropertyChanged(() => CompletedDate);
            }
        }

        public DateTimeOffset CreatedDate
        {
            get { return TaskDto.CreatedDate; }
            set
            {
                TaskDto.CreatedDate = value;
                RaisePropertyChanged(() => CreatedDate);
            }
        }
        public string Comments
        {
            get { return TaskDto.Comments; }
            set
            {
                TaskDto.Comments = value;
                RemoveValidationError(value, nameof(Comments));
                RaisePropertyChanged(() => Comments);
            }
        }

        /// <summary>
        /// The property pattern is true only when TaskDto is non-null and its Type is
        /// TaskType.System. A null model gives false.
        /// </summary>
        public bool IsSystemTask => (TaskDto is { Type: TaskType.System });

        #endregion

        #region Commands
        public IMvxCommand UpdateTaskCommand
        {
            get
            {
                return _updateTaskCommand ?? (_updateTaskCommand = new MvxCommand(async () =>
                {
                    // The back route is set before the save. On failure, the processed errors are
                    // merged into the same route.
                    NextRoute = new NextRouting { Action = Routings.Back, PrevActions = new List<Routings> { Routings.Task } };
                    IsBusy = true;
                    // The label is chosen before the call, while TaskId still reflects the
                    // prepared model: 0 gives the saved text, and any other value gives the
                    // updated text.
                    var text = (TaskDto.TaskId == 0) ? TextSource.GetText(nameof(UIResource.COMMON_SAVED)) : TextSource.GetText(nameof(UIResource.COMMON_UPDATED));
                    var task = await _dataService.UpdateTaskAsync(_taskId, TaskDto, cpk);
                    // An error code of 0 is treated as success. Any other code pushes the service
                    // errors into Validator.
                    if (task.Error.Code == 0)
                    {
                        _dialogService.ShowInformationDialog(text, TextSource.GetText("TASK_OKBTN"));
                    }
                    else
                        NextRoute.Merge(task.Error.ProcessErrors(Validator));

                    IsBusy = false;
                    // Routing happens on both success and failure, with the merged route on
                    // failure.
                    await Router.Route(NextRoute, this);

                }));
            }
        }

        public IMvxCommand SetDueDateCommand
        {
            get
            {
                return _setDueDateCommand ?? (_setDueDateCommand = new MvxCommand(() =>
                {
                    // The picker opens preset to the current due date. The first callback stores
                    // the picked date and the second clears it.
                    _dialogService.ShowDatePicker(DueDate, null, null, date =>
                    {
                        DueDate = date;
                    }, () =>
                    {
                        DueDate = null;
                    });
                }));
            }
        }
        public IMvxCommand SetCompletedDateCommand
        {

            get
            {
                return _setCompletedDateCommand ?? (_setCompletedDateCommand = new MvxCommand(() =>
                {
                    // Same pattern as the due date picker, writing CompletedDate, which leaves the
                    // completion flag unchanged.
                    _dialogService.ShowDatePicker(CompletedDate, null, null, date =>
                    {
                        CompletedDate = date;
                    }, () =>
                    {
                        CompletedDate = null;
                    });
                }));

            }

            
        }
        public IMvxCommand CancelTaskCommand
        {
            get
            {
                return _cancelTaskCommand ?? (_cancelTaskCommand = new MvxCommand(async () =>
                    {
                        // Closes without saving. Edits already written into TaskDto stay in that
                        // object.
                        await Navigator.Close(this);
                    }));
            }
        }

        #endregion
        #region Validstion
        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(()=> Description, TextSource.GetText(nameof(UIResource.TASK_NAMEREQUIRED)));
            // Together with the required rule, this limits descriptions to 200 characters. A null
            // description fails both rules, because a lifted comparison with null is false.
            Validator.AddRule(() => Description, () => RuleResult.Assert((TaskDto.Description?.Length <= 200), TextSource.GetText(nameof(UIResource.MOBILE_LENGTHMORETHAN200))));
            Validator.AddRule(nameof(DueDate), () => RuleResult.Assert(DueDate.HasValue, TextSource.GetText(nameof(UIResource.TASK_DUEDATEREQUIRED))));
            Validator.AddRule(()=>Categories, () => RuleResult.Assert(!String.IsNullOrEmpty(TaskDto.CategoryId), TextSource.GetText(nameof(UIResource.CLAIMS_SELECTCATEGORY))));
            // DateTime.Compare returns a value below 1 when the completion day is on or before
            // today. For example, a completion date of tomorrow gives 1 and fails. An empty date
            // passes.
            Validator.AddRule(nameof(CompletedDate), () => RuleResult.Assert(!CompletedDate.HasValue || DateTime.Compare(CompletedDate.Value.Date, DateTimeOffset.Now.Date) < 1
                              , TextSource.GetText(nameof(UIResource.TASK_NONFUTUREDATE))));
            
            // A completed task must carry a completion date, and an open task is not checked.
            Validator.AddRule(nameof(CompletedDate), () => RuleResult.Assert((IsCompleted ? CompletedDate.HasValue : true)
                                , TextSource.GetText(nameof(UIResource._MOBILE_ENTERVALIDDATE))));
            // Comments may be empty or up to 6500 characters long.
            Validator.AddRule(nameof(Comments), () => RuleResult.Assert(String.IsNullOrEmpty(TaskDto.Comments) || TaskDto.Comments.Length <= 6500
                            , TextSource.GetText(nameof(UIResource._MOBILE_LENGTHMORETHAN150))));


        }
        /// <summary>
        /// Runs the base validation, then pushes the outcome to the rows so error text appears
        /// immediately.
        /// </summary>
        public override bool Validate()
        {
            var result = base.Validate();
            RaiseValidationProperties();
            return result;
        }
        /// <summary>
        /// ItemsEdit builds a new list on every read, so each row refreshed here is a new instance.
        /// Raising ItemsEdit afterwards makes the view fetch another list.
        /// </summary>
        private void RaiseValidationProperties()
        {
            foreach (var items in ItemsEdit)
            {
                foreach (var item in items.OfType<Item>())
                {
                    item.RaiseValidationProperties();
                }
            }
            RaisePropertyChanged(() => ItemsEdit);
        }

        /// <summary>
        /// One table row. It holds no value itself: text, date, switch and category all go through
        /// delegates into the parent view model. The parent and key are passed to
        /// ValidatedItemModel, and rows without rules pass a null key.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            private string _hint;
            public ItemType ItemType { get; set; }

            public Func<SelectableListModel<DictionaryItemStringModel>> GetCategory;
            public Func<string> GetText;
            public Action<string> SetTextAction;
            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDate;
            public Func<bool> GetBool;
            public Action<bool> SetBool;


            public Item(IValidatorOwner parent, string key) : base(parent, key, false)
            {

            }

            public string Hint
            {
                get { return _hint; }
                set { this.SetProperty(ref _hint, value); }
            }
            public string Text
            {
                // Calls GetText without a null check, so only rows that assign GetText may have
                // Text read. Date and IsCompleted follow the same rule with their own delegates.
                get => GetText();
                set
                {
                    SetTextAction?.Invoke(value);
                    this.RaisePropertyChanged(() => Text);
                }
            }

            /// <summary>
            /// Resets the row according to its type. Read, Switch and Comment rows are left
            /// unchanged.
            /// </summary>
            public new void Clear()
            {
                if (ItemType == ItemType.Edit)
                {
                    Text = EmptyValueKey;
                }
                else if (ItemType == ItemType.Select)
                {
                    CategoryItem.SelectDefault();
                }
                else if (ItemType == ItemType.Date)
                {
                    Date = null;
                }
            }

            public DateTime? Date
            {
                get => GetDate();
                set
                {
                    SetDate?.Invoke(value);
                    this.RaisePropertyChanged(() => Date);
                }
            }

            public bool IsCompleted
            {
                get => GetBool();
                set
                {
                    SetBool?.Invoke(value);
                    this.RaisePropertyChanged(() => IsCompleted);
                }
            }

            public bool IsEditable
            {
                get
                {
                    // Read and Switch rows are the only types that report false.
                    return (ItemType == ItemType.Edit) || (ItemType == ItemType.Date) || (ItemType == ItemType.Select) || (ItemType == ItemType.Comment);
                }
            }
            public SelectableListModel<DictionaryItemStringModel> CategoryItem => GetCategory();
        }

        /// <summary>
        /// Only a saved task, one with a nonzero TaskId, is reloaded. A successful call with no
        /// item gives an empty TaskModel. On error, ErrorRooting handles the result and the
        /// prepared model is kept.
        /// </summary>
        public async Task StartAsync()
        {
            if (_taskDto.TaskId != 0)
            {
                var result = await _dataService.GetTaskAsync(_taskDto.TaskId, cpk);
                if (result.Error.Code == 0)
                {
                    var task = result.Item;
                    if (task != null)
                    {
                        TaskDto = task;
                    }
                    else
                    {
                        TaskDto = new TaskModel();
                    }
                }
                else result.ErrorRooting(this);
            }

            // The title is formatted from the resource string with the task type's text.
            Title = TextSource.GetText(nameof(UIResource._MOBILE_TASK), TaskDto.GetTypeText());
            // Categories load only on the first run, so a repeated StartAsync keeps the current
            // list and selection.
            if(Categories ==  null)
            {
                var dropdowns = await _dictionaryService.Get(DictionaryConstants.TaskCategories);
                var model = dropdowns.Select(d => new DictionaryItemStringModel(d)).ToList().WithDefault();
                // Preselects the entry whose Id equals the model's CategoryId. The callback writes
                // each later selection back to the model and clears the category error.
                model.SelectValue(c => c.Id == TaskDto.CategoryId, c =>
                {
                    TaskDto.CategoryId = c.Id;
                    RemoveValidationError(c.Id, nameof(Categories));
                });
                Categories = model;
            }
            
            RaisePropertyChanged(() => ItemsEdit);
            TitleInitialized?.Invoke();
        }
      
        
        /// <summary>
        /// The rows are rebuilt on every read, so they always reflect the current completion state
        /// and model.
        /// </summary>
        public IList<IList<Item>> ItemsEdit => CreateItemsEdit();
        private IList<IList<Item>> CreateItemsEdit()
        {
            IList<IList<Item>> itemsEdit = new List<IList<Item>>();

            // Open task layout: name, category and due date, then the completion switch, then the
            // read-only created date, then comments. The completed layout puts the rows in a
            // different order and makes the fields read-only.
            if (IsCompleted == false)
            {
                var nameSection = new List<Item>
                {
                    new Item(this, nameof(Description))
                    {
                        Hint = TextSource.GetText(nameof(UIResource._MOBILE_TASKNAME)),
                        ItemType = ItemType.Edit,
                        GetText = () => Description,
                        SetTextAction = s => Description = s
                    }
                };

                var Category = new Item(this, nameof(Categories))
                {
                    ItemType = ItemType.Select,
                    Hint = TextSource.GetText(nameof(UIResource.TASK_CATEGORY)),
                    GetCategory = () => Categories
                };

                var dueDateItem = new Item(this, nameof(DueDate))
                {
                    ItemType = ItemType.Date,
                    Hint = TextSource.GetText(nameof(UIResource.TASK_DUEDATE)),
                    GetDate = () => DueDate.HasValue ? DueDate.Value.DateTime : DateTime.Now,
                    SetDate = s => DueDate = s,
                };

                var isComletedItem = new Item(this, null)
                {
                    Hint = TextSource.GetText(nameof(UIResource.TASK_COMPLETED)),
                    ItemType = ItemType.Switch,
                    GetBool = () => IsCompleted,
                    SetBool = s => IsCompleted = s,
                    
                };
                nameSection.Add(Category);
                nameSection.Add(dueDateItem);


                itemsEdit.Add(nameSection);
                itemsEdit.Add(new List<Item>()
                {
                    isComletedItem
                });

                itemsEdit.Add(new List<Item>()
                {
                    new Item(this, null)
                    {
                        Hint = TextSource.GetText(nameof(UIResource.TASK_CREATEDATE)),
                        ItemType = ItemType.Read,
                        GetText = () => CreatedDate.ToString("dd'/'MM'/'yyyy")
                    }
                });

                itemsEdit.Add(new List<Item>()
                {
                    new Item(this, nameof(Comments))
                    {
                        Hint = TextSource.GetText(nameof(UIResource.TASK_DESCRIPTION)),
                        ItemType = ItemType.Comment,
                        GetText = () => Comments
                    }
                });
            }
            else
            {
                var isComletedItem = new Item(this, null)
                {
                    Hint = TextSource.GetText(nameof(UIResource.TASK_COMPLETED)),
                    ItemType = ItemType.Switch,
                    GetBool = () => IsCompleted,
                    SetBool = s => IsCompleted = s,
                    
                };

                var nameSection = new List<Item>();

                nameSection.Add(new Item(this, null)
                {
                    Hint = TextSource.GetText(nameof(UIResource._MOBILE_TASKNAME)),
                    ItemType = ItemType.Read,
                    GetText = () => TaskDto.Description
                });

                nameSection.Add(new Item(this, null)
                {
                    Hint = TextSource.GetText(nameof(UIResource.TASK_CATEGORY)),
                    ItemType = ItemType.Read,
                    GetText = () => Categories.Selected.Title
                });
                nameSection.Add(new Item(this, null)
                {
                    Hint = TextSource.GetText(nameof(UIResource.TASK_DUEDATE)),
                    ItemType = ItemType.Read,
                    GetText = () => DueDate == null ? String.Empty : TaskDto.DueDate.Value.ToString("dd'/'MM'/'yyyy")
                });
                itemsEdit.Add(nameSection);
                itemsEdit.Add(new List<Item>()
                {
                    isComletedItem,
                    new Item(this, "CompletedDate")
                    {
                        Hint = TextSource.GetText(nameof(UIResource.TASK_COPMLETEDDATE)),
                        ItemType = ItemType.Date,
                        GetDate = () => CompletedDate?.DateTime,
                        SetDate = s => CompletedDate = s,
                    }
                });
                itemsEdit.Add(new List<Item>()
                {
                    new Item(this, nameof(Comments))
                    {
                        Hint = TextSource.GetText(nameof(UIResource.TASK_DESCRIPTION)),
                        ItemType = ItemType.Comment,
                        GetText = () => Comments
                    }
                });

                itemsEdit.Add(new List<Item>()
                {
                    new Item(this, null)
                    {
                        Hint = TextSource.GetText(nameof(UIResource.TASK_CREATEDATE)),
                        ItemType = ItemType.Read,
                        GetText = () => TaskDto.CreatedDate.ToString("dd'/'MM'/'yyyy")
                    }
                });
            }
           
            
            return itemsEdit;
        }

        IMvxCommand<IEditableTableViewItem> _selectCommand;
        /// <summary>
        /// Opens the comment editor only for a Comment row on an open, non-system task. Any other
        /// selection is ignored.
        /// </summary>
        public IMvxCommand<IEditableTableViewItem> SelectCommand { get { return _selectCommand ?? (_selectCommand = new MvxCommand<IEditableTableViewItem>(item => {
            if (item is Item it && !IsCompleted && it.ItemType == ItemType.Comment && !IsSystemTask)
            {
                var param = new Finances.Expenses.PageInfoParameter() { Text = Comments };
                Navigator.Navigate<ViewModels.Comment.ExpenseCommentViewModel, Finances.Expenses.PageInfoParameter>(param);        
            }

        })); } }
        #endregion


    }
}
