/*
 * Cheque screen that shows a localized title and exposes a close command, created on first use,
 * which closes this view through the navigator.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;


namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile
{
    public class ChequeViewModel: BaseViewModel
    {
        private IMvxCommand _closeCommand;

        public string Title
        {
            get { return TextSource.GetText("PROFILE_CHEQUE"); }
        }

        public IMvxCommand CloseCommand
        {
            get => _closeCommand ?? (_closeCommand = new MvxCommand(() => Navigator.Close(this)));
        }

    }
}
