/*
 * Turns one dynamic field definition and its value into a bindable form row. When drop-down values
 * are given, it builds a selectable list headed by a hint entry and writes each selection into the
 * value wrapper. It listens to the owning view model's validation errors to set its own message,
 * and that message alone decides IsValid. It also splits the field's instruction text into
 * StaticInstructionWrapper pieces, whose clicks call back into the navigation methods here. The
 * date command stores the picked day as a string and runs an optional callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.Services.Constants;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class DynamicFieldDetailsWrapper : ValidatedItemModel, IEditableTableViewItem
    {
        /// <summary>
        /// Both services are resolved once, when the type is initialised, so the IoC container must
        /// already hold them before any wrapper is created.
        /// </summary>
        protected static readonly IMvxNavigationService Navigator = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        protected static readonly IMvxWebBrowserTask Browser = Mvx.IoCProvider.Resolve<IMvxWebBrowserTask>();

        private BaseViewModel _viewModel;
        private Func<Task> _onDropDownChanged;

        private Func<Task> _onSetDate;

        /// <summary>
        /// Needs the view model passed to the constructor; reading this without one fails on the
        /// null reference.
        /// </summary>
        public ObservableDictionary<string, string> ValidationErrors => _viewModel.ValidationErrors;

        private IDialogService _dialogService;

        public IDialogService DialogService
        {
            get
            {
                // Resolved on first access and cached, so a wrapper that never shows a dialog
                // never resolves the service.
                return _dialogService ?? (_dialogService = Mvx.IoCProvider.Resolve<IDialogService>());
            }
        }

        private ILanguageService _languageService;

        public ILanguageService LanguageService
        {
            get
            {
                return _languageService ?? (_languageService = Mvx.IoCProvider.Resolve<ILanguageService>());
            }
        }

        private string _dynamicFieldValidationMessage;
        public string DynamicFieldValidationMessage
        {
            get => _dynamicFieldValidationMessage;
            set
            {
                _dynamicFieldValidationMessage = value;
                RaisePropertyChanged(() => DynamicFieldValidationMessage);
                // IsValid is derived from this message, so its bindings are notified as well.
                RaisePropertyChanged(() => IsValid);
            }
        }

        private List<StaticInstructionWrapper> _staticInstructions;
        public List<StaticInstructionWrapper> StaticInstructions
        {
            get => _staticInstructions;
            set
            {
                _staticInstructions = value;
                RaisePropertyChanged(() => StaticInstructions);
            }
        }

        private int _leftPadding;
        public virtual int LeftPadding
        {
            get => _leftPadding;
            set
            {
                _leftPadding = value;
                RaisePropertyChanged(() => LeftPadding);
            }
        }

        private int _rightPadding;
        public virtual int RightPadding
        {
            get => _rightPadding;
            set
            {
                _rightPadding = value;
                RaisePropertyChanged(() => RightPadding);
            }
        }

        public override bool IsValid
        {
            get
            {
                // Only null counts as valid; an empty string message still marks the field
                // invalid.
                return DynamicFieldValidationMessage == null;
            }

        }

        public DynamicFieldInfo DynamicFieldInfo { get; set; }

        public DynamicFieldValueWrapper DynamicFieldValue { get; set; }

        /// <summary>
        /// The base constructor reads dynamicFieldInfo.FieldName before this body runs, so the
        /// definition must not be null.
        /// </summary>
        public DynamicFieldDetailsWrapper(DynamicFieldInfo dynamicFieldInfo,
                                         DynamicFieldValueWrapper dynamicFieldValue,
                                         BaseViewModel viewModel = null,
                                         IEnumerable<DictionaryItem> dropDownValues = null,
                                         Func<Task> onDropDownChanged = null,
                                         Func<Task> onSetDate = null) : base(viewModel, dynamicFieldInfo.FieldName)
        {
            DynamicFieldInfo = dynamicFieldInfo;
            DynamicFieldValue = dynamicFieldValue;

            _viewModel = viewModel;

            _onDropDownChanged = onDropDownChanged;
            _onSetDate = onSetDate;

            if (dropDownValues != null)
            {
                var items = dropDownValues.Select(d => new DictionaryItemStringModel(d)).ToList();
                // The hint entry goes at index 0, ahead of the real values, so it is what an empty
                // value selects further down.
                items.Insert(0, new DictionaryItemStringModel("", TextSource.GetText("COMMON_DROPDOWNHINT")));

                DropDownValues = new SelectableListModel<DictionaryItemStringModel>(items, c =>
                {
                    DynamicFieldValue.FieldValue = c.Id;

                    // The callback's Task is started but not awaited, so the selection handler
                    // returns before that work finishes.
                    _onDropDownChanged?.Invoke();
                });

                if (!string.IsNullOrEmpty(dynamicFieldValue.FieldValue))
                {
                    // A stored value that matches no item's Id leaves Selected null rather than
                    // falling back to the hint.
                    DropDownValues.Selected = DropDownValues.FirstOrDefault(d => d.Id == dynamicFieldValue.FieldValue);
                }
                else
                {
                    // With no stored value, FirstOrDefault picks the hint entry inserted at index
                    // 0.
                    DropDownValues.Selected = DropDownValues.FirstOrDefault();
                }
            }

            if (viewModel != null)
            {
                // The handler captures this wrapper and is never removed, so it runs for as long
                // as the view model raises events.
                viewModel.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName != nameof(ValidationErrors))
                    {
                        return;
                    }

                    // For example, if ValidationErrors holds "amount" → "Required" and FieldName
                    // is "amount", the message becomes "Required" and IsValid turns false; once
                    // the key is gone, the message is reset to null.
                    if (ValidationErrors != null && ValidationErrors.ContainsKey(DynamicFieldInfo.FieldName))
                    {
                        DynamicFieldValidationMessage = ValidationErrors[DynamicFieldInfo.FieldName];
                    }
                    else
                    {
                        DynamicFieldValidationMessage = null;
                    }
                };
            }

            if (dynamicFieldInfo.StaticInstructionItems != null)
            {
                // This strips newlines from the definition's own items in place, not from copies,
                // so other readers of DynamicFieldInfo see the change too.
                RemoveNewLine(dynamicFieldInfo.StaticInstructionItems);
                // Each piece is copied with a trailing space, except the last, so the pieces join
                // as running text: "See", "your", "documents" render as "See ", "your ",
                // "documents".
                StaticInstructions = dynamicFieldInfo.StaticInstructionItems.Select(d =>
                {
                    //If it is last line, I don't need to add space at the end
                    var val = d == dynamicFieldInfo.StaticInstructionItems.Last() ? d.Value : d.Value + " ";
                    var newItem = new StaticInstructionItem
                    {
                        LinkType = d.LinkType,
                        Parameter = d.Parameter,
                        Type = d.Type,
                        Value = val
                    };

                    // The wrapper may change LinkType in its constructor; it does so on this copy,
                    // not on the definition's item.
                    return new StaticInstructionWrapper(this, newItem);
                }).ToList();
            }
        }

        private SelectableListModel<DictionaryItemStringModel> _dropDownValues;
        public SelectableListModel<DictionaryItemStringModel> DropDownValues
        {
            get => _dropDownValues;
            set
            {
                _dropDownValues = value;
                RaisePropertyChanged(() => DropDownValues);
            }
        }

        private IMvxCommand _setDynamicDateCommand;
        public IMvxCommand SetDynamicDateCommand => _setDynamicDateCommand ?? (_setDynamicDateCommand = new MvxCommand(() =>
        {
            // An empty value opens the picker without a preset date; otherwise the stored string
            // is parsed to preset it.
            DialogService.ShowDatePicker(string.IsNullOrEmpty(DynamicFieldValue.FieldValue) ? null : (DateTimeOffset?)DateTimeOffset.Parse(DynamicFieldValue.FieldValue), null, null, date =>
            {
                // Only the day is kept, written in the sortable "u" pattern, which
                // DateTimeOffset.Parse above can read back on the next open.
                DynamicFieldValue.FieldValue = date.Date.ToString("u");
                // FieldValue's setter notifies only on the value wrapper, so this also notifies
                // bindings that go through this row's DynamicFieldValue.
                RaisePropertyChanged(() => DynamicFieldValue);

                _onSetDate?.Invoke();

            }, () =>
            {
                // The second callback clears the date, storing null rather than an empty string.
                DynamicFieldValue.FieldValue = null;
                RaisePropertyChanged(() => DynamicFieldValue);

                _onSetDate?.Invoke();
            });
        }));

        private IMvxAsyncCommand _viewTooltipCommand;
        public IMvxCommand ViewTooltipCommand => _viewTooltipCommand ?? (_viewTooltipCommand = new MvxAsyncCommand(async () =>
        {
            // The tooltip page gets the field's tooltip text together with its title.
            TooltipParameter translationParam = new TooltipParameter(DynamicFieldInfo.Tooltip, DynamicFieldInfo.Title);
            await Navigator.Navigate<TooltipViewModel, TooltipParameter>(translationParam);
        }));

        public void Clear()
        {
            // This stores an empty string, not null; it goes through the FieldValue setter, so
            // that wrapper's change callback still runs.
            DynamicFieldValue.FieldValue = "";
        }

        public async Task NavigateToMoveProfile(string tab)
        {
            int index = 0;
            // The tab text counts from one, so "2" stores index 1; text that isn't a number leaves
            // the saved tab as it was, and navigation still happens.
            if (int.TryParse(tab, out index))
            {
                AppSettings.MoveProfileSelectedTab = index - 1;
            }
            await Navigator.Navigate<MoveProfileReadViewModel>();
        }

        public async Task NavigateToDocument()
        {
            await Navigator.Navigate<DocumentListViewModel>();
        }

        public void NavigateToNJCTravelDirective()
        {
            // Only French gets the "fr" page; every other language falls back to "en".
            if (LanguageService.CurrentLanguage == Language.FR)
            {
                Browser.ShowWebPage(UrlConstants.TravelDirective("fr"));
            }
            else
            {
                Browser.ShowWebPage(UrlConstants.TravelDirective("en"));
            }
        }

        private void RemoveNewLine(List<StaticInstructionItem> items)
        {
            foreach (var item in items)
            {
                // Only the exact Environment.NewLine sequence is removed, so on a platform where
                // it is "\n", a "\r" from "\r\n" is left behind.
                item.Value = item.Value.Replace(Environment.NewLine, string.Empty);
            }
        }

        /// <summary>
        /// Five field types count as editable; any other type, Decimal included, reports false.
        /// </summary>
        public bool IsEditable =>
            DynamicFieldInfo.TypeInfo.FieldType == Services.DTO.Finance.Dynamic.DynamicFieldType.String
            || DynamicFieldInfo.TypeInfo.FieldType == Services.DTO.Finance.Dynamic.DynamicFieldType.Date
            || DynamicFieldInfo.TypeInfo.FieldType == Services.DTO.Finance.Dynamic.DynamicFieldType.Dropdown
            || DynamicFieldInfo.TypeInfo.FieldType == Services.DTO.Finance.Dynamic.DynamicFieldType.SupportDates
            || DynamicFieldInfo.TypeInfo.FieldType == Services.DTO.Finance.Dynamic.DynamicFieldType.Integer;
    }
}
