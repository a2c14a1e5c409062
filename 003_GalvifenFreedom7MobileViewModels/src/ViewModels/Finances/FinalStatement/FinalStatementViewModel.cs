/*
 * Loads a final statement for the current move and turns it into the rows of a three-step FSA
 * screen, then guides the user through consent and re-authentication to submit it. RefreshData
 * fills the amount and certification properties first and then builds FinalStatements from those
 * same properties, so its order of steps matters. In demo mode fixed values replace every service
 * call. Submitting rechecks consent with the service, asks for confirmation, runs
 * re-authentication, and then either navigates to the submission screen or shows an error.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using Galvifen.Freedom7.Web.FinanceModels;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.ReconRecovery;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using System.Collections.ObjectModel;
using Galvifen.Freedom7.Mobile.ViewModels.Models;
using System.Globalization;
using Galvifen.Freedom7.Mobile.Services.Helpers;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement
{
    public class FinalStatementViewModel : BaseViewModel
    {
        /// <summary>
        /// Set by Initialize before its awaits begin, so a later ViewAppearing skips the reload
        /// that Initialize already started.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// The most recent statement, either fetched from the service or built in demo mode, and
        /// replaced on each RefreshData.
        /// </summary>
        private FinalStatementDTO _response;
        /// <summary>
        /// Resolved from the IoC container when the view model is constructed, so the service must
        /// be registered before then.
        /// </summary>
        private IReconRecoveryService _dataService = MvvmCross.Mvx.IoCProvider.Resolve<IReconRecoveryService>();
        private string _fsaCertificationText;
        private string _stepTwoAmount;
        private string _stepTwoBalanceDescription;
        private bool _switchToggledOnDroid;
        private string _stepThreeAmount;
        private string _memberClaimAmount;
        private string _tpspClaimAmount;
        /// <summary>
        /// Holds the consent result from GetFSACertificationText; the agree row and
        /// AgreeBtnCommandDroid both read it.
        /// </summary>
        private bool _isEditable;
        private ObservableCollection<FSAModel> _finalStatements;
        private IMvxCommand _showReconModalCommand;

        public string Title => TextSource.GetText("FSA_TITLE");
        public string PageInstructionText => TextSource.GetText("FSA_PAGE_INSTRUCTION");
        public string StepOneTitleText => TextSource.GetText("FSA_STEPONE_TITLE");
        public string StepOneSubtitleText => TextSource.GetText("FSA_STEPONE_SUBTITLE");
        public string StepTwoTitleText => TextSource.GetText("FSA_STEPTWO_TITLE");
        /// <summary>
        /// Recomputed on every read, so the date in this text follows CurrentDate at the moment of
        /// binding.
        /// </summary>
        public string StepTwoAmountDescription => string.Format(TextSource.GetText("FSA_STEPTWO_AMOUNT_DESCRIPTION"), CurrentDate());
        public string StepThreeTitleText => TextSource.GetText("FSA_STEPTHREE_TITLE");
        public string TPSPClaimText => TextSource.GetText("FSA_STEPTHREE_TPSP_CLAIM");
        public string MemberClaimText => TextSource.GetText("FSA_STEPTHREE_MEMBER_CLAIM");
        public string BreakdownText => TextSource.GetText("FSA_STEPTHREE_BREAKDOWN");
        public string FSAAgreeButtonText => TextSource.GetText("FSA_AGREE_BUTTON_TEXT");
        /// <summary>
        /// Each setter below raises a change notification on every assignment, even when the value
        /// is unchanged.
        /// </summary>
        public string FSACertificationText
        {
            get => _fsaCertificationText;
            set
            {
                _fsaCertificationText = value;
                RaisePropertyChanged(() => FSACertificationText);
            }
        }

        public string StepTwoAmount
        {
            get => _stepTwoAmount;
            set
            {
                _stepTwoAmount = value;
                RaisePropertyChanged(() => StepTwoAmount);
            }
        }

        public string StepTwoBalanceDescription
        {
            get => _stepTwoBalanceDescription;
            set
            {
                _stepTwoBalanceDescription = value;
                RaisePropertyChanged(() => StepTwoBalanceDescription);
            }
        }

        /// <summary>
        /// Together with IsEditable, this decides whether the Android agree button submits or only
        /// informs.
        /// </summary>
        public bool SwitchToggledOnDroid
        {
            get => _switchToggledOnDroid;
            set
            {
                _switchToggledOnDroid = value;
                RaisePropertyChanged(() => SwitchToggledOnDroid);
            }
        }

        public string StepThreeAmount
        {
            get => _stepThreeAmount;
            set
            {
                _stepThreeAmount = value;
                RaisePropertyChanged(() => StepThreeAmount);
            }
        }

        public string MemberClaimAmount
        {
            get => _memberClaimAmount;
            set
            {
                _memberClaimAmount = value;
                RaisePropertyChanged(() => MemberClaimAmount);
            }
        }

        public string TPSPClaimAmount
        {
            get => _tpspClaimAmount;
            set
            {
                _tpspClaimAmount = value;
                RaisePropertyChanged(() => TPSPClaimAmount);
            }
        }

        public bool IsEditable
        {
            get => _isEditable;
            set
            {
                _isEditable = value;
                RaisePropertyChanged(() => IsEditable);
            }
        }

        public ObservableCollection<FSAModel> FinalStatements
        {
            get => _finalStatements;
            set
            {
                _finalStatements = value;
                RaisePropertyChanged(() => FinalStatements);
            }
        }

        public IMvxCommand ShowReconModalCommand
        {
            get
            {
                // Created lazily on first read and then cached, so every binding shares one
                // command instance.
                return _showReconModalCommand ?? (_showReconModalCommand = new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<ReconModalViewModel>();
                }));
            }
        }

        //NOTE: FSA submit command
        public IMvxCommand SubmitFSACommand
        {
            get
            {
                // Unlike ShowReconModalCommand, a new command is built on each read, including the
                // one captured in the agree row.
                return new MvxCommand(async () =>
                {
                    var dialogService = MvvmCross.Mvx.IoCProvider.Resolve<IDialogService>();
                    // Consent is fetched again here rather than read from IsEditable, so a change
                    // made on the service since the last refresh still blocks submission.
                    if(!await PassesFSAConsentCheck())
                    {
                        dialogService.ShowInformationDialog(TextSource.GetText("FSA_INFORMATIONAL_DIALOG_DISABLED"), "OK");
                        return;
                    }
                    
                    // Nothing runs on the negative button; only the agree callback starts
                    // SubmitPRA.
                    dialogService.ShowConfirmationDialog(TextSource.GetText("RECON_CONSENT_TITLE"),
                        TextSource.GetText("RECON_CONSENT_QUESTION"),
                        TextSource.GetText("FSA_AGREE_BUTTON_TEXT"),
                        TextSource.GetText("_MOBILE_NO"),
                        async () =>
                        {
                            await SubmitPRA();
                        });
                });
            }
        }

        /// <summary>
        /// The prompt lists the user's phone numbers and email so they can confirm where the
        /// re-authentication goes.
        /// </summary>
        private async Task SubmitPRA()
        {
            var dialogService = MvvmCross.Mvx.IoCProvider.Resolve<IDialogService>();
            string promptMessage = $"{TextSource.GetText("FSA_FINANCIAL_CONFIRM_AUTHENTICATION_PROMPT")}\n" +
                $"{TextSource.GetText("FSA_RE_AUTH_PRIMARY_CONTACT")} {UserSettings.HomePhone.FormatPhoneNumber()}\n " +
                $"{TextSource.GetText("FSA_RE_AUTH_SECONDARY_CONTACT")} {UserSettings.CellOrOtherPhone.FormatPhoneNumber()}\n" +
                $"{TextSource.GetText("FSA_RE_AUTH_EMAIL_ADDRESS")} {UserSettings.EmailAddress}" +
                $"\n{TextSource.GetText("FSA_RE_AUTH_DIRECT_TO_SUPPORT")}\n 1-800-555-0100";

            // The result is read from AppSettings.AuthenticationSuccessful afterwards, not from a
            // return value. That flag must be updated by the time this await completes.
            await ProcessAuthenticationRequest(promptMessage, 1, 1);

            // A failed attempt ends with an error dialog and stays on this screen.
            if (AppSettings.AuthenticationSuccessful)
            {
                await Navigator.Navigate<FSASubmissionViewModel>();
            }
            else
            {
                var dialogMessage = TextSource.GetText("REAUTHENTICATION_ERROR");
                dialogService.ShowInformationDialog(dialogMessage, TextSource.GetText("_NETWORK_OK"));   
            }
        }

        public IMvxCommand CantSubmitFSACommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    MvvmCross.Mvx.IoCProvider.Resolve<IDialogService>().ShowInformationDialog(TextSource.GetText("FSA_INFORMATIONAL_DIALOG"), "OK");
                });
            }
        }

        public IMvxCommand AgreeBtnCommandDroid => new MvxCommand(() =>
        {
            // For example, with consent given (IsEditable true) but the switch off, the
            // informational dialog appears instead of the submit flow.
            if (IsEditable && SwitchToggledOnDroid)
            {
                SubmitFSACommand.Execute();
            }
            else
            {
                CantSubmitFSACommand.Execute();
            }
        });

        // NOTE: these are overrides
        public override async Task Initialize()
        {
            // Set before the first await so that a ViewAppearing that arrives while loading is
            // still in progress does not start a second load.
            _isInitialized = true;

            await MonitorAppSettings(true);
            await RefreshData();
        }

        public override async void ViewAppearing()
        {
            // Reloads only when Initialize has not run for this instance.
            if (_isInitialized) return;

            await MonitorAppSettings(true);
            await RefreshData();
        }

        public async Task RefreshData()
        {
            string festCertText;
            // The demo branch sets no IsEditable value, so that flag keeps whatever it held
            // before.
            if (IsDemoMode)
            {
                _response = new FinalStatementDTO
                {
                    Code = 3000,
                    Message = "",
                    BalanceOwned = 345.78M,
                    EmployeeClaims = 100M,
                    TPSP = 245.78M,
                    isEligible = true
                };
                
                festCertText = FSACertificationText = TextSource.GetText("FSA_DEMO_DEFAULT_CERTIFICATION");
            }
            else
            {

                // GetFSACertificationText also sets IsEditable, and it must finish before
                // GetFinalStatementModels reads that flag.
                _response = await _dataService.GetFinalStatement(cpk.MoveId);
                festCertText = await GetFSACertificationText(IsEditable);
            }
            
            string currentDate = CurrentDate();
            FSACertificationText = festCertText;
            StepTwoAmount = _response.BalanceOwned.FormatCurrencyString();
            StepTwoBalanceDescription = string.Format(TextSource.GetText("FSA_STEPTWO_BALANCE_DESCRIPTION"), currentDate);
            // The demo DTO sets no ReconAmount, so in demo mode this shows the DTO's default
            // value.
            StepThreeAmount = _response.ReconAmount.FormatCurrencyString();
            MemberClaimAmount = _response.EmployeeClaims.FormatCurrencyString();
            TPSPClaimAmount = _response.TPSP.FormatCurrencyString();

            // Replacing the whole collection raises one change notification, so the list rebinds
            // with all five rows.
            FinalStatements = GetFinalStatementModels(_response);
        }

        private async Task<bool> PassesFSAConsentCheck()
        {
            // In demo mode, consent depends on whether this localized demo text contains the
            // enable keyword or the agree caption.
            string festCertText = TextSource.GetText("FSA_DEMO_DEFAULT_CERTIFICATION");
            
            if (!IsDemoMode)
            {
                festCertText = await _dataService.GetFSAReconConsentStatus(cpk.MoveId);
            }
            
            // A null status from the service fails the check.
            bool passConsentCheck = IsConsentGiven(festCertText);
            return passConsentCheck;
        }

        /// <summary>
        /// Consent counts as given when the service text contains either the enable keyword or
        /// the agree button caption; no text gives no consent.
        /// </summary>
        private bool IsConsentGiven(string text) =>
            text != null && (text.Contains(TextSource.GetText("FSA_KEYWORD_ENABLE")) || text.Contains(TextSource.GetText("_MODAL_AGREE_BUTTON")));

        /// <summary>
        /// Returns the certification message for the screen. The isEditable argument does not
        /// affect the result.
        /// </summary>
        private async Task<string> GetFSACertificationText(Boolean isEditable)
        {
            string demoModeText = TextSource.GetText("FSA_DEMO_DEFAULT_CERTIFICATION");
            
            string text;
            
            // The same consent-status call used by PassesFSAConsentCheck supplies both the consent
            // flag and the message choice.
            if (!IsDemoMode)
            {
                text = await _dataService.GetFSAReconConsentStatus(cpk.MoveId);
            }
            else
            {
                text = demoModeText;
            }

            // IsEditable is set here as a side effect, so this call must finish before
            // GetFinalStatementModels reads it.
            bool passConsentCheck = IsConsentGiven(text);
            IsEditable = passConsentCheck;
            
            // Empty or null text gives the demo default; otherwise consent picks the enable
            // message and no consent picks the disable one. For example, a status containing the
            // enable keyword returns the FSA_MODAL_ENABLE text.
            return String.IsNullOrEmpty(text) ? TextSource.GetText("FSA_DEMO_DEFAULT_CERTIFICATION") : passConsentCheck ? TextSource.GetText("FSA_MODAL_ENABLE") : TextSource.GetText("FSA_MODAL_DISABLE");
        }

        /// <summary>
        /// The rows are the instruction row, steps one to three, and the agree row, in that order.
        /// </summary>
        private ObservableCollection<FSAModel> GetFinalStatementModels(FinalStatementDTO dto)
        {
            var viewModels = new ObservableCollection<FSAModel>();
            viewModels.Add(new FSAModel(PageInstructionText));
            viewModels.Add(new FSAModel(StepOneTitleText, FSAModel.Steps.StepOne, StepOneSubtitleText));
            viewModels.Add(new FSAModel(StepTwoTitleText, FSAModel.Steps.StepTwo, StepTwoAmount, StepTwoAmountDescription, StepTwoBalanceDescription));
            viewModels.Add(new FSAModel(StepThreeTitleText, FSAModel.Steps.StepThree, StepThreeAmount, BreakdownText, MemberClaimText, MemberClaimAmount, TPSPClaimText, TPSPClaimAmount));
            // The agree row gets both the submit and the can't-submit command, plus the IsEditable
            // value from the time the row is built.
            viewModels.Add(new FSAModel(FSACertificationText, IsEditable, FSAAgreeButtonText, SubmitFSACommand, CantSubmitFSACommand));

            return viewModels;
        }
        
        /// <summary>
        /// The date is taken in UTC, so near midnight it can differ from the device's local date.
        /// </summary>
        private string CurrentDate()
        {
            // French is detected by comparing the localized "FRENCH" string with "Français". A
            // match gives an abbreviated month in fr-CA format; otherwise the full month name is
            // formatted with the current culture.
            return TextSource.GetText("FRENCH") == "Français" ?
                DateTime.UtcNow.ToString("MMM dd, yyyy", new CultureInfo("fr-CA")) :
                DateTime.UtcNow.ToString("MMMM dd, yyyy");
        }
    }
}
