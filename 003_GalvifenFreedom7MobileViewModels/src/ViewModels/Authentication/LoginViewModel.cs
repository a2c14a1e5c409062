/*
 * Backs the sign-in screen. Email and Password are edited through two Item rows and checked by
 * validation rules. LoginBtnClickCommand then requests a token, picks the current move, and loads
 * consent and profile data. It closes this screen and opens the next one based on consent and PRA
 * state. When biometrics are available, no password is typed and credentials were stored after an
 * earlier remembered login, the same command first fills both fields from SecureStorage. Prepare
 * stores a LoginParameter that Initialize turns into ServiceError, and AppSettings holds the
 * remembered email and the stored-credentials flag.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Ios;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using MvvmCross.Commands;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Fingerprint.Abstractions;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static MvvmValidation.ValidationHelperExtensions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class LoginViewModel : BaseViewModel<LoginParameter>
    {
        #region Variables

        /// <summary>
        /// Kept from Prepare until Initialize reads it; null when the screen opens without a
        /// parameter.
        /// </summary>
        private LoginParameter _parameter;

        /// <summary>
        /// Created on the first read of LoginBtnClickCommand and reused afterwards.
        /// </summary>
        private IMvxCommand _loginBtnClickCommand;

        private string _email;
        private string _password;
        private string _externalMessage;

        private readonly IAuthTokenRequestService _requestTokenService;
        private readonly IMoveChooserService _moveChooserService;
        private readonly IDialogService _dialogService;
        private readonly IAccountService _accountService;
        private readonly IUserProfileService _userProfileService;
        private readonly ILanguageService _languageService;
        private readonly INotificationService _notificationService;
        private readonly IFingerprint _fingerprint;

        #endregion

        #region Properties

        public string Email
        {
            get => _email;
            set
            {
                _email = value;

                RemoveValidationError(value, nameof(Email));
                RaisePropertyChanged(() => Email);
                // With remembering on, each edit is written through to AppSettings.Email, which
                // the constructor reads back the next time this view model is created.
                if (AppSettings.NeedToRememberEmail)
                {
                    AppSettings.Email = value;
                }
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;

                RemoveValidationError(value, nameof(Password));
                RaisePropertyChanged(() => Password);
                // SignInText depends on whether Password is empty, so it is refreshed on every
                // edit; typing one character switches the biometric label back to the plain
                // sign-in text.
                RaisePropertyChanged(() => SignInText);
            }
        }

        public string ExternalMessage
        {
            get { return _externalMessage; }
            set
            {
                _externalMessage = value;
                RaisePropertyChanged(() => ExternalMessage);
            }
        }

        public bool NeedToRememberEmail
        {
            get => AppSettings.NeedToRememberEmail;
            set
            {
                AppSettings.NeedToRememberEmail = value;
                // Turning this off also clears the stored email, and turning it on stores the
                // current one; after a successful login it also decides
                // HasSecurelyStoredCredentials.
                AppSettings.Email = value ? Email : string.Empty;

                RaisePropertyChanged(() => NeedToRememberEmail);
            }
        }

        /// <summary>
        /// Waits synchronously on both fingerprint checks each time it is read; true only when
        /// biometrics are reported available and the availability result is Available.
        /// </summary>
        private bool _hasBiometrics => _fingerprint.IsAvailableAsync().Result && _fingerprint.GetAvailabilityAsync().Result == FingerprintAvailability.Available;

        public string RememberEmailText => TextSource.GetText("LOGIN_REMEMEMAIL");

        /// <summary>
        /// Uses the same three conditions that make LoginBtnClickCommand try biometric login first;
        /// with biometrics available, an empty password and stored credentials it shows the
        /// LOGIN_BIOMETRICS text.
        /// </summary>
        public string SignInText => _hasBiometrics && string.IsNullOrEmpty(Password) && AppSettings.HasSecurelyStoredCredentials ?
            TextSource.GetText("LOGIN_BIOMETRICS") :
            TextSource.GetText("_MOBILE_SIGNIN");

        public string LoginDisclaimer => string.Empty;

        public string ForgotPasswordText => TextSource.GetText("LOGIN_FORGOTPASS") + "?";

        public string DontHaveAccountText => TextSource.GetText("_MOBILE_DONTHAVEANACCOUNT");

        /// <summary>
        /// One editable row of the login form; it stores no text itself but reads and writes
        /// through GetText and SetText, so the view model's Email and Password setters run on every
        /// edit.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            private string _hint;

            /// <summary>
            /// Both delegates must be set before Text is read or written; Items assigns them.
            /// </summary>
            public Func<string> GetText;
            public Action<string> SetText;

            public ItemType ItemType { get; set; }
            public bool IsEditable => true;
            public string Hint
            {
                get { return _hint; }
                set { SetProperty(ref _hint, value); }
            }
            public string Text
            {
                get { return GetText(); }
                set
                {
                    SetText(value);
                    RaisePropertyChanged(() => Text);
                }
            }
            public Item(IValidatorOwner parent, string key) : base(parent, key) { }

            public void Clear()
            {
                Text = string.Empty;
            }
        }

        /// <summary>
        /// Each read builds two new Item instances, Email first and then Password. No row state
        /// survives between reads besides what lives in Email and Password.
        /// </summary>
        public Item[] Items => new[]
        {
           new Item(this, nameof(Email))
           {
               Hint = TextSource.GetText("LOGIN_EMAIL"),
               GetText = () => Email,
               SetText = s => Email = s,
               ItemType = ItemType.Text,
           },
            new Item(this, nameof(Password))
            {
                Hint = TextSource.GetText("LOGIN_PASSWORD"),
                GetText = () => Password,
                SetText = s => Password = s,
                ItemType = ItemType.Password
            }
       };


        #endregion

        #region Commands

        public IMvxCommand LoginBtnClickCommand => _loginBtnClickCommand ?? (_loginBtnClickCommand = new MvxAsyncCommand(async () =>
        {
            Analytics.TrackEvent("SelectAction: LoginButton");

            // If the biometric check succeeds, Email and Password are filled from SecureStorage
            // and the normal login below continues with them. If it fails, Password stays empty
            // and Validate decides whether the attempt stops.
            if (_hasBiometrics && string.IsNullOrEmpty(Password) && AppSettings.HasSecurelyStoredCredentials)
            {
                await PerformBiometricLogin();
            }

            // Stops before any service call when a required-field rule fails; Validate also
            // refreshes the rows' validation display.
            if (!Validate()) return;

            // A new attempt does not show the last attempt's error again.
            ClearServiceError();
            // Declared outside the action so the navigation choice after it can read what the
            // action loaded.
            MoveChooserItem currentMove = null;
            ConsentInfo consentInfo = null;

            // The steps depend on each other in order: the token comes first, then the move list,
            // then consent and profile data keyed by the current move's MoveId.
            await LaunchServAction(async () =>
            {
                await _requestTokenService.RequestToken(Email, Password);

                var moveChooserReply = await _moveChooserService.GetAllMoves();
                // A null reply and a list with no IsCurrent move both give null here.
                currentMove = moveChooserReply?.FirstOrDefault(m => m.IsCurrent);

                // Stored before the check, so a missing current move leaves
                // AppSettings.CurrentMove null.
                AppSettings.CurrentMove = currentMove;

                if (currentMove == null)
                {
                    // Throwing ends the action here, so consent info and profile data are not
                    // fetched.
                    throw new TitledErrorException("No current move assigned!", "HTTP Response Error");
                }

                consentInfo = await _accountService.GetConsentInfo(currentMove.MoveId);

                if (consentInfo == null)
                {
                    throw new TitledErrorException("No ConsentInfo received for this user!", "HTTP Response Error");
                }

                // The member's contact details (UserSettings), which the final statement shows when
                // it asks the member to authenticate again.
                var basicInfo = (await MvvmCross.Mvx.IoCProvider.Resolve<IMoveProfileService>().GetMoveProfile(currentMove.MoveId)).BasicInfo;
                // The cell phone falls back to the work phone when MobilePhone is null; the email
                // saved is the one typed for this login, not one from the profile.
                UserSettings.HomePhone = basicInfo.HomePhone;
                UserSettings.CellOrOtherPhone = basicInfo.MobilePhone ?? basicInfo.WorkPhone;
                UserSettings.EmailAddress = Email;

                // The user profile, and with it the language preference, is read only once the PRA
                // is completed.
                if (currentMove.IsPRACompleted)
                {
                    UserProfileInfo profileInfo;

                    try
                    {
                        profileInfo = await _userProfileService.GetUserProfile();
                    }
                    catch (Exception ex)
                    {
                        // A failed profile read is reported but does not fail the login; the
                        // language simply stays unchanged.
                        Crashes.TrackError(ex);
                        Analytics.TrackEvent("Exception: Move Profile is null. " + ex.Message);
                        profileInfo = null;
                    }
                    if (profileInfo != null)
                    {
                        _languageService.SetUpLanguage(profileInfo.LanguagePreference);
                    }
                }
            });

            // Read after the action finishes; the branch below dereferences consentInfo and
            // currentMove, which the action sets before it can finish without throwing.
            if (ServiceSucceeded)
            {
                // Credentials are kept only for users who remember their email, and the flag is
                // cleared otherwise, so SignInText stops offering biometrics after a login without
                // remembering.
                AppSettings.HasSecurelyStoredCredentials = NeedToRememberEmail;
                if (NeedToRememberEmail)
                {
                    // Stores the credentials that just worked, which PerformBiometricLogin reads
                    // back next time.
                    await SecurelyStoreCredentials();
                }

                Analytics.TrackEvent("Result: LoginSuccess");

                // The login screen closes before the next one opens. Priority is unsubmitted
                // consent, then an incomplete PRA, then the platform's main screen: Dashboard on
                // Android, MainIos otherwise.
                await Navigator.Close(this);
                if (!consentInfo.ConsentSubmited)
                {
                    await Navigator.Navigate<AcknowledgementViewModel>();
                }
                else if (!currentMove.IsPRACompleted)
                {
                    await Navigator.Navigate<PraViewModel>();
                }

                else if (DeviceHelper.IsAndroid)
                {
                    await Navigator.Navigate<DashboardViewModel>();
                }
                else
                {
                    await Navigator.Navigate<MainIosViewModel>();
                }

                // Reset so that the next login screen's Initialize sets the flag again and clears
                // IsBusy.
                AppSettings.IsLoadingLoginPage = false;
            }
        }));

        /// <summary>
        /// These navigation commands are built at field initialization and use no view model state.
        /// </summary>
        private IMvxCommand _registerLinkClickCommand = new MvxAsyncCommand(() => Navigator.Navigate<RegisterEmailViewModel>());

        public IMvxCommand RegisterLinkClickCommand => _registerLinkClickCommand;

        private IMvxCommand _forgotPasswordClickCommand = new MvxAsyncCommand(() => Navigator.Navigate<ForgotPasswordViewModel>());

        public IMvxCommand ForgotPasswordClickCommand => _forgotPasswordClickCommand;

        /// <summary>
        /// Opens the menu flagged as coming from the login page.
        /// </summary>
        private IMvxCommand _showDropDownMenu = new MvxAsyncCommand(() => Navigator.Navigate<LoginMenuViewModel, LoginMenuParameter>(new LoginMenuParameter { IsLoginPage = true }));
        public IMvxCommand ShowDropDownMenu => _showDropDownMenu;

        #endregion

        #region Constructor

        public LoginViewModel(IAuthTokenRequestService requestTokenService, IMoveChooserService moveChooserService,
            IDialogService dialogService, IAccountService accountService, IUserProfileService userProfileService, ILanguageService languageService, INotificationService notificationService, IFingerprint fingerprint)
        {
            _requestTokenService = requestTokenService;
            _moveChooserService = moveChooserService;
            _dialogService = dialogService;
            _accountService = accountService;
            _userProfileService = userProfileService;
            _languageService = languageService;
            _notificationService = notificationService;
            _fingerprint = fingerprint;
            if (AppSettings.NeedToRememberEmail)
            {
                // Written to the field directly, bypassing the setter, so nothing is written back
                // to AppSettings or revalidated during construction.
                _email = AppSettings.Email;
            }

            if (DeviceHelper.IsAndroid)
            {
                // On Android the login menu is opened during construction; the returned task is
                // not awaited.
                Navigator.Navigate<LoginMenuViewModel>();
            }
        }

        #endregion //Constructor

        #region Methods Overrides

        /// <summary>
        /// Called before Initialize; the parameter is only stored here.
        /// </summary>
        public override void Prepare(LoginParameter parameter)
        {
            _parameter = parameter;
        }

        public override async Task Initialize()
        {
            await MonitorAppSettings(false);

            if (_parameter != null)
            {
                // An expired token maps to the key TokenExpired and any other reason to Error,
                // with the message as the value; for example, IsTokenExpired false and Message "x"
                // give (Error, x).
                string tokenExpirationString = _parameter.IsTokenExpired ? "TokenExpired" : "Error";
                ServiceError = new System.Collections.Generic.KeyValuePair<string, string>(tokenExpirationString, _parameter.Message);
            }

            // Only the first initialization after a reset sets the flag and clears IsBusy; a later
            // one while the flag is still true leaves IsBusy alone.
            if (!AppSettings.IsLoadingLoginPage)
            {
                AppSettings.IsLoadingLoginPage = true;
                IsBusy = false;
            }
        }

        /// <summary>
        /// All texts come from TextSource, so a language change refreshes every bound property.
        /// </summary>
        protected override Task OnCurrentLanguageChanged()
        {
            return RefreshData();
        }

        #endregion

        #region Private Helpers

        private Task RefreshData()
        {
            RaiseAllPropertiesChanged();
            return CompletedTask;
        }

        //Validation
        public override void AddValidationRules()
        {
            var RequiredPasswordText = TextSource.GetText("PROFILE_NEWPASSREQUIRED");
            var RequiredEmailText = TextSource.GetText("CLIENTUSER_EMAILCONFIRMREQUIRED");

            // Both rules are added together or not at all; if either text lookup returns null or
            // empty, neither field is required.
            if (!string.IsNullOrEmpty(RequiredPasswordText) && !string.IsNullOrEmpty(RequiredEmailText))
            {
                Validator.AddRequiredRule(() => Password, RequiredPasswordText);
                Validator.AddRequiredRule(() => Email, RequiredEmailText);
            }
        }

        /// <summary>
        /// base.Validate decides the result, and the rows are refreshed afterwards so their error
        /// display matches it.
        /// </summary>
        public override bool Validate()
        {
            var ret = base.Validate();
            RaiseValidationProperties();

            return ret;
        }


        private async Task PerformBiometricLogin()
        {
            // Title and reason are the localized texts shown in the biometric prompt.
            var request = new AuthenticationRequestConfiguration(TextSource.GetText("BIOMETRICS_AUTHENTICATION_TITLE"), TextSource.GetText("BIOMETRICS_AUTHENTICATION_REASON"));
            var result = await _fingerprint.AuthenticateAsync(request);

            if (result.Authenticated)
            {
                // The keys Email and Password must match those written by
                // SecurelyStoreCredentials; assigning through the setters also refreshes
                // validation and SignInText.
                Email = await SecureStorage.GetAsync("Email");
                Password = await SecureStorage.GetAsync("Password");
            }
        }
        private async Task SecurelyStoreCredentials()
        {
            await SecureStorage.SetAsync("Email", Email);
            await SecureStorage.SetAsync("Password", Password);
        }
        private async Task<string> GetLoginNotification()
        {
            return await _notificationService.GetExternalNotification();
        }


        /// <summary>
        /// Asks each row to refresh its validation state, then announces Items itself; because
        /// Items is rebuilt on each read, the view receives fresh rows.
        /// </summary>
        private void RaiseValidationProperties()
        {
            foreach (var item in Items)
            {
                item.RaiseValidationProperties();
            }

            RaisePropertyChanged(() => Items);
        }
        #endregion
    }
}
