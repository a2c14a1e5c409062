/*
 * Shows a read-only summary of the pending move stored in AppSettings.MoveInfo and lets the user
 * confirm or cancel the move registration. Initialize loads the move into ConfirmMoveDto, and
 * Items and both confirm commands read it from there, so they assume Initialize has already run.
 * Confirming sends the registration email and move number to the account service. On a true result
 * a success dialog follows: its callback opens login on the default path and closes this screen on
 * the iOS path. Failures are logged and passed to OnError, and every confirm attempt ends by
 * clearing the loading state.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class ConfirmMoveViewModel : BottomNavigationViewModel
    {
        /// <summary>
        /// Backing field for ConfirmMoveDto; it stays null until StartAsync assigns it during
        /// Initialize.
        /// </summary>
        private MoveInfoModel _dto;
        private readonly IAccountService _accountService;
        private readonly IAuthTokenRequestService _requestTokenService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Each lazily created command is cached in one of these fields, so bindings get the same
        /// instance on every read.
        /// </summary>
        private IMvxCommand _nextCommand;
        private IMvxCommand _cancelCommand;
        /// <summary>
        /// Backing field for IsSucceeded, which decides what OkButtonHandler closes.
        /// </summary>
        private bool _isSucceeded;
        private IMvxCommand _rightNavigationClickCommandIOS;
        private IMvxCommand _buttonHandler;

        public ConfirmMoveViewModel(IAccountService accountService, IAuthTokenRequestService requestTokenService,
            IDialogService dialogService)
        {
            _accountService = accountService;
            _requestTokenService = requestTokenService;
            _dialogService = dialogService;
        }   
        
        /// <summary>
        /// Delegates to StartAsync, whose work is synchronous and returns an already completed
        /// task.
        /// </summary>
        public override async Task Initialize()
        {
            await StartAsync();
        }
        
        public string Title => TextSource.GetText("REGISTRATION_MOVECONFIRMHEADER");
        
        /// <summary>
        /// The setter raises change notification for this property only; Items is not notified but
        /// is rebuilt from this value each time it is read.
        /// </summary>
        public MoveInfoModel ConfirmMoveDto
        {
            get { return _dto; }
            set
            {
                _dto = value;
                RaisePropertyChanged(() => ConfirmMoveDto);
            }
        }
        
        public override string RightNavigationLabel => TextSource.GetText("REGISTRATION_FINISHBTN");
        
        public override IMvxCommand RightNavigationClickCommand
        {
            get
            {
                // Builds the command once. The request pairs AppSettings.RegistrationEmail with
                // the move number. If ConfirmMoveRegistrationAsync returns false, the command
                // returns quietly with no dialog, and the finally block still clears loading.
                return _nextCommand ??
                       (_nextCommand = new MvxAsyncCommand(async () =>
                       {
                           var confirmRegModel = new ConfirmMoveRegistrationModel
                           {
                               UserName = AppSettings.RegistrationEmail,
                               MoveNumber = ConfirmMoveDto.MoveNumber
                           };

                           try
                           {
                             var success =  await _accountService.ConfirmMoveRegistrationAsync(confirmRegModel);
                             
                              if (!success)
                                 return;

                              // Login opens once, from the success dialog's Continue callback.
                             void Continue()
                             {
                                 Navigator.Navigate<LoginViewModel>();
                             }

                             // The fourth argument is null where the cancel command supplies a
                             // second button label, so this dialog offers only OK, and Continue
                             // runs as its callback.
                             await _dialogService.ShowConfirmationDialogAsync(string.Empty,
                                TextSource.GetText("REGISTRATION_REQUEST_SENT_CONTENT"),
                                TextSource.GetText("REGISTRATION_OKBTN"), null, Continue);
                         
                           }
                           catch (Exception ex)
                           {
                               Services.Logger.Instance.Error(ex);
                               OnError(this, new ErrorEventArgs { Exception = ex });
                           }
                           finally
                           {
                               // Runs after success, after the early return on a false result and
                               // after an exception.
                               SetLoading(false);
                           }
                       }));
            }
        }
        
        public override IMvxCommand LeftNavigationClickCommand
        { 
            get
            {
                return _cancelCommand ??
                       (_cancelCommand = new MvxCommand(() =>
                       {
                           // Asks the user to confirm abandoning account creation; the callback
                           // passed last closes this view model.
                           _dialogService.ShowConfirmationDialog(string.Empty,
                               TextSource.GetText("REGISTRATION_CANCELACCOUNTCREATION"),
                               TextSource.GetText("REGISTRATION_OKBTN"),
                               TextSource.GetText("REGISTRATION_CANCELBTN"),
                                async () => { await Navigator.Close(this); return;});
                       }));  
            }
        }
        
        /// <summary>
        /// Rebuilt on every read as a single section of six label and value rows. It dereferences
        /// ConfirmMoveDto, so it needs Initialize to have run.
        /// </summary>
        public Item[][] Items
        {
            get
            {
                // The quoted slashes keep a literal '/' whatever the culture's date separator, and
                // a null COSDate leaves that row's description null. The location rows join city,
                // country and province in that order, so a model with all three empty shows ", ,
                // ".
                return new []
                {
                    new[]
                    {
                        new Item
                        {
                            Title = TextSource.GetText("CLIENTUSER_FIRSTNAME"),
                            Description = ConfirmMoveDto.FirstName
                        },
                        new Item
                        {
                            Title = TextSource.GetText("CLIENTUSER_LASTNAME"),
                            Description = ConfirmMoveDto.LastName
                        },
                        new Item
                        {
                            Title = TextSource.GetText("REGISTRATION_MOVENUMBER"),
                            Description = ConfirmMoveDto.MoveNumber
                        },
                        new Item
                        {
                            Title = TextSource.GetText("REGISTRATION_COSDATE"),
                            Description = ConfirmMoveDto.COSDate?.ToString("dd'/'MM'/'yyyy")
                        },
                        new Item
                        {
                            Title = TextSource.GetText("REGISTRATION_ORIGIN"),
                            Description = $"{ConfirmMoveDto.OriginCity}, {ConfirmMoveDto.OriginCountry}, {ConfirmMoveDto.OriginProvince}"
                        },
                        new Item
                        {
                            Title = TextSource.GetText("REGISTRATION_DESTINATION"),
                            Description = $"{ConfirmMoveDto.DestinationCity}, {ConfirmMoveDto.DestinationCountry}, {ConfirmMoveDto.DestinationProvince}"
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Row shape for Items: a localized label and its value.
        /// </summary>
        public class Item
        {
            public string Title { get; set; }

            public string Description { get; set; }
        }

        /// <summary>
        /// Falls back to an empty MoveInfoModel so that Items and the confirm commands read empty
        /// fields instead of failing on a null model.
        /// </summary>
        private Task StartAsync()
        {
            ConfirmMoveDto = AppSettings.MoveInfo ?? new MoveInfoModel();

            return CompletedTask;
        }
        
        /// <summary>
        /// Within this class it is read only by OkButtonHandler; the setter raises change
        /// notification.
        /// </summary>
        public bool IsSucceeded
        {
            get => _isSucceeded;
            set
            {
                _isSucceeded = value;
                RaisePropertyChanged(() => IsSucceeded);
            }
        }

        /// <summary>
        /// Uses the same request, error handling and loading reset as RightNavigationClickCommand,
        /// but the success dialog's callback closes this view model instead of opening login.
        /// </summary>
        public IMvxCommand RightNavigationClickCommandIOS => _rightNavigationClickCommandIOS ?? (_rightNavigationClickCommandIOS = new MvxAsyncCommand(async () =>
        {
            var confirmRegModel = new ConfirmMoveRegistrationModel
            {
                UserName = AppSettings.RegistrationEmail,
                MoveNumber = ConfirmMoveDto.MoveNumber
            };

            try
            {
                var success = await _accountService.ConfirmMoveRegistrationAsync(confirmRegModel);
                if (!success)
                    return;

                async Task ContinueAsync()
                {
                    await Navigator.Close(this);
                }

                await _dialogService.ShowConfirmationDialogAsync(string.Empty,
                    TextSource.GetText("REGISTRATION_REQUEST_SENT_CONTENT"),
                    TextSource.GetText("REGISTRATION_OKBTN"), null, async () => await ContinueAsync());
            }
            catch (Exception ex)
            {
                Services.Logger.Instance.Error(ex);
                OnError(this, new ErrorEventArgs { Exception = ex });
            }
            finally
            {
                SetLoading(false);
            }
        }));

        /// <summary>
        /// When IsSucceeded is true, all open dialogs are closed through the navigator; otherwise
        /// only this view model is closed.
        /// </summary>
        public IMvxCommand OkButtonHandler => _buttonHandler ?? (_buttonHandler = new MvxAsyncCommand(async () =>
        {
            if (IsSucceeded)
            {
                await Navigator.CloseAllDialogsAsync();
                return;
            }

            await Navigator.Close(this);
        }));

    }
}
