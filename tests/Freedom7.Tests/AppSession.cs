using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Activities.Login;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Views;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// Drives the started app as a user does: through the screens' own view models.
    /// </summary>
    public static class AppSession
    {
        public const string Email = "transferee@example.com";
        public const string Password = "Freedom7!Move";

        /// <summary>The fragments of the current activity, top one last.</summary>
        public static Fragment[] Fragments =>
            (AndroidHost.CurrentActivity as AppCompatActivity)?.SupportFragmentManager.Fragments.ToArray() ?? new Fragment[0];

        /// <summary>The view model of the newest shown fragment or activity of that view-model type.</summary>
        public static T Screen<T>() where T : class =>
            Fragments.OfType<IMvxView>().Select(v => v.ViewModel).OfType<T>().LastOrDefault()
            ?? (AndroidHost.CurrentActivity as IMvxView)?.ViewModel as T;

        /// <summary>Waits (up to 5 s) for what a tap started to show, as a user waits for the screen.</summary>
        public static async Task Until(Func<bool> condition)
        {
            for (var i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(25);
            }
            Assert.True(condition(), "The app did not get there in time.");
        }

        /// <summary>Signs out through the menu if someone is signed in, then signs in on the sign-in screen.</summary>
        public static async Task<LoginViewModel> SignIn(string email = Email, string password = Password)
        {
            var login = await SignInScreen();
            login.Email = email;
            login.Password = password;
            await ((IMvxAsyncCommand)login.LoginBtnClickCommand).ExecuteAsync();
            return login;
        }

        /// <summary>The sign-in screen, after signing out through the menu if someone is signed in.</summary>
        public static async Task<LoginViewModel> SignInScreen()
        {
            TestHost.EnsureApp();
            await SignOut();
            if (Screen<LoginViewModel>() == null)
            {
                // Another screen replaced it (a login menu opened later), or the app was left: it is opened as sign-out opens it.
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<LoginViewModel>();
            }
            await Until(() => Screen<LoginViewModel>() != null);
            // Android keeps the signed-out session's activities under the sign-in screen; they are closed, as a user
            // clearing the app's recent screens would, so that their view models stop listening to the settings.
            var shown = AndroidHost.CurrentActivity;
            foreach (var old in AndroidHost.Activities.Where(a => a != shown))
            {
                old.Finish();
            }
            return Screen<LoginViewModel>();
        }

        /// <summary>Signs out through the menu's own command, when the signed-in app is shown.</summary>
        public static async Task SignOut()
        {
            var menu = Menu();
            if (menu != null)
            {
                await ((IMvxAsyncCommand)menu.SignOutCommand).ExecuteAsync();
            }
        }

        /// <summary>
        /// The menu of the signed-in app. The menu and the screens share content_frame: the menu at the root, each screen put
        /// over it on the back stack. The dashboard keeps back for itself (a second press leaves the app), so the back stack
        /// is popped to its root as the toolbar's menu button shows it; other activities are left with back.
        /// </summary>
        public static MenuViewModel Menu()
        {
            for (var i = 0; i < 20 && AndroidHost.CurrentActivity != null; i++)
            {
                if (!(AndroidHost.CurrentActivity is MainActivity main))
                {
                    if (AndroidHost.CurrentActivity.GetType().Namespace == typeof(MainLoginActivity).Namespace)
                    {
                        return null;
                    }
                    AndroidHost.PressBack();
                    continue;
                }
                var menu = Fragments.OfType<MenuFragment>().LastOrDefault();
                if (menu != null)
                {
                    return menu.ViewModel;
                }
                if (!main.SupportFragmentManager.PopBackStackImmediate())
                {
                    return null;
                }
            }
            return null;
        }
    }
}
