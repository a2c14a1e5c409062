/*
 * Checks one app start: splash shows first, and the last sign-in fragment shown has a login view
 * model inside the login activity.
 */
using System.Linq;
using Galvifen.Freedom7.Mobile.Droid.Activities.Login;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Login;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Xunit;

namespace Freedom7.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensSignInInItsActivityWithTheStoredLanguage()
        {
            TestHost.EnsureApp();

            var screens = TestHost.StartScreens;
            Assert.IsType<SplashActivity>(screens.First());
            var signIn = screens.OfType<SignInFragment>().Last();
            Assert.IsType<LoginViewModel>(signIn.ViewModel);
            Assert.IsType<MainLoginActivity>(TestHost.StartHosts[signIn]);
            // StartCulture is read before TestHost switches to English, so it keeps the stored
            // French setting's culture.
            Assert.Equal("fr-CA", TestHost.StartCulture);
        }
    }
}
