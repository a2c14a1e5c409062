/*
 * Changes the user's email in two steps. Initialize creates the request and confirmation models
 * and the three form rows, so it must run before any property here is read. ChangeBtnClickCommand
 * validates the new address, its confirmation and the current password, sends the request and, on
 * success, asks for a code in an input dialog. SubmitBtnClickCommand sends that code, and when the
 * service accepts it a success dialog is shown and the screen closes.
 */
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile
{
    public class ChangeEmailViewModel : BaseViewModel
    {
        private readonly IUserProfileService _dataService;
        private readonly IDialogService _dialogService;

        /// <summary>
        /// NewEmail and Password both read and write this object, so it carries the typed values to
        /// ChangeEmail.
        /// </summary>
        private ChangeEmailModel _changeEmailDto;

        private ChangeEmailConfirmationModel _changeEmailConfirmationDto;

        /// <summary>
        /// Kept out of the request; it exists only for the match rule.
        /// </summary>
        private string _confirmEmail;

        private Item[] _items;

        /// <summary>
        /// Set from the input dialog after a successful change request and read by
        /// SubmitBtnClickCommand; it is null until then.
        /// </summary>
        private string code;

        public string ChangeLabel => TextSource.GetText("EXPENSES_CHANGERECEIPTBTN");

        public string Title => TextSource.GetText("PROFILE_EMAILDLGHEADER");

        public string NewEmail
        {
            get
            {
                return _changeEmailDto.NewEmail;
            }

            set
            {
                _changeEmailDto.NewEmail = value;
                RaisePropertyChanged(() => NewEmail);
            }
        }

        public string ConfirmEmail
        {
            get
            {
                return _confirmEmail;
            }

            set
            {
                _confirmEmail = value;
                RaisePropertyChanged(() => ConfirmEmail);
            }
        }

        public string ConfirmationCode
        {
            get
            {
                return _changeEmailConfirmationDto.ConfirmationCode;
            }

            set
            {
                _changeEmailConfirmationDto.ConfirmationCode = value;
                RaisePropertyChanged(() => ConfirmationCode);
            }
        }

        public string Password
        {
            get
            {
                return _changeEmailDto.Password;
            }

            set
            {
                _changeEmailDto.Password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        public Item[] Items
        {
            get { return _items; }
            // SetProperty raises the change only when a different array is assigned.
            set { SetProperty(ref _items, value); }
        }

        public ChangeEmailViewModel(IUserProfileService dataService, IDialogService dialogService)
        {
            _dataService = dataService;
            _dialogService = dialogService;
        }

        private IMvxCommand _cancel;
        public IMvxCommand CancelBtnClickCommand
        {
            get
            {
                return (_cancel = _cancel ?? new MvxCommand(async () => await Navigator.Close(this)));
            }
        }

        private IMvxCommand _change;
        public IMvxCommand ChangeBtnClickCommand
        {
            get
            {
                return _change
                    ?? (_change = new MvxCommand(async () =>
                    {
                        // The new address is checked and sent first, so the server mails the code
                        // to it; a refusal stays in ServiceError and no code is asked for.
                        if (!Validate())
                            return;
                        await LaunchServAction(() => _dataService.ChangeEmail(_changeEmailDto));
                        if (!ServiceSucceeded)
                            return;
                        // The entered text is only stored here; nothing is sent until
                        // SubmitBtnClickCommand runs.
                        code = await _dialogService.InputDialog(TextSource.GetText("_MOBILE_CONFIRM"), TextSource.GetText("_MOBILE_CONFIRM_INFO_MSG"));
                    }));
            }
        }

        private IMvxCommand _submit;
        public IMvxCommand SubmitBtnClickCommand
        {
            get
            {
                return _submit
                    ?? (_submit = new MvxCommand(async () =>
                    {
                        // The confirmation model gets the code from the most recent dialog, so
                        // Submit relies on Change having completed first.
                        _changeEmailConfirmationDto.ConfirmationCode = code;
                        // A code the server refuses changes nothing, so no success is shown.
                        if (!await _dataService.ConfirmEmail(_changeEmailConfirmationDto))
                            return;
                        await _dialogService.ShowConfirmationDialogAsync
                        (
                            TextSource.GetText("PROFILE_EMAILDLGHEADER"),
                            TextSource.GetText("PROFILE_EMAILCONFIRMSUCCESS"),
                            TextSource.GetText("COMMON_OK")
                        );
                        await Navigator.Close(this);
                    }));
            }
        }

        public override async Task Initialize()
        {
            _changeEmailDto = new ChangeEmailModel();
            _changeEmailConfirmationDto = new ChangeEmailConfirmationModel();

            // Row keys match the names the rules in AddValidationRules are registered under, which
            // ties each row to its errors.
            Items = new[]
            {
                new Item(this, "NewEmail")
                {
                    Title = TextSource.GetText("PROFILE_NEWEMAIL"),
                    SetTextAction = (s) => NewEmail = s,
                    GetText = () => NewEmail,
                    ItemType = ItemType.Email
                },
                new Item(this, "ConfirmEmail")
                {
                    Title = TextSource.GetText("_MOBILE_CONFIRM"),
                    SetTextAction = (s) => ConfirmEmail = s,
                    GetText = () => ConfirmEmail,
                    ItemType = ItemType.Email
                },
                new Item(this, "Password")
                {
                    Title = TextSource.GetText("_MOBILE_CURRENTPASSWORD"),
                    SetTextAction = (s) => Password = s,
                    GetText = () => Password,
                    ItemType = ItemType.Password
                }
            };

            await CompletedTask;
        }

        public override void AddValidationRules()
        {
            Validator.AddRule(
                "NewEmail", 
                () => RuleResult.Assert(NewEmail.IsEmail(), TextSource.GetText("PROFILE_NEWEMAILREQUIRED")));

            Validator.AddRule(
                "ConfirmEmail", 
                () => RuleResult.Assert(NewEmail == ConfirmEmail, TextSource.GetText("PROFILE_CONFIRMNEWEMAILREQUIRED")));

            // The password only has to be present; it travels in the same request as the new
            // address.
            Validator.AddRequiredRule(() => Password, TextSource.GetText("PROFILE_NEWPASSREQUIRED"));
        }

        /// <summary>
        /// The rows refresh after the rules run, so each shows the outcome of this check.
        /// </summary>
        public override bool Validate()
        {
            var isValid = base.Validate();

            foreach (var i in Items)
                i.RaiseValidationProperties();

            return isValid;
        }

        /// <summary>
        /// A text row whose Text reads and writes through the view model's properties by way of its
        /// delegates.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            public string Title { get; set; }

            public Func<string> GetText;

            public Action<string> SetTextAction;

            public string Text
            {
                get
                {
                    return GetText();
                }

                set
                {
                    SetTextAction?.Invoke(value);
                    RaisePropertyChanged(() => Text);
                }
            }

            public void Clear()
            {
                // Clearing goes through the setter, so the bound view model property is emptied as
                // well.
                Text = "";
            }

            /// <summary>
            /// Declared with new, which hides the inherited ItemType member; these rows use Email
            /// or Password.
            /// </summary>
            public new ItemType ItemType { get; set; }

            /// <summary>
            /// Every row on this form can be edited.
            /// </summary>
            public bool IsEditable => true;

            public Item(IValidatorOwner validatorOwner, string key)
                : base(validatorOwner, key)
            { }
        }
    }
}
