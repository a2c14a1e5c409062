/*
 * Drives the second step of password recovery: the user types a confirmation code into a single
 * editable Item, and submitting checks the code with the account service and then confirms the
 * reset. Initialize builds the Item, whose SetTextAction writes into ConfirmationCode, which lives
 * in the ResetPasswordCheckModel sent to the service. The submit command first runs the
 * required-code rule, then calls CheckConfirmationCode and passes the returned Id to
 * ResetPasswordRequestStep3. It navigates to login only when that call returns true. Validate
 * refreshes each Item's error state after the base check, so Items must already exist, meaning
 * Initialize has run.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class ForgotPasswordConfirmViewModel : BottomNavigationViewModel
    {
        private IMvxCommand _submitClickCommand;
        private IMvxCommand _cancelClickCommand;
        private readonly IAccountService _accountService;
        /// <summary>
        /// Holds the code typed by the user; this same instance is sent to CheckConfirmationCode,
        /// so ConfirmationCode reads and writes straight through to it.
        /// </summary>
        private ResetPasswordCheckModel _checkModel;

        private IMvxCommand _showDropDownMenu = new MvxAsyncCommand(() =>
            Navigator.Navigate<LoginMenuViewModel>());

        public ForgotPasswordConfirmViewModel(IAccountService accountService)
        {
            _accountService = accountService;
            _checkModel = new ResetPasswordCheckModel();
        }

        public override void AddValidationRules()
        {
            // Fails with the localized message only when the code is null or empty;
            // whitespace-only text passes this rule.
            Validator.AddRule(nameof(ConfirmationCode),
                () => RuleResult.Assert(!string.IsNullOrEmpty(ConfirmationCode), TextSource.GetText("PROFILE_EMAILCONFCODEREQUIRED")));
        }

        public override async Task Initialize()
        {
            // Items stays null until this runs, and Validate iterates it, so validation before
            // Initialize would throw.
            Items = new[]
            {
                new Item(this, nameof(ConfirmationCode))
                {
                    Hint = TextSource.GetText("MOBILE_LOGIN_CONFIRMATIONCODE"),
                    SetTextAction = s => ConfirmationCode = s
                },
            };
            await CompletedTask;
        }

        public string Title => TextSource.GetText("LOGIN_FORGOTPASS");

        public string DidntGetTheEmail => TextSource.GetText("RESETPASS_CONFIRMCODEINSTRUCTIONTITLE");
        public string CheckYourSpam => TextSource.GetText("RESETPASS_CONFIRMCODEINSTRUCTION1");
        public string CancelAndStartForgotPassword => "2. " + TextSource.GetText("RESETPASS_CONFIRMCODEINSTRUCTION2");

        public string ConfirmationCode
        {
            get => _checkModel.ConfirmationCode;
            set
            {
                _checkModel.ConfirmationCode = value;
                RaisePropertyChanged(() => ConfirmationCode);
            }
        }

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

                               try
                               {
                                   var accountStep2Resp = await _accountService.CheckConfirmationCode(_checkModel);
                                   // The Id from the code check ties this call to the same reset
                                   // request; a false or null result leaves the user on this
                                   // screen with no message.
                                   var confirmed = await _accountService.ResetPasswordRequestStep3(accountStep2Resp.Id);
                                   if (confirmed is true)
                                   {
                                       Navigator.Navigate<LoginViewModel>();

                                   }
                               }
                               catch (Exception ex)
                               {
                                   // A failed call or an empty code-check response is shown as the
                                   // screen's error instead of escaping this async void handler.
                                   OnError(this, new ErrorEventArgs { Exception = ex });
                               }

                           }));
            }
        }

        public override IMvxCommand LeftNavigationClickCommand
        {
            get
            {
                return _cancelClickCommand ?? (_cancelClickCommand = new MvxCommand(async () =>
                           {
                               await Navigator.Navigate<LoginViewModel>();

                           }));
            }
        }

        public Item[] Items { get; private set; }

        public override bool Validate()
        {

            var result = base.Validate();

            // Pushes the new error state to each bound field after the base check has filled in
            // the results.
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

        public IMvxCommand ShowDropDownMenu => _showDropDownMenu;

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
                    // Text is first set; it runs before the change notification, so the owning
                    // property already holds the value when bindings refresh.
                    SetTextAction(value);
                    RaisePropertyChanged(() => Text);
                }
            }

            public Action<string> SetTextAction;

            public Item(IValidatorOwner parent, string key) : base(parent, key, false)
            {
            }

            /// <summary>
            /// Clearing routes an empty string through SetTextAction too, so ConfirmationCode
            /// becomes empty and fails the required rule on the next validation.
            /// </summary>
            public void Clear()
            {
                Text = "";
            }
        }

    }
}
