/*
 * Shows a consent text and lets the user accept or decline it with the two bottom navigation
 * buttons. Initialize only starts monitoring app settings. When the base class calls
 * OnCurrentMoveSettingInit, the current move is stored in cpk and the consent HTML from the PRA
 * service is loaded into Text. Accept submits consent for cpk's move id, closes this screen and
 * routes onward. Decline asks for confirmation before going to login. Both commands are built on
 * first access and cached.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Ios;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA
{
    public class AcknowledgementViewModel : BottomNavigationViewModel
    {
        readonly IDialogService _dialogService;
        readonly IAccountService _accountService;
        readonly IPraService _praService;

        /// <summary>
        /// Cached instances behind the two navigation command properties, so every read after the
        /// first returns the same command object.
        /// </summary>
        MvvmCross.Commands.IMvxCommand _declineCommand, _acceptCommand;

        public AcknowledgementViewModel(
            IDialogService dialogService,
            IAccountService accountService,
            IPraService praService)
        {
            _dialogService = dialogService;
            _accountService = accountService;
            _praService = praService;
        }

        public override async Task Initialize()
        {
            // Loading is not done here; the move-dependent work runs in OnCurrentMoveSettingInit.
            await MonitorAppSettings(true);
        }

        private string _text;
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // There is no equality check, so every assignment raises the change notification,
                // even one that repeats the same HTML.
                _text = value;
                RaisePropertyChanged(() => Text);
            }
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            // Accept later reads MoveId and IsPRACompleted from cpk, so it relies on this having
            // run first; before that, cpk is whatever the base class holds.
            cpk = AppSettings.CurrentMove;

            await LaunchServAction(async () =>
            {
                await RefreshData();
            }, false);
        }
        public async Task RefreshData()
        {
            var _brochure = await _praService.GetConsentInfo();

            // If the service returns null or ServiceSucceeded is false, Text keeps its previous
            // value, which is null on first load.
            if (_brochure != null && ServiceSucceeded)
            {
                Text = _brochure.HtmlContent;
            }
        }
        public string Title
        {
            get
            {
                // Read from TextSource on each access, so the header follows the current text
                // source without a notification.
                return TextSource.GetText("ACCOUNT_CONSENTHEADER");
            }
        }

        public override string RightNavigationLabel
        {
            get
            {
                return TextSource.GetText("ACCOUNT_ACCEPTBTN");
            }
        }

        public override string LeftNavigationLabel
        {
            get
            {
                return TextSource.GetText("ACCOUNT_DECLINEBTN");
            }
        }

        public override IMvxCommand RightNavigationClickCommand
        {
            get
            {
                // Navigation runs only when ServiceSucceeded is true after the submit; on failure
                // the user stays on this screen and can press accept again.
                return _acceptCommand ?? (_acceptCommand = new MvxAsyncCommand(async () =>
                {
                    await LaunchServAction(async () =>
                    {
                        await _accountService.SubmitConsent(cpk.MoveId);
                    });

                    if (ServiceSucceeded)
                    {
                        // Goes on as sign-in does after the consent: the questionnaire, then the
                        // platform's main screen.
                        await Navigator.Close(this);
                        // The screen is closed before the next one opens, so it is not left
                        // underneath. An incomplete questionnaire takes priority over the platform
                        // choice.
                        if (!cpk.IsPRACompleted)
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
                    }
                }));
            }
        }

        public override IMvxCommand LeftNavigationClickCommand
        {
            get
            {
                return _declineCommand ?? (_declineCommand = new MvxCommand(() =>
                {
                    // The navigation is handed to the confirmation dialog as its callback; nothing
                    // here navigates, so the dialog alone decides whether login is opened.
                    Action declineConsent = async () =>
                    {
                        await Navigator.Navigate<LoginViewModel>();
                    };
                    _dialogService.ShowConfirmationDialog(null, TextSource.GetText("ACCOUNT_DECLINECONSENTDLG"),
                        TextSource.GetText("REGISTRATION_OKBTN"), TextSource.GetText("REGISTRATION_CANCELBTN"), declineConsent);
                }));
            }
        }
    }
}
