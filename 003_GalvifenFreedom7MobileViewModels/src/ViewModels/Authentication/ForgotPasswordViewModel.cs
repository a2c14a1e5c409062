/*
 * Drives the first step of password recovery: the user enters an email, passes a reCAPTCHA dialog,
 * and the account service is asked to send a reset. The constructor subscribes to
 * RecaptchaChangedMessage and keeps the token so ViewDestroy can unsubscribe; each message clears
 * the Captcha error. Initialize resets the shared AppSettings.RecaptchaToken and builds the single
 * email Item that writes into the ForgotPasswordModel sent to RequestPasswordReset. Submitting
 * runs the email rule and stores the dialog's token in AppSettings. It stops with a Captcha error
 * if that token is empty, and otherwise sets Succeed from the service call.
 * MoveToForgotPasswordConfirmViewModel leads on to entering the emailed code.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Microsoft.AppCenter.Analytics;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmValidation;
using Xamarin.Essentials;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class ForgotPasswordViewModel : BottomNavigationViewModel
    {
        private ForgotPasswordModel _dto;
        /// <summary>
        /// Kept so ViewDestroy can end the subscription made in the constructor.
        /// </summary>
        private MvxSubscriptionToken _recaptchaToken;
        private IMvxCommand _submitClickCommand;
        private readonly IDialogService _dialogService;
        private readonly IAccountService _accountService;
        private IMvxCommand _goToLoginCommand;
        private bool _succeed;
        private IMvxCommand _moveToForgotPasswordConfirmViewModel;
        private IMvxCommand _showDropDownMenu = new MvxAsyncCommand(() =>
            Navigator.Navigate<LoginMenuViewModel>());

        public ForgotPasswordViewModel(IAccountService accountService,IDialogService dialogService)
        {
            _dialogService = dialogService;
            _accountService = accountService;
            _dto = new ForgotPasswordModel();
            _recaptchaToken = Messenger.Subscribe<RecaptchaChangedMessage>(async message =>
            {
                await OnRecaptchaChangedMessage(message);
            });
               
        }

        public override async Task Initialize()
        {
            // Clears any token left in the shared setting, so the captcha state starts from empty
            // on each visit to this screen.
            AppSettings.RecaptchaToken = string.Empty;
            Items = new[]
            {
                new Item(this, nameof(Email))
                {
                    Hint = TextSource.GetText("LOGIN_EMAIL"),
                    SetTextAction = s => Email = s
                }
                
            };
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

        public string Title => TextSource.GetText("LOGIN_FORGOTPASS");

        /// <summary>
        /// With CurrentLanguage set to "de", this gives the configured base URL followed by
        /// "?language=de".
        /// </summary>
        public string RecaptchaUrl => $"{Services.Constants.UrlConstants.RecaptchaUrl}?language={AppSettings.CurrentLanguage}";

        public string Email
        {
            get => _dto.Email;
            set
            {
                _dto.Email = value;
                // Clears the Email error as the user types, then refreshes each Item so the bound
                // field drops its error display.
                RemoveValidationError(value, nameof(Email));
                RaisePropertyChanged(() => Email);
                RaiseValidationProperties();
            }
        }

        public Item[] Items { get; private set; }

        public override IMvxCommand RightNavigationClickCommand
        {
            get
            {
                return _submitClickCommand ?? (_submitClickCommand = new MvxCommand(async () =>
                           {

                               var validationResult = ValidateAsync();
                               if (!validationResult.IsValid)
                               {
                                   return;
                               }
                               // The dialog's result goes into the shared setting, which
                               // ValidateReCaptcha then reads; a null or empty result stops the
                               // submit before any service call.
                               AppSettings.RecaptchaToken = await _dialogService.ShowRecaptcha(RecaptchaUrl);
                               if (!ValidateReCaptcha())
                               {
                                   return;
                               }


                               // Succeed is set only after the request succeeds. If the service
                               // throws, its error is shown and Succeed stays false.
                               await LaunchServAction(() => _accountService.RequestPasswordReset(_dto));
                               Succeed = ServiceSucceeded;

                           }));
            }
        }

        public override IMvxCommand LeftNavigationClickCommand
        {
            get
            {
                return _goToLoginCommand ?? (_goToLoginCommand = new MvxAsyncCommand(async () =>
                           {
                               await Navigator.Navigate<LoginViewModel>();
                           }));
            }
        }

        public bool Succeed
        {
            get => _succeed;
            set
            {
                _succeed = value;
                RaisePropertyChanged(() => Succeed);
            }
        }

        public IMvxCommand RightNavigationClickCommandiOS
        {
            get
            {
                // Shares the _submitClickCommand field with RightNavigationClickCommand, so
                // whichever property is read first creates the one command both return; both
                // lambdas run the same steps.
                return _submitClickCommand ?? (_submitClickCommand = new MvxCommand(async () =>
                {

                    var validationResult = ValidateAsync();
                    if (!validationResult.IsValid)
                    {
                        return;
                    }
                    AppSettings.RecaptchaToken = await _dialogService.ShowRecaptcha(RecaptchaUrl);
                    if (!ValidateReCaptcha())
                    {
                        return;
                    }


                    await LaunchServAction(() => _accountService.RequestPasswordReset(_dto));
                    Succeed = ServiceSucceeded;

                }));
            }
        }

        /// <summary>
        /// Leads to the screen where the emailed code is entered; nothing from this screen is
        /// passed along.
        /// </summary>
        public IMvxCommand MoveToForgotPasswordConfirmViewModel => _moveToForgotPasswordConfirmViewModel ?? (_moveToForgotPasswordConfirmViewModel = new MvxCommand(async () =>
        {
            await Navigator.Navigate<ForgotPasswordConfirmViewModel>();

        }));
        public IMvxCommand ShowDropDownMenu => _showDropDownMenu;

        public override string LeftNavigationLabel => TextSource.GetText("REGISTRATION_BACKBTN");

        public override void AddValidationRules()
        {
            // The email format check is left to DataValidationHelper.IsEmail; a failure shows the
            // localized invalid-email text.
            Validator.AddRule(nameof(Email), () => RuleResult.Assert(DataValidationHelper.IsEmail(Email), TextSource.GetText("RESETPASS_EMAILISINVALID")));
        }

        private bool ValidateReCaptcha()
        {

            if (string.IsNullOrEmpty(AppSettings.RecaptchaToken))
            {
                // The "Captcha" key is the one OnRecaptchaChangedMessage removes, so a later
                // captcha change clears this error.
                ValidationErrors.Add("Captcha", TextSource.GetText("_MOBILE_VALIDATECAPTCHA"));
                return false;
            }

            return true;
        }

        public override bool Validate()
        {
            var result = base.Validate();

            RaiseValidationProperties();

            return result;
        }

        private void RaiseValidationProperties()
        {
            foreach (var item in Items)
            {
                item.RaiseValidationProperties();
            }
        }

        private async Task OnRecaptchaChangedMessage(RecaptchaChangedMessage message)
        {
            // Only the Captcha key is affected; any Email error is left as it is.
            RemoveValidationError((decimal?)0, "Captcha");
            await CompletedTask;
        }

        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            private string _hint;
            private string _text;

            public bool IsEditable => true;

            public string Hint
            {
                get => _hint;
                set
                {
                    _hint = value;
                    RaisePropertyChanged(() => Hint);
                }
            }

            public string Text
            {
                get => _text;
                set
                {
                    _text = value;
                    // SetTextAction is invoked without a null check, so it must be assigned before
                    // Text is first set; it runs before the change notification, so Email already
                    // holds the value when bindings refresh.
                    SetTextAction(value);
                    RaisePropertyChanged(() => Text);
                }
            }

            public Action<string> SetTextAction;

            public Item(IValidatorOwner parent, string key) : base(parent, key, false)
            {
            }

            /// <summary>
            /// Clearing routes an empty string through SetTextAction, so Email is emptied as well
            /// and its error is refreshed through the Email setter.
            /// </summary>
            public void Clear()
            {
                Text = "";
            }
        }

    }
}
