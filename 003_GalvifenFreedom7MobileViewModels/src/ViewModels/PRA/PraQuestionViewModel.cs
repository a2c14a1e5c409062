/*
 * Holds one question of a PRA page together with its answer, and exposes both to bound views.
 * Answers arrive as raw JSON tokens and are converted on first access into typed items, such as
 * plain answer items, dependents, vehicles or addresses, chosen by the question type. After
 * construction, SetUp registers the question's validation rules and parses its forced elements,
 * while SetDefaultAnswers loads lookup dictionaries and builds the child lists or address model.
 * The add and remove commands for dependents and vehicles rely on those lists already existing.
 * Choice-type answers are reported back to the owning page, which decides which forced questions
 * appear, and Validate combines this question's own rules with the results of its nested items.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmValidation;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    /// <summary>
    /// Implements the editable-table item contract. Its state lives in the question DTO, so hiding
    /// a question or changing its answer writes straight into that DTO.
    /// </summary>
    public class PraQuestionViewModel : ValidatedItemModel, IEditableTableViewItem
    {
        private PraPageViewModel _page;
        private PraQuestion _dto;
        private SelectableListModel<PredefinedAnswerModel> _predefinedAnswers;


        private ObservableCollection<PraDependentViewModel> _listOfDependents;
        private ObservableCollection<PraVehicleViewModel> _listOfVehicles;
        private IEnumerable<DictionaryItemStringModel> _relations;
        private IEnumerable<DictionaryItemStringModel> _gendersDto;
        private IEnumerable<DictionaryItemStringModel> _vehicleIntensions;
        private IEnumerable<DictionaryItemStringModel> _vehicleTypes;
        private IEnumerable<DictionaryItemStringModel> _vehicleProvincies;
        private List<DictionaryItemStringModel> _countries;
        private AddressInfoViewModel _addressInfo;
        private IDialogService _dialogService;

        /// <summary>
        /// Resolved once when the type is first used, and shared by every question instance for
        /// tooltip navigation.
        /// </summary>
        protected static readonly IMvxNavigationService Navigator = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        public ObservableDictionary<string, string> ValidationErrors => ValidatorOwner.ValidationErrors;
        /// <summary>
        /// Country id used as the filter when loading provinces for the vehicle list.
        /// </summary>
        public const string ProvinceCanadaId = "CAN";
        /// <summary>
        /// Text key shown for the placeholder entry that SetDefaultAnswers puts at the top of
        /// dropdown lists.
        /// </summary>
        public const string EmptyValue = "COMMON_DROPDOWNHINT";
        /// <summary>
        /// Id of that placeholder entry; a dropdown whose answer equals this id is treated as
        /// having no selection.
        /// </summary>
        public const string EmptyValueKey = "";

        public PraQuestionViewModel(PraPageViewModel page, PraQuestion question) : base(new ValidatorOwner(), "Answer")
        {
            _page = page;
            _dto = question;
            // Runs while the object is still being built, so its read of Answer already triggers
            // the JSON-to-typed conversion of the DTO's answers.
            SetUpPredefinedAnswers();
        }


        public void SetUp()
        {
            AddValidationRules();
            // Forced elements are parsed for this question's type before the page is asked about
            // them just below.
            SetUpForcedQuestions();

            if (Type == QuestionType.DropdownList ||
                Type == QuestionType.YesNoBool ||
                Type == QuestionType.RadioButton)
            {
                // Sends the initial answer of choice-type questions to the page, so forced
                // questions already match when the page first shows.
                _page.GetForcedQuestion(this, Answer);
            }
        }

        public IDialogService DialogService
        {
            get
            {
                // Resolved lazily on first use and cached in the field after that.
                return (_dialogService == null) ? _dialogService = Mvx.IoCProvider.Resolve<IDialogService>() : _dialogService;
            }
        }

        /// <summary>
        /// Not cached: every access resolves the service again from the container.
        /// </summary>
        public IDictionaryService DictionaryService => Mvx.IoCProvider.Resolve<IDictionaryService>();

        #region Bindables
        public PraPageViewModel Page => _page;

        public int Section { get; set; }

        public int MinValue => 0;
        public int MaxValue { get; set; }

        /// <summary>
        /// A question counts as a percentage when it has a Percentage rule, whatever its
        /// type.
        /// </summary>
        public bool IsPercentage => _dto.ValidationRules?.FirstOrDefault(r => r.RuleName == RuleName.Percentage) != null;
        public int QuestionId => _dto.QuestionId;

        public bool IsVisible
        {
            get
            {
                return !IsHidden;
            }
            set
            {
                IsHidden = !value;
            }
        }
        public override bool IsPreview
        {
            get
            {
                return base.IsPreview;
            }
            set
            {
                base.IsPreview = value;
                // IsEditable depends on IsPreview, so bound views are told to refresh it as well.
                RaisePropertyChanged(() => IsEditable);
            }
        }
        public bool HasDescription => !string.IsNullOrEmpty(_dto.Description);
        public bool HasStaticInstruction => !string.IsNullOrEmpty(_dto.StaticInstruction);
        /// <summary>
        /// Hidden either when there is no static instruction or while the page is in preview.
        /// </summary>
        public bool IsTooltipButtonHidden => !HasStaticInstruction || IsPreview;

        public bool IsHidden
        {
            get
            {
                return _dto.Hide;
            }

            set
            {
                // Stored on the DTO itself, so the hidden state is part of the data that belongs
                // to the question.
                _dto.Hide = value;
                if (value)
                {
                    // Hiding resets the answer to a type-specific blank value; showing the
                    // question again keeps whatever answer it has at that point.
                    SetValueForHiddenFields();
                }
                RaisePropertyChanged(() => IsVisible);
                RaisePropertyChanged(() => IsHidden);
            }
        }

        public bool IsDateSelected => Answer != null;

        public dynamic Answer
        {
            get
            {
                // Returns null when there are no answers. For list and address types the raw item,
                // such as a DependentAnswer, comes back as it is, because only AnswerItem is
                // unwrapped.
                object answer = Answers.FirstOrDefault();

                return (answer is AnswerItem answerItem) ? answerItem.Answer : answer;
            }

            set
            {
                if (!Answers.Any())
                {
                    // The first answer slot is created on demand, so setting an answer on an empty
                    // question works.
                    Answers.Add(new AnswerItem());
                }

                object newAnswerValue = value;

                // The cast requires the first entry to be an AnswerItem, so this setter suits only
                // the plain answer types.
                AnswerItem temp = (AnswerItem)Answers[0];
                object previousAnswerValue = temp.Answer;

                // This compares object references, so two separately boxed equal numbers count as
                // different and still clear the validation error.
                if (previousAnswerValue != newAnswerValue)
                {
                    ClearValidationError();
                }
                temp.Answer = newAnswerValue;

                RaisePropertyChanged(() => Answer);
                RaisePropertyChanged(() => IsDateSelected);

                // Unlike the check above, this one uses Equals, so the page is asked for forced
                // questions only when a non-null value really changes; clearing an answer to null
                // never triggers it.
                if (newAnswerValue != null && !newAnswerValue.Equals(previousAnswerValue))
                {
                    if (Type == QuestionType.DropdownList ||
                        Type == QuestionType.RadioButton ||
                        Type == QuestionType.YesNoBool)
                    {
                        _page.GetForcedQuestion(this, newAnswerValue);
                    }
                }
            }
        }

        List<object> Answers
        {
            get
            {
                // Only the first element is checked. Once the list has been replaced with typed
                // items this test fails, so the conversion runs once per DTO; an empty list is
                // returned unchanged.
                if (_dto.Answers.FirstOrDefault() is JToken)
                {
                    switch (Type)
                    {
                        case QuestionType.ListOfDependants:
                            _dto.Answers = CastTo<DependentAnswer>(_dto.Answers);
                            break;
                        case QuestionType.ListOfVehicles:
                            _dto.Answers = CastTo<VehicleAnswer>(_dto.Answers);
                            break;
                        case QuestionType.Address:
                        case QuestionType.AddressOptional:
                            // Both address variants store a single AddressInfo object as their
                            // answer.
                            _dto.Answers = CastTo<Services.DTO.MoveProfile.AddressInfo>(_dto.Answers);
                            break;
                        default:
                            _dto.Answers = CastTo<AnswerItem>(_dto.Answers);

                            foreach (var answer in _dto.Answers.Cast<AnswerItem>())
                            {
                                // Plain answers are parsed further according to the question type,
                                // for example into the value type the pickers expect.
                                answer.Parse(Type);
                            }
                            break;
                    }
                }

                return _dto.Answers;
            }
        }

        /// <summary>
        /// Every element must be a JObject for the cast to succeed. Each one is deserialized into a
        /// new T, and a new list replaces the original.
        /// </summary>
        static List<object> CastTo<T>(IEnumerable<object> answers)
        {
            return answers.Cast<JObject>().ToList()
                .Select(ja => ((JToken)ja).ToObject(typeof(T))).ToList();
        }

        /// <summary>
        /// The cast is deferred, so each enumeration reads the current Answers list.
        /// </summary>
        private IEnumerable<DependentAnswer> AnswersAsDependents => Answers.Cast<DependentAnswer>();
        private IEnumerable<VehicleAnswer> AnswersAsVehicles => Answers.Cast<VehicleAnswer>();

        public ObservableCollection<PraDependentViewModel> ListOfDependents
        {
            get => _listOfDependents;
            set => SetProperty(ref _listOfDependents, value);
        }

        public ObservableCollection<PraVehicleViewModel> ListOfVehicles
        {
            get => _listOfVehicles;
            set => SetProperty(ref _listOfVehicles, value);
        }
        /// <summary>
        /// Dots in the DTO text are turned into underscores to form the localization key, the same
        /// way ReplaceSymbol does for tooltips.
        /// </summary>
        public string Text => TextSource.GetText(_dto.Text.Replace('.', '_'));

        public bool IsReadOnly => _dto.IsReadOnly;

        public QuestionType Type => _dto.Type;

        private bool _isConfirmedPreview;
        public bool IsConfirmedPreview
        {
            get
            {
                return _isConfirmedPreview;
            }
            set
            {
                _isConfirmedPreview = value;
                // Tells the page about the confirmation and asks the outer view model to scroll to
                // the bottom when it is confirmed.
                _page.IsPreviewConfirmedChanged(value);
                _page.ViewModel.ShouldScrollBottom = value;

                RaisePropertyChanged(() => IsConfirmedPreview);
            }
        }

        public SelectableListModel<PredefinedAnswerModel> PredefinedAnswers => _predefinedAnswers;
        /// <summary>
        /// Text of the first predefined answer, or null when the list is missing or empty.
        /// </summary>
        public string PredefinedAnswer => PredefinedAnswers?.FirstOrDefault()?.Text;

        public List<ForcedElement> ForceQuestions => _dto.ForceQuestions;

        public AddressInfoViewModel AddressInfo
        {
            get => _addressInfo;
            set => SetProperty(ref _addressInfo, value);
        }


        /// <summary>
        /// Only number, date, decimal, dropdown and text questions can be edited inline, and none
        /// of them while in preview or read-only.
        /// </summary>
        public bool IsEditable => !(IsPreview || IsReadOnly) && (Type == QuestionType.Number
                                             || Type == QuestionType.Date
                                             || Type == QuestionType.Decimal
                                             || Type == QuestionType.DropdownList
                                             || Type == QuestionType.Text);

        #endregion Bindables

        #region Commands
        public IMvxCommand SetDateCommand => _setDateCommand ?? (_setDateCommand = new MvxCommand(() =>
        {
            // Picking a date stores it as the answer; the clear callback sets the answer back to
            // null.
            DialogService.ShowDatePicker((DateTimeOffset?)Answer, null, null, (date) => Answer = date, () => Answer = null);
        }));



        public IMvxAsyncCommand ViewTooltipCommand => _viewTooltipCommand ?? (_viewTooltipCommand = new MvxAsyncCommand(() =>
        {
            // Both description and title keys get dots replaced by underscores before they are
            // looked up as localized text.
            var tootipParameter = new TooltipParameter(TextSource.GetText(ReplaceSymbol(_dto.Description)), TextSource.GetText(ReplaceSymbol(_dto.Text)));
            return Navigator.Navigate<TooltipViewModel, TooltipParameter>(tootipParameter);
        }));

        public IMvxAsyncCommand ViewMailingAddressTooltipCommand => _viewMailingAddressTooltipCommand ?? (_viewMailingAddressTooltipCommand = new MvxAsyncCommand(async () =>
        {
            var tootipParameter = new TooltipParameter(TextSource.GetText("PRA_MAILINDADDRINSTR"), TextSource.GetText("PRA_MAILINGADDR"));
            await Navigator.Navigate<TooltipViewModel, TooltipParameter>(tootipParameter);
        }));

        public IMvxAsyncCommand ViewMailingAddressPraTooltipCommand => _viewMailingAddressPraTooltipCommand ?? (_viewMailingAddressPraTooltipCommand = new MvxAsyncCommand(async () =>
        {
            var tootipParameter = new TooltipParameter(TextSource.GetText("PRA_MAILINDADDRINSTR"), TextSource.GetText("PRA_MAILINGADDR"));
            // Uses the same fixed mailing-address texts as the command above but opens the PRA
            // tooltip screen.
            await Navigator.Navigate<PRATooltipViewModel, TooltipParameter>(tootipParameter);
        }));

        public IMvxAsyncCommand ViewPraTooltipCommand => _viewPraTooltipCommand ?? (_viewPraTooltipCommand = new MvxAsyncCommand(async () =>
        {
            var tootipParameter = new TooltipParameter(TextSource.GetText(ReplaceSymbol(_dto.Description)), TextSource.GetText(ReplaceSymbol(_dto.Text)));
            await Navigator.Navigate<PRATooltipViewModel, TooltipParameter>(tootipParameter);
        }));

        public IMvxCommand SetNumberCommand => _setNumberCommand ?? (_setNumberCommand = new MvxCommand(() =>
        {
            // Zero counts as "no limit set": without a MaxValue rule the picker range becomes 0 to
            // 100.
            if (MaxValue == 0)
            {
                MaxValue = 100;
            }
            // A missing answer opens the picker at zero; an existing answer is cast to int.
            DialogService.ShowNumberPicker(Text,
                (Answer != null) ? (int)Answer : 0,
                MaxValue,
                number => Answer = number);
        }));

        public IMvxCommand AddDependentCommand => _addDependentCommand ?? (_addDependentCommand = new MvxCommand(() =>
        {
            // Numbers follow the current list size; with two dependents shown, the new one becomes
            // number 3. ListOfDependents must already be built by SetDefaultAnswers.
            DependentAnswer dependentAnswer = new DependentAnswer { DependentNumber = ListOfDependents.Count + 1 };
            Answers.Add(dependentAnswer);
            RefreshDependentList();
            // Tells the page that its item layout has changed, so the new row appears.
            _page.RaiseItems2D();
        }));

        public IMvxCommand AddVehicleCommand => _addVehicleCommand ?? (_addVehicleCommand = new MvxCommand(() =>
        {
            // Numbered like dependents: with one vehicle listed, the new one gets number 2.
            VehicleAnswer vehicleAnswer = new VehicleAnswer { VehicleNumber = ListOfVehicles.Count + 1 };
            Answers.Add(vehicleAnswer);
            RefreshListOfVehicles();
            _page.RaiseItems2D();
        }));

        private IMvxCommand _editPageCommand;
        public IMvxCommand EditPageCommand => _editPageCommand ?? (_editPageCommand = new MvxCommand(() =>
        {
            _page.EditPage();
        }));


        /// <summary>
        /// Backing fields for the lazily created commands above; each command is built on first
        /// access and reused.
        /// </summary>
        private IMvxCommand _setDateCommand, _setNumberCommand, _addDependentCommand, _addVehicleCommand;
        private IMvxAsyncCommand _viewTooltipCommand, _viewMailingAddressTooltipCommand, _viewPraTooltipCommand, _viewMailingAddressPraTooltipCommand;

        public IMvxCommand DropdownChange => new MvxCommand<PredefinedAnswer>((item) =>
        {

        });

        #endregion

        #region Commands & Methods

        #region Dependent
        public void RemoveDependent(int dependentNumber)
        {
            // Removes only the first match. An unknown number removes nothing, but the list is
            // still renumbered and rebuilt.
            DependentAnswer dependent = AnswersAsDependents.FirstOrDefault(v => v.DependentNumber == dependentNumber);
            if (dependent != null)
            {
                Answers.Remove(dependent);
            }

            InitializeDependentList();
            _page.RaiseItems2D();
        }

        private void InitializeDependentList()
        {
            // Numbers are reassigned 1..n in list order so they stay contiguous; removing number 2
            // from [1, 2, 3] leaves [1, 2].
            int number = 1;
            foreach (var item in AnswersAsDependents)
            {
                item.DependentNumber = number;
                number++;
            }

            RefreshDependentList();
        }

        private void RefreshDependentList()
        {
            // Builds new child view models every time and replaces the whole collection, passing
            // in the gender and relation lookups loaded by SetDefaultAnswers.
            var vms = AnswersAsDependents.Select(v => new PraDependentViewModel(v, this, _gendersDto, _relations));
            ListOfDependents = new ObservableCollection<PraDependentViewModel>(vms);
        }
        #endregion

        #region Vehicle
        public void RemoveVehicle(int vehicleNumber)
        {
            // Same lookup as for dependents, keyed by vehicle number instead.
            VehicleAnswer dependent = AnswersAsVehicles.FirstOrDefault(v => v.VehicleNumber == vehicleNumber);
            if (dependent != null)
            {
                Answers.Remove(dependent);
            }

            InitializeListOfVehicles();
            _page.RaiseItems2D();
        }

        private void InitializeListOfVehicles()
        {
            // Renumbers the remaining vehicles 1..n in order, as for dependents.
            int number = 1;
            foreach (var item in AnswersAsVehicles)
            {
                item.VehicleNumber = number;
                number++;
            }

            RefreshListOfVehicles();
        }

        private void RefreshListOfVehicles()
        {
            // Each vehicle view model receives the intention, type and province lookups loaded in
            // SetDefaultAnswers.
            var vms = AnswersAsVehicles.Select(v => new PraVehicleViewModel(v, this, _vehicleIntensions, _vehicleTypes, _vehicleProvincies));
            ListOfVehicles = new ObservableCollection<PraVehicleViewModel>(vms);
        }
        #endregion

        protected override MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            return base.InterceptRaisePropertyChanged(changedArgs);
        }

        public void SetUpPredefinedAnswers()
        {
            if (_dto.PredefinedAnswers != null)
            {
                var predefinedAnswers = _dto.PredefinedAnswers.Select(pa => new PredefinedAnswerModel(pa, TextSource)).ToArray();
                // Selecting an entry writes its AnswerId into Answer, which in turn can trigger
                // the forced-question check on the page.
                _predefinedAnswers = new SelectableListModel<PredefinedAnswerModel>(predefinedAnswers, pa => Answer = pa.AnswerId);

                if (Answer != null)
                {
                    // Ids are compared as strings, so an existing answer must be a string for the
                    // cast here to work.
                    _predefinedAnswers.Selected = _predefinedAnswers.FirstOrDefault(pr => pr.AnswerId.ToString() == (string)Answer);
                }
            }
        }
        public void SetUpForcedQuestions()
        {
            if (_dto.ForceQuestions != null)
            {
                foreach (var item in _dto.ForceQuestions)
                {
                    // Each forced element is parsed with this question's type, so its trigger
                    // values match how the answer itself is parsed.
                    item.Parse(Type);
                }
            }
        }

        /// <summary>
        /// Runs when the question becomes hidden, resetting the answer to that type's blank value
        /// so that hidden answers do not pass stale data on.
        /// </summary>
        public async void SetValueForHiddenFields()
        {
            switch (Type)
            {
                case QuestionType.Text:
                case QuestionType.Decimal:
                case QuestionType.Textarea:
                case QuestionType.Date:
                case QuestionType.Number:
                    Answer = null;
                    break;
                case QuestionType.RadioButton:
                    Answer = null;
                    // The selectable list is rebuilt from the DTO so that no radio option stays
                    // selected.
                    var predefinedAnswers = _dto.PredefinedAnswers.Select(pa => new PredefinedAnswerModel(pa, TextSource)).ToArray();
                    _predefinedAnswers = new SelectableListModel<PredefinedAnswerModel>(predefinedAnswers, pa => Answer = pa.AnswerId);
                    break;
                case QuestionType.DropdownList:
                    Answer = null;
                    PredefinedAnswers.SelectDefault();
                    break;
                case QuestionType.ListOfDependants:
                    // Runs only once the lookups are loaded, because the dependent view models
                    // need them.
                    if (_gendersDto != null && _relations != null)
                    {
                        Answers.Clear();
                        // Answers has just been cleared, so the single blank dependent gets number
                        // 1.
                        DependentAnswer dependentAnswer = new DependentAnswer { DependentNumber = Answers == null ? 0 : Answers.Count + 1 };
                        Answers.Add(dependentAnswer);
                        RefreshDependentList();
                    }
                    break;
                case QuestionType.YesNoBool:
                    // A hidden yes/no question resets to false rather than null, matching the
                    // default set in SetDefaultAnswers.
                    Answer = false;
                    break;
                case QuestionType.Address:
                case QuestionType.AddressOptional:
                    // Needs the country list from SetDefaultAnswers; before it is loaded the
                    // address answer is left untouched.
                    if (_countries != null)
                    {
                        Answers.Clear();
                        Answers.Add(new Services.DTO.MoveProfile.AddressInfo());

                        var address = (Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile.AddressInfo)Answers.First();
                        AddressInfo = new AddressInfoViewModel(address, _countries, _page.ViewModel, _dto.Type == QuestionType.AddressOptional);
                        // The new address model is initialized through the page's outer view model
                        // instead of being awaited directly, as SetDefaultAnswers does.
                        await _page.ViewModel.LaunchServAction(AddressInfo.Initialize, false);
                    }
                    break;
                default:
                    break;
            }

            // Drops any error left over on the answer, since a hidden question should not show
            // one.
            ValidatorOwner.ValidationErrors.Remove(nameof(Answer));
        }

        public void AddValidationRules()
        {
            if (_dto.ValidationRules == null || _dto.ValidationRules.Count == 0)
            {
                return;
            }

            foreach (var rule in _dto.ValidationRules)
            {
                // Message keys follow the same dot-to-underscore convention as question text.
                var validationMessage = TextSource.GetText(rule.Message.Replace(".", "_"));
                switch (rule.RuleName)
                {
                    case RuleName.Required:
                        // The rules are closures, so they read Answer and IsHidden at validation
                        // time, not when they are added.
                        ValidatorOwner.Validator.AddRule(() => Answer, () =>
                               RuleResult.Assert(IsHidden || IsAnswerProvided(), validationMessage ?? "Incomplete"));
                        break;
                    case RuleName.MaxLength:
                        ValidatorOwner.Validator.AddRule(() => Answer,
                            () => RuleResult.Assert((rule?.Value == null || Answer as string == null) || IsHidden || ((Answer as string).Length <= rule.Value), validationMessage));
                        break;
                    case RuleName.NonFuture:
                        ValidatorOwner.Validator.AddRule(() => Answer,
                            () =>
                            {
                                // Accepts both DateTimeOffset and DateTime answers. For an offset,
                                // its DateTime part is used, and that is compared with local now.
                                var answerAsDate = (Answer as DateTimeOffset?)?.DateTime ?? (Answer as DateTime?);
                                bool validDate = IsHidden || answerAsDate == null || answerAsDate.Value <= DateTime.Now;
                                return RuleResult.Assert(validDate, validationMessage);
                            });
                        break;
                    case RuleName.Percentage:
                        ValidatorOwner.Validator.AddRule(() => Answer,
                             () =>
                             {

                                 // Blank and hidden answers pass here and are left to the Required
                                 // rule.
                                 if (IsHidden || !IsAnswerProvided())
                                 {
                                     return RuleResult.Valid();
                                 }

                                 bool isPrcentVal = false;
                                 string answerText = Answer as string;
                                 if (answerText != null)
                                 {
                                     decimal percVal;
                                     // Text must parse as a number from 0 to 100 to pass this
                                     // rule. For example, "150" fails, "abc" fails and "42.5"
                                     // passes.
                                     isPrcentVal = decimal.TryParse(answerText, out percVal) && 0 <= percVal && percVal <= 100;
                                 }
                                 else
                                 {
                                     // A non-string answer is converted to decimal directly; for
                                     // example, 120 fails and 0 passes.
                                     decimal percVal = (decimal)Answer;
                                     isPrcentVal = 0 <= percVal && percVal <= 100;
                                 }

                                 // Uses a fixed message key instead of the rule's own message.
                                 return RuleResult.Assert(isPrcentVal, TextSource.GetText("PRAVALIDATION_NONNEGATIVEPERCENT"));

                             });
                        break;
                    case RuleName.MaxValue:
                        // Not a validator rule: it only sets the upper bound used by the number
                        // picker.
                        MaxValue = rule.Value.Value;
                        break;
                    default:
                        break;
                }
            }

        }

        /// <summary>
        /// Results of nested validation for the last Validate call. They start as true, so IsValid
        /// before any Validate reflects only this question's own rules.
        /// </summary>
        bool _isDependentsValid = true, _isVehiclesValid = true, _isAddressValid = true;
        public bool Validate()
        {
            ValidatorOwner.Validate();

            switch (Type)
            {
                case QuestionType.ListOfDependants:
                    _isDependentsValid = true;
                    if (ListOfDependents != null && !IsHidden)
                    {
                        foreach (var dependent in ListOfDependents)
                        {
                            // Every item is validated with no early exit, so all invalid rows get
                            // their errors at the same time.
                            if (!dependent.Validate())
                            {
                                _isDependentsValid = false;
                            }
                        }
                    }
                    break;
                case QuestionType.ListOfVehicles:
                    _isVehiclesValid = true;
                    if (ListOfVehicles != null && !IsHidden)
                    {
                        foreach (var vehicle in ListOfVehicles)
                        {
                            if (!vehicle.Validate())
                            {
                                _isVehiclesValid = false;
                            }
                        }
                    }
                    break;
                case QuestionType.Address:
                case QuestionType.AddressOptional:
                    // A hidden address skips nested validation and counts as valid.
                    _isAddressValid = IsHidden || AddressInfo.Validate();
                    break;
                default:
                    break;
            }

            // Property-change notifications for validation state go out before the combined result
            // is returned.
            RaiseValidationProperties();
            return IsValid;
        }

        public override bool IsValid
        {
            get
            {
                // Adds the stored nested result for list and address types to the base rule
                // result.
                switch (Type)
                {
                    case QuestionType.ListOfDependants:
                        return base.IsValid && _isDependentsValid;
                    case QuestionType.ListOfVehicles:
                        return base.IsValid && _isVehiclesValid;
                    case QuestionType.Address:
                    case QuestionType.AddressOptional:
                        return base.IsValid && _isAddressValid;
                    default:
                        return base.IsValid;
                }
            }
        }

        private bool IsAnswerProvided()
        {
            // Whitespace-only text counts as missing: "  " trims to empty and is not provided.
            return !string.IsNullOrEmpty(Answer?.ToString().Trim());
        }

        public async Task SetDefaultAnswers()
        {
            switch (_dto.Type)
            {
                case QuestionType.ListOfDependants:

                    // Makes sure at least one dependent row exists; vehicles, by contrast, can
                    // start with an empty list.
                    if (!Answers.Any())
                    {
                        Answers.Add(new DependentAnswer());
                    }

                    var gendersDto = await DictionaryService.Get("gender");
                    // Select is deferred, so new lookup models are created each time the sequence
                    // is enumerated; only countries are copied into a list.
                    _gendersDto = gendersDto.Select(d => new DictionaryItemStringModel(d));

                    var relationsDto = await DictionaryService.Get("relationships");
                    _relations = relationsDto.Select(d => new DictionaryItemStringModel(d));
                    // Numbers the dependents and builds their view models now that both lookups
                    // are available.
                    InitializeDependentList();
                    break;

                case QuestionType.ListOfVehicles:

                    var vehicleIntensionsDto = await DictionaryService.Get("vehicleintensions");
                    _vehicleIntensions = vehicleIntensionsDto.Select(d => new DictionaryItemStringModel(d));

                    var vehicleTypesDto = await DictionaryService.Get("vehicletypes");
                    _vehicleTypes = vehicleTypesDto.Select(d => new DictionaryItemStringModel(d));

                    // Provinces are loaded filtered by the Canada id constant.
                    var vehicleProvinciesDto = await DictionaryService.Get("provinces", ProvinceCanadaId);
                    _vehicleProvincies = vehicleProvinciesDto.Select(d => new DictionaryItemStringModel(d));

                    InitializeListOfVehicles();
                    break;

                case QuestionType.Address:
                case QuestionType.AddressOptional:

                    if (!Answers.Any())
                    {
                        Answers.Add(new Services.DTO.MoveProfile.AddressInfo());
                    }


                    // The first answer is shared by reference with the address view model, so
                    // edits made there change the DTO answer.
                    var address = (Galvifen.Freedom7.Mobile.Services.DTO.MoveProfile.AddressInfo)Answers.First();

                    var countriesDto = await DictionaryService.Get("countries");
                    _countries = countriesDto.Select(d => new DictionaryItemStringModel(d)).ToList();
                    AddressInfo = new AddressInfoViewModel(address, _countries, _page.ViewModel, _dto.Type == QuestionType.AddressOptional);

                    // Awaited directly here, unlike the reset path in SetValueForHiddenFields.
                    await AddressInfo.Initialize();

                    break;

                case QuestionType.YesNoBool:
                    if (Answer == null)
                    {
                        Answer = false;
                    }

                    break;

                case QuestionType.DropdownList:
                    // A placeholder entry whose id is EmptyValueKey and whose text is the dropdown
                    // hint key.
                    var emptydPredefinedAnswer = new PredefinedAnswer
                    {
                        AnswerId = EmptyValueKey,
                        Text = EmptyValue
                    };

                    // Inserted at the top, so the placeholder comes before the real options.
                    PredefinedAnswers.Insert(0, new PredefinedAnswerModel(emptydPredefinedAnswer, TextSource));

                    if (Answer == null)
                    {
                        // select the first predefined answer
                        Answer = PredefinedAnswers.FirstOrDefault(a => a.AnswerId.ToString() == EmptyValueKey).AnswerId;
                    }

                    // An answer that is null or empty, which includes the placeholder id set
                    // above, falls back to the list's default selection.
                    if (Answer == null || string.IsNullOrEmpty(Answer.ToString()))
                    {
                        PredefinedAnswers.SelectDefault();
                    }

                    break;
                default:
                    break;
            }
        }

        public void Clear()
        {
            // Dropdowns reset through their selection, whose callback updates Answer; all other
            // types just set the answer to null.
            if (Type == QuestionType.DropdownList)
            {
                PredefinedAnswers.SelectDefault();
            }
            else
            {
                Answer = null;
            }
        }

        private string ReplaceSymbol(string value)
        {
          // Turns a text id into a localization key, for example "PRA.Q1" into "PRA_Q1".
          return value.Replace(".", "_");
        }
        #endregion


    }
}
