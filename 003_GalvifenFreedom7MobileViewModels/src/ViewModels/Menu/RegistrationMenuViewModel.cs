/*
 * Gives the registration side menu two commands, each opening one registration page through the
 * shared navigator.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Options;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu
{
    /// <summary>
    /// Side menu of the registration screens: privacy policy and help in their registration forms.
    /// </summary>
    public class RegistrationMenuViewModel : BaseViewModel
    {
        /// <summary>
        /// Each command is created once with the view model, so every binding to it gets the same
        /// instance.
        /// </summary>
        private readonly IMvxCommand _showPrivacyPolicyCommand =
            new MvxAsyncCommand(() => Navigator.Navigate<PrivacyPolicyRegistrationMenuViewModel>());

        private readonly IMvxCommand _showNeedHelpCommand =
            new MvxAsyncCommand(() => Navigator.Navigate<NeedHelpRegistrationViewModel>());

        /// <summary>
        /// The commands are exposed as the plain command interface, so views bind without knowing
        /// they run asynchronously.
        /// </summary>
        public IMvxCommand ShowPrivacyPolicyCommand => _showPrivacyPolicyCommand;

        public IMvxCommand ShowNeedHelpCommand => _showNeedHelpCommand;
    }
}
