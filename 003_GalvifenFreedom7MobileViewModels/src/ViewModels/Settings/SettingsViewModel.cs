/*
 * A settings screen view model that adds no state or commands to BaseViewModel.
 */
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Settings
{
    public class SettingsViewModel : BaseViewModel
    {
        public SettingsViewModel() { }
    }
}
