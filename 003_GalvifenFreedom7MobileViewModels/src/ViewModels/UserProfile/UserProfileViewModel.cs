/*
 * Backs the user profile screen. It loads the profile, the security questions, the bank list and
 * the language choices from services, exposes them as bound properties and as a jagged array of
 * table rows, and saves edits back. Initialize runs RefreshData first, and ViewAppearing runs it
 * again once the bank-account command has been read. The rows read and write through delegates
 * onto this view model's properties, which in turn read and write the one shared profile object,
 * so picker selections and the answer text change that object directly. Saving validates, sends
 * the whole profile, then applies the saved language and raises SetUpLanguageInteraction so the
 * view can react.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmValidation;
using static MvvmValidation.ValidationHelperExtensions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile
{
    public class UserProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Base of every table row. ItemType is what SelectCommandIOS switches on and what decides
        /// whether a row is editable, so rows of different value types can sit in one array.
        /// </summary>
        public abstract class Item : ValidatedItemModel
        {
            public ItemType ItemType { get; set; }

            public Item(IValidatorOwner validatorOwner, string key, bool isPreview = false)
                : base(validatorOwner, key, isPreview)
            {
            }

            public Item(bool isPreview = false)
                : base(false)
            {
            }
        }

        /// <summary>
        /// A row whose value is never stored in the row. Value reads through GetValue and writes
        /// through SetValue, so the data stays on the view model and the profile object. Picker
        /// rows supply PickerItems instead.
        /// </summary>
        public class Item<T> : Item, IEditableTableViewItem
        {
            public string Title { get; set; }

            public Func<T> GetValue;
            public Action<T> SetValue;

            public T Value
            {
                // Calls GetValue on every read. Rows built without GetValue (the pickers, the
                // cheque row and the bank instruction row) are not meant to be read through Value.
                get => GetValue();
                set
                {
                    // SetValue is optional. Without it the assignment changes nothing, yet the
                    // change notification is still raised.
                    SetValue?.Invoke(value);
                    RaisePropertyChanged(() => Value);
                }
            }

            public Func<SelectableListModel<DictionaryItemModel>> PickerItems;

            /// <summary>
            /// Invokes the factory on each read, so the row always shows the list the view model
            /// currently holds, even after RefreshData has replaced it.
            /// </summary>
            public SelectableListModel<DictionaryItemModel> PickerItemsForDisplay =>
                PickerItems?.Invoke();

            /// <summary>
            /// Only picker and free-text rows are edited in place; the other rows either open
            /// another screen or are read-only.
            /// </summary>
            public bool IsEditable => ItemType == ItemType.Picker || ItemType == ItemType.Text;

            /// <summary>
            /// Resets a picker row to its list's default selection, and any other row by assigning
            /// the type's default through SetValue. For the answer row that writes null into the
            /// profile's answer.
            /// </summary>
            public void Clear()
            {
                if (ItemType == ItemType.Picker)
                {
                    PickerItemsForDisplay.SelectDefault();
                }
                else
                {
                    Value = default;
                }
            }

            public Item(IValidatorOwner validatorOwner, string key)
                : base(validatorOwner, key)
            {

            }

            public Item()
            {

            }
        }

        /// <summary>
        /// Id of the "no bank selected" entry that InitializeAllBanksList puts at position 0 of the
        /// bank list.
        /// </summary>
        public const string EmptyValueKey = "";

        public UserProfileInfo UserProfileDto
        {
            get => _userProfileDto;
            // Swapping the profile object changes what every profile-backed property returns, so
            // all properties are announced as changed and not just this one.
            set
            {
                _userProfileDto = value;
                RaisePropertyChanged(() => UserProfileDto);
                RaiseAllPropertiesChanged();
            }
        }

        public string Email
        {
            get => _userProfileDto?.Email ?? "";

            set
            {
                // Writes straight into the profile object, so it needs a loaded profile. The
                // getter instead falls back to an empty string while none is loaded.
                UserProfileDto.Email = value;
                this.RaisePropertyChanged(() => Email);
            }
        }

        public string Password
        {
            get => _password;

            set
            {
                SetProperty(ref _password, value);
                this.RaisePropertyChanged(() => Password);
            }
        }

        public string AccountNumberDotted
        {
            // Masks all but the last numberOfVisibleChars characters. The setter of AccountNumber
            // raises this property as well, so the masked text refreshes together with the raw
            // number.
            get => ReplaceStringToStringWithDots(AccountNumber);
        }
        public string AccountNumber
        {
            get => _userProfileDto?.AccountNumber ?? "";
            set
            {
                _userProfileDto.AccountNumber = value;
                RaisePropertyChanged(() => AccountNumber);
                RaisePropertyChanged(() => AccountNumberDotted);
            }
        }

        public string TransitNumberDotted
        {
            get => ReplaceStringToStringWithDots(TransitNumber);
        }

        public string TransitNumber
        {
            get => _userProfileDto?.TransitNumber ?? "";

            set
            {
                _userProfileDto.TransitNumber = value;
                RaisePropertyChanged(() => TransitNumber);
                RaisePropertyChanged(() => TransitNumberDotted);
            }
        }

        /// <summary>
        /// Kept apart from the profile object, because a language picked on the language screen
        /// must survive RefreshData overwriting the profile. Items2D is raised too, since the rows
        /// are rebuilt with the new texts.
        /// </summary>
        public Language? LanguagePreference
        {
            get => _languagePreference;

            set
            {
                _languagePreference = value;
                this.RaisePropertyChanged(() => LanguagePreference);
                this.RaisePropertyChanged(() => Items2D);
            }
        }

        public bool IsEmailNotifications
        {
            // Unlike the other profile-backed getters, this one has no null fallback and reads the
            // profile object directly.
            get => _userProfileDto.ActivateEmailNotification;

            set
            {
                _userProfileDto.ActivateEmailNotification = value;
                this.RaisePropertyChanged(() => IsEmailNotifications);
            }
        }

        public SelectableListModel<DictionaryItemModel> SecurityQuestions
        {
            get => _questions;

            set
            {
                _questions = value;
                this.RaisePropertyChanged(() => SecurityQuestions);
            }
        }

        public SelectableListModel<DictionaryItemModel> LanguagePreferences
        {
            get => _languagePreferences;
            set
            {
                _languagePreferences = value;
                this.RaisePropertyChanged(() => LanguagePreferences);
            }
        }

        public string SecurityQuestionAnswer
        {
            get => _userProfileDto?.SecurityQuestionAnswer ?? "";

            set
            {
                _userProfileDto.SecurityQuestionAnswer = value;
                this.RaisePropertyChanged(() => SecurityQuestionAnswer);
            }
        }
        /// <summary>
        /// Same text that the bank row of Items2D shows: the selected bank's title, or an empty
        /// string when the list or its selection is missing.
        /// </summary>
        public string SelectedBank => AllBanksList?.Selected?.Title ?? "";
        public SelectableListModel<DictionaryItemStringModel> AllBanksList
        {
            get => _allBanksList;

            set
            {
                _allBanksList = value;
                this.RaisePropertyChanged(() => this.AllBanksList);
            }
        }

        /// <summary>
        /// Raised by the save command with the language now in effect, so the view can apply it.
        /// </summary>
        public IMvxInteraction<Language> SetUpLanguageInteraction => _setUpLanguageInteraction;

        /// <summary>
        /// These captions are looked up in TextSource on every read rather than cached.
        /// </summary>
        public string Title => TextSource.GetText("PROFILE_HEADER");

        public string ClickToSeeChequeTitle => TextSource.GetText("PROFILE_BANKCLICKTOSEECHEQUE");

        public string BankTitle => TextSource.GetText("PROFILE_BANK");

        public string TransitNumberTitle => TextSource.GetText("PROFILE_TRANSITNUMBER");

        public string AccountNumberTitle => TextSource.GetText("PROFILE_ACCOUNTNUMBER");

        public string BankInstruction => TextSource.GetText("PROFILE_BANKINSTR");
        public string BankAccountTitle => TextSource.GetText("PROFILE_BANKTITLE");

        public string EmptyValue => TextSource.GetText("COMMON_DROPDOWNHINT");


        /// <summary>
        /// A new set of items is built on every read. Only the latest set is kept, so validation
        /// can reach the bound rows; state kept on them does not carry over between reads.
        /// </summary>
        public Item[][] Items2D => _items2D = CreateItems2D();

        /// <summary>
        /// The latest set built by Items2D. RaiseValidationProperties walks this set so that errors
        /// reach the rows the view is actually bound to.
        /// </summary>
        private Item[][] _items2D;

        public string AlertTitle => TextSource.GetText("_MOBILE_WARNING");
        public string AlertMessage => TextSource.GetText("_MOBILE_CHANGEEMAILDIALOG");
        public string NegativeButtonTitle => TextSource.GetText("PROFILE_CANCELBTN");
        public string PositiveButtonTitle => TextSource.GetText("_MOBILE_PROCEED");

        #region Commands

        /// <summary>
        /// Saves the security question, answer, language and e-mail notifications; the saved
        /// language is then applied to the texts and the view.
        /// </summary>
        public IMvxCommand SaveBtnClickCommand => _saveBtnClickCommand ?? (_saveBtnClickCommand = new MvxAsyncCommand(async () =>
        {
            // A failed validation stops the save before any service call, and the rows are already
            // showing their errors by then.
            if (!Validate())
            {
                return;
            }
            // The language picked on the language screen outlives the reloads (see RefreshData),
            // so it is the one saved.
            if (_isNewLanguageSet && LanguagePreference != null)
            {
                UserProfileDto.LanguagePreference = LanguagePreference;
            }
            // Sends the whole profile object, which already holds the picker selections, the
            // answer text and the notification flag.
            await LaunchServAction(() => _dataService.UpdateUserProfile(UserProfileDto));
            // After a failed call the language is left unchanged and no success message is shown.
            if (!ServiceSucceeded)
            {
                return;
            }
            // The service is set first and then read back, so both LanguagePreference and the
            // interaction carry the language the service actually ended up with.
            _languageService.SetUpLanguage(UserProfileDto.LanguagePreference);
            LanguagePreference = _languageService.CurrentLanguage;
            _setUpLanguageInteraction.Raise(_languageService.CurrentLanguage);
            await ShowAlertDialog(null, TextSource.GetText("PROFILE_PROFILESUCCESS"), TextSource.GetText("PROFILE_OKBUTTON"));
        }));

        public IMvxCommand CancelBtnClickCommand => _cancelBtnClickCommand ?? (_cancelBtnClickCommand = new MvxAsyncCommand(async () =>
        {
            // Closes this screen first. Only in the flow flagged by AppSettings.IsPRAFlow does it
            // also close the Android main screen and then clear the flag, so the flag does not
            // affect the next time this screen is shown.
            await Navigator.Close(this);

            if (AppSettings.IsPRAFlow)
            {
                if (DeviceHelper.IsAndroid)
                {
                    await Navigator.Close(MainDroidViewModel.Instance);
                }

                AppSettings.IsPRAFlow = false;
            }
        }));

        public IMvxCommand ChangeEmailDialogCommand => _changeEmailDialogCommand ?? (_changeEmailDialogCommand = new MvxCommand(() =>
                 {
                                  // Asks for confirmation before leaving for the e-mail change
                                  // screen; only the confirm action runs ChangeEmailClickCommand.
                                  _dialogService.ShowConfirmationDialog(
                         string.Empty,
                         TextSource.GetText("PROFILE_EMAILDLGWARNING"),
                     TextSource.GetText("_MOBILE_PROCEED"),
                     TextSource.GetText("PROFILE_CANCELBTN"),
                     () => ChangeEmailClickCommand.Execute(this)
                         );
                 }));

        public IMvxCommand ChangeEmailClickCommand => _changeEmailClickCommand ?? (_changeEmailClickCommand = new MvxAsyncCommand(() =>
            Navigator.Navigate<ChangeEmailViewModel>()));

        public IMvxCommand ChangePasswordClickCommand => _changePasswordClickCommand ?? (_changePasswordClickCommand = new MvxAsyncCommand(() =>
            Navigator.Navigate<ChangePasswordViewModel>()));

        public IMvxCommand ChangeLanguageCommand => _changeLanguageCommand ?? (_changeLanguageCommand = new MvxAsyncCommand(async () =>
        {
            // Set before navigating, so that RefreshData no longer overwrites the chosen language
            // with the profile's stored one. The screen's result may be null, and the save command
            // copies it only when it is not null.
            _isNewLanguageSet = true;
            LanguagePreference = await Navigator.Navigate<LanguagePreferencesViewModel, bool, Language?>(false);
        }));

        public IMvxCommand SignOutBtnClickCommand => _signOutBtnClickCommand ?? (_signOutBtnClickCommand = new MvxAsyncCommand(async () =>
        {
            await Navigator.Navigate<LoginViewModel>();
        }));

        public IMvxCommand EditBankAccountCommand
        {
            get
            {
                // Runs each time the property is read, not when the command executes. The bank
                // row's GetValue reads it as well, and either read makes the next ViewAppearing
                // reload the data.
                _refreshOnAppearing = true;
                return _editBankAccountCommand ?? (_editBankAccountCommand = new MvxAsyncCommand(async () =>
                         {

                             await Navigator.Navigate<BankAccountViewModel>();

                         }));
            }
        }
        #endregion eommands

        public IMvxCommand CancelBtnClickCommandIOS => _cancelBtnClickCommandIOS ?? (_cancelBtnClickCommandIOS = new MvxAsyncCommand(() =>
        Navigator.Close(this)));

        public IMvxCommand ChequeCommand => _chequeCommand ?? (_chequeCommand = new MvxAsyncCommand(
          async () => await Navigator.Navigate<ChequeViewModel>()));

        /// <summary>
        /// Handles row taps by row type: e-mail asks for confirmation, password and cheque
        /// navigate, language behaves like ChangeLanguageCommand and the button row logs out. Taps
        /// on any other type do nothing.
        /// </summary>
        public IMvxCommand<Item> SelectCommandIOS => _selectCommandIOS ?? (_selectCommandIOS = new MvxAsyncCommand<Item>(
            async (i) =>
            {
                switch (i.ItemType)
                {
                    case ItemType.Email:
                        ShowConfirmDialog(
                     TextSource.GetText("_MOBILE_WARNING"),
                                 TextSource.GetText("_MOBILE_CHANGEEMAILDIALOG"),
                     TextSource.GetText("_MOBILE_PROCEED"),
                     TextSource.GetText("PROFILE_CANCELBTN"),
                     async () => await Navigator.Navigate<ChangeEmailViewModel>());
                        break;

                    case ItemType.Password:
                        await Navigator.Navigate<ChangePasswordViewModel>();
                        break;

                    case ItemType.Language:
                        _isNewLanguageSet = true;
                        LanguagePreference = await Navigator.Navigate<LanguagePreferencesViewModel, bool, Language?>(false);
                        break;

                    case ItemType.Button:
                        await LogOut();
                        break;

                    case ItemType.Show:
                        await Navigator.Navigate<ChequeViewModel>();
                        break;
                }
            }));
        private MvxInteraction<Language> _setUpLanguageInteraction = new MvxInteraction<Language>();

        private bool _refreshOnAppearing;

        /// <summary>
        /// Count of trailing characters left readable by ReplaceStringToStringWithDots.
        /// </summary>
        private const int numberOfVisibleChars = 3;
        IMvxCommand _saveBtnClickCommand;
        IMvxCommand _cancelBtnClickCommand;
        IMvxCommand _cancelBtnClickCommandIOS;
        IMvxCommand _changeEmailDialogCommand;
        IMvxCommand _changeEmailClickCommand;
        IMvxCommand _changePasswordClickCommand;
        IMvxCommand _signOutBtnClickCommand;
        IMvxCommand _changeLanguageCommand;
        IMvxCommand<Item> _selectCommandIOS;
        IMvxCommand _editBankAccountCommand;
        IMvxCommand _chequeCommand;


        private bool _isNewLanguageSet;
        private Language? _languagePreference;
        private string _password;
        private SelectableListModel<DictionaryItemModel> _questions;
        private SelectableListModel<DictionaryItemModel> _languagePreferences;

        MvxSubscriptionToken _token;

        UserProfileInfo _userProfileDto;

        readonly IUserProfileService _dataService;
        readonly IAccountService _accountService;
        readonly IDialogService _dialogService;
        private readonly ILanguageService _languageService;

        private SelectableListModel<DictionaryItemStringModel> _allBanksList;

        public UserProfileViewModel(
            IUserProfileService dataService,
            IDialogService dialogService,
            IAccountService accountService,
            ILanguageService languageService)
        {
            _dataService = dataService;

            _dialogService = dialogService;

            _accountService = accountService;

            _languageService = languageService;
        }

        private string ReplaceStringToStringWithDots(string inputString)
        {
            if (inputString == "")
            {
                return inputString;
            }

            // Replacing the whole string with bullets leaves inputString.Length minus three of
            // them, and the last three characters are appended. For example, "1234567" gives four
            // bullets followed by "567".
            return inputString.Replace(inputString, new string('•', inputString.Length - numberOfVisibleChars)) + inputString.Substring(inputString.Length - numberOfVisibleChars);
        }

        /// <summary>
        /// Builds four sections: sign-in data, security question and answer, language, and bank
        /// account. Only the answer row is given the validator owner and a key
        /// (nameof(SecurityQuestionAnswer)), which ties it to the required rule added in
        /// AddValidationRules.
        /// </summary>
        private Item[][] CreateItems2D() => new[]
        {
            new Item[] {
                new Item<string> {
                    Title = TextSource.GetText("LOGIN_EMAIL"),
                    GetValue = () => Email,
                    ItemType = ItemType.Email
                },
                new Item<string>
                {
                    Title = TextSource.GetText("LOGIN_PASSWORD"),
                    GetValue = () => Password,
                    ItemType = ItemType.Password
                }
            },
            new Item[] {
                new Item<string> {
                    Title = TextSource.GetText("PROFILE_SECURQUESTION"),
                    PickerItems = () => SecurityQuestions,
                    ItemType = ItemType.Picker
                },
                new Item<string>(this, nameof(SecurityQuestionAnswer))
                {
                    Title = TextSource.GetText("PROFILE_SECURANSWER"),
                    GetValue = () => SecurityQuestionAnswer,
                    SetValue = s => SecurityQuestionAnswer = s,
                    ItemType = ItemType.Text
                }
            },
            new Item[]
            {
                new Item<string> {
                    Title = TextSource.GetText("_MOBILE_LANGUAGEPREFERENCES"),
                    PickerItems = () => LanguagePreferences,
                    ItemType = ItemType.Picker
                }
            },
            new Item[]
            {
                new Item<ICommand> {
                    // This row's value is the edit command itself, so showing the row reads
                    // EditBankAccountCommand and arms the reload on the next appearance.
                    Title = BankAccountTitle,
                    GetValue = () => EditBankAccountCommand,
                    ItemType = ItemType.Title
                },
                new Item<string>
                {
                    Title = ClickToSeeChequeTitle,
                    ItemType = ItemType.Show
                },
                new Item<string>{
                    Title = BankTitle,
                    GetValue = () => AllBanksList?.Selected?.Title ?? "",
                    ItemType = ItemType.Read
                },
                new Item<string>{
                    Title = TransitNumberTitle,
                    GetValue = () => TransitNumberDotted,
                    ItemType = ItemType.Read
                },
                new Item<string>{
                    Title = AccountNumberTitle,
                    GetValue = () => AccountNumberDotted,
                    ItemType = ItemType.Read
                },
                new Item<string>{
                Title = BankInstruction,
                    ItemType = ItemType.Read
                }
            }
        };

        public override void Prepare()
        {
            // Fills the password row with a fixed value; the actual password is never loaded into
            // this view model.
            Password = "12345678";
        }

        public override async Task Initialize()
        {
            // Settings monitoring is started before the first load.
            await MonitorAppSettings(true);

            await RefreshData();
        }

        public override async void ViewAppearing()
        {
            // The flag is cleared before awaiting, so another appearance during the reload does
            // not start a second one. Because the method is async void, exceptions thrown here do
            // not reach the caller.
            if (_refreshOnAppearing)
            {
                _refreshOnAppearing = false;
                await RefreshData();
            }
        }

        public override void AddValidationRules()
        {
            // This is the only rule added here, so among the bound values only an empty security
            // answer fails validation.
            Validator.AddRequiredRule(() => SecurityQuestionAnswer, TextSource.GetText("_MOBILE_ENTERVALUE"));
        }

        public override bool Validate()
        {
            // Computes the result first, then lets each row refresh its error display; the result
            // itself is returned unchanged.
            var valid = base.Validate();
            RaiseValidationProperties();
            return valid;
        }

        void RaiseValidationProperties()
        {
            // Uses the set already bound to the view. Only when none has been built yet does it
            // read Items2D, which builds a set and stores it.
            foreach (var section in _items2D ?? Items2D)
                foreach (var item in section)
                    item.RaiseValidationProperties();
        }

        public Task RefreshData()
        {
            return LaunchServAction(async () =>
            {
                // The profile has to be loaded first, because each list initializer below picks
                // its selected entry from it and writes selections back into it.
                UserProfileDto = await _dataService.GetUserProfile();

                await InitializeSecutrityQuestions();

                await InitializeLanguagePreferences();

                await InitializeAllBanksList();

                // The profile's stored language is applied only while the user has not picked one
                // on the language screen.
                if (!_isNewLanguageSet)
                {
                    LanguagePreference = _userProfileDto.LanguagePreference;
                }
            });
        }

        private async Task InitializeAllBanksList()
        {
            var noBankSelected = new DictionaryItemStringModel(EmptyValueKey, EmptyValue);
            var allBanksList = await _dataService.GetAllBanks();

            AllBanksList = new SelectableListModel<DictionaryItemStringModel>(allBanksList.Select(ms => new DictionaryItemStringModel(ms.BankId, ms.BankName)));

            // The placeholder entry goes at position 0, so FirstOrDefault below selects it
            // whenever the profile has no bank. An id that matches no bank leaves the selection
            // null, and the bank row then shows an empty string.
            AllBanksList.Insert(0, noBankSelected);

            this.AllBanksList.Selected = !string.IsNullOrEmpty(UserProfileDto.BankId) ? AllBanksList.FirstOrDefault(s => s.Id == UserProfileDto.BankId) : AllBanksList.FirstOrDefault();

            // The rows are announced as changed after the selection is set, so the rebuilt bank
            // row reads the new list.
            this.RaisePropertyChanged(() => this.Items2D);

            this.RaisePropertyChanged(() => this.SelectedBank);
        }

        private async Task InitializeSecutrityQuestions()
        {
            var securityQStsList = await _accountService.GetSecurityQuestions();
            SecurityQuestions =
                new SelectableListModel<DictionaryItemModel>(
                    securityQStsList.Select(ms => new DictionaryItemModel(ms.SecurityQuestionId,
                            ms.SecurityQuestion)),
                    st =>
                    {
                         // Choosing a question writes its id straight into the profile, which is
                         // what the save command sends.
                         UserProfileDto.SecurityQuestionId = st.Id;
                    });

            // Selects the profile's question by id, or the first question when the profile has
            // none. An id that matches nothing gives a null selection.
            SecurityQuestions.Selected = UserProfileDto.SecurityQuestionId != null
                ? SecurityQuestions.FirstOrDefault(
                    s => s.Id == UserProfileDto.SecurityQuestionId.Value)
                : SecurityQuestions.FirstOrDefault();
        }

        private async Task InitializeLanguagePreferences()
        {
            var preferencesList = new List<GenericObjectModel>
            {
                new GenericObjectModel
                {
                    ObjectId = (int)Language.EN,
                    ObjectName = TextSource.GetText("ENGLISH")
                },
                new GenericObjectModel
                {
                    ObjectId = (int)Language.FR,
                    ObjectName = TextSource.GetText("FRENCH")
                }
            };

            // Only two positions are mapped here: English is 0 and anything else is 1. The
            // selection lookup below compares these against the ObjectId values, so it finds a
            // match only while Language.EN and Language.FR convert to 0 and 1.
            var langId = UserProfileDto.LanguagePreference == Language.EN ? 0 : 1;

            LanguagePreferences =
           new SelectableListModel<DictionaryItemModel>(
               preferencesList.Select(ms => new DictionaryItemModel(ms.ObjectId, ms.ObjectName)),
               (b) => { langId = b.Id; UserProfileDto.LanguagePreference = (langId == 0) ? Language.EN : Language.FR; });

            // When the profile has no language, the first entry, English, is selected.
            LanguagePreferences.Selected = UserProfileDto.LanguagePreference != null ? LanguagePreferences.FirstOrDefault(
                s => s.Id == langId) : LanguagePreferences.FirstOrDefault();
        }

        /// <summary>
        /// Returns the completed task without doing anything else with the message.
        /// </summary>
        async Task OnMessage(LanguageMessage message) =>
              await CompletedTask;
    }
}
