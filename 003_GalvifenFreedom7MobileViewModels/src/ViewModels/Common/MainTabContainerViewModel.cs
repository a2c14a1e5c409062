using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Common
{
    /// <summary>
    /// The app's main sections as other screens reach them: Finances is the finance section
    /// shown last (it hands itself on when it is made), so a screen can refresh one of its tabs.
    /// </summary>
    public class MainTabContainerViewModel
    {
        public static MainTabContainerViewModel Instance { get; } = new MainTabContainerViewModel();

        public FinancesViewModel Finances { get; set; }
    }
}
