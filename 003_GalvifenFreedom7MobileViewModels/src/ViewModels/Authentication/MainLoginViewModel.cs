/*
 * Holds no state; Show starts navigation to the login screen without awaiting the returned task.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class MainLoginViewModel : BaseViewModel
    {
        #region Methods

        public void Show()
        {
            Navigator.Navigate<LoginViewModel>();
        }

        #endregion //Methods
    }
}
