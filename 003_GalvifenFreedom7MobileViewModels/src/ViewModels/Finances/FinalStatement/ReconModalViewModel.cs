using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement
{
    /// <summary>
    /// The reconciliation modal of the final statement: it asks for the member's consent to the
    /// reconciliation of the move's file. Agreeing records the consent and closes the modal; a
    /// refusal from the server stays shown in it. No closes it.
    /// </summary>
    public class ReconModalViewModel : BaseViewModel
    {
        private readonly IReconRecoveryService _dataService = MvvmCross.Mvx.IoCProvider.Resolve<IReconRecoveryService>();
        private IMvxAsyncCommand _agreeCommand;
        private IMvxAsyncCommand _closeCommand;

        public string Title => TextSource.GetText("RECON_CONSENT_TITLE");
        public string DescriptionText => TextSource.GetText("RECON_CONSENT_DESCRIPTION");
        public string QuestionText => TextSource.GetText("RECON_CONSENT_QUESTION");
        public string AgreeButtonText => TextSource.GetText("_MODAL_AGREE_BUTTON");
        public string NoButtonText => TextSource.GetText("_MOBILE_NO");

        public IMvxAsyncCommand AgreeCommand => _agreeCommand ??= new MvxAsyncCommand(async () =>
        {
            await LaunchServAction(() => _dataService.SubmitReconConsent(cpk.MoveId));
            if (ServiceSucceeded)
            {
                await Navigator.Close(this);
            }
        });

        public IMvxAsyncCommand CloseCommand => _closeCommand ??= new MvxAsyncCommand(() => Navigator.Close(this));

        public override Task Initialize() => MonitorAppSettings(true);
    }
}
