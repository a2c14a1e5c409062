/*
 * Drives a change-password dialog made of three editable rows: current, new and confirm. The rows
 * read and write through lambdas into a ChangePasswordModel for the old and new passwords, and
 * into a separate field for the confirmation. Initialize must run before any member that touches
 * _changePasswordDto or Items, because both are created there. The Change command checks the rules
 * registered in AddValidationRules, asks the user to confirm, and runs PersistChanges through
 * LaunchServAction. It closes the view only when that call succeeds. The new-password row carries
 * a command that opens a tooltip listing the password rules.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile
{
    public class ChangePasswordViewModel : BaseViewModel
    {
        private readonly IUserProfileService _dataService;
        private readonly Contracts.IDialogService _dialogService;
        /// <summary>
        /// Created in Initialize, not in the constructor, so reading or setting OldPassword or
        /// NewPassword before Initialize throws a NullReferenceException.
        /// </summary>
        private ChangePasswordModel _changePasswordDto;
        /// <summary>
        /// Kept outside the model, so it is not part of what ChangePassword receives; it is used
        /// only by the Confirm rule.
        /// </summary>
        private string _confirm;
        private Item[] _items;

        public string Title
        {
            get { return TextSource.GetText("PROFILE_CHANGEPASSDLGHEADER"); }
        }

        public string ChangeLabel
        {
            get { return TextSource.GetText("EXPENSES_CHANGERECEIPTBTN"); }
        }

        public string NewPassword
        {
            get { return _changePasswordDto.NewPassword; }
            set
            {
                _changePasswordDto.NewPassword = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => NewPassword);
            }
        }

        public string OldPassword
        {
            get { return _changePasswordDto.OldPassword; }
            set
            {
                _changePasswordDto.OldPassword = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => OldPassword);
            }
        }

        public string Confirm
        {
            get { return _confirm; }
            set
            {
                _confirm = value;
                RemoveValidationError(value);
                RaisePropertyChanged(() => Confirm);
            }
        }

        public string RuleTitle
        {
            get { return TextSource.GetText("REGISTRATION_PASSRULETITLE"); }
        }

        public string Rule1
        {
            get { return "1. " + TextSource.GetText("REGISTRATION_PASSRULE1"); }
        }

        public string Rule2
        {
            get { return "2. " + TextSource.GetText("REGISTRATION_PASSRULE2"); }
        }

        public string Rule3
        {
            get { return "3. " + TextSource.GetText("REGISTRATION_PASSRULE3"); }
        }

        public string Rule4
        {
            get { return "4. " + TextSource.GetText("REGISTRATION_PASSRULE4"); }
        }

        public Item[] Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public ChangePasswordViewModel(IUserProfileService dataService, Contracts.IDialogService dialogService)
        {
            _dataService = dataService;
            _dialogService = dialogService;
        }

        public override async Task Initialize()
        {
            _changePasswordDto = new ChangePasswordModel();
            // Each row holds no text of its own: GetText and SetTextAction route through this view
            // model's properties, so edits reach the model and raise its notifications.
            // nameof(ChangePasswordModel.OldPassword) yields "OldPassword", the same key as the
            // view model property. ShowInfoCommand is read once here, so the row keeps that single
            // command instance.
            Items = new Item[]
            {
                new Item(this, nameof(ChangePasswordModel.OldPassword)) {
                    Title = TextSource.GetText("_MOBILE_CURRENTPASSWORD"),
                    SetTextAction = s => OldPassword = s,
                    GetText = () => OldPassword,
                    ItemType = ItemType.Password
                },
                new Item(this, nameof(NewPassword)) {
                    Title = TextSource.GetText("PROFILE_NEWPASS"),
                    SetTextAction = s => NewPassword = s,
                    GetText = () => NewPassword,
                    ItemType = ItemType.Info,
                    Command = ShowInfoCommand
                },
                new Item(this, nameof(Confirm)) {
                    Title = TextSource.GetText("_MOBILE_CONFIRM"),
                    SetTextAction = s => Confirm = s,
                    GetText = () => Confirm,
                    ItemType = ItemType.Password
                }
            };
            RaisePropertyChanged(() => Items);
            await CompletedTask;
        }

        public override void AddValidationRules()
        {
            // NewPassword ends up with two rules under the same name: required, and the password
            // policy check.
            Validator.AddRequiredRule(() => OldPassword, TextSource.GetText("PROFILE_NEWPASSREQUIRED"));
            Validator.AddRequiredRule(() => NewPassword, TextSource.GetText("PROFILE_NEWPASSREQUIRED"));
            Validator.AddRule(nameof(NewPassword), () =>
            {
                return MvvmValidation.RuleResult.Assert(DataValidationHelper.IsPasswordMatchPolicy(NewPassword), TextSource.GetText("PROFILE_NEWPASSINVALID"));
            });

            // String == is an ordinal, case-sensitive comparison. For example, NewPassword "Abc1"
            // with Confirm "abc1" fails, while two null values pass.
            Validator.AddRule(nameof(Confirm), () =>
            {
                return MvvmValidation.RuleResult.Assert(NewPassword == Confirm, TextSource.GetText("PROFILE_CONFIRMPASSREQUIRED"));
            });
        }

        /// <summary>
        /// The result is whatever the base validation returns. Every row is then told to re-raise
        /// its validation properties so the view refreshes. Items must already be set by
        /// Initialize, otherwise the loop throws.
        /// </summary>
        public override bool Validate()
        {
            var rc = base.Validate();

            foreach (var item in Items)
                item.RaiseValidationProperties();

            return rc;
        }

        private IMvxCommand _cancel;
        public IMvxCommand Cancel
        {
            get
            {
                // Created on first access and reused after that.
                _cancel = _cancel ?? new MvxCommand(async () => await Navigator.Close(this));
                return _cancel;
            }
        }

        private IMvxCommand _change;
        public IMvxCommand Change
        {
            get
            {

                // The order is local validation, then user confirmation, then the service call. A
                // failure at either of the first two steps returns early and leaves the view open.
                _change = _change ?? new MvxCommand(async () =>
                {
                    if (!Validate())
                        return;

                    if (!await _dialogService.ShowConfirmationDialogAsync(null,
                                                      TextSource.GetText("PROFILE_CHANGEPASSDLGQUESTION"),
                                                      TextSource.GetText("PROFILE_OKBUTTON"),
                                                      TextSource.GetText("CANCEL")))
                        return;

                    // PersistChanges is passed as a delegate, and the view closes only when it
                    // reports true.
                    if (await LaunchServAction(PersistChanges))
                        await Navigator.Close(this);
                });
                return _change;
            }
        }

        public string Rules
        {
            // Produces the title, a blank line, and then one numbered rule per line, e.g.
            // "title\n\n1. …\n2. …\n3. …\n4. …".
            get { return RuleTitle + "\n\n" + Rule1 + "\n" + Rule2 + "\n" + Rule3 + "\n" + Rule4; }
        }

        public IMvxCommand ShowInfoCommand
        {
            get
            {
                // Rules is read when the getter runs, so the tooltip text is fixed at that moment.
                // Each access builds a new command.
                var param = new TooltipParameter(Rules);
                return new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                });
            }
        }

        /// <summary>
        /// On SuccessResult, shows a message whose button action calls LogOut. On any other result,
        /// shows the service's notification with an OK button. Returns true only for SuccessResult,
        /// which is the flag Change uses to decide whether to close.
        /// </summary>
        private async Task<bool> PersistChanges()
        {
            var result = await _dataService.ChangePassword(_changePasswordDto);
            if (result.Result == Web.OperationResult.SuccessResult)
                await _dialogService.ShowConfirmationDialogAsync(null, TextSource.GetText("MYACCOUNT_PASSCHANGED"),
                                                           TextSource.GetText("MYACCOUNT_LOGOUT"),
                                                           null, () => LogOut());
            else
                await _dialogService.ShowConfirmationDialogAsync("", result.Notification, TextSource.GetText("_MOBILE_OK"));
            return result.Result == Web.OperationResult.SuccessResult;
        }

        /// <summary>
        /// Table row model that pairs a validation key with delegates into the owning view model.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            public Func<string> GetText;
            public Action<string> SetTextAction;

            public string Title { get; set; }
            public ICommand Command { get; set; }

            public string Text
            {
                // GetText must be assigned before Text is read. SetTextAction is invoked
                // null-conditionally, so without it a set only raises the notification.
                get { return GetText(); }
                set
                {
                    SetTextAction?.Invoke(value);

                    RaisePropertyChanged(() => Text);
                }
            }

            public ItemType ItemType { get; set; }

            public bool IsEditable => true;

            public Item(IValidatorOwner validatorOwner, string key) : base(validatorOwner, key, false) { }

            public void Clear()
            {
                // Goes through SetTextAction, so the bound property becomes an empty string rather
                // than null.
                Text = "";
            }
        }
    }
}
