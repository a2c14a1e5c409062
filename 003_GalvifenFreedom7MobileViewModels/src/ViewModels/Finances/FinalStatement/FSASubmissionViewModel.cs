using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement
{
    /// <summary>
    /// Opens once the member has agreed to the final statement and authenticated again: it submits
    /// the statement (the reconciliation consent) and then shows the server's answer and the
    /// statement's report. A refusal is shown as the service error.
    /// </summary>
    public class FSASubmissionViewModel : BaseViewModel
    {
        private readonly IReconRecoveryService _dataService = MvvmCross.Mvx.IoCProvider.Resolve<IReconRecoveryService>();
        private string _submissionResult;
        private string _reportText;
        private IMvxAsyncCommand _closeCommand;

        public string Title => TextSource.GetText("FSA_TITLE");

        public string SubmissionResult
        {
            get => _submissionResult;
            set => SetProperty(ref _submissionResult, value);
        }

        public string ReportText
        {
            get => _reportText;
            set => SetProperty(ref _reportText, value);
        }

        public IMvxAsyncCommand CloseCommand => _closeCommand ??= new MvxAsyncCommand(() => Navigator.Close(this));

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
            await LaunchServAction(async () =>
            {
                SubmissionResult = await _dataService.SubmitReconConsent(cpk.MoveId);
                ReportText = await _dataService.GetFSAReport(cpk.MoveId);
            });
        }
    }
}
