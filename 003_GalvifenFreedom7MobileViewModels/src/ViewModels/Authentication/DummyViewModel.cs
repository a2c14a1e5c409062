/*
 * A placeholder screen that sends the user straight to login each time its view appears.
 */
using MvvmCross.ViewModels;

using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication
{
    public class DummyViewModel : BaseViewModel
    {
        #region Methods
    
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            Navigator.Navigate<LoginViewModel>();
        }
    
    
    
        #endregion
    }
}
