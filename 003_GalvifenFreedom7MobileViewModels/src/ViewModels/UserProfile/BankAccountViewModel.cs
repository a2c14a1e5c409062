/*
 * Lets a user view and edit the bank, transit number and account number held in their profile.
 * Initialize loads the profile from IUserProfileService and passes it through
 * BankInformationRemover. It then builds the bank picker and copies the loaded numbers into the
 * confirmation fields. The text fields read and write straight through to UserProfileDto, while
 * the picker writes the chosen bank's Id into its BankId. Items gives the views the form as
 * sections of Item<string> rows, and saving validates every rule, sends the whole profile back and
 * closes the screen once the success alert is dismissed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile
{
    public class BankAccountViewModel : BaseViewModel
    {
        #region private fields

        /// <summary>
        /// Account numbers must be 7 to 12 characters inclusive and transit numbers exactly 5; for
        /// example, an 8-character account number passes and a 13-character one fails.
        /// </summary>
        const int MaxAccountNumberLength = 12;
        const int MinAccountNumberLength = 7;
        const int TransitNumberLength = 5;

        private IUserProfileService _dataService;

        /// <summary>
        /// Holds the loaded profile; the number properties and the picker's selection callback all
        /// write into this one object, which is what the save command sends.
        /// </summary>
        private UserProfileInfo _userProfileDto;
        private SelectableListModel<DictionaryItemStringModel> _allBanksList;

        private IMvxCommand _showChequeCommand;
        private IMvxCommand _closeCommand;
        private IMvxCommand _saveBtnClickCommand;

        /// <summary>
        /// Confirmation values live only in the view model and are never sent; the confirm rules
        /// compare them with the profile values.
        /// </summary>
        private string _confirmTransitNumber;
        private string _confirmAccountNumber;

        public const string EmptyValueKey = "";

        #endregion

        #region public properties
        public UserProfileInfo UserProfileDto
        {
            get { return _userProfileDto; }
            set
            {
                // Raising every property is needed because TransitNumber, AccountNumber and the
                // rows read through this object, so replacing it changes them all.
                _userProfileDto = value;
                RaisePropertyChanged(() => UserProfileDto);
                RaiseAllPropertiesChanged();
            }
        }

        public SelectableListModel<DictionaryItemStringModel> AllBanksList
        {
            get { return _allBanksList; }
            set
            {
                _allBanksList = value;
                RaisePropertyChanged(() => AllBanksList);
            }
        }

        public string TransitNumber
        {
            // Returns null until a profile is loaded, but the setter has no such guard and needs
            // UserProfileDto to be set first.
            get { return UserProfileDto?.TransitNumber; }

            set
            {
                UserProfileDto.TransitNumber = value;
                RaisePropertyChanged(() => TransitNumber);
            }
        }

        public string AccountNumber
        {
            get { return UserProfileDto?.AccountNumber; }

            set
            {
                UserProfileDto.AccountNumber = value;
                RaisePropertyChanged(() => AccountNumber);
            }
        }

        public string ConfirmTransitNumber
        {
            get { return _confirmTransitNumber; }
            set
            {
                _confirmTransitNumber = value;
                RaisePropertyChanged(() => ConfirmTransitNumber);
            }
        }

        public string ConfirmAccountNumber
        {
            get { return _confirmAccountNumber; }
            set
            {
                _confirmAccountNumber = value;
                RaisePropertyChanged(() => ConfirmAccountNumber);
            }
        }

        #endregion

        #region text properties
        public string Title => TextSource.GetText("PROFILE_BANKTITLE");

        public string ClickToSeeChequeTitle => TextSource.GetText("PROFILE_BANKCLICKTOSEECHEQUE");

        public string BankTitle => TextSource.GetText("PROFILE_BANK");

        public string TransitNumberTitle => TextSource.GetText("PROFILE_TRANSITNUMBER");

        public string ConfirmTransitNumberTitle => TextSource.GetText("PROFILE_TRANSITNUMCONFIRM");

        public string AccountNumberTitle => TextSource.GetText("PROFILE_ACCOUNTNUMBER");

        public string ConfirmAccountNumberTitle => TextSource.GetText("PROFILE_ACCOUNTNUMBERCONFIRM");

        public string EmptyValue => TextSource.GetText("COMMON_DROPDOWNHINT");
        #endregion

        #region constructors and destructor

        public BankAccountViewModel(IUserProfileService dataService)
        {
            _dataService = dataService;
        }

        #endregion

        #region Overrides
        public override async Task Initialize()
        {
            await RefreshData();
        }

        /// <summary>
        /// Runs the whole load inside LaunchServAction, and the bank list is built only after the
        /// profile because its selection depends on the loaded BankId.
        /// </summary>
        async Task RefreshData()
        {
            await LaunchServAction(async () =>
            {
                UserProfileDto = await _dataService.GetUserProfile();
                // The result replaces the loaded profile, so everything after this line, including
                // the object later saved, works on what BankInformationRemover returns.
                UserProfileDto = UserProfileDto.BankInformationRemover();
                await InitializeAllBanksList();
            });
        }

        /// <summary>
        /// Seeds both confirm fields with the loaded numbers so an unedited form passes the match
        /// rules; changing a number afterwards means retyping its confirmation.
        /// </summary>
        void SetConfirmProperties()
        {
            ConfirmAccountNumber = AccountNumber;
            ConfirmTransitNumber = TransitNumber;
        }

        async Task InitializeAllBanksList()
        {
            var emptyBank = new DictionaryItemStringModel(EmptyValueKey, EmptyValue);
            var banks = await _dataService.GetAllBanks();
            // Each bank becomes a row keyed by its BankId, and choosing a row writes that Id into
            // the profile's BankId.
            AllBanksList = new SelectableListModel<DictionaryItemStringModel>(
                banks.Select(ms => new DictionaryItemStringModel(ms.BankId, ms.BankName)),
                b => { _userProfileDto.BankId = b.Id; });
            // The placeholder is inserted at index 0 after construction, so when the profile has
            // no BankId the FirstOrDefault below selects it. With a BankId that matches no bank,
            // Selected becomes null.
            AllBanksList.Insert(0, emptyBank);
            AllBanksList.Selected = !string.IsNullOrEmpty(UserProfileDto.BankId)
                ? AllBanksList.FirstOrDefault(s => s.Id == UserProfileDto.BankId)
                : AllBanksList.FirstOrDefault();
            // This runs here so the confirm fields copy numbers that are already loaded; the
            // raises that follow refresh every binding and make the views rebuild Items.
            SetConfirmProperties();
            RaiseAllPropertiesChanged();
            RaisePropertyChanged(() => Items);
        }
        #endregion

        #region Validation
        /// <summary>
        /// The number rules are attached to the properties themselves, whose names match the keys
        /// given to the rows in Items, so errors and rows share the same names.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => AccountNumber, TextSource.GetText("PROFILE_ACCOUNTNUMREQUIRED"));
            Validator.AddRule(() => AccountNumber,
                () => RuleResult.Assert((AccountNumber.Length <= MaxAccountNumberLength)
                                            && (AccountNumber.Length >= MinAccountNumberLength),
                                            TextSource.GetText("PROFILE_ACCOUNTNUMLENGTH")));

            Validator.AddRequiredRule(() => ConfirmAccountNumber, TextSource.GetText("PROFILE_ACCOUNTNUMCONFIRMREQUIRED"));
            Validator.AddRule(() => ConfirmAccountNumber,
                () => RuleResult.Assert(AccountNumber == ConfirmAccountNumber,
                                            TextSource.GetText("PROFILE_ACCOUNTNUMNOTMATCH")));

            Validator.AddRequiredRule(() => TransitNumber, TextSource.GetText("PROFILE_TRANSITNUMREQUIRED"));
            Validator.AddRule(() => TransitNumber,
                () => RuleResult.Assert(TransitNumber.Length == TransitNumberLength,
                                            TextSource.GetText("PROFILE_TRANSITNUMLENGTH")));

            Validator.AddRequiredRule(() => ConfirmTransitNumber, TextSource.GetText("PROFILE_TRANSITNUMCONFIRMREQUIRED"));
            Validator.AddRule(() => ConfirmTransitNumber,
                () => RuleResult.Assert(TransitNumber == ConfirmTransitNumber,
                                            TextSource.GetText("PROFILE_TRANSITNUMNOTMATCH")));

            // This rule is attached under AllBanksList, the picker row's key, but it checks the
            // profile's BankId, which the picker's selection callback keeps current. It fails
            // while BankId is null or empty.
            Validator.AddRule(() => AllBanksList,
                () => RuleResult.Assert(!string.IsNullOrEmpty(_userProfileDto.BankId),
                                            TextSource.GetText("PROFILE_BANKREQUIRED")));
        }

        /// <summary>
        /// Runs every rule first and then has the rows refresh their validation state, so the views
        /// show the errors from this run.
        /// </summary>
        public override bool Validate()
        {
            var isValid = base.Validate();
            RaiseValidationProperties();
            return isValid;
        }

        void RaiseValidationProperties()
        {
            // Items builds new rows on every access, so these are fresh rows, and raising Items
            // afterwards makes the views pick up a new set.
            foreach (var i in Items.SelectMany(i => i))
            {
                i.RaiseValidationProperties();
            }
            RaisePropertyChanged(() => Items);
        }
        #endregion

        #region Commands

        public IMvxCommand ShowChequeCommand
        {
            get
            {
                return _showChequeCommand
                    ?? (_showChequeCommand = new MvxCommand(() => Navigator.Navigate<ChequeViewModel>()));
            }
        }

        /// <summary>
        /// Saves the bank account through the profile once every rule passes; a refusal stays in
        /// ServiceError.
        /// </summary>
        public IMvxCommand SaveBtnClickCommand
        {
            get
            {
                return _saveBtnClickCommand
                    ?? (_saveBtnClickCommand = new MvxAsyncCommand(async () =>
                    {
                        if (!Validate())
                        {
                            return;
                        }
                        await LaunchServAction(() => _dataService.UpdateUserProfile(UserProfileDto));
                        // On failure nothing more happens here; on success the screen closes only
                        // after the user taps the alert's button.
                        if (ServiceSucceeded)
                        {
                            await ShowAlertDialog(null, TextSource.GetText("PROFILE_PROFILESUCCESS"), TextSource.GetText("PROFILE_OKBUTTON"),
                                async () => await Navigator.Close(this));
                        }
                    }));
            }
        }

        public IMvxCommand CloseCommand
        {
            get
            {
                return _closeCommand
                    ?? (_closeCommand = new MvxCommand(() => Navigator.Close(this)));
            }
        }
        #endregion

        #region Items

        /// <summary>
        /// Decides how a row is handled: Button rows open the cheque screen, Picker rows use
        /// AllBanks, and Text rows use GetValue and SetValue.
        /// </summary>
        public enum ItemType
        {
            Button,
            Picker,
            Text
        }

        /// <summary>
        /// This non-generic base lets sections be typed as Item[][] and lets the iOS command accept
        /// any row.
        /// </summary>
        public abstract class Item : ValidatedItemModel
        {
            public ItemType ItemType { get; set; }

            public Item(IValidatorOwner validatorOwner, string key, bool isPreview = false)
                : base(validatorOwner, key, isPreview)
            { }

            public Item(bool isPreview = false) : base(false)
            { }
        }

        public class Item<T> : Item, IEditableTableViewItem
        {
            public string Title { get; set; }

            public Func<T> GetValue;
            public Action<T> SetValue;

            public Func<SelectableListModel<DictionaryItemStringModel>> AllBanksFuncList;

            /// <summary>
            /// The list is read through a delegate each time, so the row sees the view model's
            /// current list even if it was replaced after the row was built.
            /// </summary>
            public SelectableListModel<DictionaryItemStringModel> AllBanks => AllBanksFuncList?.Invoke();

            public T Value
            {
                get
                {
                    return GetValue();
                }

                set
                {
                    SetValue?.Invoke(value);
                    RaisePropertyChanged(() => Value);
                }
            }

            /// <summary>
            /// Picker rows reset their list's selection instead of a value; other rows set
            /// default(T), which for Item&lt;string&gt; is null.
            /// </summary>
            public void Clear()
            {
                if (ItemType ==  ItemType.Picker)
                {
                    AllBanks.SelectDefault();
                    return;
                }
                Value = default(T);
            }

            public bool IsEditable => ItemType == ItemType.Picker || ItemType == ItemType.Text;

            public Item() : base(false)
            { }

            public Item(IValidatorOwner validatorOwner, string key)
                : base(validatorOwner, key)
            { }
        }

        /// <summary>
        /// There are four sections: the cheque button, the bank picker, the transit pair and the
        /// account pair. A new array of new rows is built on every get, so rows hold no values of
        /// their own and always read the view model's properties.
        /// </summary>
        public Item[][] Items
        {
            get
            {
                var result = new [] {
                    new Item<string>[] {
                        new Item<string> {
                            Title = ClickToSeeChequeTitle,
                            ItemType = ItemType.Button
                        }
                    },
                    new Item<string>[] {
                        new Item<string>(this, "AllBanksList") {
                            Title = BankTitle,
                            AllBanksFuncList = () => AllBanksList,
                            ItemType = ItemType.Picker
                        }
                    },
                    new Item<string>[] {
                        new Item<string>(this, "TransitNumber") {
                            // Get and set go through the view model's properties, so typing here
                            // writes to the profile and raises that property's change.
                            Title = TransitNumberTitle,
                            GetValue = () => TransitNumber,
                            SetValue = (s) => TransitNumber = s,
                            ItemType = ItemType.Text
                        },
                        new Item<string>(this, "ConfirmTransitNumber") {
                            Title = ConfirmTransitNumberTitle,
                            GetValue = () => ConfirmTransitNumber,
                            SetValue = (s) => ConfirmTransitNumber = s,
                            ItemType = ItemType.Text
                        }
                    },
                    new Item<string>[] {
                        new Item<string>(this, "AccountNumber") {
                            Title = AccountNumberTitle,
                            GetValue = () => AccountNumber,
                            SetValue = (s) => AccountNumber = s,
                            ItemType = ItemType.Text
                        },
                        new Item<string>(this, "ConfirmAccountNumber") {
                            Title = ConfirmAccountNumberTitle,
                            GetValue = () => ConfirmAccountNumber,
                            SetValue = (s) => ConfirmAccountNumber = s,
                            ItemType = ItemType.Text
                        }
                    }
                };

                return result;
            }
        }

        /// <summary>
        /// A new command is created on each get; it ignores every row except the Button row, which
        /// opens the cheque screen.
        /// </summary>
        public IMvxCommand<Item> ShowChequeCommandiOS
        {
            get
            {
                return new MvxCommand<Item>(i =>
                {
                    if (i.ItemType == ItemType.Button)
                    {
                        ShowChequeCommand.Execute();
                    }
                });
            }
        }

        #endregion
    }
}
