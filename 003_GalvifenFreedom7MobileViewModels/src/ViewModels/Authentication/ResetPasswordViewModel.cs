/*
 * Drives a password-reset form: the user answers a security question and types a new password
 * twice, and after a successful reset the app signs in with that password and opens the main
 * screen. Prepare builds the three editable Items and loads the request model. Each Item pushes
 * its text through SetTextAction into SecurityQuestionAnswer, NewPassword or Confirm. Each of
 * those setters clears its own error and asks every Item to refresh its validation state, so
 * Prepare must run before any setter or Validate. The update command validates, sends
 * _resetPasswordDto, and calls Login only when the reset call succeeded.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Ios;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class ResetPasswordViewModel:BaseViewModel
    {
        private readonly IAccountService _dataService;
        private readonly IAuthTokenRequestService _requestTokenService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Holds the email and security question from AppSettings.ResetPasswordRequestModel; it is
        /// null until Prepare runs, so reading Email or SecurityQuestion earlier throws
        /// NullReferenceException.
        /// </summary>
        private ResetPasswordRequestStep2Model _resetPasswordRequestDto;
        private readonly IMoveChooserService _moveChooserService;
        /// <summary>
        /// Collects the answer and the new password and is sent unchanged by the update command;
        /// the confirmation text lives in _confirm, outside this model.
        /// </summary>
        private ResetPasswordModel _resetPasswordDto;

        public IMvxCommand ShowDropDownMenu => _showDropDownMenu;

        /// <summary>
        /// Built once per instance when the field is initialised; it opens the login menu.
        /// </summary>
        private IMvxCommand _showDropDownMenu = new MvxAsyncCommand(() => Navigator.Navigate<LoginMenuViewModel>());
        
        public ResetPasswordViewModel(IAccountService dataService,IDialogService dialogService,
                IAuthTokenRequestService requestTokenService,IMoveChooserService moveChooserService)
        {
            _dataService = dataService;
            _dialogService = dialogService;
            _requestTokenService = requestTokenService;
            _moveChooserService = moveChooserService;

            _resetPasswordDto = new ResetPasswordModel();
        }

        #region Propery

        public string Description => TextSource.GetText("RESETPASS_DESCRIPTION");

        public string UpdatePasswordTitle => TextSource.GetText("RESETPASS_UPDPASSBTN");

        public string Title => TextSource.GetText("RESETPASS_HEADER");

        public string RuleTitle => TextSource.GetText("REGISTRATION_PASSRULETITLE");


        public string Rule1 => "1. " + TextSource.GetText("REGISTRATION_PASSRULE1");


        public string Rule2 => "2. " + TextSource.GetText("REGISTRATION_PASSRULE2");


        public string Rule3 => "3. " + TextSource.GetText("REGISTRATION_PASSRULE3");


        public string Rule4 => "4. " + TextSource.GetText("REGISTRATION_PASSRULE4");


        /// <summary>
        /// Joins the title, a blank line, then the four numbered rules one per line, as
        /// "Title\n\n1. …\n2. …\n3. …\n4. …"; ShowInfoCommand shows this text in its tooltip.
        /// </summary>
        public string Rules => RuleTitle + "\n\n" + Rule1 + "\n" + Rule2 + "\n" + Rule3 + "\n" + Rule4;


        public string Email => _resetPasswordRequestDto.Email;

        public string SecurityQuestion => _resetPasswordRequestDto.SecurityQuestion;

        /// <summary>
        /// Backed by _resetPasswordDto, so the typed answer is what ResetPassword sends.
        /// </summary>
        public string SecurityQuestionAnswer
        {
            get => _resetPasswordDto.SecurityQuestionAnswer;
            set
            {
                _resetPasswordDto.SecurityQuestionAnswer = value;
                RemoveValidationError(value, nameof(SecurityQuestionAnswer));
                RaisePropertyChanged(() => SecurityQuestionAnswer);
                // Iterates Items, which exists only after Prepare; refreshes the shown error state
                // of every field, since one change can affect another field's rule, such as the
                // Confirm match.
                RaiseVelidationProperties();
            }
        }


        public string NewPassword
        {
            get => _resetPasswordDto.NewPassword;
            set
            {
                _resetPasswordDto.NewPassword = value;
                RemoveValidationError(value, nameof(NewPassword));
                RaisePropertyChanged(() => NewPassword);
                RaiseVelidationProperties();
            }
        }

     

        private string _confirm;

        
        public string Confirm
        {
            get => _confirm;
            set
            {
                _confirm = value;
                RemoveValidationError(value, nameof(Confirm));
                SetProperty(ref _confirm, value);
                RaiseVelidationProperties();
            }
        }



        /// <summary>
        /// Filled by Prepare in the order answer, new password, confirm; Prepare relies on element
        /// 0 being the answer field when it sets the question hint.
        /// </summary>
        public Item[] Items { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Each required rule fails on a null or empty value, and the policy and match rules add a
        /// second check to NewPassword and Confirm.
        /// </summary>
        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => NewPassword, TextSource.GetText("RESETPASS_NEWPASSREQUIRED"));
            Validator.AddRequiredRule(() => SecurityQuestionAnswer, TextSource.GetText("RESETPASS_SECURANSWERREQUIRED"));
            Validator.AddRequiredRule(() => Confirm, TextSource.GetText("RESETPASS_CONFIRMPASSREQUIRED"));

            Validator.AddRule(nameof(NewPassword), () =>
            {
                return RuleResult.Assert(DataValidationHelper.IsPasswordMatchPolicy(NewPassword), TextSource.GetText("RESETPASS_NEWPASSINVALID"));
            });

            Validator.AddRule(() => Confirm, () =>
            {
                // Passes when both fields are empty, leaving that case to the required rules, or
                // when they are equal; NewPassword "abc1" with Confirm null gives false || false
                // and shows the mismatch text.
                return RuleResult.Assert((string.IsNullOrEmpty(NewPassword) && string.IsNullOrEmpty(Confirm)) || NewPassword == Confirm, TextSource.GetText("RESETPASS_PASSNOTMATCH"));
            });
        }


        private IMvxCommand _update;
        /// <summary>
        /// Created on first read and reused; nothing is sent when Validate fails, so the user sees
        /// the field errors instead.
        /// </summary>
        public IMvxCommand UpdatePasswordBtnClickCommand => _update ??= new MvxAsyncCommand(async () =>
                                                                   {
                                                                       if (Validate())
                                                                       {
                                                                           await LaunchServAction(async () =>
                                                                                                               {
                                                                                                                   await _dataService
                                                                                                                              .ResetPassword(_resetPasswordDto);
                                                                                                               });
                                                                           // With a failed reset the user stays on this form
                                                                           // and no token is requested.
                                                                           if (ServiceSucceeded)
                                                                           {
                                                                               // The sign-in step runs without the loader used for
                                                                               // the reset call above.
                                                                               await LaunchServAction(Login, false);
                                                                           }
                                                                       }
                                                                   });

        /// <summary>
        /// Requests a token with the request model's email and the newly chosen password, then
        /// takes the first move flagged IsCurrent. When the list is null or has no current move,
        /// CurrentMove is set to null and no navigation happens.
        /// </summary>
        private async Task Login()
        {
            await _requestTokenService.RequestToken(Email, NewPassword);
            var move = (await _moveChooserService.GetAllMoves())?.FirstOrDefault(m => m.IsCurrent);
            AppSettings.CurrentMove = move;
            if (move != null)
            {
                // Android opens the dashboard directly; any other platform opens the iOS main view
                // model.
                if (DeviceHelper.IsAndroid)
                {
                    await Navigator.Navigate<DashboardViewModel>();
                }
                else
                {
                    await Navigator.Navigate<MainIosViewModel>();
                }
            }
        }


        /// <summary>
        /// Runs the base validation first so the rule results exist, then refreshes every Item so
        /// their error state matches the new result.
        /// </summary>
        public override bool Validate()
        {
            var isValid=base.Validate();
            RaiseVelidationProperties();
            return isValid;
        }

        private void RaiseVelidationProperties()
        {
            foreach (var item in Items)
            {
                item.RaiseValidationProperties();
            }
        }


        /// <summary>
        /// Must run before any property setter, Validate or Email read, because those use Items or
        /// _resetPasswordRequestDto created here.
        /// </summary>
        public override void Prepare()
        {
            Items = new Item[]
            {
                new Item(this, nameof(SecurityQuestionAnswer))
                {
                    Hint=null,
                    SetTextAction=s=>SecurityQuestionAnswer=s,
                    HasTooltip=false
                },
                new Item(this, nameof(NewPassword))
                {
                    Hint = TextSource.GetText("RESETPASS_NEWPASS"),
                    SetTextAction=s=>NewPassword=s,
                    HasTooltip=true,
                    ShowInfoCommand = ShowInfoCommand,
                    IsEncrypted = true
                },
                new Item(this, nameof(Confirm))
                {
                    Hint = TextSource.GetText("RESETPASS_CONFIRMNEWPASS"),
                    SetTextAction=s=>Confirm=s,
                    HasTooltip=false,
                    IsEncrypted = true
                }

            };
            _resetPasswordRequestDto = AppSettings.ResetPasswordRequestModel;
            // The answer field shows the security question itself as its placeholder, replacing
            // the null hint set above.
            Items.ElementAt(0).Hint = _resetPasswordRequestDto.SecurityQuestion;
        }

        /// <summary>
        /// Builds a new command on every read, capturing the Rules text at that moment; the
        /// NewPassword item receives it once, in Prepare.
        /// </summary>
        public IMvxCommand ShowInfoCommand
        {
            get
            {
                var param=new TooltipParameter(Rules);
                return new MvxAsyncCommand(() =>
                {
                    return Navigator.Navigate<TooltipViewModel, TooltipParameter>(param);
                });
            }
        }

        #endregion

        #region inner

        /// <summary>
        /// A form row bound to one property key of the owning view model; it keeps its own text
        /// copy and forwards every change to the owner.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            #region  Properties

            public ICommand ShowInfoCommand { get; set; }

            public bool HasTooltip { get; set; }

            public bool IsEncrypted { get; set; }

            private string _hint;
            public string Hint
            {
                get => _hint;
                set => SetProperty(ref _hint, value);
            }

            private string _text;
            public  string Text
            {
                get => _text;
                set
                {
                    _text = value;
                    // Throws if SetTextAction is null; every Item built in Prepare sets it, and
                    // the owner's setter then runs validation for that field.
                    SetTextAction(value);
                    RaisePropertyChanged(() => Text);
                }
            }

            /// <summary>
            /// Assigning through Text rather than _text also clears the owner's property and its
            /// validation error.
            /// </summary>
            public  void Clear()
            {
                Text = "";
            }

            public bool IsEditable => true;

            #endregion

            #region Fields

            public Action<string> SetTextAction;

            #endregion

            public Item(IValidatorOwner parent, string key) : base(parent, key)
            {
            }
        }

        #endregion
    }
}
