/*
 * Drives the page for creating or editing an expense claim on the current move. It loads the
 * claim, lets the user pick an expense category and builds form rows for that category's
 * server-defined dynamic fields. It then saves, submits or acknowledges the claim. Initialize
 * subscribes to messages from the child pages, and RefreshData and RefreshDynamicFields load the
 * claim, categories, category settings and field definitions. CreateItems, or CreateEmptyItems
 * before a category exists, turns all of this into the Items list the view binds to, and it is
 * rebuilt after each change. Rows edit the field wrappers, and FillDynamicValues copies them back
 * into ClaimDto before any save, submit or navigation, because the validators read ClaimDto.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// A view model whose state lives mostly in ClaimDto. The flags and cached settings below steer
    /// which rows CreateItems shows and how validation behaves.
    /// </summary>
    public class ClaimEditViewModel : BaseViewModel<ClaimEditParameter>
    {
        private ClaimModel _claimDto;
        private MoveChooserItem _currentMove;
        /// <summary>
        /// True while saving and false while submitting. A BooleanRequired dynamic field only has
        /// to be checked on submit.
        /// </summary>
        private bool _saveClaim;
        /// <summary>
        /// Zero means a claim not yet created. It takes the created claim's id after the first save
        /// in create mode.
        /// </summary>
        private int _claimId;
        /// <summary>
        /// Mileage context built in RefreshData. The category and dropdown handlers keep its
        /// category and mode-of-travel ids up to date, and OnModeOfTravelDropDownChanged reads its
        /// ModeOfTravelId to decide whether the travel allowances are reset.
        /// </summary>
        private ClaimEditMileageTransferModel _mileageTransferModel;
        /// <summary>
        /// Settings of the selected category from GetCategorySettings. They give the ids of the
        /// meal-allowance date fields and the mode-of-travel field, plus flags such as
        /// ShowAllowances. Null until RefreshDynamicFields succeeds.
        /// </summary>
        private ClaimCategorySettings _claimSettings;
        /// <summary>
        /// When true, both "Expenses" validation rules pass regardless of the expenses.
        /// SubmitCommand sets it to false before validating.
        /// </summary>
        private bool _isSaving;

        /// <summary>
        /// Tokens from the five Messenger subscriptions made in Initialize. ViewDestroy releases
        /// each one that is set.
        /// </summary>
        private MvxSubscriptionToken _tokenComment;
        private MvxSubscriptionToken _tokenExpense;
        private MvxSubscriptionToken _tokenMileage;
        private MvxSubscriptionToken _tokenCategory;
        private MvxSubscriptionToken _tokenAllowance;

        private IEnumerable<ExpenseCategoryModel> _expenseCategories;
        private Services.DTO.MoveProfile.MoveProfile _moveProfile;
        /// <summary>
        /// Parsed meal-allowance period. Both values must be set before HasAllowanceDates reports
        /// true and the allowances can be calculated.
        /// </summary>
        private DateTimeOffset? _mealAllowancesStartDate;
        private DateTimeOffset? _mealAllowancesEndDate;
        private DateTimeOffset? _mileageStartDate;
        /// <summary>
        /// Decides which travel allowance total TotalMileage reports and whether the mileage rows
        /// appear. IsMileageShown refetches it when it is null or has neither flag set.
        /// </summary>
        private ClaimModeOfTravelSettings _modeOfTravelSettings;
        /// <summary>
        /// True only while Initialize runs, so dropdown actions raised during the first build do
        /// not wipe the claim's travel allowances.
        /// </summary>
        private bool _isInit;
        /// <summary>
        /// Selected mode-of-travel id. It is passed to the mileage page and used by IsMileageShown
        /// to fetch the matching settings. Null or empty means no mode is chosen.
        /// </summary>
        private string _mileageTravelId;
        /// <summary>
        /// Create until a claim id exists. Create mode shows only the basic rows, and saving in it
        /// calls CreateClaim instead of UpdateClaim.
        /// </summary>
        public enum ClaimOpenModeType
        {
            Edit,
            Create
        }

        /// <summary>
        /// Tags rows so SelectCommandItem can route a tapped row to the right child page. Rows
        /// without a tag keep Empty, the default.
        /// </summary>
        public enum PropertyType
        {
            Empty,
            AddComment,
            Allowance,
            Mileage,
            Expense,
            Category,
            ClaimMileage,
            Total
        }

        public ClaimOpenModeType ClaimOpenMode { get; set; }

        private IClaimService _claimService;
        /// <summary>
        /// Resolved from the IoC container on first use and cached afterwards.
        /// </summary>
        public IClaimService ClaimService
        {
            get
            {
                if (_claimService == null)
                    _claimService = Mvx.IoCProvider.Resolve<IClaimService>();
                return _claimService;
            }
        }

        private IDictionaryService _dictionaryService;
        public IDictionaryService DictionaryService
        {
            get
            {
                if (_dictionaryService == null)
                    _dictionaryService = Mvx.IoCProvider.Resolve<IDictionaryService>();
                return _dictionaryService;
            }
        }

        protected IMoveProfileService _moveProfileService;

        /// <summary>
        /// Unlike the cached services above, this one is resolved again on every access.
        /// </summary>
        public IDialogService DialogService => Mvx.IoCProvider.Resolve<IDialogService>();

        /// <summary>
        /// Expense handed in through Prepare. RefreshData appends it to the loaded claim once and
        /// then clears it.
        /// </summary>
        private ClaimExpenseModel _newExpence;

        private List<IValidationRule> _dynamicFieldsRules = new List<IValidationRule>();
        /// <summary>
        /// Selected date for each Date row, keyed by row title. CreateItems rebuilds it on every
        /// pass, and the rows' GetDate and SetDate read and write it.
        /// </summary>
        private Dictionary<string, DateTime?> dyndates = new Dictionary<string, DateTime?>();

        public ClaimEditViewModel(
            IMoveProfileService moveProfileService)
        {
            _moveProfileService = moveProfileService;
        }

        /// <summary>
        /// Runs before Initialize. It only keeps the incoming expense, because the claim it belongs
        /// to is loaded later.
        /// </summary>
        public override void Prepare(ClaimEditParameter param)
        {
            _newExpence = param.Expense;
        }

        /// <summary>
        /// Clears service errors, validation errors and the popup error, so a page shown again
        /// starts with no errors displayed.
        /// </summary>
        public override void ViewDisappeared()
        {
            ClearServiceError();
            ValidationErrors.Clear();
            ClaimValidationError = new KeyValuePair<string, string>();
            base.ViewDisappeared();
        }

        /// <summary>
        /// Unsubscribes each message this page registered for, so a destroyed page no longer
        /// receives child-page updates.
        /// </summary>
        public override void ViewDestroy()
        {
            base.ViewDestroy();

            if (_tokenComment != null)
                Messenger.Unsubscribe<ClaimCommentsMessage>(_tokenComment);
            if (_tokenExpense != null)
                Messenger.Unsubscribe<ClaimExpenseMessage>(_tokenExpense);
            if (_tokenMileage != null)
                Messenger.Unsubscribe<ClaimMileageMessage>(_tokenMileage);
            if (_tokenCategory != null)
                Messenger.Unsubscribe<ClaimSelectCategoriesMessage>(_tokenCategory);
            if (_tokenAllowance != null)
                Messenger.Unsubscribe<ClaimAllowanceMessage>(_tokenAllowance);
        }

        /// <summary>
        /// Order matters here. The subscriptions are made first so child pages can report back.
        /// RefreshData then needs _currentMove, which OnCurrentMoveSettingInit assigns, and the
        /// rows can only be built once Categories exist.
        /// </summary>
        public override async Task Initialize()
        {
            _isInit = true;

            // Each message handler updates ClaimDto and rebuilds the rows. The lambdas wrap the
            // async handlers because Subscribe takes a plain action.
            _tokenComment = Messenger.Subscribe<ClaimCommentsMessage>(async (message) =>
            {
               await OnCommentsMessage(message);
            });
            _tokenExpense = Messenger.Subscribe<ClaimExpenseMessage>(async (message) =>
            {
                await OnExpenseMessage(message);
            });
            _tokenMileage = Messenger.Subscribe<ClaimMileageMessage>(async (message) =>
            {
                await OnMileageMessage(message);
            });
            _tokenCategory = Messenger.Subscribe<ClaimSelectCategoriesMessage>(async (message) =>
            {
               await OnCategoryMessage(message);
            });
            _tokenAllowance = Messenger.Subscribe<ClaimAllowanceMessage>(async (message) =>
            {
               await OnAllowanceMessage(message);
            });

            // A stored claim id of zero leaves _claimId at zero and selects create mode. Any other
            // id opens that claim for editing.
            _claimId = AppSettings.CurrentClaimId != 0 ? AppSettings.CurrentClaimId : 0;
            ClaimOpenMode = _claimId != 0 ? ClaimOpenModeType.Edit : ClaimOpenModeType.Create;
            if (ClaimOpenMode == ClaimOpenModeType.Edit)
                AppSettings.CurrentClaimId = _claimId;
            // The page title follows the mode. SaveCommand switches it to the edit title once a
            // new claim has been created.
            Title = ClaimOpenMode == ClaimOpenModeType.Edit ? TextSource.GetText("CLAIMS_EDITCLAIM") : TextSource.GetText("CLAIMS_CREATECLAIM");

            await MonitorAppSettings(true);
            await LaunchServAction(RefreshData);

            // The item list depends on Categories built in RefreshData, so a load that failed
            // before them (its error shown) builds none. Create mode shows only the name, category
            // and comment rows.
            if (Categories != null)
            {
                if (IsEditMode)
                    CreateItems();
                else
                    CreateEmptyItems();
            }

            // From here on, dropdown changes clear the claim's travel allowances again (see
            // OnDynamicDropDownChanged).
            _isInit = false;

            await CompletedTask;
        }

        /// <summary>
        /// Loads everything the page needs for the current move: the claim, the expense categories,
        /// the category picker and the move profile. In edit mode it then also loads the dynamic
        /// fields. Any exception stops the load and shows its message through SetError.
        /// </summary>
        public async Task RefreshData()
        {
            try
            {
                // The second argument is true when no claim id is known, which is the create-mode
                // case.
                ClaimDto = await ClaimService.GetCurrentClaim(_currentMove.MoveId, _claimId==0);
                // The expense from Prepare is added to the freshly loaded claim once. Clearing the
                // field keeps later reloads from adding it again.
                if (_newExpence != null)
                {
                    ClaimDto.Expenses.Add(_newExpence);
                    _newExpence = null;
                }

                // Reused by the category and dropdown handlers. It starts with only the claim id,
                // and the category and mode-of-travel ids are filled in as the user picks them.
                _mileageTransferModel = new ClaimEditMileageTransferModel
                {
                    IsEditable = true,
                    ClaimId = ClaimDto.ClaimId
                };

                _expenseCategories = await ClaimService.GetCategories(_currentMove.MoveId);
                // Placeholder entry with id 0. Selecting it means no category, which both
                // ShowExpenseLabel and the "Categories" validation rule check for.
                var empty = new DictionaryItemModel(0, TextSource.GetText("COMMON_DROPDOWNHINT"));
                // The constructor's callback only records the chosen id. SetAction below replaces
                // it with the full category-change handler.
                Categories = new TitledSelectableListModel<DictionaryItemModel>(empty, _expenseCategories.Select(s => new DictionaryItemModel(s.ExpenseCategoryId, s.Name)), c =>
                {
                    ClaimDto.ExpenseCategoryId = c.Id;
                    _mileageTransferModel.ExpenseCategoryId = c.Id;
                });

                // Preselects the claim's saved category. When the claim has none, or ClaimDto is
                // null, the placeholder is selected. A saved id missing from the list leaves
                // Selected null.
                Categories.Selected = ClaimDto != null && ClaimDto.ExpenseCategoryId > 0 ? Categories.FirstOrDefault(s => s.Id == ClaimDto.ExpenseCategoryId) : Categories.FirstOrDefault(s => s == empty);
                RaisePropertyChanged(() => ShowExpenseLabel);
                // Runs when the user changes category. The old category's fields, expenses and
                // dates are cleared first, so nothing from it carries over to the new one.
                Categories.SetAction(async (c) =>
                {
                    ClearFields();

                    RaisePropertyChanged(() => ShowExpenseLabel);

                    // Choosing the placeholder stops after clearing, so no settings or fields are
                    // loaded for it.
                    if (c.Id == 0)
                        return;

                    ClaimDto.ExpenseCategoryId = c.Id;
                    _mileageTransferModel.ExpenseCategoryId = c.Id;
                    // Meal allowances are reset because they are computed per category from the
                    // date fields.
                    ClaimDto.MealAllowances = new List<ClaimMealAllowancesModel> ();
                    await RefreshDynamicFields();
                    RemoveValidationError(c.Id, "Categories");
                    CreateItems();
                });

                // Move profile, read only by IsMoveInternational.
                _moveProfile = await _moveProfileService.GetMoveProfile(_currentMove.MoveId);
                // In create mode the fields come later, once the user picks a category.
                if (ClaimOpenMode == ClaimOpenModeType.Edit)
                {
                    await RefreshDynamicFields();
                }
            }
            catch (Exception ex)
            {
                SetError(ex.Message);
            }
        }

        /// <summary>
        /// Copies the current move from app settings. RefreshData and every service call here use
        /// its MoveId.
        /// </summary>
        protected override async Task OnCurrentMoveSettingInit()
        {
            _currentMove = AppSettings.CurrentMove;
            await CompletedTask;
        }

        /// <summary>
        /// Passed on to the expense page. When true, CreateItems keeps the category row selectable
        /// even if the claim has expenses.
        /// </summary>
        public bool IsGrantAccountableCategory { get; set; }
        
        public string Title { get; set; }

        public bool IsEditMode => ClaimOpenMode == ClaimOpenModeType.Edit;

        private bool _showAllowances;
        public bool ShowAllowances
        {
            get => _showAllowances;
            set
            {
                _showAllowances = value;
                RaisePropertyChanged(() => ShowAllowances);
            }
        }

        /// <summary>
        /// The flag is read from the first meal allowance only. With no allowances, or a null list,
        /// the row is hidden.
        /// </summary>
        public bool ShowTotalMiscAllowances => ClaimDto.MealAllowances?.Count > 0 && ClaimDto.MealAllowances.FirstOrDefault().ShowMiscellaneousAmount;

        public bool ShowTotalIncindentalAllowances => ClaimDto.MealAllowances?.Count > 0 && ClaimDto.MealAllowances.FirstOrDefault().ShowIncidentalAmount;

        private bool _showMileage;
        public bool ShowMileage
        {
            get => _showMileage;
            set
            {
                _showMileage = value;
                RaisePropertyChanged(() => ShowMileage);
            }
        }


        public ClaimModel ClaimDto
        {
            get => _claimDto;
            set
            {
                _claimDto = value;
                RaisePropertyChanged(() => ClaimDto);
            }
        }

        /// <summary>
        /// True only for a real category, not the placeholder with id 0.
        /// </summary>
        public bool ShowExpenseLabel => Categories?.Selected != null && Categories.Selected.Id != 0;

        /// <summary>
        /// Setting the name also clears its "ClaimName" validation error once the value satisfies
        /// it. The key matches the name row's key.
        /// </summary>
        public string ClaimName
        {
            get => ClaimDto.Name;
            set
            {
                ClaimDto.Name = value;
                RemoveValidationError(value, "ClaimName");
                RaisePropertyChanged(() => ClaimName);                
            }
        }

        /// <summary>
        /// Any status not listed here is shown as draft.
        /// </summary>
        public string StatusLabel
        {
            get
            {
                switch (ClaimDto.Status)
                {
                    case ClaimStatus.Draft:
                        return TextSource.GetText("CLAIMS_DRAFTST");
                    case ClaimStatus.Submitted:
                        return TextSource.GetText("CLAIMS_SUBMITTEDST");
                    case ClaimStatus.Returned:
                        return TextSource.GetText("CLAIMS_RETURNEDST");
                    case ClaimStatus.Reviewed:
                        return TextSource.GetText("CLAIMS_REVIEWEDST");
                    case ClaimStatus.Reconciled:
                        return TextSource.GetText("CLAIMS_RECONCILEDST");
                    default:
                        return TextSource.GetText("CLAIMS_DRAFTST");
                }
            }
        }

        public string ClaimComment
        {
            get => ClaimDto.Comment;
            set
            {
                ClaimDto.Comment = value;
                RaisePropertyChanged(() => ClaimComment);
            }
        }

        /// <summary>
        /// Counts expenses whose IsValid is false. An empty list counts as valid. Where never
        /// returns null, so the null check never skips the count.
        /// </summary>
        public bool IsExpensesValid
        {
            get
            {
                var invalidCount = 0;
                var invalidExpenses = ClaimDto.Expenses.Where(s => !s.IsValid);
                if (invalidExpenses != null)
                    invalidCount = invalidExpenses.Count();
                return invalidCount <= 0;
            }
        }

        /// <summary>
        /// For trip categories, a positive meal total or mileage total is enough even with no
        /// expenses. Other categories need at least one expense. An unmatched category id gives
        /// false.
        /// </summary>
        public bool IsExpensesExists
        {
            get
            {
                var category = _expenseCategories.FirstOrDefault(c => c.ExpenseCategoryId == ClaimDto.ExpenseCategoryId);
                if (category == null)
                    return false;

                if (category.IsTripExpenseCategory)
                {
                    if (TotalMealAmount > 0 || TotalMileage > 0)
                        return true;
                }
                  
                return ClaimDto.Expenses != null && ClaimDto.Expenses.Count > 0;
            }
        }   

        /// <summary>
        /// True once the claim has a server id. CreateItems uses the same test to show the status
        /// and date rows.
        /// </summary>
        public bool ShowCreateClaim => ClaimDto.ClaimId != default(int);

        private TitledSelectableListModel<DictionaryItemModel> _categories;
        public TitledSelectableListModel<DictionaryItemModel> Categories
        {
            get => _categories;
            set
            {
                _categories = value;
                RaisePropertyChanged(() => Categories);
            }
        }

        public bool IsCategoryReadonly => !IsCategoryEditable;

        /// <summary>
        /// The category stays changeable while the claim has no expenses, or when the category
        /// settings mark expenses as fixed.
        /// </summary>
        public bool IsCategoryEditable =>
            (ClaimDto.Expenses == null || ClaimDto.Expenses.Count < 1) || (_claimSettings != null && _claimSettings.IsFixedExpenses);


        private SelectableListModel<DictionaryItemModel> _categoriesiOS;
        public SelectableListModel<DictionaryItemModel> CategoriesiOS
        {
            get => _categoriesiOS;
            set
            {
                _categoriesiOS = value;
                RaisePropertyChanged(() => CategoriesiOS);
            }
        }

        /// <summary>
        /// Sum of the meal amounts of all allowances. Null or empty lists give 0, for example two
        /// days of 20 and 25 give 45.
        /// </summary>
        public decimal TotalMealAmount
        {
            get
            {
                var allowances = ClaimDto.MealAllowances;
                if (allowances == null || allowances.Count <= 0)
                    return 0;

                return allowances.Select(x => x.MealAmount).DefaultIfEmpty(0).Sum();
            }
        }

        public decimal TotalIncidentalAmount
        {
            get
            {
                var allowances = ClaimDto.MealAllowances;
                if (allowances == null || allowances.Count <= 0)
                    return 0;

                return allowances.Select(x => x.IncidentalAmount).DefaultIfEmpty(0).Sum();
            }
        }

        public decimal TotalMiscAmount
        {
            get
            {
                var allowances = ClaimDto.MealAllowances;
                if (allowances == null || allowances.Count <= 0)
                    return 0;

                // Same sum for miscellaneous amounts. DefaultIfEmpty without an argument yields
                // decimal's default of 0, so the result equals the other totals' form.
                return allowances.Select(x => x.MiscellaneousAmount).DefaultIfEmpty().Sum();
            }
        }

        /// <summary>
        /// When both flags are set, the commercial total wins. For example, commercial 120 and PMV
        /// 80 with both flags give 120. Without settings, or with neither flag, the total is 0.
        /// </summary>
        public decimal TotalMileage
        {
            get
            {
                if (_modeOfTravelSettings == null)
                    return 0;

                if (_modeOfTravelSettings.ShowCommercialTravelAllowances)
                    return ClaimDto.CommercialTravelAllowances?.MileageTotal ?? 0;

                if (_modeOfTravelSettings.ShowPMVTravelAllowances)
                    return ClaimDto.PMVTravelAllowances?.MileageTotal ?? 0;

                return 0;
            }
        }

        /// <summary>
        /// Sum of expense amounts, or 0 for a null or empty list. CreateItems shows "-" instead of
        /// a zero amount.
        /// </summary>
        public decimal TotalExpenses
        {
            get
            {
                var expenses = ClaimDto.Expenses;
                if (expenses == null || expenses.Count <= 0)
                    return 0;

                return expenses.Sum(x => x.Amount);
            }
        }

        public List<FinanceCommentsModel> Comments
        {
            get => ClaimDto.Comments;
            set
            {
                ClaimDto.Comments = value;
                RaisePropertyChanged(() => Comments);
            }
        }

        private ObservableCollection<DynamicFieldDetailsWrapper> _dynamicFieldsWrapper;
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
        /// Only draft and returned claims can be submitted, the same statuses SubmitCommand checks
        /// before asking for confirmation.
        /// </summary>
        public bool ShowSubmitButton => ClaimDto.Status == ClaimStatus.Draft || ClaimDto.Status == ClaimStatus.Returned;

        /// <summary>
        /// Turning mileage off replaces both allowance models with empty ones. Turning it on
        /// refreshes the mode-of-travel settings first. Either way the rows are rebuilt.
        /// </summary>
        public bool IsMileageClaimed
        {
            get => ClaimDto.IsMileageClaimed;
            set
            {
                ClaimDto.IsMileageClaimed = value;
                if (!value)
                {
                    ClaimDto.PMVTravelAllowances = new ClaimPMVTravelAllowances();
                    ClaimDto.CommercialTravelAllowances = new ClaimCommercialTravelAllowances();
                }
                else
                {
                    // Blocks until IsMileageShown has refreshed _modeOfTravelSettings, so
                    // CreateItems below already sees them.
                    Task.Run(async () => await IsMileageShown()).Wait();
                }

                RaisePropertyChanged(() => IsMileageClaimed);
                CreateItems();
            }
        }

        public string TotalMealAmountLabel => TextSource.GetText("_MOBILE_TOTAL_MEAL_AMOUNT");

        public string TotalIncindentalAmountLabel => TextSource.GetText("_MOBILE_TOTAL_INCIDENTAL_AMOUNT");

        public string TotalMiscAmountLabel => TextSource.GetText("_MOBILE_TOTAL_MISC_ALLOWANCE");

        public string TotalLabel => TextSource.GetText("CLAIMS_TOTAL");

        public string ExpensesLabel => TextSource.GetText("FINANCESCOMMON_EXPENCESSEC");

        private IMvxAsyncCommand _saveCommand;
        /// <summary>
        /// Saves without running the validators. _saveClaim is set so that BooleanRequired fields
        /// would pass if validation ran during the save. The form is copied into ClaimDto, then the
        /// claim is created or updated, and the page closes.
        /// </summary>
        public IMvxAsyncCommand SaveCommand => _saveCommand ?? (_saveCommand = new MvxAsyncCommand(async () =>
        {
                _saveClaim = true;
                Analytics.TrackEvent("SelectAction: ClaimSaveAttempt");
                // Copies the field values into ClaimDto, recomputes Amount and stores it as the
                // current claim before it is sent.
                await FillDynamicValues();

                // A claim that returns from CreateClaim switches the page to edit mode with the
                // new id. If CreateClaim returns null, the code still goes on to close the page.
                if (ClaimOpenMode == ClaimOpenModeType.Create)
                {

                    var createdClaim = await ClaimService.CreateClaim(_currentMove.MoveId, ClaimDto);

                    if (createdClaim != null)
                    {
                        _claimId = createdClaim.ClaimId;
                        AppSettings.CurrentClaimId = _claimId;
                        ClaimOpenMode = ClaimOpenModeType.Edit;
                        Title = TextSource.GetText("CLAIMS_EDITCLAIM");
                        ClaimDto = createdClaim;
                        RaisePropertyChanged(() => ShowCreateClaim);
                    }
                }
                else
                {
                    // An update that returns null keeps the page open and does not track success.
                    var updatedClaim = await ClaimService.UpdateClaim(_currentMove.MoveId, ClaimDto);
                    if (updatedClaim == null)
                        return;
                }

                // Any exception thrown while closing is caught and dropped.
                try
                {
                    Analytics.TrackEvent("SelectAction: ClaimSaveSucceed");
                    await Navigator.Close(this);
                }
                catch (Exception)
                {

                }
            }));

        /// <summary>
        /// Sent from the submit confirmation dialog. It checks the server status first, sends the
        /// claim and closes the page with a success dialog only when the result is valid.
        /// </summary>
        private async Task SubmitClaim()
        {
            Analytics.TrackEvent("SelectAction: ClaimSubmit", new Dictionary<string, string> { { "claim_id", ClaimDto.ClaimId.ToString() }  });

            // If the server already holds the claim as Returned, that status is copied to the
            // local claim and stored as the current claim before submitting.
            var createdClaim = await ClaimService.GetClaim(_currentMove.MoveId, ClaimDto.ClaimId);
            if (createdClaim.Status == ClaimStatus.Returned)
            {
                ClaimDto.Status = ClaimStatus.Returned;
                await ClaimService.UpdateCurrentClaim(ClaimDto);
            }
            // The Prepare expense is appended here only if RefreshData has not already
            // appended it.
            if (_newExpence != null)
                ClaimDto.Expenses.Add(_newExpence);

            // A null or invalid result keeps the page open and shows no message here.
            var result = await ClaimService.SubmitCurrentClaim(_currentMove.MoveId, ClaimDto);

            if (result != null && result.Valid)
            {
                await Navigator.Close(this);
                DialogService.ShowConfirmationDialog(null, TextSource.GetText("CLAIMS_SUCCESSSUBMITINFO"), "OK", null, null);
            }
        }

        private IMvxAsyncCommand _acknowledgeClaimCommand;

        /// <summary>
        /// Refreshes the status from the server so IsAcknowledge and the check below see the server
        /// state, then acknowledges the claim and closes the page on success.
        /// </summary>
        public IMvxAsyncCommand AcknowledgeClaimCommand => _acknowledgeClaimCommand ?? (_acknowledgeClaimCommand = new MvxAsyncCommand(async () =>
        {
            var createdClaim = await ClaimService.GetClaim(_currentMove.MoveId, ClaimDto.ClaimId);
            ClaimDto.Status = createdClaim.Status;
            if (ClaimDto.Status == ClaimStatus.Reconciled && !IsAcknowledge)
            {
                DialogService.ShowConfirmationDialog(null, TextSource.GetText("CLAIMS_CLAIMRECONCILED"), "OK", null, null);
                await Navigator.Close(this);
                return;
            }

            // The page closes only when the service reports true.
            var result = await ClaimService.AcknowledgeClaim(_currentMove.MoveId, ClaimDto.ClaimId);
            if (result)
                await Navigator.Close(this);
        }));

        private IMvxAsyncCommand _submitCommand;

        /// <summary>
        /// Copies the form into ClaimDto and validates with both save bypasses off, so
        /// BooleanRequired fields must be true and the expense rules apply. It then acknowledges a
        /// reviewed or reconciled claim, or asks for confirmation and submits a draft or returned
        /// claim.
        /// </summary>
        public IMvxAsyncCommand SubmitCommand => _submitCommand ?? (_submitCommand = new MvxAsyncCommand(async () =>
            {
                Analytics.TrackEvent("SelectAction: ClaimSubmitAttempt");
                // The form is copied into ClaimDto before validation because the dynamic-field
                // validators read ClaimDto.DynamicFields, not the wrappers.
                _saveClaim = false;
                await FillDynamicValues();
                _isSaving = false;
                if (!Validate())
                    return;

                // Reviewed and reconciled claims use the same button to acknowledge instead. Other
                // statuses do nothing after validation.
                if (IsAcknowledge)
                {
                    AcknowledgeClaimCommand.Execute();
                    return;
                }

                if (ClaimDto.Status == ClaimStatus.Draft || ClaimDto.Status == ClaimStatus.Returned)
                {
                    DialogService.ShowConfirmationDialog(TextSource.GetText("SubmitClaim"), TextSource.GetText("CLAIMS_CONFIRMSUBMIT") + Environment.NewLine + Environment.NewLine + TextSource.GetText("ADVANCES_REQSUBMITMSG"), "Ok", TextSource.GetText("ADVANCES_CANCELBTN"), async () =>
                    {
                        await SubmitClaim();
                    });
                }
            }));

        private IMvxAsyncCommand _viewMileageCommand;

        /// <summary>
        /// Opens the mileage page with a new transfer model built from the claim's current
        /// category, mode of travel, start date and both allowance models. The page sends its
        /// result back as a ClaimMileageMessage.
        /// </summary>
        public IMvxAsyncCommand ViewMileageCommand => _viewMileageCommand ?? (_viewMileageCommand = new MvxAsyncCommand(async () =>
        {
            await FillDynamicValues();
            var parameter = new ClaimEditMileageTransferModel
            {
                ExpenseCategoryId = ClaimDto.ExpenseCategoryId,
                ModeOfTravelId = _mileageTravelId,
                IsEditable = true,
                StartDate = _mileageStartDate,
                PMVTravelAllowances = ClaimDto.PMVTravelAllowances,
                CommercialTravelAllowances = ClaimDto.CommercialTravelAllowances,
                ClaimId = ClaimDto.ClaimId
            };

            await Navigator.Navigate<ClaimEditMileageViewModel, ClaimEditMileageTransferModel>(parameter);
        }));

        private IMvxAsyncCommand _selectCategoryCommand;

        /// <summary>
        /// Opens the category picker with the current id. When nothing is selected, the first list
        /// entry's id is sent. The choice comes back as a ClaimSelectCategoriesMessage.
        /// </summary>
        public IMvxAsyncCommand SelectCategoryCommand => _selectCategoryCommand ?? (_selectCategoryCommand = new MvxAsyncCommand(async () =>
        {
            var categoryId = Categories.Selected == null ? Categories[0].Id : Categories.Selected.Id;
            var parameter = new PageParameter
            {
                ObjId = categoryId
            };
            await Navigator.Navigate<ClaimSelectCategoriesViewModel, PageParameter>(parameter);
        }));

        private IMvxAsyncCommand _addCommentCommand;

        /// <summary>
        /// Saves the form first, then opens the comment editor with the claim's comment. The edit
        /// returns through ClaimCommentsMessage.
        /// </summary>
        public IMvxAsyncCommand AddCommentCommand => _addCommentCommand ?? (_addCommentCommand = new MvxAsyncCommand(async () =>
        {
            await FillDynamicValues();
            var parameter = new ClaimCommentsParameter
            {
                IsReadOnly = false,
                Comment = ClaimDto.Comment
            };
            await Navigator.Navigate<ClaimCommentsViewModel, ClaimCommentsParameter>(parameter);
        }));


        private IMvxAsyncCommand _openTooltipCommand;

        /// <summary>
        /// Reuses the comment page read-only to show the tooltip text. ShowTooltip on Check rows
        /// triggers it.
        /// </summary>
        public IMvxAsyncCommand OpenTooltipCommand => _openTooltipCommand ?? (_openTooltipCommand = new MvxAsyncCommand(async () =>
        {
            var parameter = new ClaimCommentsParameter
            {
                Comment = TextSource.GetText("_MOBILE_CLAIMS_CONFIRM_TOOLTIP"),
                Title = TextSource.GetText("_MOBILE_ADDITIONALINFO"),
                IsReadOnly = true
            };
            await Navigator.Navigate<ClaimCommentsViewModel, ClaimCommentsParameter>(parameter);
        }));

        /// <summary>
        /// A new command object is created on every access to this property, and to the other
        /// expression-bodied commands below.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(async () =>
        {
            await Navigator.Close(this);
            
        });

        /// <summary>
        /// Opens the allowance page for the period stored in the two meal-allowance date fields.
        /// Both fields must exist in ClaimDto.DynamicFields with parseable values; otherwise this
        /// command throws before navigating.
        /// </summary>
        public IMvxCommand ItemClickCommandAllowanse => new MvxAsyncCommand(async () =>
        {
            await FillDynamicValues();
            // The date fields are read from ClaimDto, which FillDynamicValues has just rebuilt
            // from the wrappers.
            var stardate = ClaimDto.DynamicFields.FirstOrDefault(d => d.FieldId == _claimSettings.MealAllowancesStartDateDynamicFieldId).FieldValue;
            var startDate = DateTimeOffset.Parse(stardate);
            var enddate = ClaimDto.DynamicFields.FirstOrDefault(d => d.FieldId == _claimSettings.MealAllowancesEndDateDynamicFieldId).FieldValue;
            var endDate = DateTimeOffset.Parse(enddate);
            await FillDynamicValues();
            var parameter = new PageParameter
            {
                IsEditable = true,
                StartDate = startDate,
                EndDate = endDate
            };
            await Navigator.Navigate<ClaimDetailAllowanceViewModel, PageParameter>(parameter);
        });

        /// <summary>
        /// Opens the expense list. Its changes come back as a ClaimExpenseMessage, which replaces
        /// ClaimDto.Expenses.
        /// </summary>
        public IMvxCommand ItemClickCommandExpense => new MvxAsyncCommand(async () =>
        {
            await FillDynamicValues();
            var parameter = new PageParameter
            {
                IsEditable = true,
                BoolValue = IsGrantAccountableCategory
            };
            await Navigator.Navigate<ClaimDetailExpensesViewModel, PageParameter>(parameter);
        });

        /// <summary>
        /// Routes a tapped row by its type. Info rows open the allowance, expense or mileage page
        /// by PType, Choice rows open the category picker, and any row tagged AddComment opens the
        /// comment editor. Read rows, such as the totals tagged Mileage, are not routed.
        /// </summary>
        public IMvxCommand<Item> SelectCommandItem => new MvxCommand<Item>(item =>
        {
            if (item.ItemType == ItemType.Info)
            {
                switch (item.PType)
                {
                    case PropertyType.Allowance:
                        ItemClickCommandAllowanse.Execute();
                        break;
                    case PropertyType.Expense:
                        ItemClickCommandExpense.Execute();
                        break;
                    case PropertyType.Mileage:
                        ViewMileageCommand.Execute();
                        break;
                }
            }

            if (item.ItemType == ItemType.Choice)
                SelectCategoryCommand.Execute();

            if (item.PType == PropertyType.AddComment)
                AddCommentCommand.Execute();
        });

        private IMvxAsyncCommand _viewExpensesCommand;

        /// <summary>
        /// Same navigation as ItemClickCommandExpense, but its command object is cached.
        /// </summary>
        public IMvxAsyncCommand ViewExpensesCommand => _viewExpensesCommand ?? (_viewExpensesCommand = new MvxAsyncCommand(async () =>
        {
            await FillDynamicValues();
            var parameter = new PageParameter
            {
                IsEditable = true,
                BoolValue = IsGrantAccountableCategory
            };
            await Navigator.Navigate<ClaimDetailExpensesViewModel, PageParameter>(parameter);
        }));
        
        /// <summary>
        /// Loads the selected category's settings and field definitions and builds one wrapper per
        /// field, seeded from the claim's saved values. The wrappers get dropdown lists, default
        /// allowance dates for new claims and validators. The rows are then rebuilt. Any exception
        /// ends the refresh with the error shown.
        /// </summary>
        private async Task RefreshDynamicFields()
        {
            try
            {
                // This needs ClaimDto.ExpenseCategoryId to match a loaded category. FirstOrDefault
                // returning null makes .Id throw, and the catch below then ends the refresh with
                // no settings or wrappers built and shows the error.
                _claimSettings = await ClaimService.GetCategorySettings(new CategorySettingsRequest(_currentMove.MoveId, _expenseCategories.FirstOrDefault(c => c.ExpenseCategoryId == ClaimDto.ExpenseCategoryId).ExpenseCategoryId.ToString(), ClaimDto.ExpenseCategoryId, ClaimDto.ClaimId));
                // Fields are reversed after loading, so the rows appear in the opposite order to
                // what the service returns.
                var dynamicFieldsInfo = (await ClaimService.GetDynamicFields(_currentMove.MoveId, ClaimDto.ExpenseCategoryId)).ToList();
                dynamicFieldsInfo.Reverse();

                DynamicFieldsWrapper = new ObservableCollection<DynamicFieldDetailsWrapper> ();

                // Localized "do not use" title. Dropdown entries with exactly this title are left
                // out of every list.
                var doNotUse = TextSource.GetText("DYNAMICFIELDS_NOTUSE");
                var doNotUseID = "";

                // Kept from an earlier refresh if present, since ClearFields sets it to null on a
                // category change.
                if (_modeOfTravelSettings == null)
                    _modeOfTravelSettings = new ClaimModeOfTravelSettings(); 

                foreach (var fieldInfo in dynamicFieldsInfo)
                {
                    // A field the claim holds no value for starts from its default.
                    var dynamicFieldValue = new DynamicFieldValueWrapper(ClaimDto.DynamicFields.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId))
                    {
                        FieldId = fieldInfo.FieldId
                    };
                    // A field with AutoGenerateAmount starts empty instead of taking its default
                    // value.
                    if (dynamicFieldValue.FieldValue == null)
                    {
                        dynamicFieldValue.FieldValue = fieldInfo.AutoGenerateAmount ? "" : fieldInfo.DefaultValue;
                    }

                    // The wrapper receives this view model along with the field definition and
                    // value.
                    var wrapper = new DynamicFieldDetailsWrapper(fieldInfo, dynamicFieldValue, this);

                    // Dropdown entries come from a dictionary named in the field's AdditionalInfo.
                    if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Dropdown)
                    {
                        var dropDownItems = await DictionaryService.Get(fieldInfo.TypeInfo.AdditionalInfo);

                        var itemsDDL = new List<DictionaryItemStringModel>();

                        // The mode-of-travel field also sets up the travel settings. Other
                        // dropdowns only build their list.
                        if (_claimSettings.ModeOfTravelDynamicFieldId != null && fieldInfo.FieldId == _claimSettings.ModeOfTravelDynamicFieldId.Value)
                        {
  
                            foreach (var item in dropDownItems)
                            {
                                // The item whose title matches the localized "do not use" text
                                // is never offered as a choice. Its id is only recorded.
                                if (item.Title == doNotUse)
                                {
                                    doNotUseID = item.Id;
                                    continue;
                                };
                                // Overwritten on each kept entry, so the last one wins. Entries A,
                                // "do not use", B leave ModeOfTravelId at B's id until
                                // SetModeOfTravel below may change it.
                                _modeOfTravelSettings.ModeOfTravelId = item.Id;
                                itemsDDL.Add(new DictionaryItemStringModel(item.Id, item.Title));
                            }
                            // Item1 reports commercial travel allowances and Item2 PMV allowances
                            // for this claim.
                            var travelStatus = await ClaimService.GetIsTravelDeductions(ClaimDto.ClaimId.ToString());

                            _modeOfTravelSettings.ShowCommercialTravelAllowances = travelStatus.Item1;
                            _modeOfTravelSettings.ShowPMVTravelAllowances = travelStatus.Item2;
                            _modeOfTravelSettings.AdditionalInformation = _claimSettings.ToolTipMessage;
                            // Display hint only. The date rows use their own localized
                            // placeholder.
                            _modeOfTravelSettings.DateText = "( dd/mm/yyyy )";

                            _modeOfTravelSettings.IsEditable = true;

                            // Mode-of-travel settings are rebuilt from a saved value only when the
                            // field already has one. Commercial allowances are preferred over PMV
                            // when both are present. The saved mode is the one the mileage page
                            // is opened with.
                            if (!String.IsNullOrEmpty(wrapper.DynamicFieldValue?.FieldValue))
                            {
                                var model = (object)ClaimDto.CommercialTravelAllowances ?? ClaimDto.PMVTravelAllowances;

                                if (model != null)
                                {
                                    _modeOfTravelSettings.SetModeOfTravel(wrapper.DynamicFieldValue.FieldValue, model);
                                    _mileageTravelId = _modeOfTravelSettings.ModeOfTravelId;
                                    ShowMileage = travelStatus.Item1 || travelStatus.Item2;
                                }
                            }

                            // The saved value is preselected only if it is an id from the
                            // dictionary. Otherwise the list starts with nothing selected.
                            var selectItem = dropDownItems.FirstOrDefault(s => s.Id == wrapper.DynamicFieldValue?.FieldValue);


                            wrapper.DropDownValues = new SelectableListModel<DictionaryItemStringModel>(selectItem != null ? wrapper.DynamicFieldValue.FieldValue : null, itemsDDL);
                        }
                        else
                        {
                            // Generic dropdown: the same "do not use" filter and preselection,
                            // with no travel handling.
                            foreach (var item in dropDownItems)
                            {
                                if (item.Title == doNotUse)
                                {
                                    doNotUseID = item.Id;
                                    continue;
                                };
                                itemsDDL.Add(new DictionaryItemStringModel(item.Id, item.Title));
                            }
                            var selectItem = dropDownItems.FirstOrDefault(s => s.Id == wrapper.DynamicFieldValue?.FieldValue);

                            wrapper.DropDownValues = new SelectableListModel<DictionaryItemStringModel>(selectItem != null ? wrapper.DynamicFieldValue.FieldValue : null, itemsDDL);
                        }

                        // Each dropdown change goes through OnDropDownChanged, which writes the
                        // chosen id into the field value.
                        wrapper.DropDownValues.SetAction(async (d) =>
                        {
                            await OnDropDownChanged(wrapper);
                        });
                    }

                    // New claims get default meal-allowance dates: start is tomorrow and end the
                    // day after. On day D that gives start D+1 and end D+2. This only happens when
                    // the category shows allowances and no date was set yet. With ShowAllowances
                    // on, the settings must carry the date field ids, because .Value is read.
                    var currentDate = DateTimeOffset.UtcNow.Date;
                    if (_claimSettings.ShowAllowances &&
                        ClaimDto.ClaimId == default(int) &&
                        !_mealAllowancesStartDate.HasValue &&
                        fieldInfo.FieldId == _claimSettings.MealAllowancesStartDateDynamicFieldId.Value)
                    {
                        var date = currentDate.AddDays(1);
                        _claimDto.MealAllowances = new List<ClaimMealAllowancesModel>();
                        wrapper.DynamicFieldValue.FieldValue = date.ToString();
                        _mealAllowancesStartDate = date;
                        ShowAllowances = HasAllowanceDates();
                    }

                    if (_claimSettings.ShowAllowances &&
                        ClaimDto.ClaimId == default(int) &&
                        !_mealAllowancesEndDate.HasValue &&
                        fieldInfo.FieldId == _claimSettings.MealAllowancesEndDateDynamicFieldId.Value)
                    {
                        var date = currentDate.AddDays(1);
                        _claimDto.MealAllowances = new List<ClaimMealAllowancesModel>();
                        // The end field is set one day after the start field.
                        wrapper.DynamicFieldValue.FieldValue = date.AddDays(1).ToString();
                        _mealAllowancesEndDate = date.AddDays(1);
                        ShowAllowances = HasAllowanceDates();
                    }
                    // Allowances are hidden while no meal amount exists. For a new claim the list
                    // was just emptied, so the defaults above end with ShowAllowances false.
                    if (TotalMealAmount == 0)
                        ShowAllowances = false;
                    // The rule reads the value from ClaimDto.DynamicFields, so FillDynamicValues
                    // must run before validation for the rule to see the form's input.
                    wrapper.SetValidator(this,() =>
                    {
                        var valid = false;
                        
                        var dynamicField = ClaimDto.DynamicFields.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId);
                        
                        // A BooleanRequired field is valid only when its value parses as true,
                        // except while saving.
                        if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanRequired)
                        {
                            var boolValidation = false;
                            if (bool.TryParse(dynamicField.FieldValue, out boolValidation))
                                valid = boolValidation;

                            if (_saveClaim)
                                valid = true;
                        }
                        else
                        {
                            // Other fields need a non-empty stored value. A departure date after
                            // the return or arrival date gets its own message, for example
                            // departure on day 5 and return on day 3 fails.
                            valid = dynamicField != null;
                            if (valid)
                                valid = !string.IsNullOrEmpty(dynamicField.FieldValue);

                            if (valid && fieldInfo.FieldName == "DepartureDate")
                            {
                                var arrivalDate = DateTime.Parse(dynamicField.FieldValue);
                                var returnDateFieldId = dynamicFieldsInfo.FirstOrDefault(s => s.FieldName == "ReturnDate" || s.FieldName == "ArrivalDate");

                                if (returnDateFieldId != null)
                                {
                                    var returnDate = ClaimDto.DynamicFields.FirstOrDefault(s => s.FieldId == returnDateFieldId.FieldId);
                                    if (returnDate != null && !string.IsNullOrEmpty(returnDate.FieldValue))
                                    {
                                        var returnDateDate = DateTime.Parse(returnDate.FieldValue);
                                        if (arrivalDate>returnDateDate)
                                            return RuleResult.Assert(false,TextSource.GetText("CLAIMS_DEPARTUREGREATERRETURN"));
                                    }
                                }
                            }
                        }

                            var message = TextSource.GetText("CLAIMS_ERROR_MESSAGE_FIELD_REQUIRED");
                        // The first validation entry supplies a custom message when its Value is
                        // non-empty. The field must carry at least one entry.
                        if (!string.IsNullOrEmpty(fieldInfo.ValidationsInfo.FirstOrDefault().Value))
                            message = fieldInfo.ValidationsInfo.FirstOrDefault().ErrorMessage;

                        return RuleResult.Assert(valid, message);
                    });
                    DynamicFieldsWrapper.Add(wrapper);
                }
                
                // Hooks each new wrapper's value changes to clear its validation error.
                await MonitorForm();
                Validator.AddRequiredRule(() => Categories.Selected.Id, TextSource.GetText("_MOBILE_CATEGORY"));
                RaisePropertyChanged(() => ShowAllowances);
                RaisePropertyChanged(() => ShowMileage);
                RaisePropertyChanged(() => StatusLabel);

                // Rebuilds the rows so they show the new wrappers.
                CreateItems();

            }
            catch (Exception ex)
            {
                SetError(ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds ClaimDto.DynamicFields from the wrappers, sets Amount to expenses plus meal
        /// amounts and stores the claim as the service's current claim. Expenses of 40 and 60 with
        /// meal amounts of 25 give Amount 125. Incidental, miscellaneous and mileage totals are not
        /// added.
        /// </summary>
        private async Task FillDynamicValues()
        {
            // The list is replaced, not merged, so it holds only fields that still have a wrapper.
            ClaimDto.DynamicFields = new List<DynamicFieldValue>();
            if (DynamicFieldsWrapper != null)
                foreach (var dynamicFieldDetailsWrapper in DynamicFieldsWrapper)
                {
                    var field = new DynamicFieldValue
                    {
                        FieldId = dynamicFieldDetailsWrapper.DynamicFieldValue.FieldId,
                        FieldValueId = dynamicFieldDetailsWrapper.DynamicFieldValue.FieldValueId,
                        FieldValue = dynamicFieldDetailsWrapper.DynamicFieldValue.FieldValue
                    };

                    ClaimDto.DynamicFields.Add(field);
                }

            var exTotal = ClaimDto.Expenses?.Count > 0 ? ClaimDto.Expenses.Sum(e => e.Amount) : 0;
            var alTotal = ClaimDto.MealAllowances?.Count > 0 ? ClaimDto.MealAllowances.Sum(a => a.MealAmount) : 0;

            ClaimDto.Amount = exTotal + alTotal;

            // Storing the current claim lets child pages and later service calls work on this
            // form's latest state.
            await ClaimService.UpdateCurrentClaim(ClaimDto);
        }

        /// <summary>
        /// Applies the comment from the comment page. With no category selected, only the basic
        /// rows are rebuilt.
        /// </summary>
        private async Task OnCommentsMessage(ClaimCommentsMessage message)
        {
            ClaimDto.Comment = message.NewComment;
            if (Categories.Selected == null)
                CreateEmptyItems();
            else
                CreateItems();

            await CompletedTask;
        }

        /// <summary>
        /// Replaces the expenses with the list from the expense page and rebuilds the rows, which
        /// updates the total and may lock the category row.
        /// </summary>
        private async Task OnExpenseMessage(ClaimExpenseMessage message)
        {
            ClaimDto.Expenses = message.Expenses;
            CreateItems();

            await CompletedTask;
        }

        /// <summary>
        /// Selects the category the picker returned, looked up by id in Categories.
        /// </summary>
        private async Task OnCategoryMessage(ClaimSelectCategoriesMessage message)
        {
            var selectedCategory = Categories.Where(s => s.Id == message.CategoryId).FirstOrDefault();
            Categories.Select(selectedCategory);
            await CompletedTask;
        }

        /// <summary>
        /// The message's flag decides which allowance model it replaces. The other model is kept as
        /// it was.
        /// </summary>
        private async Task OnMileageMessage(ClaimMileageMessage message)
        {
            if (message.ShowPMVTravelAllowances)
                ClaimDto.PMVTravelAllowances = message.PMVTravelAllowances;
            else
                ClaimDto.CommercialTravelAllowances = message.CommercialTravelAllowances;

            CreateItems();
            RaisePropertyChanged(() => TotalMileage);
            await CompletedTask;
        }
        /// <summary>
        /// Replaces the meal allowances with the ones from the allowance page, which updates the
        /// allowance totals shown in the rows.
        /// </summary>
        private async Task OnAllowanceMessage(ClaimAllowanceMessage message)
        {
            ClaimDto.MealAllowances = message.MealAllowances;
            CreateItems();
            await CompletedTask;
        }
        /// <summary>
        /// Watches the form's fields: a field given a value loses its validation error.
        /// </summary>
        private Task MonitorForm()
        {
            foreach (var wrapper in DynamicFieldsWrapper)
                wrapper.DynamicFieldValue.PropertyChanged += (s, e) => RemoveValidationError(wrapper.DynamicFieldValue.FieldValue, wrapper.DynamicFieldInfo.FieldName);
            return CompletedTask;
        }

        /// <summary>
        /// Clears the field's message and stores the chosen entry's id as its value. No selection
        /// stores null.
        /// </summary>
        private async Task OnDropDownChanged(DynamicFieldDetailsWrapper wrapper)
        {
            wrapper.DynamicFieldValidationMessage = null;
            wrapper.DynamicFieldValue.FieldValue = wrapper.DropDownValues?.Selected?.Id;
            // With no mode-of-travel field id in the settings, the nullable comparison is false
            // and every dropdown takes the generic path.
            if (wrapper.DynamicFieldInfo.FieldId == _claimSettings.ModeOfTravelDynamicFieldId)
            {
                await OnModeOfTravelDropDownChanged();
            }
            else
            {
                await OnDynamicDropDownChanged();
            }
        }

        /// <summary>
        /// Runs the shared dropdown handling and then resets both travel allowance models when no
        /// mode of travel is chosen. The reset also happens during Initialize, where
        /// OnDynamicDropDownChanged skips it.
        /// </summary>
        private async Task OnModeOfTravelDropDownChanged()
        {
            await OnDynamicDropDownChanged();
            // clear mileage transfer bundle 
            if (string.IsNullOrEmpty(_mileageTransferModel.ModeOfTravelId))
            {
                ClaimDto.PMVTravelAllowances = new ClaimPMVTravelAllowances();
                ClaimDto.CommercialTravelAllowances = new ClaimCommercialTravelAllowances();
            }
        }

        /// <summary>
        /// Outside initialization, any dropdown change resets both travel allowances and unticks
        /// mileage. It then re-reads the mode of travel and recomputes whether mileage rows are
        /// shown.
        /// </summary>
        private async Task OnDynamicDropDownChanged()
        {
            if (!_isInit)
            {
                ClaimDto.PMVTravelAllowances = new ClaimPMVTravelAllowances();
                ClaimDto.CommercialTravelAllowances = new ClaimCommercialTravelAllowances();
                IsMileageClaimed = false;
            }


            // The mode-of-travel wrapper is re-read after any dropdown change, so mileage follows
            // its current selection.
            var changedField = DynamicFieldsWrapper.Where(d => d.DynamicFieldInfo.FieldId == _claimSettings.ModeOfTravelDynamicFieldId).FirstOrDefault();
            if (changedField != null)
                changedField.DynamicFieldValue.FieldValue = changedField.DropDownValues?.Selected?.Id;

            _mileageTransferModel.ModeOfTravelId = changedField?.DynamicFieldValue?.FieldValue;
            _mileageTravelId = _mileageTransferModel.ModeOfTravelId;

            // Rows are rebuilt only when mileage visibility changed. The IsMileageClaimed setter
            // above has already rebuilt them once when it ran.
            var isShownMileage = ShowMileage;
            ShowMileage = await IsMileageShown();
            if (isShownMileage != ShowMileage)
                CreateItems();

            RaisePropertyChanged(() => TotalMileage);
        }

        /// <summary>
        /// Called after a Date row changes. It reads both meal-allowance dates, shows the
        /// allowances when both are set and asks the service to calculate them. The rows are
        /// rebuilt when either date had a value.
        /// </summary>
        private async Task OnDynamicSetDate()
        {
            // The claim takes the form's values first: the rows edit the fields' wrappers.
            await FillDynamicValues();
            // Both date fields must be present in ClaimDto.DynamicFields, since FirstOrDefault's
            // result is read directly.
            var startDate = ClaimDto.DynamicFields.Where(d => d.FieldId == _claimSettings.MealAllowancesStartDateDynamicFieldId.Value)?.FirstOrDefault().FieldValue;
            var endDate = ClaimDto.DynamicFields.Where(d => d.FieldId == _claimSettings.MealAllowancesEndDateDynamicFieldId.Value)?.FirstOrDefault().FieldValue;

            var hasChanged = false;
            DateTimeOffset _mileageStartDateCheck;
            var hasAllowanceDates = false;
            // An empty field keeps the earlier parsed date instead of clearing it.
            if (!String.IsNullOrEmpty(startDate))
            {
                _mealAllowancesStartDate = DateTimeOffset.Parse(startDate);
                hasChanged = true;
            }
            if (!String.IsNullOrEmpty(endDate))
            {
                _mealAllowancesEndDate = DateTimeOffset.Parse(endDate);
                hasChanged = true;
            }


            // Allowance visibility follows the dates only for categories whose settings show
            // allowances.
            if (_claimSettings.ShowAllowances)
            {
                hasAllowanceDates = HasAllowanceDates();
                ShowAllowances =  hasAllowanceDates;
            }
            var _showMileageCheck = await IsMileageShown();
            // The calculation runs only when both dates are known.
            if (hasAllowanceDates)
            {
                var mealAllowances = await ClaimService.CalculateMealAllowances(_currentMove.MoveId, new CalculateMealAllowances
                {
                    ExpenseCategoryId = ClaimDto.ExpenseCategoryId,
                    StartDate = _mealAllowancesStartDate.Value,
                    EndDate = _mealAllowancesEndDate.Value
                });
                ClaimDto.MealAllowances = mealAllowances.ToList();
            }
            // For draft or returned claims with travel stop data and mileage shown, the departing
            // date field is parsed. It must exist and hold a parseable date.
            if ((ClaimDto.Status == ClaimStatus.Draft || ClaimDto.Status == ClaimStatus.Returned) && _claimSettings.ShowTravelStopData && _showMileageCheck)
                _mileageStartDateCheck = DateTimeOffset.Parse(ClaimDto.DynamicFields.FirstOrDefault(
                    s => s.FieldId == _claimSettings.PartDepartingDynamicFieldId ||
                         s.FieldId == _claimSettings.PartDepartedDynamicFieldId).FieldValue);

            if (hasChanged)
                CreateItems();
        }
        /// <summary>
        /// True when the move profile's type equals the exact text "International Move". A missing
        /// profile or basic info gives false.
        /// </summary>
        private bool IsMoveInternational()
        {
            return _moveProfile?.BasicInfo?.MoveType == "International Move";
        }

        /// <summary>
        /// Requires the selected category to be among the loaded ones, because First has no
        /// fallback.
        /// </summary>
        private bool IsTripCategory()
        {
            return _expenseCategories.First(s => s.ExpenseCategoryId == Categories.Selected.Id).IsTripExpenseCategory;
        }

        private bool HasAllowanceDates()
        {
            return _mealAllowancesStartDate.HasValue && _mealAllowancesEndDate.HasValue;
        }

        /// <summary>
        /// Refetches the mode-of-travel settings only when none are cached or neither allowance
        /// flag is set. With no travel id the settings become null and mileage is not shown.
        /// </summary>
        private async Task<bool> IsMileageShown()
        {
            if ((_modeOfTravelSettings == null) ||
                (!_modeOfTravelSettings.ShowCommercialTravelAllowances &&
                 !_modeOfTravelSettings.ShowPMVTravelAllowances))
            {
                _modeOfTravelSettings = string.IsNullOrEmpty(_mileageTravelId)
                    ? null
                    : await ClaimService.GetSettingsByModeOfTravel(_currentMove.MoveId, ClaimDto.ExpenseCategoryId, _mileageTravelId);
            }
 
            // Mileage is shown when either commercial or PMV allowances are enabled.
            return
                (_modeOfTravelSettings != null &&
                 (_modeOfTravelSettings.ShowCommercialTravelAllowances ||
                  _modeOfTravelSettings.ShowPMVTravelAllowances));
        }

        private async Task<bool> HasMileage()
        {

            var travelStatus = await ClaimService.GetIsTravelDeductions(_claimSettings.ClaimId.ToString());


            return _claimSettings.ShowCommercialTravelAllowances ||
                   _claimSettings.ShowPMVTravelAllowances;
        }

        /// <summary>
        /// Reparses both allowance dates from the wrappers, so an empty field clears its date. It
        /// updates ShowAllowances for categories that show allowances and reports whether both
        /// dates are set.
        /// </summary>
        private bool HasAllowances()
        {
            var current = ShowAllowances;

            var startDateValue = DynamicFieldsWrapper.FirstOrDefault(d => d.DynamicFieldInfo.FieldId == _claimSettings.MealAllowancesStartDateDynamicFieldId.Value)?.DynamicFieldValue?.FieldValue;
            _mealAllowancesStartDate = !string.IsNullOrEmpty(startDateValue) ? DateTimeOffset.Parse(startDateValue) : (DateTimeOffset?)null;

            var endDateValue = DynamicFieldsWrapper.FirstOrDefault(d => d.DynamicFieldInfo.FieldId == _claimSettings.MealAllowancesEndDateDynamicFieldId.Value)?.DynamicFieldValue?.FieldValue;
            _mealAllowancesEndDate = !string.IsNullOrEmpty(endDateValue) ? DateTimeOffset.Parse(endDateValue) : (DateTimeOffset?)null;

            if (_claimSettings.ShowAllowances)
            {
                ShowAllowances = HasAllowanceDates();
            }

            return HasAllowanceDates();
        }

        /// <summary>
        /// Resets everything tied to the previous category: wrappers, field values, expenses,
        /// mileage and allowance state, and the cached travel settings.
        /// </summary>
        private void ClearFields()
        {
            if (DynamicFieldsWrapper != null)
                DynamicFieldsWrapper.Clear();
            if (ClaimDto.DynamicFields != null)
                ClaimDto.DynamicFields.Clear();
            if (ClaimDto.Expenses != null)
                ClaimDto.Expenses.Clear();
            RaisePropertyChanged(() => TotalExpenses);

            // The setter also empties both travel allowance models and rebuilds the rows.
            IsMileageClaimed = false;

            ShowAllowances = false;
            ShowMileage = false;
            _mileageStartDate = null;
            _mileageTravelId = null;
            _mealAllowancesStartDate = null;
            _mealAllowancesEndDate = null;
            _modeOfTravelSettings = null;
        }

        /// <summary>
        /// Rule names match the row keys "ClaimName", "Categories" and "NewComment", so each error
        /// is shown on its row. The "Expenses" errors feed PopupValidationError.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => ClaimName, TextSource.GetText("CLAIMS_ENTERNAME"));
            // Names up to 255 characters pass, and an empty name is left to the required rule
            // above.
            Validator.AddRule("ClaimName", () => RuleResult.Assert(string.IsNullOrEmpty(ClaimName) || ClaimName.Length <= 255, TextSource.GetText("CLAIMS_MAXLENGTH255")));
            // The placeholder with id 0 fails, just like no selection.
            Validator.AddRule("Categories", () => RuleResult.Assert(Categories.Selected != null && Categories.Selected.Id > 0, TextSource.GetText("CLAIMS_SELECTCATEGORY")));
            Validator.AddRule("Expenses", () => RuleResult.Assert(_isSaving || IsExpensesValid, TextSource.GetText("CLAIMS_INVALIDEXPENSES")));

            // Without a category this fails with the general expense message. A trip category
            // passes when it has expenses, meal amounts or mileage and uses the mileage wording.
            // Other categories need at least one expense. _isSaving bypasses the rule.
            Validator.AddRule("Expenses", () => {
                var message = TextSource.GetText("_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE");
                if (Categories.Selected == null || Categories.Selected.Id == 0)
                {
                    return RuleResult.Assert(false, message);
                }
                var category = _expenseCategories.FirstOrDefault(c => c.ExpenseCategoryId == ClaimDto.ExpenseCategoryId);
                var valid = ClaimDto.Expenses !=null && ClaimDto.Expenses.Count() > 0;
                // This assumes the claim's category id is among the loaded categories.
                if (category.IsTripExpenseCategory)
                {
                    valid |= TotalMealAmount > 0 || TotalMileage > 0;
                    message = TextSource.GetText("_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE_MILEAGE");
                }
                else {
                    message = TextSource.GetText("_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE");
                }
               
                return RuleResult.Assert(_isSaving || valid, message);
            });

            // Comments are limited to 255 characters as well.
            Validator.AddRule("NewComment", () => RuleResult.Assert(string.IsNullOrEmpty(ClaimComment) || ClaimComment.Length <= 255, TextSource.GetText("CLAIMS_MAXLENGTH255")));
            // Invalid travel settings put their own message into ClaimValidationError, and valid
            // ones clear it. The rule's own message is the 255-character text.
            Validator.AddRule("_modeOfTravelSettings", () =>
            {
                var valid = _modeOfTravelSettings == null || _modeOfTravelSettings.IsValid;
                if (!valid)
                    ClaimValidationError = new KeyValuePair<string, string>("_modeOfTravelSettings", _modeOfTravelSettings.ValidationMessage);
                else
                    ClaimValidationError = new KeyValuePair<string, string>();

                return RuleResult.Assert(valid, TextSource.GetText("CLAIMS_MAXLENGTH255"));
            });
            // Same pattern for the category settings. Both rules write the same
            // ClaimValidationError property.
            Validator.AddRule("_claimSettings", () => 
            {
                var valid = _claimSettings == null || _claimSettings.IsValid;
                if (!valid)
                    ClaimValidationError = new KeyValuePair<string, string>("_claimSettings", _claimSettings.ValidationMessage);
                else
                    ClaimValidationError = new KeyValuePair<string, string>();

                return RuleResult.Assert(valid, TextSource.GetText("CLAIMS_MAXLENGTH255"));
            });

        }

        private KeyValuePair<string, string> _validationError;
        /// <summary>
        /// Key and message of the settings error shown to the user. An empty pair means there is
        /// none.
        /// </summary>
        public KeyValuePair<string, string> ClaimValidationError
        {
            get => _validationError;
            set
            {
                _validationError = value;
                RaisePropertyChanged(() => ClaimValidationError);
            }
        }

        /// <summary>
        /// After the base validation, each row is told to refresh its error display.
        /// </summary>
        public override bool Validate()
        {
            var result = base.Validate();

            RaiseValidationProperties();

            return result;
        }

        /// <summary>
        /// Shows the first "Expenses" error, but only once a real category is selected. Otherwise
        /// it returns an empty pair.
        /// </summary>
        public override KeyValuePair<string, string> PopupValidationError
        {
            get
            {
                if (Categories == null || Categories.Selected == null || Categories.Selected.Id == 0)
                    return new KeyValuePair<string, string>(); 

                var expenseStatus = ValidationErrors.Any(c => c.Key.Contains("Expenses"))
                    ? ValidationErrors.FirstOrDefault(c => c.Key.Contains("Expenses"))
                    : new KeyValuePair<string, string>();

                return expenseStatus;
            }
        }

        private void RaiseValidationProperties()
        {
            foreach (var item in Items)
                item.RaiseValidationProperties();
        }

        /// <summary>
        /// Lowercases the text and capitalizes the first letter a to z. For example, "SUBMIT CLAIM"
        /// becomes "Submit claim". Null input throws at ToLower.
        /// </summary>
        public string UpperCaseFirstCharacter(string text)
        {
            text = text.ToLower();
            return Regex.Replace(text, "^[a-z]", m => m.Value.ToUpper());
        }

        /// <summary>
        /// Reviewed and reconciled claims are acknowledged instead of submitted. That choice also
        /// sets the button title below.
        /// </summary>
        public bool IsAcknowledge => ClaimDto.Status == ClaimStatus.Reviewed || ClaimDto.Status == ClaimStatus.Reconciled;

        public string SubtmiButtonTitle
        {
            get
            {
                if (!IsAcknowledge)
                    return UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_SUBMITBTN"));
                return UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_ACKNOWLEDGEBTN"));
            }
        }

        private List<Item> _items;
        public List<Item> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// Create-mode rows: a spacer, the name, the category choice, the comments heading and the
        /// comment itself when one is set. When nothing is selected, the category row shows the
        /// first entry's title.
        /// </summary>
        private void CreateEmptyItems()
        {
            var items = new List<Item>
            {
                new Item(this, null)
                {
                    ItemType = ItemType.Title,
                    PType = PropertyType.Empty
                },
                new Item(this, "ClaimName")
                {
                    Title = TextSource.GetText("CLAIMS_CLAIMNAME"),
                    ItemType = ItemType.Text,
                    GetText = () => ClaimName,
                    SetText = s => ClaimName = s
                },
                new Item(this, "Categories")
                {
                    Title = TextSource.GetText("CLAIMS_CATEGORY"),
                    ItemType = ItemType.Choice,
                    PType = PropertyType.Category,
                    Text = Categories.Selected == null ? Categories[0].Title : Categories.Selected.Title
                },
                new Item(this, null)
                {
                    Title = TextSource.GetText("FINANCECOMMENTS_COLUMNCOMMENTS").ToUpper(),
                    PType = PropertyType.AddComment,
                    ItemType = ItemType.Title
                }
            };

            if (!string.IsNullOrEmpty(ClaimComment))
            {
                items.Add(new Item(this, "NewComment")
                {
                    Title = TextSource.GetText("_MOBILE_ADDCOMMENT"),
                    ItemType = ItemType.Add,
                    PType = PropertyType.AddComment,
                    Text = ClaimComment
                });
            }

            Items = items;
        }

        /// <summary>
        /// Builds all rows of an edited claim in display order: name, category, dynamic fields,
        /// status and dates, allowance totals, mileage, expenses and comments. Categories.Selected
        /// must be set, because several rows read it directly.
        /// </summary>
        private void CreateItems()
        {
            // Date selections are rebuilt on each pass, so old rows no longer share state with the
            // new ones.
            dyndates = new Dictionary<string, DateTime?>();
            // Totals are shown with thousands separators and up to two decimals. For example,
            // 1234.5 becomes "$ 1,234.5".
            var amountFormat = "$ {0:#,#.##}";
            var items = new List<Item>();

            items.Add(new Item(this, null)
            {
                ItemType = ItemType.Title,
                PType = PropertyType.Empty
            });
            items.Add(new Item(this, "ClaimName")
            {
                Title = TextSource.GetText("CLAIMS_CLAIMNAME"),
                ItemType = ItemType.Text,
                GetText = () => ClaimName,
                SetText = s => ClaimName = s
            });

            // Once the claim has expenses, the category row becomes read-only, unless the category
            // is grant-accountable.
            if (!IsGrantAccountableCategory && ClaimDto.Expenses != null && ClaimDto.Expenses.Count() > 0)
            {
                items.Add(new Item(this, null)
                {
                    Title = TextSource.GetText("CLAIMS_CATEGORY"),
                    ItemType = ItemType.Read,
                    Text = Categories.Selected.Title
                });
            }
            else
            {
                items.Add(new Item(this, null)
                {
                    Title = TextSource.GetText("CLAIMS_CATEGORY"),
                    ItemType = ItemType.Choice,
                    PType = PropertyType.Category,
                    Text = Categories.Selected.Title
                });
            }

            if (DynamicFieldsWrapper != null)
            {
                foreach (var wrapper in DynamicFieldsWrapper)
                {
                    var dynItem = new Item(this, wrapper.DynamicFieldInfo.FieldName)
                    {
                        Title = wrapper.DynamicFieldInfo.Title,
                        ItemType = ConvertDynamicTypeToItemType(wrapper.DynamicFieldInfo.TypeInfo.FieldType),
                        Text = wrapper.DynamicFieldValue.FieldValue,
                        Wrapper = wrapper
                    };
                    // Info is true for the category ids 11 and 12. Date rows overwrite it with
                    // their parsed date.
                    dynItem.Info = Categories.Selected.Id == 11 || Categories.Selected.Id == 12;

                    if (dynItem.ItemType == ItemType.Text)
                    {
                        dynItem.SetText = s => wrapper.DynamicFieldValue.FieldValue = s;
                    }

                    // The date row keeps its parsed value in dyndates and shows the localized date
                    // placeholder as its text. Setting a date runs OnDynamicSetDate. Rows with the
                    // same title share the first entry.
                    if (dynItem.ItemType == ItemType.Date)
                    {
                        if (DateTime.TryParse(dynItem.Text, out var date))
                            dynItem.Info = date;
                        else
                            dynItem.Info = null;

                        if (!dyndates.ContainsKey(dynItem.Title))
                            dyndates.Add(dynItem.Title, (DateTime?)dynItem.Info);

                        dynItem.Text = TextSource.GetText("_MOBILE_DDMMYYYY");
                        dynItem.GetDate = () => dyndates[dynItem.Title];
                        dynItem.SetDate = s => dyndates[dynItem.Title] = s;
                        dynItem.onSetDate = OnDynamicSetDate;
                    }

                    // The dropdown row returns the wrapper's list, and its change action is set
                    // again so it still routes through OnDropDownChanged.
                    if (dynItem.ItemType == ItemType.DropDown)
                    {
                        dynItem.GetStringDicts = () => wrapper.DropDownValues;
                        wrapper.DropDownValues.SetAction(async (d) =>
                        {
                            await OnDropDownChanged(wrapper);
                        });
                    }

                    // Check rows read their state by parsing the stored value as a boolean.
                    if (dynItem.ItemType == ItemType.Check)
                    {
                        dynItem.GetBool = () => bool.Parse(wrapper.DynamicFieldValue.FieldValue);
                        dynItem.SetDate = s => wrapper.DynamicFieldValue.FieldValue.ToString();
                    }

                    items.Add(dynItem);
                }
            }

            // Status and date rows appear only for claims already stored on the server. The
            // submitted date appears once the claim has left draft and the date is known.
            if (ClaimDto.ClaimId > 0)
            {
                items.Add(new Item(this, null)
                {
                    ItemType = ItemType.Title,
                    PType = PropertyType.Empty
                });
                items.Add(new Item(this, null)
                {
                    Title = TextSource.GetText("CLAIMS_COLSTATUS"),
                    Text = ClaimDto.Status.ToString(),
                    ItemType = ItemType.Status
                });
                items.Add(new Item(this, null)
                {
                    Title = TextSource.GetText("_MOBILE_CREATEDDATE"),
                    ItemType = ItemType.Read,
                    Text = string.Format("{0:dd/MM/yyyy }", ClaimDto.CreatedDate)
                });

                if (ClaimDto.Status != ClaimStatus.Draft && ClaimDto.SubmittedDate.HasValue)
                {
                    items.Add(new Item(this, null)
                    {
                        Title = TextSource.GetText("MOBILE_CLAIMS_SUBMITTEDDATE"),
                        ItemType = ItemType.Read,
                        Text = string.Format("{0:dd/MM/yyyy }", ClaimDto.SubmittedDate.Value)
                    });
                }
            }

            items.Add(new Item(this, null)
            {
                ItemType = ItemType.Title,
                PType = PropertyType.Empty
            });

            // The meal-allowance section opens the allowance page and shows the meal total. The
            // incidental and miscellaneous totals follow the first allowance's flags.
            if (ShowAllowances)
            {
                items.Add(new Item(this, null)
                {
                    Title = UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_MEAL_ALLOWANCES")),
                    ItemType = ItemType.Info,
                    PType = PropertyType.Allowance
                });
                items.Add(new Item(this, null)
                {
                    Text = TextSource.GetText("CLAIMS_MEALSALLOWANCESINSTR"),
                    ItemType = ItemType.Question
                });
                items.Add(new Item(this, null)
                {
                    Title = TextSource.GetText("_MOBILE_TOTALMEALAMOUNT"),
                    ItemType = ItemType.Read,
                    Text = string.Format(amountFormat, TotalMealAmount),
                    PType = PropertyType.Mileage
                });
            }

            if (ShowTotalIncindentalAllowances)
            {
                items.Add(new Item(this, null)
                {
                    Title = TextSource.GetText("_MOBILE_TOTALINCIDENTALAMOUNT"),
                    ItemType = ItemType.Read,
                    Text = string.Format(amountFormat, TotalIncidentalAmount),
                    PType = PropertyType.Mileage
                });
            }

            if (ShowTotalMiscAllowances)
            {
                items.Add(new Item(this, null)
                {
                    Title = TextSource.GetText("_MOBILE_TOTALMISCALLOWANCES"),
                    ItemType = ItemType.Read,
                    Text = string.Format(amountFormat, TotalMiscAmount),
                    PType = PropertyType.Mileage,
                    Wrapper = null
                });
            }

            // Mileage first shows a checklist row whose title switches between claiming and
            // skipping. Its details and total rows only appear once mileage is claimed. A total of
            // 0 is shown as "-".
            if (ShowMileage)
            {
                items.Add(new Item(this, null)
                {
                    Title = IsMileageClaimed ? TextSource.GetText("CLAIMS_SKIPMILEAGEBTN") : TextSource.GetText("CLAIMS_CLAMEMILEAGEBTN"),
                    ItemType = ItemType.Checklist,
                    PType = PropertyType.ClaimMileage,
                    IsChecked = IsMileageClaimed
                });

                if (IsMileageClaimed)
                {
                    items.AddRange(new List<Item>
                    {
                        new Item(this, null)
                        {
                            Title = UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_MILEAGE")),
                            ItemType = ItemType.Info,
                            PType = PropertyType.Mileage
                        },
                        new Item(this, null)
                        {
                            Title = TextSource.GetText("CLAIMS_TOTALLC"),
                            ItemType = ItemType.Read,
                            Text = string.Format(TotalMileage > 0 ? amountFormat : "-", TotalMileage),
                            PType = PropertyType.Total
                        }
                    });
                }
            }

            // The expenses header always appears and opens the expense list. Its total row shows
            // "-" when the total is 0.
            items.Add(new Item(this, null)
            {
                Title = UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_EXPENSES")),
                ItemType = ItemType.Info,
                PType = PropertyType.Expense
            });
            items.Add(new Item(this, null)
            {
                Title = TextSource.GetText("CLAIMS_TOTALLC"),
                ItemType = ItemType.Read,
                Text = string.Format(TotalExpenses > 0 ? amountFormat : "-", TotalExpenses),
                PType = PropertyType.Total
            });
            items.Add(new Item(this, null)
            {
                Title = TextSource.GetText("FINANCECOMMENTS_COLUMNCOMMENTS").ToUpper(),
                PType = PropertyType.AddComment,
                ItemType = ItemType.Title
            });

            // The comment being written is shown before the claim's existing comments, one row per
            // comment with its author and date.
            if (!string.IsNullOrEmpty(ClaimComment))
            {
                items.Add(new Item(this, "NewComment")
                {
                    Title = TextSource.GetText("_MOBILE_ADDCOMMENT"),
                    ItemType = ItemType.Add,
                    PType = PropertyType.AddComment,
                    Text = ClaimComment
                });
            }

            if (ClaimDto.Comments != null && ClaimDto.Comments.Count() > 0)
            {
                foreach (var comment in ClaimDto.Comments)
                {
                    items.Add(new Item(this, null)
                    {
                        Title = comment.Author,
                        FormattedDate = comment.CreatedDate,
                        ItemType = ItemType.Comment,
                        Text = comment.Comments
                    });
                }
            }

            Items = items;
        }

        /// <summary>
        /// Maps a dynamic field type to the row type the view shows: booleans become checks, dates
        /// become dates, string and numbers become text, dropdowns become dropdowns, and
        /// trip-person booleans become pickers. Any other type falls back to text.
        /// </summary>
        private ItemType ConvertDynamicTypeToItemType(DynamicFieldType dftype)
        {
            var itemType = ItemType.Text;
            switch (dftype)
            {
                case DynamicFieldType.Boolean:
                case DynamicFieldType.BooleanAndTooltip:
                case DynamicFieldType.BooleanReceiptRequired:
                case DynamicFieldType.BooleanRequired:
                    itemType = ItemType.Check;
                    break;
                case DynamicFieldType.Date:
                    itemType = ItemType.Date;
                    break;
                case DynamicFieldType.String:
                case DynamicFieldType.Integer:
                case DynamicFieldType.Decimal:
                    itemType = ItemType.Text;
                    break;
                case DynamicFieldType.Dropdown:
                    itemType = ItemType.DropDown;
                    break;
                case DynamicFieldType.BooleanTripPersonSelect:
                    itemType = ItemType.Picker;
                    break;
                default:
                    itemType = ItemType.Text;
                    break;
            }
            return itemType;
        }

        /// <summary>
        /// A row of the claim form. Its values are reached through delegates set by CreateItems, so
        /// the row reads and writes the claim or wrapper directly. Setters clear the wrapper's
        /// validation message.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            private ClaimEditViewModel _parent;
            /// <summary>
            /// Set on Date rows to OnDynamicSetDate. The Date and DropDownStringValues setters both
            /// call it after a change.
            /// </summary>
            public Func<Task> onSetDate;
            public Func<bool> GetBool;
            public Action<bool> SetBool;

            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDate;

            public Func<SelectableListModel<DictionaryItemModel>> GetDicts;
            public Func<SelectableListModel<DictionaryItemStringModel>> GetStringDicts;
            public Action<SelectableListModel<DictionaryItemStringModel>> SetStringDicts;

            private bool _isChecked;

            public Func<string> GetText;
            public Action<string> SetText;

            /// <summary>
            /// The key passed to the base class names the validation errors this row shows,
            /// matching the rule names in AddValidationRules.
            /// </summary>
            public Item(ClaimEditViewModel parent, string key) : base(parent, key)
            {
                _parent = parent;
            }
            public string Text { get; set; }
            public ItemType ItemType { get; set; }
            public object Info { get; set; }
            public string Title { get; set; }
            public decimal Amount { get; set; }

            public ClaimEditViewModel.PropertyType PType { get; set; }

            public DateTimeOffset FormattedDate { get; set; }

            public DynamicFieldDetailsWrapper Wrapper { get; set; }

            /// <summary>
            /// Only works on rows given GetDicts. The string dropdown below uses GetStringDicts.
            /// </summary>
            public SelectableListModel<DictionaryItemModel> DropDownValues => GetDicts();

            public string PlaceHolder => TextSource.GetText("_MOBILE_SELECTANOPTION");

            /// <summary>
            /// Setting this hands the list to SetStringDicts when one is set, then runs onSetDate,
            /// then clears the field's message.
            /// </summary>
            public SelectableListModel<DictionaryItemStringModel> DropDownStringValues
            {
                get
                {
                    return GetStringDicts();
                }
                set
                {
                    SetStringDicts?.Invoke(value);
                    onSetDate?.Invoke();


                   
                    if (Wrapper != null)
                    {
                        Wrapper.DynamicFieldValidationMessage = null;
                    }
                }
            }

            /// <summary>
            /// Setting a date stores it through SetDate and writes it into the wrapper as a
            /// DateTimeOffset string. A null date stores an empty string. onSetDate then
            /// recalculates allowances.
            /// </summary>
            public DateTime? Date
            {
                get
                {
                    return GetDate();
                }
                set
                {
                    SetDate?.Invoke(value);

                    if (value == null)
                        Wrapper.DynamicFieldValue.FieldValue = string.Empty;
                    else
                    {
                        DateTimeOffset temp = new DateTimeOffset(value.Value);

                        Wrapper.DynamicFieldValue.FieldValue = temp.ToString();
                    }

                    RaisePropertyChanged(() => Date);
                    onSetDate?.Invoke();
                    if (Wrapper != null)
                    {
                        Wrapper.DynamicFieldValidationMessage = null;
                    }
                }
            }

            /// <summary>
            /// Ticking a check row stores "True" or "False" in the wrapper.
            /// </summary>
            public bool IsSelected
            {
                get
                {
                    return GetBool();
                }
                set
                {
                    SetBool?.Invoke(value);
                    Wrapper.DynamicFieldValue.FieldValue = value.ToString();
                    RaisePropertyChanged(() => IsSelected);

                    if (Wrapper != null)
                    {
                        Wrapper.DynamicFieldValidationMessage = null;
                    }
                }
            }


            /// <summary>
            /// Tells the parent when mileage is claimed. The parent is only set when the values
            /// differ, because its setter rebuilds Items with new rows.
            /// </summary>
            public bool IsChecked
            {
                get
                {
                    return _isChecked;
                }
                set
                {
                    _isChecked = value;
                    if (_isChecked != _parent.IsMileageClaimed)
                        _parent.IsMileageClaimed = _isChecked;

                    if (Wrapper != null)
                    {
                        Wrapper.DynamicFieldValidationMessage = null;
                    }
                }
            }

            /// <summary>
            /// Text rows read through GetText and write through SetText. The name row writes
            /// ClaimName, and dynamic text rows write the wrapper's value.
            /// </summary>
            public string EditText
            {
                get
                {
                    return GetText();
                }
                set
                {
                    SetText?.Invoke(value);
                    RaisePropertyChanged(() => EditText);

                    if (Wrapper != null)
                    {
                        Wrapper.DynamicFieldValidationMessage = null;
                    }
                }
            }

            /// <summary>
            /// Resets the row to empty by its type: date rows get null, dropdowns their default
            /// choice, and text or add rows an empty string. Other types are left unchanged.
            /// </summary>
            public void Clear()
            {
                switch (ItemType)
                {
                    case ItemType.Date:
                        Date = null;
                        break;
                    case ItemType.DropDown:
                        DropDownStringValues.SelectDefault();
                        break;
                    case ItemType.Text:
                    case ItemType.Add:
                        EditText = string.Empty;
                        break;
                }
            }

            /// <summary>
            /// Select, dropdown, date, text and add rows are editable. The others are display-only.
            /// </summary>
            public bool IsEditable => (ItemType == ItemType.Select || ItemType == ItemType.DropDown || ItemType == ItemType.Date ||
                                       ItemType == ItemType.Text || ItemType == ItemType.Add);
            /// <summary>
            /// Only check rows open the shared tooltip page. Other row types ignore the command.
            /// </summary>
            public IMvxCommand ShowTooltip => new MvxCommand(() => {
                if (ItemType == ItemType.Check)
                {
                    _parent.OpenTooltipCommand.Execute();
                }
            });

        }

    }
}
