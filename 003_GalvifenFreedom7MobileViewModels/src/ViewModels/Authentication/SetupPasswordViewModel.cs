/*
 * Runs the password step of registration: the user picks a security question, answers it and sets
 * a password twice. All of this lands in a ConfirmMoveRegistrationModel taken from AppSettings or
 * newly created. Initialize loads the questions into Questions, whose selection callback copies
 * the chosen id into the model. Items is rebuilt on every read, and each Item reads and writes
 * through delegates into this view model's properties, so no text is held twice. The next command
 * validates, submits the model through SetupPassword and, when that returns true, makes the
 * registration email the sign-in email, drops the registration keys and opens the login screen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmValidation;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class SetupPasswordViewModel:BottomNavigationViewModel
    {
        #region Props

        /// <summary>
        /// A selection whose Id equals this value fails the Questions rule, so it counts as no
        /// question chosen.
        /// </summary>
        public const int EmptyValueKey = 0;

        private readonly IAccountService _accountService;

        public string Title => TextSource.GetText("REGISTRATION_PASSHEADER");



        /// <summary>
        /// Shared by Password, Answer and DictionaryItem_SelectItem; the confirmation text is kept
        /// apart in _confirmPassword and is not part of what SetupPassword receives.
        /// </summary>
        private ConfirmMoveRegistrationModel _dto;
        public ConfirmMoveRegistrationModel SetupPasswordDto
        {
            get => _dto;
            set
            {
                _dto = value;
                RaisePropertyChanged(() => SetupPasswordDto);
            }
        }

        /// <summary>
        /// Reads and writes _dto directly, so the typed password is what SetupPassword sends.
        /// </summary>
        public string Password
        {
            get => _dto.Password;
            set
            {
                _dto.Password = value;
                RemoveValidationError(value,nameof(Password));
                RaisePropertyChanged(() => Password);
            }
        }

        private string _confirmPassword;

        public string ConfirmPassword 
        {
            get => _confirmPassword;
            set
            {
                _confirmPassword = value;
                RemoveValidationError(value,nameof(ConfirmPassword));
                RaisePropertyChanged(() => ConfirmPassword);
            }
        }


        private SelectableListModel<DictionaryItemModel> _questions;
        public SelectableListModel<DictionaryItemModel> Questions
        {
            get => _questions;
            set
            {
                _questions = value;
                RaisePropertyChanged(() => Questions);
                // Also raised for Items because the select row reads this list through GetDicts,
                // so the view must refetch the rows to see it.
                RaisePropertyChanged(() => Items);
            }
        }
        

        public string Answer
        {
            get => _dto.SecurityQuestionAnswer;
            set
            {
                _dto.SecurityQuestionAnswer = value;
                RemoveValidationError(value, nameof(Answer));
                RaisePropertyChanged(() => Answer);
            }
        }


        public string RuleTitle => TextSource.GetText("REGISTRATION_PASSRULETITLE");


        public string Rule1 => "1. " + TextSource.GetText("REGISTRATION_PASSRULE1");


        public string Rule2 => "2. " + TextSource.GetText("REGISTRATION_PASSRULE2");


        public string Rule3 => "3. " + TextSource.GetText("REGISTRATION_PASSRULE3");


        public string Rule4 => "4. " + TextSource.GetText("REGISTRATION_PASSRULE4");


        public string EmptyValue => TextSource.GetText("COMMON_DROPDOWNHINT");

        /// <summary>
        /// Each read builds new Item objects; the rows carry no text of their own, since GetText
        /// and SetText reach back into Password, ConfirmPassword and Answer, and the select row
        /// reaches Questions.
        /// </summary>
        public Item[] Items => new Item[]
        {
            new Item(this, nameof(Password))
            {
                Hint = TextSource.GetText("REGISTRATION_PASSWORD"),
                GetText=() => Password, SetText=s => Password=s,
                ItemType=ItemType.Password,
                Command=ShowInfoCommand
            },
            new Item(this, nameof(ConfirmPassword))
            {
                Hint = TextSource.GetText("REGISTRATION_PASSCONFIRM"),
                GetText=() => ConfirmPassword, SetText=s => ConfirmPassword=s,
                ItemType=ItemType.Confirm
            },
             new Item(this, nameof(Questions))
            {
                Hint = TextSource.GetText("REGISTRATION_SECURQUESTION"),
                ItemType=ItemType.Select,
                GetDicts=()=>Questions
            },
              new Item(this, nameof(Answer))
            {
                Hint = TextSource.GetText("REGISTRATION_SECURANSWER"),
                GetText=() => Answer, SetText=s => Answer=s,
                ItemType=ItemType.Text
            },
        };

        #endregion

        #region CTORs

        public SetupPasswordViewModel(IAccountService accountService)
        {
            _accountService = accountService;

            // Keeps any model already stored in AppSettings, so values entered earlier in
            // registration travel with it.
            _dto = AppSettings.ConfirmMoveRegistrationModel ?? new ConfirmMoveRegistrationModel();
        }

        /// <summary>
        /// Loads the security questions before the view is used; a failed load leaves Questions
        /// null.
        /// </summary>
        public override async Task Initialize()
        {
            await StartAsync();
        }

        #endregion

        #region Commands

        private IMvxCommand _nextCommand;
        /// <summary>
        /// Created on first read and reused; nothing is sent when Validate fails.
        /// </summary>
        public override IMvxCommand RightNavigationClickCommand => _nextCommand ??= new MvxAsyncCommand(async () =>
                                                                   {
                                                                       if (Validate())
                                                                       {
                                                                           var res = await LaunchServAction(() =>
                                                                                                            _accountService.SetupPassword(_dto));
                                                                           // Only a true result moves on; otherwise the
                                                                           // registration keys stay and the user remains here.
                                                                           if (res)
                                                                           {
                                                                               // Makes the address used during registration the one
                                                                               // the login screen starts with.
                                                                               AppSettings.Email = AppSettings.RegistrationEmail;
                                                                               // The registration is over: its code must not follow a later move added when signed in.
                                                                               AppSettings.RemoveRegistrationKeys();
                                                                               await Navigator.Navigate<LoginViewModel>();
                                                                           }
                                                                       }
                                                                   });

        /// <summary>
        /// Builds a new command on every read; it closes this view model.
        /// </summary>
        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(async () =>
                                                  {
                                                      await Navigator.Close(this);
                                                  });
        #endregion

        #region Methods

        public override void AddValidationRules()
        {
            // Questions is null until StartAsync loads it; if the load fails or returns null, this
            // rule reports that no question is chosen.
            Validator.AddRule(nameof(Questions), () =>
            {
                return RuleResult.Assert(Questions?.Selected != null && Questions.Selected.Id != EmptyValueKey, TextSource.GetText("PROFILE_SECURQUESTREQUIRED"));
            });
            // Required rules fail on a null or empty value.
            Validator.AddRequiredRule(()=>Answer, TextSource.GetText("REGISTRATION_SECURANSWERREQUIRED"));

            Validator.AddRequiredRule(()=>Password, TextSource.GetText("REGISTRATION_PASSREQUIRED"));
            // Adds the policy check on top of the required rule, so an empty password may report
            // both messages.
            Validator.AddRule(nameof(Password), () => RuleResult.Assert(DataValidationHelper.IsPasswordMatchPolicy(Password), TextSource.GetText("REGISTRATION_PASSINVALID")));

            Validator.AddRequiredRule(()=>ConfirmPassword, TextSource.GetText("REGISTRATION_PASSCONFIRMREQUIRED"));
            // Plain equality: Password "abc1" and ConfirmPassword "abc2" fail, and two nulls pass
            // here but are caught by the required rule above.
            Validator.AddRule(nameof(ConfirmPassword), () => RuleResult.Assert(Password==ConfirmPassword, TextSource.GetText("REGISTRATION_PASSNOTMATCH")));
     
        }

        /// <summary>
        /// Runs the base validation, then refreshes the rows so their error state matches the
        /// result.
        /// </summary>
        public override bool Validate()
        {
            var ok=base.Validate();
            RaiseVelidationProperties();
            return ok;
        }

        /// <summary>
        /// Raising Items afterwards makes the view fetch a new row set.
        /// </summary>
        private void RaiseVelidationProperties()
        {
            foreach (var item in Items)
            {
                item.RaiseValidationProperties();
            }
            RaisePropertyChanged(() => Items);
        }



        /// <summary>
        /// A null result from the service call leaves Questions unset, so the Questions rule later
        /// fails.
        /// </summary>
        private async Task StartAsync()
        {
            var questions = await LaunchServAction(() => _accountService.GetSecurityQuestions());
            if (questions != null)
            {
                // Maps each question to a dictionary entry keyed by its id, which is the value
                // later compared with EmptyValueKey; a question picked is copied into the model.
                Questions = new SelectableListModel<DictionaryItemModel>(questions.Select(ms => new DictionaryItemModel(ms.SecurityQuestionId, ms.SecurityQuestion)).ToList(), DictionaryItem_SelectItem);
            }
        }
        #endregion

        #region inner

        public string Rules => RuleTitle + "\n\n" + Rule1 + "\n" + Rule2 + "\n" + Rule3 + "\n" + Rule4;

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

        /// <summary>
        /// Selection callback: copies the id into the model and clears the Questions error; an id
        /// equal to EmptyValueKey still fails on the next Validate.
        /// </summary>
        private void DictionaryItem_SelectItem(DictionaryItemModel st)
        {
            _dto.SecurityQuestionId = st.Id;
            RemoveValidationError(st.Id, nameof(Questions));
        }

        /// <summary>
        /// A form row bound to one owner property key; text rows use GetText and SetText, and the
        /// question row uses GetDicts.
        /// </summary>
        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            #region Props

            private string _hint;
            public string Hint
            {
                get => _hint;
                set => SetProperty(ref _hint, value);
            }

            public Func<string> GetText;
            public Action<string> SetText;
            public Func<SelectableListModel<DictionaryItemModel>> GetDicts;
            /// <summary>
            /// Calls GetDicts with no null check, so it is only meant for the select row.
            /// </summary>
            public SelectableListModel<DictionaryItemModel> Dicts => GetDicts();


            public string Text
            {
                // Returns null for the select row, which has no GetText.
                get => GetText?.Invoke();
                set
                {
                    // Without SetText the value is dropped, but PropertyChanged is still raised.
                    SetText?.Invoke(value);
                    RaisePropertyChanged(() => Text);
                }
            }

            public void Clear()
            {
                // The select row resets the list's selection instead of clearing text; every other
                // row clears its text and, through SetText, the owner's property.
                if(GetDicts!=null)
                {
                    GetDicts().SelectDefault();
                }
                else
                {
                    Text = "";
                }
            }
            

            public string Title { get; set; }

            public bool IsEditable => true;

            public string PasswordInfo { get; set; }

            public ICommand Command { get; set; }

            /// <summary>
            /// Chooses how the row is shown: Password, Confirm, Select or Text.
            /// </summary>
            public ItemType ItemType { get; set; }

            #endregion

            public Item(IValidatorOwner parent, string key) : base(parent, key)
            {
            }
        }
        #endregion
    }
}
