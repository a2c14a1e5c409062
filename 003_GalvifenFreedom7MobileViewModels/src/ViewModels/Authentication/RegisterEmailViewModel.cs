/*
 * Runs e-mail registration as two presses of the same forward command. The first press validates
 * the e-mail, its confirmation, the language and the solved reCAPTCHA, then registers the address;
 * on success it stores the address and sets Succeed. The second press sends the typed
 * ConfirmationCode for checking and opens move registration. The Items rows share the view model's
 * validator, and every property change refreshes their validation state. A messenger subscription
 * clears the captcha error when the reCAPTCHA changes, and it is released in ViewDestroy.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmValidation;
using System.Linq.Expressions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class RegisterEmailViewModel : BottomNavigationViewModel
    {
        public string Title
        {
            get { return TextSource.GetText("REGISTRATION_USERNAMEHEADER"); }
        }

        public override string LeftNavigationLabel
        {
            get { return TextSource.GetText("REGISTRATION_BACKBTN"); }
        }

        /// <summary>
        /// Read straight from the app settings, so it stays null until a language is chosen
        /// elsewhere; the Language validation rule fails while it is null.
        /// </summary>
        public Language? Language
        {
            get { return AppSettings.CurrentLanguage; }
        }

        /// <summary>
        /// Stays false until the address has been registered; once true, the forward command
        /// switches from registering the address to checking the code.
        /// </summary>
        private bool _succeed;
        public bool Succeed
        {
            get { return _succeed; }
            set
            {
                _succeed = value;
                RaisePropertyChanged(() => Succeed);
            }
        }

        private Item[] _items;

        public Item[] Items
        {
            get
            {
                // The rows are built once and cached, so language refreshes and validation
                // refreshes reach the same instances that are displayed.
                return _items ?? (_items = new Item[]
                {
                    new Item<string>(this, nameof(Email))
                    {
                        // Hints are lambdas rather than stored strings, so raising all properties
                        // on a row after a language change reads the text again.
                        GetHint = () => TextSource.GetText("LOGIN_EMAIL"),
                        GetValue = () => Email,
                        SetValue = s => Email = s,
                        Type = TypeOfCell.Text
                    },
                    new Item<string>(this, nameof(ConfirmEmail))
                    {
                        GetHint = () => TextSource.GetText("PROFILE_CONFIRMNEWEMAIL"),
                        GetValue = () => ConfirmEmail,
                        SetValue = s => ConfirmEmail = s,
                        Type = TypeOfCell.Text
                    },
                    new Item<Language?>(this, nameof(Language))
                    {
                        GetHint = () => TextSource.GetText("PROFILE_LANGPREF"),
                        GetValue = () => Language,
                        Type = TypeOfCell.Select
                    }
                });
            }
        }

        public enum TypeOfCell
        {
            Text,
            Select
        }

        public abstract class Item : ValidatedItemModel
        {
            public TypeOfCell Type { get; set; }

            public Item(IValidatorOwner parent, string key) : base(parent, key)
            {
            }
        }

        public class Item<T> : Item, IEditableTableViewItem
        {
            /// <summary>
            /// Select rows are not edited in place; a tap on one is routed to
            /// SelectLanguageCommandIOS.
            /// </summary>
            public bool IsEditable => Type != TypeOfCell.Select;

            public Func<string> GetHint;
            public string Hint => GetHint();

            public Func<T> GetValue;
            public Action<T> SetValue;
            public T Value
            {
                // GetValue is called without a null check, so every row must set it.
                get { return GetValue(); }
                set
                {
                    SetValue?.Invoke(value);
                    RaisePropertyChanged(() => Value);
                }
            }

            public Item(IValidatorOwner parent, string key) : base(parent, key)
            {
            }

            public void Clear()
            {
                // On the language row this changes nothing, because SetValue is null.
                Value = default(T);
            }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set
            {
                email = value;
                RemoveValidationError(value, nameof(Email));
                RaisePropertyChanged(() => Email);
                RaiseValidationProperties();
            }
        }

        private string confirmEmail;
        public string ConfirmEmail
        {
            get { return confirmEmail; }
            set
            {
                confirmEmail = value;
                RemoveValidationError(value, nameof(ConfirmEmail));
                RaisePropertyChanged(() => ConfirmEmail);
                RaiseValidationProperties();
            }
        }

        public string RecaptchaUrl
        {
            get
            {
                // Appends the language enum's name as a query value. When no language is set, the
                // nullable's ToString gives an empty string and the query value is left empty.
                return UrlConstants.RecaptchaUrl + "?language=" + AppSettings.CurrentLanguage.ToString();
            }
        }

        private IMvxCommand _goToLoginCommand;
        public override IMvxCommand LeftNavigationClickCommand =>
            _goToLoginCommand ?? (_goToLoginCommand = new MvxAsyncCommand(async () => await Navigator.Navigate<LoginViewModel>()));

        private IMvxCommand _selectLanguageCommand;
        public IMvxCommand SelectLanguageCommand
        {
            get { return _selectLanguageCommand ?? (_selectLanguageCommand = new MvxAsyncCommand(async () => await Navigator.Navigate<RegistrationLanguageViewModel>())); }
        }

        private IMvxCommand<object> _selectLanguageCommandIOS;
        public IMvxCommand<object> SelectLanguageCommandIOS
        {
            get
            {
                return _selectLanguageCommandIOS ?? (_selectLanguageCommandIOS = new MvxAsyncCommand<object>(async (item) =>
                {
                    // Only the language row opens the preference screen; taps on other rows are
                    // ignored.
                    if (item is Item<Language?>)
                    {
                        await Navigator.Navigate<LanguagePreferencesViewModel, bool>(true);
                    }
                }));
            }
        }

        private readonly IAccountService _accountService;
        private readonly IDialogService _dialogService;
        private MvxSubscriptionToken _recaptchaToken;
        public RegisterEmailViewModel(IAccountService accountService, IDialogService dialogService)
        {
            _accountService = accountService;
            _dialogService = dialogService;
            // The token is kept in a field because the MvvmCross messenger holds subscriptions
            // weakly by default and drops them once the token is collected.
            _recaptchaToken = Messenger.Subscribe<RecaptchaChangedMessage>(async (message) => await OnRecaptchaChangedMessage(message));
            AppSettings.RemoveRegistrationKeys();
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(false);
        }

        protected override async Task OnCurrentLanguageChanged()
        {
            // Raises changes on the view model and on each row, so the titles and hints re-read
            // their localized text.
            RaiseAllPropertiesChanged();

            foreach (var item in Items)
                item.RaiseAllPropertiesChanged();

            await CompletedTask;
        }

        public override void ViewDestroy()
        {
            base.ViewDestroy();

            if (_recaptchaToken != null)
            {
                Messenger.Unsubscribe<RecaptchaChangedMessage>(_recaptchaToken);
            }
        }

        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => Email, TextSource.GetText("REGISTRATION_EMAILREQUIRED"));
            // Email gets two rules, one for presence and one for format, so each failure gives its
            // own message.
            Validator.AddRule(nameof(Email), () => RuleResult.Assert(Email.IsEmail(), TextSource.GetText("LOGIN_EMAILISINVALID")));

            Validator.AddRule(nameof(ConfirmEmail), () => RuleResult.Assert(!string.IsNullOrEmpty(ConfirmEmail), TextSource.GetText("REGISTRATION_CONFIRMEMAILREQUIRED")));
            Validator.AddRule(nameof(ConfirmEmail), () => RuleResult.Assert(Email == ConfirmEmail, TextSource.GetText("PROFILE_EMAILNOTMATCH")));
            Validator.AddRule(nameof(Language), () => RuleResult.Assert(Language.HasValue, TextSource.GetText("REGISTRATION_LANGPREFREQUIRED")));
        }

        private bool ValidateReCaptcha()
        {
            if (string.IsNullOrEmpty(AppSettings.RecaptchaToken))
            {
                // The error is stored under the "Captcha" key, which OnRecaptchaChangedMessage
                // clears when a new reCAPTCHA result arrives.
                ValidationErrors.Add("Captcha", TextSource.GetText("_MOBILE_VALIDATECAPTCHA"));
                return false;
            }
            return true;
        }

        public override bool Validate()
        {
            var result = base.Validate();
            // Rows are refreshed after validating, so each row shows the errors just computed for
            // its key.
            RaiseValidationProperties();
            return result;
        }

        /// <summary>
        /// The code e-mailed when the address was registered; it confirms the address.
        /// </summary>
        public string ConfirmationCode { get; set; }

        private IMvxCommand _nextCommand;
        /// <summary>
        /// First registers the address with the solved reCAPTCHA, which e-mails a code; then checks
        /// the code typed in and goes on to the move.
        /// </summary>
        public override IMvxCommand RightNavigationClickCommand => _nextCommand ??= new MvxAsyncCommand(async () =>
        {
            if (!Succeed)
            {
                // The && short-circuits, so the captcha check and its error appear only once all
                // field rules pass.
                if (Validate() && ValidateReCaptcha())
                {
                    await LaunchServAction(() => _accountService.RegisterEmail(new RegisterAccountModel { Email = Email, LanguagePreference = Language, RecaptchaToken = AppSettings.RecaptchaToken }));
                    // The service result is not used; only the success flag decides whether the
                    // address is kept and the screen moves to the code step.
                    if (ServiceSucceeded)
                    {
                        AppSettings.RegistrationEmail = Email;
                        Succeed = true;
                    }
                }
                // The first press ends here whether or not it succeeded; the code step starts on
                // the next press.
                return;
            }
            // The code is stored in settings before the server check, so it stays stored even when
            // the check rejects it.
            AppSettings.RegistrationToken = ConfirmationCode;
            // A false result while ServiceSucceeded is true means the call completed but the code
            // was not accepted, which the else branch reports as an invalid token.
            if (await LaunchServAction(() => _accountService.ValidateEmailToken(ConfirmationCode)))
            {
                await Navigator.Navigate<RegisterMoveViewModel>();
            }
            else if (ServiceSucceeded)
            {
                ServiceError = new KeyValuePair<string, string>("Error", TextSource.GetText("REGISTRATION_INVALIDTOKEN"));
            }
        });

        public async Task NavigateToSetupPassword()
        {
            await Navigator.Navigate<SetupPasswordViewModel>();
        }

        private async Task OnRecaptchaChangedMessage(RecaptchaChangedMessage message)
        {
            decimal? captcha = default(decimal);
            // Uses the same "Captcha" key that ValidateReCaptcha adds, so a fresh reCAPTCHA result
            // clears the earlier error.
            RemoveValidationError(captcha, "Captcha");
            await CompletedTask;
        }

        private void RaiseValidationProperties()
        {
            foreach (var item in Items)
            {
                item.RaiseValidationProperties();
            }
        }

        /// <summary>
        /// Created once by the field initializer, unlike the lazily created commands above.
        /// </summary>
        private IMvxCommand _showDropDownMenu = new MvxAsyncCommand(async () => await Navigator.Navigate<LoginMenuViewModel>());
        public IMvxCommand ShowDropDownMenu
        {
            get { return _showDropDownMenu; }
        }
    }
}
