/*
 * Collects first name, last name, move number and a date into one MoveInfoSendModel, and each
 * field property reads and writes that model directly. The forward command validates the fields
 * and sends the model to the account service. On success it stores the returned move and a
 * confirmation model that holds this same instance, then calls the overridable NavigateNext. The
 * constructor reloads that stored model, so reopening the screen shows the entries again. The
 * Items rows expose the fields to table-style views and refresh their validation state whenever a
 * field changes.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross.Commands;
using MvvmValidation;
using System.Linq.Expressions;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class RegisterMoveViewModel : BottomNavigationViewModel
    {
        public string Title
        {
            get { return TextSource.GetText("REGISTRATION_MOVEREGHEADER"); }
        }

        public string MoveNumberInstruction
        {
            get { return TextSource.GetText("REGISTRATION_MOVENUMBERINSTR"); }
        }

        /// <summary>
        /// Backs every field property below; assigning RegisterMoveDto changes what those
        /// properties read and write.
        /// </summary>
        private MoveInfoSendModel _dto;
        public MoveInfoSendModel RegisterMoveDto
        {
            get { return _dto; }
            set
            {
                _dto = value;
                RaisePropertyChanged(() => RegisterMoveDto);
            }
        }

        public string FirstName
        {
            // Dereferences _dto without a check; the constructor guarantees it is not null.
            get { return _dto.FirstName; }
            set
            {
                _dto.FirstName = value;
                RemoveValidationError(value, nameof(FirstName));
                RaisePropertyChanged(() => FirstName);
                RaiseValidationProperties();
            }
        }

        public string LastName
        {
            get { return _dto.LastName; }
            set
            {
                _dto.LastName = value;
                RemoveValidationError(value, nameof(LastName));
                RaisePropertyChanged(() => LastName);
                RaiseValidationProperties();
            }
        }

        public string MoveNumber
        {
            get { return _dto.MoveNumber; }
            set
            {
                _dto.MoveNumber = value;
                RemoveValidationError(value, nameof(MoveNumber));
                RaisePropertyChanged(() => MoveNumber);
                RaiseValidationProperties();
            }
        }

        public DateTimeOffset? COSDate
        {
            get { return _dto.COSDate; }
            set
            {
                _dto.COSDate = value;
                // Like the other field setters, this clears the error for its own key and then
                // refreshes every row.
                RemoveValidationError(value, nameof(COSDate));
                RaisePropertyChanged(() => COSDate);
                RaiseValidationProperties();
            }
        }
        public string COSDateLabel
        {
            get { return TextSource.GetText("REGISTRATION_COSDATE"); }
        }

        private Item[] _items;
        public Item[] Items
        {
            get
            {
                // The array is built on the first read and reused afterwards, so
                // RaiseValidationProperties works on the same rows that are displayed.
                return _items ?? (_items = new Item[]
                {
                    new Item(this, nameof(FirstName))
                    {
                        // Hints here are stored strings assigned once when the array is built;
                        // they are not re-read later.
                        Hint = TextSource.GetText("CLIENTUSER_FIRSTNAME"),
                        GetText = () => FirstName,
                        SetText = s => FirstName = s,
                        ItemType = ItemType.Text
                    },
                    new Item(this, nameof(LastName))
                    {
                        Hint = TextSource.GetText("CLIENTUSER_LASTNAME"),
                        GetText = () => LastName,
                        SetText = s => LastName = s,
                        ItemType = ItemType.Text
                    },
                    new Item(this, nameof(MoveNumber))
                    {
                        Hint = TextSource.GetText("_MOBILE_MOVENUMBER"),
                        GetText = () => MoveNumber,
                        SetText = s => MoveNumber = s,
                        ItemType = ItemType.Text
                    },
                    new Item(this, null)
                    {
                        Hint = MoveNumberInstruction,
                        ItemType = ItemType.Comment
                    },
                    new Item(this, nameof(COSDate))
                    {
                        Hint = TextSource.GetText("REGISTRATION_COSDATE"),
                        ItemType = ItemType.Date,
                        GetDate = () => COSDate?.DateTime,
                        SetDate = s =>  COSDate = s,
                    }
                });
            }
        }

        private IMvxCommand _nextCommand;
        /// <summary>
        /// Finds the move on the server (under the registration's code, or for the signed-in user
        /// when there is none) and keeps it for the next step.
        /// </summary>
        public override IMvxCommand RightNavigationClickCommand => _nextCommand ??= new MvxAsyncCommand(async () =>
        {
            // Nothing is sent while any rule fails; Validate has already refreshed the rows with
            // their errors.
            if (!Validate())
            {
                return;
            }
            var move = await LaunchServAction(() => _accountService.RegisterMove(_dto));
            // The returned move is kept only when the call succeeded; otherwise the screen stays
            // as it is.
            if (ServiceSucceeded)
            {
                AppSettings.MoveInfo = move;
                // Stores _dto itself, not a copy, together with the current language; the
                // constructor reads MoveInfo from it again.
                AppSettings.ConfirmMoveRegistrationModel = new ConfirmMoveRegistrationModel { MoveInfo = _dto, LanguagePreference = AppSettings.CurrentLanguage };
                await NavigateNext();
            }
        });

        /// <summary>
        /// A registered move is followed by the password and security question.
        /// </summary>
        protected virtual Task NavigateNext() => Navigator.Navigate<SetupPasswordViewModel>();

        private IMvxCommand _cancelCommand;
        public override IMvxCommand LeftNavigationClickCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new MvxCommand(() =>
                {
                    // Leaving registration asks for confirmation first; the callback only
                    // navigates to login and leaves _dto unchanged.
                    _dialogService.ShowConfirmationDialog(string.Empty, TextSource.GetText("REGISTRATION_CANCELACCOUNTCONFIRM"), TextSource.GetText("REGISTRATION_OKBTN"), TextSource.GetText("REGISTRATION_CANCELBTN"), async () =>
                    {
                        await Navigator.Navigate<LoginViewModel>();
                    });
                }));
            }
        }

        private readonly IAccountService _accountService;
        private readonly IDialogService _dialogService;

        public RegisterMoveViewModel(IAccountService accountService, IDialogService dialogService)
        {
            _accountService = accountService;
            _dialogService = dialogService;

            // Restores the move saved by an earlier forward press, or starts empty when none was
            // saved.
            _dto = AppSettings.ConfirmMoveRegistrationModel?.MoveInfo ?? new MoveInfoSendModel();
        }

        public override void AddValidationRules()
        {
            Validator.AddRequiredRule(() => FirstName, TextSource.GetText("REGISTRATION_FIRSTNAMEREQUIRED"));
            // Null lifts the comparison to false, so a null name fails this rule as well as the
            // required rule; a 51-character name fails, while one of 50 passes.
            Validator.AddRule(() => FirstName, () => RuleResult.Assert((FirstName?.Length <= 50), TextSource.GetText("_MOBILE_LENGTHMORETHAN50")));

            Validator.AddRequiredRule(() => LastName, TextSource.GetText("REGISTRATION_LASTNAMEREQUIRED"));
            Validator.AddRule(() => LastName, () => RuleResult.Assert((LastName?.Length <= 50), TextSource.GetText("_MOBILE_LENGTHMORETHAN50")));

            // COSDate is checked by key with an explicit HasValue test, because it is a nullable
            // date rather than text.
            Validator.AddRule(nameof(COSDate), () => RuleResult.Assert(COSDate.HasValue, TextSource.GetText("REGISTRATION_COSDATEREQUIRED")));

            // The move number has only a presence rule, with no length limit.
            Validator.AddRequiredRule(() => MoveNumber, TextSource.GetText("REGISTRATION_MOVENUMBERREQUIRED"));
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

        private IMvxCommand _setCOSDateCommand;
        public IMvxCommand SetCOSDateCommand
        {
            get
            {
                return _setCOSDateCommand
                    ?? (_setCOSDateCommand = new MvxCommand(() =>
                    {
                        // The picker starts at the current date; the first callback stores the
                        // chosen date as picked, while the second one clears it. This path sets
                        // COSDate directly, so it skips the row's UTC-midnight step.
                        _dialogService.ShowDatePicker(COSDate, null, null, (date) =>
                        {
                            COSDate = date;
                        }, () =>
                        {
                            COSDate = null;
                        });
                    }));
            }
        }

        public IMvxCommand BackBtnClickCommand
        {
            // A new command is created on every read of this property.
            get { return new MvxAsyncCommand(async () => await Navigator.Close(this)); }
        }

        public class Item : ValidatedItemModel, IEditableTableViewItem
        {
            private string _hint;
            private RegisterMoveViewModel _parent;

            public ItemType ItemType { get; set; }

            public string Hint
            {
                get { return _hint; }
                set { SetProperty(ref _hint, value); }
            }

            public Func<string> GetText;
            public Action<string> SetText;
            public string Text
            {
                get
                {
                    // Null-safe, so rows without text delegates, such as the instruction row, read
                    // as null.
                    return GetText?.Invoke();
                }
                set
                {
                    SetText?.Invoke(value);
                    RaisePropertyChanged(() => Text);
                }
            }
            /// <summary>
            /// Both assignments go through the setters, so they reach the view model's fields and
            /// raise change notifications.
            /// </summary>
            public void Clear()
            {
                Text = null;
                CosDate = null;
            }

            public Func<DateTime?> GetDate;
            public Action<DateTime?> SetDate;
            public DateTime? CosDate
            {
                get
                {
                    // Invoked without a null check, so reading it on a row without GetDate throws.
                    return GetDate();
                }
                set
                {
                    if (value.HasValue)
                    {
                        // Keeps only the calendar day: a value of 14:30 on some day becomes 00:00
                        // UTC of that same day, so the stored date does not depend on the time
                        // picked.
                        DateTime? datetime = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 0, 0, 0, DateTimeKind.Utc);
                        SetDate?.Invoke(datetime);
                    }
                    else
                    {
                        SetDate?.Invoke(value);
                    }
                    RaisePropertyChanged(() => CosDate);
                }
            }

            /// <summary>
            /// Every row reports itself as editable, including the instruction row.
            /// </summary>
            public bool IsEditable => true;

            public Item(RegisterMoveViewModel parent, string key) : base(parent, key)
            {
                _parent = parent;
            }
        }
    }
}
