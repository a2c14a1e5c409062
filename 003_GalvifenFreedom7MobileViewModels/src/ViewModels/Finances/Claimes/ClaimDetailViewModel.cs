/*
 * Drives a read-only claim details screen: it loads a claim, its category settings, dynamic fields
 * and the move's expenses, then builds a flat list of Item rows that the view binds to. Data flows
 * from AppSettings (claim id and status) into RefreshData, which fetches everything through the
 * resolved services and ends with CreateItems and a notification for every property. ClaimM is
 * loaded on every refresh, while ClaimRM is loaded only for approved or reconciled claims, and
 * most getters branch on IsAcknowledge to read from one or the other. Row taps go through
 * SelectCommandItem to navigation commands, while submit, acknowledge, edit and delete act on the
 * current claim and then close or navigate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;
using MvvmValidation;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    [Obsolete("Use ClaimDetailsViewModel instead, this needs to be removed")]
    public partial class ClaimDetailViewModel : BaseViewModel
    {
        /// <summary>
        /// Tells SelectCommandItem which sub-page a Select row opens; CreateItems sets it only on
        /// Select rows.
        /// </summary>
        public enum PropertyType
        {
            Allowance,
            Mileage,
            Expense,
            AllowanceExpense
        }

        /// <summary>
        /// Set by ViewDisappeared and read by ViewAppearing, so data is reloaded only when the user
        /// comes back to this screen.
        /// </summary>
        bool _viewDisappeared;
        /// <summary>
        /// Copied from AppSettings in OnCurrentMoveSettingInit; ClaimId exposes it to EditCommand
        /// and DeleteClaimCommand.
        /// </summary>
        int _claimId;
        /// <summary>
        /// Seeded from AppSettings, then overwritten with the loaded claim's status in RefreshData;
        /// IsAcknowledge reads this field, not the models.
        /// </summary>
        ClaimStatus _claimStatus;
        /// <summary>
        /// Mode-of-travel value captured in RefreshData from the dynamic field named by the
        /// category settings, and passed to the mileage page when the Mileage row is tapped.
        /// </summary>
        string _mileageTravelId;

        /// <summary>
        /// Currency pattern for amount rows: with comma grouping, 1234.5 formats as "$ 1,234.5".
        /// The hash placeholders drop trailing zeros, so 1234.50 gives the same text.
        /// </summary>
        string decPattern = "$ {0:#,#.##}";
        /// <summary>
        /// Fetched in RefreshData; supplies the dynamic field ids for the meal allowance dates and
        /// the mode of travel used by several commands and checks.
        /// </summary>
        ClaimCategorySettings _claimSettings;
        /// <summary>
        /// Loaded first in RefreshData; IsMileageShown reads its move type, so it must be set
        /// before that call.
        /// </summary>
        Services.DTO.MoveProfile.MoveProfile _moveProfile;

        /// <summary>
        /// One row of the list built by CreateItems; ItemType picks how the row is shown, and PType
        /// is read only for Select rows.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged
        {
            public ItemType ItemType { get; set; }
            public string Title { get; set; }
            public string Text { get; set; }
            public string Text2 { get; set; }
            public DynamicFieldDetailsWrapper Wrapper { get; set; }
            public DateTimeOffset Date { get; set; }

            /// <summary>
            /// Back-reference used by the two commands below; CreateItems sets it only on the
            /// header row, the row that shows the help links.
            /// </summary>
            public ClaimDetailViewModel Model;

            public PropertyType PType { get; set; }

            /// <summary>
            /// Builds a new command on each read that forwards to the owning view model's cached
            /// command.
            /// </summary>
            public IMvxCommand RelocationPolicyCommand
            {
                get
                {
                    return new MvxCommand(() =>
                    {
                        Model.RelocationPolicyCommand.Execute();
                    });
                }
            }

            public IMvxCommand KCenterCommand
            {
                get
                {
                    return new MvxCommand(() =>
                    {
                        Model.KnowledgeCentreCommand.Execute();
                    });
                }
            }
        }

        /// <summary>
        /// Read-only claim detail, fetched only when IsAcknowledge is true, so it stays null for
        /// other statuses.
        /// </summary>
        public ClaimReadonlyModel ClaimRM { get; private set; }

        /// <summary>
        /// Prefers the editable model, falls back to the read-only one, and yields 0 before either
        /// is loaded.
        /// </summary>
        public int ExpenseCategoryId
        {
            get
            {
                if (ClaimM != null)
                    return ClaimM.ExpenseCategoryId;
                if (ClaimRM != null)
                    return ClaimRM.ExpenseCategoryId;
                return 0;
            }
        }

        /// <summary>
        /// Editable claim model, loaded on every refresh whatever the claim's status.
        /// </summary>
        public ClaimModel ClaimM { get; private set; }

        /// <summary>
        /// Recreated on each refresh with the claim's category id; ViewMileageCommand fills its
        /// travel fields before passing it to the mileage page.
        /// </summary>
        ClaimEditMileageTransferModel _mileageTransferModel;

        /// <summary>
        /// Set only by IsMileageShown; TotalMileage returns zero while it is null.
        /// </summary>
        ClaimModeOfTravelSettings _modeOfTravelSettings;

        IMvxWebBrowserTask _webBrowser;

        public IMvxWebBrowserTask WebBrowser
        {
            // Each service property resolves its interface from the MvvmCross IoC container on
            // first read and caches the instance in its backing field.
            get { return _webBrowser ?? (_webBrowser = Mvx.IoCProvider.Resolve<IMvxWebBrowserTask>()); }
        }

        IExpenseService _dataService;

        public IExpenseService DataService
        {
            get { return _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<IExpenseService>()); }
        }

        IClaimService _claimService;

        public IClaimService ClaimService
        {
            get { return _claimService ?? (_claimService = Mvx.IoCProvider.Resolve<IClaimService>()); }
        }

        IDictionaryService _dictionaryService;

        public IDictionaryService DictionaryService
        {
            get { return _dictionaryService ?? (_dictionaryService = Mvx.IoCProvider.Resolve<IDictionaryService>()); }
        }

        public IDialogService _dialogService;

        /// <summary>
        /// Initialize Method of the currengt viewmodel.
        /// </summary>
        /// <returns></returns>
        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // The claim to show is handed over through AppSettings, the same values EditCommand
            // writes before opening the edit page.
            _claimId = AppSettings.CurrentClaimId;
            _claimStatus = AppSettings.CurrentClaimStatus;
            cpk = AppSettings.CurrentMove;

            await LaunchServAction(RefreshData, false);
        }

        /// <summary>
        /// Called and wait when the view is in the appearing state.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            // The first appearance skips this because only ViewDisappeared sets the flag; later
            // appearances reload so the screen reflects work done on pages opened from here.
            if (_viewDisappeared)
            {

                _viewDisappeared = false;

                await LaunchServAction(RefreshData, false);
            }
        }

        /// <summary>
        /// Called and wait when the view is in the disappeared state.
        /// </summary>
        public override void ViewDisappeared()
        {
            // Clearing errors here keeps stale validation messages from showing when the user
            // returns.
            ValidationErrors.Clear();

            base.ViewDisappeared();

            _viewDisappeared = true;
        }

        /// <summary>
        /// Refresh the data.
        /// </summary>
        /// <returns></returns>
        public async Task RefreshData()
        {
            // The steps are ordered: _claimStatus must come from the loaded claim before
            // IsAcknowledge decides whether to fetch ClaimRM, and ClaimRM must exist before
            // CategoryId is read for settings and dynamic fields. Any exception ends the refresh
            // silently, keeping whatever state was set so far.
            try
            {

                _moveProfile = await Mvx.Resolve<IMoveProfileService>().GetMoveProfile(cpk.MoveId);

                ValidationErrors.Clear();

                _mileageTransferModel = new ClaimEditMileageTransferModel();

                if (_claimId < 0)
                {
                    ClaimM = await ClaimService.GetClaim(cpk.MoveId, _claimId);
                }
                else
                {
                    ClaimM = await ClaimService.GetClaim(cpk.MoveId, _claimId);
                }
                _mileageTransferModel.ExpenseCategoryId = ClaimM.ExpenseCategoryId;
                // Replaces the status seeded from AppSettings, so IsAcknowledge below reflects the
                // status returned by the service.
                _claimStatus = ClaimM.Status;
                await ClaimService.UpdateCurrentClaim(ClaimM);

                if (IsAcknowledge)
                {
                    ClaimRM = await ClaimService.GetClaimDetail(cpk.MoveId, _claimId);
                }

                // Draft claims may be edited or deleted; returned claims may only be edited.
                CanEditOrDelete = _claimStatus == ClaimStatus.Draft;
                CanEdit = _claimStatus == ClaimStatus.Returned;
                _claimSettings = await ClaimService.GetSettings(cpk.MoveId, CategoryId);
                // Each service call is followed by a ServiceSucceeded check; on failure the
                // refresh stops before the rows are built.
                if (!ServiceSucceeded)
                    return;

                ShowAllowances = IsAllowancesShown();

                // Must run after _claimSettings is fetched; it also loads the mode-of-travel
                // settings that TotalMileage reads.
                ShowMileage = await IsMileageShown();
                // Sets the field without a change event; the final RaiseAllPropertiesChanged
                // publishes it, and ShowMileage still requires IsMileageClaimed.
                if (_claimStatus == ClaimStatus.Reconciled)
                {
                    // If it is in the reconcilied state show the mileage.
                    _showMileage = true;
                }
                // Needed by CategoryName and the Expenses validation rule to find the claim's
                // category.
                ExpenseCategories = await ClaimService.GetCategories(cpk.MoveId);
                if (!ServiceSucceeded)
                    return;

                var _dynamicFieldsO = await ClaimService.GetDynamicFields(cpk.MoveId, CategoryId);
                if (!ServiceSucceeded)
                    return;

                List<ClaimDetailViewModel.Item> _dFields = new List<ClaimDetailViewModel.Item>();

                DynamicFieldsWrapper = new ObservableCollection<DynamicFieldDetailsWrapper>();

                var _DynamicFields = _dynamicFieldsO.ToList();

                // Each configured field becomes one display row, one wrapper in
                // DynamicFieldsWrapper and one validation rule.
                foreach (var fieldInfo in _DynamicFields)
                {
                    var item = new Item() { Title = fieldInfo.Title, ItemType = ItemType.Text };

                    IEnumerable<DictionaryItem> _dItems = null;

                    DynamicFieldValueWrapper dynamicFieldValue = null;
                    // Saved values come from whichever model matches the current mode.
                    var _fieldValues = IsAcknowledge ? ClaimRM.DynamicFields : ClaimM.DynamicFields;
                    if (_fieldValues != null)
                        dynamicFieldValue = new DynamicFieldValueWrapper(_fieldValues.FirstOrDefault(s => s.FieldId == fieldInfo.FieldId));
                    if (dynamicFieldValue == null)
                        dynamicFieldValue = new DynamicFieldValueWrapper() { FieldId = fieldInfo.FieldId, FieldValue = fieldInfo.AutoGenerateAmount ? "" : fieldInfo.DefaultValue };
                    item.Text = dynamicFieldValue.FieldValue;

                    // Rows start as Text; BooleanRequired fields become Confirm rows.
                    if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.BooleanRequired)
                    {
                        item.ItemType = ItemType.Confirm;
                    }
                    if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Dropdown)
                    {
                        _dItems = await DictionaryService.Get(fieldInfo.TypeInfo.AdditionalInfo);
                        // List rows show the title of the dictionary item that matches the field's
                        // saved value, which falls back to the default id when nothing is saved.
                        var dItem = _dItems.Where(s => s.Id == (dynamicFieldValue.FieldValue ?? fieldInfo.DefaultValue)).FirstOrDefault();
                        if (dItem != null)
                            item.Text = dItem.Title;
                    }
                    // Dates show as day, month and year joined by the culture's date separator,
                    // with a trailing space from the format; text that does not parse, including a
                    // blank value, shows empty.
                    if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Date)
                    {
                        DateTimeOffset _testingDate;
                        if (DateTimeOffset.TryParse(item.Text, out _testingDate))
                        {
                            item.Text = string.Format("{0:dd/MM/yyyy }", _testingDate);
                        }
                        else
                        {
                            item.Text = string.Empty;
                        }

                    }

                    DynamicFieldDetailsWrapper _wrapper = new DynamicFieldDetailsWrapper(fieldInfo, dynamicFieldValue, null, null, null, null);

                    switch (fieldInfo.TypeInfo.FieldType)
                    {
                        case DynamicFieldType.Date:
                            _wrapper = new DynamicFieldDetailsWrapper(fieldInfo, dynamicFieldValue);
                            break;
                        case DynamicFieldType.Dropdown:
                            // Only dropdown wrappers receive this view model and the dictionary
                            // items fetched above; other types get the field and value alone.
                            _wrapper = new DynamicFieldDetailsWrapper(fieldInfo, dynamicFieldValue, this, _dItems);
                            break;
                        case DynamicFieldType.Integer:
                        default:
                            _wrapper = new DynamicFieldDetailsWrapper(fieldInfo, dynamicFieldValue);
                            break;
                    }

                    DynamicFieldsWrapper.Add(_wrapper);

                    item.Wrapper = _wrapper;

                    _dFields.Add(item);

                    // The rule captures fieldInfo and reads ClaimM when validation runs, not now,
                    // so it checks the editable model's values at that moment.
                    Validator.AddRule(fieldInfo.FieldName, () =>
                    {
                        bool _res = false;

                        var _currentDynamicField = ClaimM.DynamicFields.FirstOrDefault(s => s.FieldId ==
                                fieldInfo.FieldId);

                        if (fieldInfo.TypeInfo.FieldType == DynamicFieldType.Boolean)
                        {
                            bool _isValid = false;
                            // A Boolean field passes only when its value parses as "true". A
                            // missing field fails validation.
                            if (bool.TryParse(_currentDynamicField?.FieldValue, out _isValid))
                            {
                                _res = _isValid;
                            }
                        }
                        else
                        {
                            // Other field types pass when the field exists on the claim and its
                            // value is not empty; a value of only spaces counts as filled.
                            _res = _currentDynamicField != null;
                            if (_res)
                                _res = !string.IsNullOrEmpty(_currentDynamicField.FieldValue);
                        }

                        var _error = TextSource
                                .GetText("CLAIMS_ERROR_MESSAGE_FIELD_REQUIRED");
                        // A non-empty first validation message replaces the generic required text.
                        if (!string.IsNullOrEmpty(fieldInfo.ValidationsInfo.FirstOrDefault().Value))
                        {
                            _error = fieldInfo.ValidationsInfo.FirstOrDefault().Value;
                        }

                        return RuleResult.Assert(_res, _error);
                    });
                }

                if (_claimSettings.ModeOfTravelDynamicFieldId != null)
                {
                    // Read from the wrappers built above; stays null when no wrapper carries the
                    // configured field id.
                    _mileageTravelId = DynamicFieldsWrapper.FirstOrDefault(d => d.DynamicFieldInfo.FieldId == _claimSettings.ModeOfTravelDynamicFieldId.Value)?.DynamicFieldValue?.FieldValue;
                }

                // Rows are built after the Show flags and totals are ready, since CreateItems
                // reads them.
                Items = CreateItems(_claimSettings, _dFields);

                // Expenses are grouped by status in the order each status first appears: statuses
                // A, B, A give two groups, the first holding two expenses.
                var _expenses = await DataService.GetExpenses(cpk.MoveId, null);

                ExpenseStatusGroupItems.Clear();

                if (_expenses != null)
                {
                    foreach (var _exp in _expenses)
                    {
                        var _gItem = ExpenseStatusGroupItems.FirstOrDefault(x => x.Status == _exp.Status);
                        if (_gItem == null)
                        {
                            _gItem = new ExpenseStatusGroupModel()
                            {
                                Status = _exp.Status,
                                Expenses = new ObservableCollection<Services.DTO.Finance.Claims.ClaimExpenseModel>()
                            };
                            ExpenseStatusGroupItems.Add(_gItem);
                        }

                        // Copies only the listed fields into a new claim expense model for its
                        // group.
                        var _e = new Services.DTO.Finance.Claims.ClaimExpenseModel()
                        {
                            ExpenseId = _exp.ExpenseId,
                            Amount = _exp.Amount,
                            Name = _exp.Name,
                            ExpenseSubTypeId = _exp.ExpenseSubTypeId,
                            ExpenseSubTypeName = _exp.ExpenseSubTypeName,
                            IsValid = _exp.IsValid,
                            MerchantName = _exp.MerchantName,
                            TransactionDate = _exp.TransactionDate
                        };

                        _gItem.Expenses.Add(_e);

                    }
                }

                // One notification for every property, since many getters read models replaced
                // above without raising their own change events.
                RaiseAllPropertiesChanged();
            }
            catch (Exception)
            {
            }
        }

        public override void AddValidationRules()
        {
            // Fails when any expense on the editable claim is marked invalid, as computed by
            // IsExpensesValid.
            Validator.AddRule("Expenses",
                    () => RuleResult.Assert(IsExpensesValid,
                                TextSource.GetText("CLAIMS_INVALIDEXPENSES")));

            // Shares the "Expenses" key with the rule above. Non-trip categories need at least one
            // expense; trip categories also pass on a positive meal or mileage total, with a
            // message naming mileage.
            Validator.AddRule("Expenses",
                    () =>
                    {
                        var _message = TextSource
                                .GetText("_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE");

                        // Example: a trip category claim with no expenses but a meal total of 45
                        // passes; a non-trip claim with no expenses fails.
                        var _res = (ClaimM.Expenses != null &&
                                    ClaimM.Expenses.Count() > 0);

                        var _expenseCategory = _expenseCategories.FirstOrDefault(c => c.ExpenseCategoryId == ClaimM.ExpenseCategoryId);

                        if (_expenseCategory.IsTripExpenseCategory)
                        {
                            _res = (_res
                                    || TotalMealAmount > decimal.Zero
                                    || TotalMileage > decimal.Zero);

                            _message = TextSource.GetText("_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE_MILEAGE");
                        }
                        else
                        {
                            _message = TextSource.GetText("_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE");
                        }

                        return RuleResult.Assert(_res, _message);
                    });
        }

        /// <summary>
        /// The popup shows only the first error in the collection.
        /// </summary>
        public override KeyValuePair<string, string> PopupValidationError
        {
            get { return ValidationErrors.FirstOrDefault(); }
        }

        /// <summary>
        /// Opens the allowance page read-only for the range stored in the claim's meal allowance
        /// start and end fields; both values must parse as dates.
        /// </summary>
        public IMvxCommand ItemClickCommandAllowanse
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var _startDateStr = ClaimM.DynamicFields.FirstOrDefault(d => d.FieldId == _claimSettings.MealAllowancesStartDateDynamicFieldId).FieldValue;
                    var _endDateStr = ClaimM.DynamicFields.FirstOrDefault(d => d.FieldId == _claimSettings.MealAllowancesEndDateDynamicFieldId).FieldValue;

                    DateTimeOffset _startDate = DateTimeOffset.Parse(_startDateStr);
                    DateTimeOffset _endDate = DateTimeOffset.Parse(_endDateStr);

                    var pageParameter = new PageParameter()
                    {
                        IsEditable = false,
                        StartDate = _startDate,
                        EndDate = _endDate
                    };
                    await Navigator.Navigate<ClaimDetailAllowanceViewModel, PageParameter>(pageParameter);

                });
            }
        }

        public IMvxAsyncCommand EditCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    // Without Internet access the user is logged out with a server error message
                    // instead of navigating.
                    if (!IsConnected())
                    {
                        await LogOut(TextSource.GetText("ACCOUNT_SERVERREQUESTERROR"));
                        return;
                    }
                    // The edit page gets the claim through AppSettings, the same handoff this view
                    // reads in OnCurrentMoveSettingInit.
                    AppSettings.CurrentClaimId = ClaimId;
                    AppSettings.CurrentClaimStatus = Status;
                    await Navigator.Navigate<ClaimEditViewModel>();
                }
                );
            }
        }

        /// <summary>
        /// Deletes on the server, then closes this view through the back command.
        /// </summary>
        async Task Delete(int claimId)
        {
            await _claimService.Delete(cpk.MoveId, claimId);
            BackBtnClickCommand.Execute();
        }

        public IDialogService DialogService
        {
            get { return _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>()); }
        }

        /// <summary>
        /// The delete runs only from the dialog's confirm callback; cancelling leaves the claim as
        /// it is.
        /// </summary>
        public void ConfirmDelete(int claimId)
        {

            DialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
                                                 TextSource.GetText("CLAIMS_DELETECLAIMDLG"),
                                                 TextSource.GetText("ADVANCES_OKBTN"),
                                                 TextSource.GetText("CLAIMS_CANCELBTN"),
                                                 async () =>
                                                 {

                                                     await Delete(claimId);
                                                 });

        }

        public IMvxCommand DeleteClaimCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ConfirmDelete(ClaimId);
                });
            }
        }

        /// <summary>
        /// Cached after the first read; each run refreshes the mode of travel and travel allowances
        /// on the shared transfer model before navigating.
        /// </summary>
        public IMvxAsyncCommand ViewMileageCommand
        {
            get
            {
                return _viewMileageCommand ?? (_viewMileageCommand = new MvxAsyncCommand(async () =>
                {

                    // The mode of travel is null when the category has no mode-of-travel field
                    // configured.
                    _mileageTransferModel.ModeOfTravelId = DynamicFieldsWrapper.FirstOrDefault(d => d.DynamicFieldInfo.FieldId == _claimSettings.ModeOfTravelDynamicFieldId)?.DynamicFieldValue?.FieldValue;

                    _mileageTransferModel.CommercialTravelAllowances = ClaimM.CommercialTravelAllowances;
                    _mileageTransferModel.PMVTravelAllowances = ClaimM.PMVTravelAllowances;

                    await Navigator.Navigate<ClaimEditMileageViewModel, ClaimEditMileageTransferModel>(_mileageTransferModel);

                }));
            }
        }

        public IMvxCommand ViewAllowancesExpensesCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<ClaimDetailAllowancesExpensesViewModel>();

                });
            }
        }

        public IMvxCommand ItemClickCommandExpense
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var pageParameter = new PageParameter()
                    {
                        IsEditable = false
                    };
                    await Navigator.Navigate<ClaimDetailExpensesViewModel, PageParameter>(pageParameter);

                });
            }
        }

        public IMvxCommand<ClaimEditMileageTransferModel> ItemClickCommandMileage
        {
            get
            {
                // Marks the given transfer model read-only in place before navigating with it.
                return new MvxAsyncCommand<ClaimEditMileageTransferModel>(async item =>
                {
                    item.IsEditable = false;
                    await Navigator.Navigate<ClaimEditMileageViewModel, ClaimEditMileageTransferModel>(item);

                });
            }
        }

        public IMvxCommand ItemClickCommandAllExpense
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<ClaimDetailAllowancesExpensesViewModel>();
                });
            }
        }

        public IMvxCommand ItemClickCommandAllowance
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                {
                    var pageParameter = new PageParameter()
                    {
                        IsEditable = false
                    };
                    await Navigator.Navigate<ClaimDetailAllowanceViewModel, PageParameter>(pageParameter);

                });
            }
        }
        /// <summary>
        /// Only rows of ItemType Select respond. The Mileage case builds a fresh transfer model
        /// from the claim, the captured mode of travel and the meal allowance start date.
        /// </summary>
        public IMvxCommand<Item> SelectCommandItem
        {
            get
            {
                return new MvxCommand<Item>((Item item) =>
                {
                    if (item.ItemType == ItemType.Select)
                    {

                        switch (item.PType)
                        {
                            case PropertyType.Allowance:
                                ItemClickCommandAllowance.Execute();
                                break;
                            case PropertyType.Expense:
                                ItemClickCommandExpense.Execute();
                                break;
                            case PropertyType.Mileage:
                                ClaimEditMileageTransferModel _transfer = new ClaimEditMileageTransferModel();
                                _transfer.ExpenseCategoryId = ClaimM.ExpenseCategoryId;
                                _transfer.ModeOfTravelId = _mileageTravelId;

                                // The mileage start date comes from the meal allowance start
                                // field. It is left unset when the field is missing or empty.
                                var _startDateStr = ClaimM.DynamicFields.FirstOrDefault(d => d.FieldId == _claimSettings.MealAllowancesStartDateDynamicFieldId)?.FieldValue;

                                if (DateTimeOffset.TryParse(_startDateStr, out DateTimeOffset _startDate))
                                    _transfer.StartDate = _startDate;

                                _transfer.CommercialTravelAllowances = ClaimM.CommercialTravelAllowances;
                                _transfer.PMVTravelAllowances = ClaimM.PMVTravelAllowances;

                                ItemClickCommandMileage.Execute(_transfer);
                                break;
                            case PropertyType.AllowanceExpense:
                                ItemClickCommandAllExpense.Execute();
                                break;
                        }
                    }
                });
            }
        }

        IMvxAsyncCommand _acknowledgeClaimCommand;

        IMvxCommand _submitCommand;

        /// <summary>
        /// Cached command. Validation runs first and stops on any error; draft or returned claims
        /// submit only after the confirmation dialog, while acknowledged claims are acknowledged at
        /// once without a dialog.
        /// </summary>
        public IMvxCommand SubmitCommand
        {
            get
            {
                return _submitCommand ?? (_submitCommand = new MvxCommand(() =>
                {
                    if (!Validate())
                        return;
                    if (Status == ClaimStatus.Draft || Status == ClaimStatus.Returned)
                    {
                        DialogService.ShowConfirmationDialog(TextSource.GetText("SubmitClaim"),
                                                         TextSource.GetText("CLAIMS_CONFIRMSUBMIT")+ Environment.NewLine +  Environment.NewLine + TextSource.GetText("ADVANCES_REQSUBMITMSG"),
                                                         "Ok",
                                                         "Cancel",
                                                         async () =>
                                                         {
                                                             await SubmitClaim();
                                                         });

                    }
                    if (IsAcknowledge)
                    {
                        AcknowledgeClaimCommand.Execute();
                    }
                }));
            }

        }

        /// <summary>
        /// Whether the device reaches the Internet.
        /// </summary>
        private static bool IsConnected() => Connectivity.NetworkAccess == NetworkAccess.Internet;

        /// <summary>
        /// A new command on each read; its only action is closing this view.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        /// <summary>
        /// Acknowledges the approved or reconciled claim on the server, then goes back.
        /// </summary>
        public IMvxAsyncCommand AcknowledgeClaimCommand => _acknowledgeClaimCommand ?? (_acknowledgeClaimCommand = new MvxAsyncCommand(() => LaunchServAction(async () =>
        {
            await ClaimService.AcknowledgeClaim(cpk.MoveId, ClaimRM);
            await Navigator.Close(this);
        })));

        /// <summary>
        /// Submits the claim as stored, then goes back.
        /// </summary>
        private Task SubmitClaim() => LaunchServAction(async () =>
        {
            await ClaimService.SubmitSpecificClaim(cpk.MoveId, ClaimM);
            await Navigator.Close(this);
        });

        IMvxAsyncCommand _viewMileageCommand;

        IMvxAsyncCommand _relocationPolicyCommand;
        /// <summary>
        /// Cached command that opens one of two fixed web pages in the browser: English picks the
        /// first, any other language the second.
        /// </summary>
        public IMvxAsyncCommand RelocationPolicyCommand
        {
            get
            {
                return _relocationPolicyCommand ?? (_relocationPolicyCommand = new MvxAsyncCommand(async () =>
                {
                    string url = AppSettings.CurrentLanguage == Language.EN ?
                    "https://www.canada.ca/en/department-national-defence/corporate/policies-standards/relocation-directive.html" : "https://www.canada.ca/fr/ministere-defense-nationale/organisation/politiques-normes/directives-reinstallation.html";
                    WebBrowser.ShowWebPage(url);

                    await CompletedTask;
                }));
            }


        }

        /// <summary>
        /// True when no expense on the editable claim is marked invalid. Example: three expenses
        /// with one invalid give a count of 1 and return false. Any exception, such as an unloaded
        /// claim, returns false.
        /// </summary>
        public bool IsExpensesValid
        {
            get
            {
                try
                {
                    int TotalMiscAmount = 0;

                    var _exp = ClaimM.Expenses.Where(s => !s.IsValid);

                    if (_exp != null)
                    {
                        TotalMiscAmount = _exp.Count();
                    }

                    return !(TotalMiscAmount > 0);
                }
                catch (Exception)
                {
                    return false;
                }
            }

        }

        /// <summary>
        /// False when the claim's category is not in the loaded list. Trip categories count a
        /// positive meal or mileage total as existing; otherwise at least one expense is required.
        /// </summary>
        public bool IsExpensesExists
        {
            get
            {
                var _expenseCategory = _expenseCategories.FirstOrDefault(c => c.ExpenseCategoryId == ClaimM.ExpenseCategoryId);

                if (_expenseCategory == null) return false;

                if (_expenseCategory.IsTripExpenseCategory)
                {
                    if (TotalMealAmount > decimal.Zero ||
                        TotalMileage > decimal.Zero)
                    {
                        return true;
                    }
                }

                if (ClaimM.Expenses == null || ClaimM.Expenses.Count() <= 0)
                {
                    return false;
                }

                return true;
            }

        }

        IMvxAsyncCommand _knowledgeCentreCommand;
        public IMvxAsyncCommand KnowledgeCentreCommand
        {
            get
            {
                return _knowledgeCentreCommand ?? (_knowledgeCentreCommand = new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<FactSheetViewModel>();
                }));
            }
        }
        public string Title
        {
            get { return TextSource.GetText("CLAIMS_CLAIMDETAILS"); }

        }

        /// <summary>
        /// Label getters read localized text on every access; none are cached.
        /// </summary>
        public string TotalMealAmountLabel
        {
            get { return TextSource.GetText("_MOBILE_TOTAL_MEAL_AMOUNT"); }
        }

        public string TotalIncindentalAmountLabel
        {
            get { return TextSource.GetText("_MOBILE_TOTAL_INCIDENTAL_AMOUNT"); }
        }

        public string TotalMiscAmountLabel
        {
            get { return TextSource.GetText("_MOBILE_TOTAL_MISC_ALLOWANCE"); }
        }

        public string TotalLabel
        {
            get { return TextSource.GetText("CLAIMS_TOTAL"); }
        }

        public string ExpensesLabel
        {
            get { return TextSource.GetText("FINANCESCOMMON_EXPENCESSEC"); }
        }

        public string TotalEligibleAmountLabel
        {
            get { return TextSource.GetText("_MOBILE_TOTALELIGIBLEAMOUNT"); }
        }

        public string TotalRequestedAmountLabel
        {
            get { return TextSource.GetText("_MOBILE_TOTALREQUESTEDAMOUNT"); }
        }

        /// <summary>
        /// Editable mode falls back to an empty string; acknowledged mode may return null when
        /// ClaimRM is missing.
        /// </summary>
        public string Name
        {
            get
            {
                if (!IsAcknowledge)
                    return ClaimM?.Name ?? "";
                else
                    return ClaimRM?.Name;
            }
        }

        /// <summary>
        /// Set by CreateItems to the acknowledge or submit text with only its first letter
        /// capitalized.
        /// </summary>
        public String SubtmiButtonTitle { get; set; }

        public bool ShowSubmitButton
        {
            get
            {
                // Reads the editable model directly, so ClaimM must be loaded.
                return ClaimM.Status == ClaimStatus.Draft
                           || ClaimM.Status == ClaimStatus.Returned;
            }
        }

        public bool ShowAcknowlegeButton
        {
            get
            {
                // Reads ClaimRM, which is loaded only for acknowledged claims.
                return ClaimRM.Status == ClaimStatus.Approved;

            }
        }

        public int ClaimId
        {
            get
            {
                return _claimId;
            }
        }

        public bool IsAcknowledge
        {
            get
            {
                // Approved or reconciled claims switch every mode-dependent getter to ClaimRM.
                return (_claimStatus == ClaimStatus.Approved || _claimStatus == ClaimStatus.Reconciled);
            }
        }

        public bool IsNotAcknowledge { get { return !IsAcknowledge; } }

        bool _canEditOrDelete;
        /// <summary>
        /// Set in RefreshData from the loaded status; raising the change event lets bound buttons
        /// update at once.
        /// </summary>
        public bool CanEditOrDelete
        {
            get { return _canEditOrDelete; }
            set
            {
                _canEditOrDelete = value;
                RaisePropertyChanged(() => CanEditOrDelete);
            }
        }

        bool _canEdit;
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                _canEdit = value;
                RaisePropertyChanged(() => CanEdit);
            }
        }


        /// <summary>
        /// Returns the default DateTimeOffset when the model for the current mode is missing.
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get
            {
                if (IsAcknowledge && ClaimRM != null)
                    return ClaimRM.CreatedDate;

                if (!IsAcknowledge && ClaimM != null)
                    return ClaimM.CreatedDate;

                return default;
            }

        }

        public DateTimeOffset? SubmittedDate
        {
            get
            {
                if (IsAcknowledge && ClaimRM != null)
                    return ClaimRM.SubmittedDate;

                if (!IsAcknowledge && ClaimM != null)
                    return ClaimM.SubmittedDate;

                // When neither model matches, this returns a wrapped default value rather than
                // null.
                return default(DateTimeOffset);
            }
        }

        /// <summary>
        /// Only the read-only model carries a reviewed date, so this is null in editable mode.
        /// </summary>
        public DateTimeOffset? ReviewedDate
        {
            get
            {
                return ClaimRM?.ReviewedDate;
            }
        }

        /// <summary>
        /// Editable mode looks the name up in ExpenseCategories; blank when the list is not loaded
        /// or the id has no match.
        /// </summary>
        public string CategoryName
        {
            get
            {
                if (!IsAcknowledge)
                    return ExpenseCategories?.FirstOrDefault(c => c.ExpenseCategoryId == ClaimM.ExpenseCategoryId)?.Name ?? "";
                else
                    return ClaimRM?.ExpenseCategoryName;
            }
        }

        /// <summary>
        /// Requires the model for the current mode; RefreshData loads ClaimRM before reading this.
        /// </summary>
        public int CategoryId
        {
            get
            {
                if (!IsAcknowledge)
                    return ClaimM.ExpenseCategoryId;
                else
                    return ClaimRM.ExpenseCategoryId;
            }
        }

        /// <summary>
        /// Always from the editable model, in both modes.
        /// </summary>
        public decimal Amount
        {
            get
            {
                return ClaimM.Amount;
            }
        }

        public ClaimStatus Status
        {
            get
            {
                // Falls back to the enum's default value when the matching model is null.
                return (IsAcknowledge ? ClaimRM?.Status : ClaimM?.Status) ?? default(ClaimStatus);
            }
        }

        /// <summary>
        /// Approved maps to the reviewed label; any status not listed, including the default
        /// fallback, shows the draft label.
        /// </summary>
        public string StatusLabel
        {
            get
            {
                switch (Status)
                {
                    case ClaimStatus.Draft:
                        return TextSource.GetText("CLAIMS_DRAFTST");
                    case ClaimStatus.Submitted:
                        return TextSource.GetText("CLAIMS_SUBMITTEDST");
                    case ClaimStatus.Returned:
                        return TextSource.GetText("CLAIMS_RETURNEDST");
                    case ClaimStatus.Approved:
                        return TextSource.GetText("CLAIMS_REVIEWEDST");
                    case ClaimStatus.Reconciled:
                        return TextSource.GetText("CLAIMS_RECONCILEDST");
                    default:
                        return TextSource.GetText("CLAIMS_DRAFTST");
                }
            }
        }

        /// <summary>
        /// Sums MealAmount over the editable claim's allowance entries: entries of 20 and 30 give
        /// 50. A null or empty list gives zero.
        /// </summary>
        public decimal TotalMealAmount
        {
            get
            {
                if (ClaimM?.MealAllowances != null)
                {
                    if (ClaimM.MealAllowances.Count() > 0)
                        return ClaimM.MealAllowances.Select(c => c.MealAmount).DefaultIfEmpty(0).Sum();
                    else
                        return decimal.Zero;
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Same pattern as TotalMealAmount over IncidentalAmount.
        /// </summary>
        public decimal TotalIncidentalAmount
        {
            get
            {
                if (ClaimM?.MealAllowances != null)
                {
                    if (ClaimM.MealAllowances.Count() > 0)
                        return ClaimM.MealAllowances.Select(s => s.IncidentalAmount).DefaultIfEmpty(0).Sum();
                    else
                        return decimal.Zero;
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Same pattern as TotalMealAmount over MiscellaneousAmount.
        /// </summary>
        public decimal TotalMiscAmount
        {
            get
            {
                if (ClaimM?.MealAllowances != null)
                {
                    if (ClaimM.MealAllowances.Count() > 0)
                        return ClaimM.MealAllowances.Select(c => c.MiscellaneousAmount).DefaultIfEmpty(0).Sum();
                    else
                        return decimal.Zero;
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// Zero in acknowledged mode or before IsMileageShown loads the mode-of-travel settings;
        /// otherwise the commercial total when commercial allowances are shown, else the PMV total.
        /// </summary>
        public decimal TotalMileage
        {
            get
            {
                if (IsAcknowledge)
                    return decimal.Zero;

                if (_modeOfTravelSettings == null) return decimal.Zero;

                if (!_modeOfTravelSettings.ShowCommercialTravelAllowances)
                {
                    return ClaimM.PMVTravelAllowances.MileageTotal;
                }
                else
                {
                    return ClaimM.CommercialTravelAllowances.MileageTotal;
                }

            }

        }

        /// <summary>
        /// Sum of editable expense amounts; zero in acknowledged mode or when no expenses are
        /// loaded.
        /// </summary>
        public decimal TotalExpenseAmount
        {
            get
            {
                if (!IsAcknowledge)
                    return ClaimM?.Expenses?.Select(c => c.Amount).DefaultIfEmpty(0).Sum() ?? decimal.Zero;

                return decimal.Zero;
            }

        }


        IEnumerable<ExpenseCategoryModel> _expenseCategories;

        /// <summary>
        /// The setter raises no change event; the full notification at the end of RefreshData
        /// covers it.
        /// </summary>
        public IEnumerable<ExpenseCategoryModel> ExpenseCategories
        {
            get { return _expenseCategories; }
            set { _expenseCategories = value; }
        }

        ObservableCollection<DynamicFieldDetailsWrapper> _dynamicFieldsWrapper;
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

        ObservableCollection<DynamicFieldDetailsWrapper> _expenseItems;
        public ObservableCollection<DynamicFieldDetailsWrapper> ExpenseItems
        {
            get
            {
                return _expenseItems;
            }
            set
            {
                _expenseItems = value;
                RaisePropertyChanged(() => ExpenseItems);
            }
        }

        /// <summary>
        /// Created once and cleared on each refresh, so bindings keep the same collection instance.
        /// </summary>
        private ObservableCollection<ExpenseStatusGroupModel> _expenseStatusGroupItems = new ObservableCollection<ExpenseStatusGroupModel>();

        public ObservableCollection<ExpenseStatusGroupModel> ExpenseStatusGroupItems
        {
            get
            {
                return _expenseStatusGroupItems;
            }
            set
            {
                _expenseStatusGroupItems = value;
                RaisePropertyChanged(() => ExpenseStatusGroupItems);
            }
        }

        /// <summary>
        /// Comments from the model for the current mode; that model must be loaded.
        /// </summary>
        public List<FinanceCommentsModel> Comments
        {
            get
            {
                if (!IsAcknowledge)
                    return ClaimM.Comments;

                return ClaimRM.Comments;
            }
        }

        /// <summary>
        /// Sum of requested amounts over the read-only expenses: 100 and 25.50 give 125.50. Zero
        /// when ClaimRM or its expenses are missing or empty.
        /// </summary>
        public decimal TotalRequestedAmount
        {
            get
            {
                return ClaimRM?.Expenses?.Count > 0 ? ClaimRM.Expenses.Sum(e => e.RequestedAmount) : new decimal();
            }
        }

        /// <summary>
        /// Same as TotalRequestedAmount over EligibleAmount.
        /// </summary>
        public decimal TotalEligibleAmount
        {
            get
            {
                return ClaimRM?.Expenses?.Count > 0 ? ClaimRM.Expenses.Sum(e => e.EligibleAmount) : new decimal();
            }
        }

        bool _showAllowances;
        public bool ShowAllowances
        {
            get
            {
                return _showAllowances;
            }
            set
            {
                _showAllowances = value;
                RaisePropertyChanged(() => ShowAllowances);
            }
        }

        /// <summary>
        /// Set by IsAllowancesShown from the first allowance entry's flag, as is the incidental
        /// flag below.
        /// </summary>
        bool _showTotalMiscAllowances;
        public bool ShowTotalMiscAllowances
        {
            get
            {
                return _showTotalMiscAllowances;
            }
            set
            {
                _showTotalMiscAllowances = value;
                RaisePropertyChanged(() => ShowTotalMiscAllowances);
            }
        }

        bool _showTotalIncindentalAllowances;
        public bool ShowTotalIncindentalAllowances
        {
            get
            {
                return _showTotalIncindentalAllowances;
            }
            set
            {
                _showTotalIncindentalAllowances = value;
                RaisePropertyChanged(() => ShowTotalIncindentalAllowances);
            }
        }

        bool _showMileage;
        public bool ShowMileage
        {
            get
            {
                // Combines the stored flag with IsMileageClaimed, so setting true shows nothing
                // unless the claim has mileage.
                return ClaimM != null && ClaimM.IsMileageClaimed && _showMileage;
            }
            set
            {
                _showMileage = value;
                RaisePropertyChanged(() => ShowMileage);
            }
        }

        /// <summary>
        /// Moves whose type equals the literal below return true at once, before the acknowledge
        /// and settings checks, so mode-of-travel settings are not loaded on that path. Otherwise
        /// the end-date and mode-of-travel field ids and a saved mode-of-travel field are needed,
        /// and the result is true when either allowance type is shown.
        /// </summary>
        private async Task<bool> IsMileageShown()
        {
            if (_moveProfile.BasicInfo.MoveType == "International Move")
            {
                return true;
            }

            if (IsAcknowledge || _claimSettings == null ||
                        _claimSettings.MealAllowancesEndDateDynamicFieldId == null ||
                        _claimSettings.ModeOfTravelDynamicFieldId == null)
            {
                return false;
            }

            var _dmodeOfTravelField = ClaimM.DynamicFields.FirstOrDefault(d => d.FieldId == _claimSettings.ModeOfTravelDynamicFieldId);
            if (_dmodeOfTravelField == null) return false;

            string modeOfTravelId = _dmodeOfTravelField.FieldValue;

            _modeOfTravelSettings = await ClaimService.GetSettingsByModeOfTravel(cpk.MoveId, ClaimM.ExpenseCategoryId, modeOfTravelId);
            if (_modeOfTravelSettings == null || !ServiceSucceeded) return false;

            // TotalMileage depends on the settings just loaded, so its binding is refreshed here.
            RaisePropertyChanged(() => TotalMileage);
            return _modeOfTravelSettings.ShowCommercialTravelAllowances || _modeOfTravelSettings.ShowPMVTravelAllowances;
        }

        /// <summary>
        /// False in acknowledged mode, without settings, without both meal allowance date field
        /// ids, or when the category hides allowances. Otherwise copies the incidental and misc
        /// visibility from the first allowance entry; with no entries those flags keep their
        /// previous values.
        /// </summary>
        private bool IsAllowancesShown()
        {
            if (IsAcknowledge || _claimSettings == null ||
                                _claimSettings.MealAllowancesStartDateDynamicFieldId == null ||
                _claimSettings.MealAllowancesEndDateDynamicFieldId == null || !_claimSettings.ShowAllowances)
            {
                return false;
            }

            if (ClaimM.MealAllowances != null && ClaimM.MealAllowances.Count > 0)
            {
                ShowTotalIncindentalAllowances = ClaimM.MealAllowances.FirstOrDefault().ShowIncidentalAmount;
                ShowTotalMiscAllowances = ClaimM.MealAllowances.FirstOrDefault().ShowMiscellaneousAmount;
            }

            RaisePropertyChanged(() => TotalMealAmount);
            RaisePropertyChanged(() => TotalIncidentalAmount);
            RaisePropertyChanged(() => TotalMiscAmount);

            // Already known to be true by the guard above.
            return _claimSettings.ShowAllowances;
        }

        /// <summary>
        /// Lowercases the whole text, then uppercases the first character only if it is a letter a
        /// to z: "MEAL ALLOWANCES" becomes "Meal allowances". The text must not be null.
        /// </summary>
        public string UpperCaseFirstCharacter(string text)
        {
            text = text.ToLower();
            return Regex.Replace(text, @"^[a-z]", m => m.Value.ToUpper());
        }

        List<Item> _items;

        public List<Item> Items
        {
            get
            {
                return _items;
            }
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// Builds rows in a fixed order: header, name, category, dynamic field rows, status, dates,
        /// a spacer, then allowance, mileage and expense sections, acknowledged totals and
        /// comments. Each amount uses decPattern when positive; otherwise the format string "-" has
        /// no placeholder and the row shows "-".
        /// </summary>
        private List<Item> CreateItems(ClaimCategorySettings claimSettings, List<ClaimDetailViewModel.Item> dlist)
        {
            SubtmiButtonTitle = IsAcknowledge ? UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_ACKNOWLEDGEBTN")) : UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_SUBMITBTN"));
            List<Item> items = new List<Item>();

            // In acknowledged mode the header is a Link row with the help texts and Model set, so
            // its commands reach this view model; otherwise it is an empty Label row.
            items.Add(new Item() { Title = IsAcknowledge ? TextSource.GetText("CLAIMS_HAVINGQUESTIONS") : string.Empty, ItemType = IsAcknowledge ? ItemType.Link : ItemType.Label, Text = IsAcknowledge ? TextSource.GetText("_MOBILE_RELOCATIONPOLICYKNOWLEDGECENTER") : string.Empty, Text2 = IsAcknowledge ? TextSource.GetText("_MOBILE_KNOWLEDGECENTER") : string.Empty , Model = this });
            items.Add(new Item() { Title = TextSource.GetText("CLAIMS_CLAIMNAME"), ItemType = ItemType.Text, Text = this.Name });

            items.Add(new Item() { Title = TextSource.GetText("CLAIMS_CATEGORY"), ItemType = ItemType.Text, Text = CategoryName });

            foreach (var item in dlist)
            {
                items.Add(item);
            }

            items.Add(new Item() { Title = TextSource.GetText("CLAIMS_COLSTATUS"), ItemType = ItemType.Status, Text = this.Status.ToString() });
            items.Add(new Item() { Title = TextSource.GetText("_MOBILE_CREATEDDATE"), ItemType = ItemType.Text, Text = string.Format("{0:dd/MM/yyyy }", this.CreatedDate) });

            // The submitted date row appears only for non-draft claims that have a submitted date.
            if (Status != ClaimStatus.Draft && SubmittedDate != null)
            {
                items.Add(new Item() { Title = TextSource.GetText("MOBILE_CLAIMS_SUBMITTEDDATE"), ItemType = ItemType.Text, Text = String.Format(SubmittedDate == null ? string.Empty : "{0:dd/MM/yyyy }", SubmittedDate) });
            }
            // Fill Meal Allowences Fields
            items.Add(new Item() { Title = string.Empty, ItemType = ItemType.Title, Text = string.Empty });

            if (ShowAllowances)
            {

                // Tapping this Select row opens the allowance page through SelectCommandItem.
                items.Add(new Item() { Title = UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_MEAL_ALLOWANCES")), ItemType = ItemType.Select, PType = PropertyType.Allowance });
                items.Add(new Item() { Title = TextSource.GetText("_MOBILE_TOTAL_MEAL_AMOUNT"), ItemType = ItemType.Text, Text = string.Format(TotalMealAmount > decimal.Zero ? decPattern : "-", TotalMealAmount) });
            }

            if (ShowTotalIncindentalAllowances)
            {
                items.Add(new Item() { Title = TextSource.GetText("_MOBILE_TOTAL_INCIDENTAL_AMOUNT"), ItemType = ItemType.Text, Text = string.Format(TotalIncidentalAmount > decimal.Zero ? decPattern : "-", TotalIncidentalAmount) });
            }

            if (ShowTotalMiscAllowances)
            {
                items.Add(new Item() { Title = TextSource.GetText("_MOBILE_TOTAL_MISC_ALLOWANCE"), ItemType = ItemType.Text, Text = string.Format(TotalMiscAmount > decimal.Zero ? decPattern : "-", TotalMiscAmount) });
            }


            // The mileage section depends only on IsMileageClaimed, not on ShowMileage.
            if (ClaimM.IsMileageClaimed)
            {
                items.Add(new Item() { Title = UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_MILEAGE")), ItemType = ItemType.Select, PType = PropertyType.Mileage });
                items.Add(new Item() { Title = TextSource.GetText("CLAIMS_TOTALLC"), ItemType = ItemType.Text, Text = string.Format(TotalMileage > decimal.Zero ? decPattern : "-", TotalMileage) });
            }

            items.Add(new Item() { Title = UpperCaseFirstCharacter(TextSource.GetText("CLAIMS_EXPENSES")), ItemType = ItemType.Select, PType = PropertyType.Expense });
            items.Add(new Item() { Title = TextSource.GetText("CLAIMS_TOTALLC"), ItemType = ItemType.Text, Text = string.Format(TotalExpenseAmount > decimal.Zero ? decPattern : "-", TotalExpenseAmount) });

            // Acknowledged totals are computed inline from ClaimRM expenses, the same sums as
            // TotalRequestedAmount and TotalEligibleAmount.
            if (IsAcknowledge)
            {
                decimal _tr = ClaimRM.Expenses != null && ClaimRM.Expenses.Count() > 0 ? ClaimRM.Expenses.Select(s => s.RequestedAmount).DefaultIfEmpty().Sum() : decimal.Zero;
                decimal _te = ClaimRM.Expenses != null && ClaimRM.Expenses.Count() > 0 ? ClaimRM.Expenses.Select(s => s.EligibleAmount).DefaultIfEmpty().Sum() : decimal.Zero;
                items.Add(new Item() { Title = TextSource.GetText("_MOBILE_ALLOWANCESEXPENCES"), ItemType = ItemType.Select, PType = PropertyType.AllowanceExpense });
                items.Add(new Item() { Title = TextSource.GetText("_MOBILE_TOTALREQUESTEDAMOUNT"), ItemType = ItemType.Text, Text = string.Format(_tr > decimal.Zero ? decPattern : "-", _tr) });
                items.Add(new Item() { Title = TextSource.GetText("_MOBILE_TOTALELIGIBLEAMOUNT"), ItemType = ItemType.Text, Text = string.Format(_te > decimal.Zero ? decPattern : "-", _te) });
            }

            // Comments get a header row with the upper-cased heading, then one Comment row each
            // with author, text and date.
            if (Comments != null && Comments.Count > 0)
            {
                items.Add(new Item() { Title = string.Empty, ItemType = ItemType.Title, Text = TextSource.GetText("FINANCECOMMENTS_COLUMNCOMMENTS").ToUpper() });

                foreach (var comment in Comments)
                {
                    items.Add(new Item()
                    {
                        Title = comment.Author,
                        ItemType = ItemType.Comment,
                        Text = comment.Comments,
                        Date = comment.CreatedDate
                    });
                }
            }

            return items;
        }
    }
}
