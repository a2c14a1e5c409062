using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid
{
    public class MainDroidViewModel : BaseViewModel, IMvxViewModel<MoveChooserItem>
    {
        public static MainDroidViewModel Instance;

        /// <summary>
        /// Opened with a move (the bottom navigation screen that ConfirmViewModel opens once a move
        /// is added): that move becomes the current one.
        /// </summary>
        public void Prepare(MoveChooserItem parameter)
        {
            AppSettings.CurrentMove = parameter;
        }

        /// <summary>
        /// Stores this instance in the static Instance field so other code can reach the live main
        /// view model, then opens the menu.
        /// </summary>
        public void Show()
        {
            Instance = new MainDroidViewModel();
            Instance = this;
            // The navigation task is not awaited, so Show returns before the menu is shown.
            Navigator.Navigate<MenuViewModel>();
        }
    }

    /// <summary>
    /// Start screen used before registration; it opens the registration menu instead of the main
    /// menu.
    /// </summary>
    public class MainRegistrationViewModel : BaseViewModel
    {
        public void Show()
        {
            Navigator.Navigate<RegistrationMenuViewModel>();
        }
    }
}
