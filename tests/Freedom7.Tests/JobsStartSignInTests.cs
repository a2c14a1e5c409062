using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Webkit;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Activities.PRA;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross;
using MvvmCross.Commands;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// Jobs 1 to 5 from the start (sign-in and sign-out, registration, forgot and reset password, choosing the move)
    /// through the app's screens, its services and the server stand-in; then the order the registration steps keep.
    /// Job 1 itself is StartTests.
    /// </summary>
    public class JobsStartSignInTests : IAsyncLifetime
    {
        static readonly HttpClient Web = new HttpClient();

        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>
        /// The app is left signed in as the seeded user: screens left open below react to later setting changes, and
        /// signed out their calls would end in a sign-out that clears the settings other tests set.
        /// </summary>
        public async Task DisposeAsync()
        {
            if (AppSession.Menu() == null || AppSettings.CurrentMove?.MoveId != 1001)
            {
                await AppSession.SignIn();
            }
        }

        static Task Next(BottomNavigationViewModel screen) => ((IMvxAsyncCommand)screen.RightNavigationClickCommand).ExecuteAsync();

        static string LastDialog => AndroidHost.Dialogs.OfType<Android.App.AlertDialog>().LastOrDefault()?.Message;

        /// <summary>The user solves the reCAPTCHA page shown in the screen's web view: the page hands its token to the app.</summary>
        static async Task SolveRecaptcha()
        {
            var web = AppSession.Fragments.Select(f => f.View?.FindViewById<WebView>(Resource.Id.recaptcha_web) ?? f.View?.FindViewById<WebView>(Resource.Id.forgot_password_recaptcha_web))
                .Last(w => w != null);
            var page = await Web.GetStringAsync(web.Url);
            ((RecaptchaService)web.JavascriptInterfaces["RecaptchaService"]).Send(Regex.Match(page, "id=\"recaptcha-token\">([^<]+)<").Groups[1].Value);
        }

        /// <summary>The code of the last e-mail the server sent to this address.</summary>
        static async Task<string> MailedCode(string email) =>
            (string)JObject.Parse(await Web.GetStringAsync(TestHost.ServerUrl + "/_mailbox/" + email))["code"];

        // Job 2: sign in and sign out

        [Fact]
        public async Task SignInOpensTheMainScreenAndSignOutEndsTheSession()
        {
            await AppSession.SignIn();
            var main = Assert.IsType<MainActivity>(AndroidHost.CurrentActivity);
            Assert.IsType<MainDroidViewModel>(main.ViewModel);
            Assert.IsType<DashboardViewModel>(AppSession.Fragments.OfType<DashboardFragment>().Single().ViewModel);
            Assert.Equal(1001, AppSettings.CurrentMove.MoveId);
            var session = AppSettings.AccessToken;

            await AppSession.SignOut();

            Assert.NotNull(AppSession.Screen<LoginViewModel>());
            Assert.Equal((string.Empty, string.Empty, null), (AppSettings.AccessToken, AppSettings.RefreshToken, AppSettings.CurrentMove));
            Assert.Null(TestHost.Store.AccountForAccessToken(session));
        }

        [Fact]
        public async Task WrongPasswordShowsTheServersMessageAndStaysOnSignIn()
        {
            var login = await AppSession.SignIn(password: "Freedom7!Wrong");

            Assert.Equal("The user name or password is incorrect.", LastDialog);
            Assert.Same(login, AppSession.Screen<LoginViewModel>());
            Assert.Equal(string.Empty, AppSettings.AccessToken);
        }

        [Fact]
        public async Task RememberedEmailIsShownByTheNextSignInScreen()
        {
            (await AppSession.SignInScreen()).NeedToRememberEmail = true;
            try
            {
                await AppSession.SignIn();
                await AppSession.SignOut();

                // The sign-in screen shown now is made anew and reads what the app reads at start.
                var next = AppSession.Screen<LoginViewModel>();
                Assert.Equal(AppSession.Email, next.Email);
                Assert.True(next.NeedToRememberEmail);
            }
            finally
            {
                (await AppSession.SignInScreen()).NeedToRememberEmail = false;
            }
            Assert.Equal(string.Empty, AppSettings.Email);
        }

        // Job 3: registration

        [Fact]
        public async Task RegistrationMakesTheAccountOfItsMoveAndTheNextSignInOpensIt()
        {
            const string email = "sam.gagnon@example.com";
            await ((IMvxAsyncCommand)(await AppSession.SignInScreen()).RegisterLinkClickCommand).ExecuteAsync();

            var register = AppSession.Screen<RegisterEmailViewModel>();
            register.Email = register.ConfirmEmail = email;
            await ((IMvxAsyncCommand)register.SelectLanguageCommand).ExecuteAsync();
            var language = AppSession.Screen<RegistrationLanguageViewModel>();
            await ((IMvxAsyncCommand<LanguagePreferencesViewModel.LanguageItem>)language.ItemClickCommand).ExecuteAsync(language.LanguageTableItems[1]);
            Assert.Equal(Language.FR, register.Language);
            await SolveRecaptcha();
            await Next(register);
            Assert.True(register.Succeed);
            register.ConfirmationCode = "WRONG";
            await Next(register);
            Assert.Equal("REGISTRATION_INVALIDTOKEN", LastDialog);
            register.ConfirmationCode = await MailedCode(email);
            await Next(register);

            var move = AppSession.Screen<RegisterMoveViewModel>();
            (move.FirstName, move.LastName, move.MoveNumber, move.COSDate) = ("Sam", "Gagnon", "MV-1002", new DateTimeOffset(2026, 8, 3, 0, 0, 0, TimeSpan.Zero));
            await Next(move);

            var password = AppSession.Screen<SetupPasswordViewModel>();
            password.Password = password.ConfirmPassword = "Freedom7Sam";
            password.Questions[2].Select();
            password.Answer = "Rex";
            await Next(password);
            Assert.True(password.ServiceSucceeded);

            Assert.Equal((2, Language.FR), (TestHost.Store.FindAccount(email).Profile.SecurityQuestionId, TestHost.Store.FindAccount(email).Profile.LanguagePreference));
            // The questionnaire is a job of its own, taken as done. The next sign-in asks for the move's consent: declined
            // (and confirmed) it goes back to sign-in; accepted it is recorded and the new account's move opens.
            var registered = TestHost.Store.Moves.Single(m => m.Move.MoveId == 1002);
            registered.Move.IsPRACompleted = true;
            await AppSession.SignIn(email, "Freedom7Sam");
            Assert.IsType<AcknowledgementActivity>(AndroidHost.CurrentActivity).FindViewById(Resource.Id.decline_button).PerformClick();
            Assert.Equal("ACCOUNT_DECLINECONSENTDLG", LastDialog);
            AndroidHost.Dialogs.OfType<Android.App.AlertDialog>().Last().GetButton((int)Android.Content.DialogButtonType.Positive).PerformClick();
            await AppSession.Until(() => AppSession.Screen<LoginViewModel>() != null);
            await AppSession.SignIn(email, "Freedom7Sam");
            var accept = Assert.IsType<AcknowledgementActivity>(AndroidHost.CurrentActivity).FindViewById<Android.Widget.Button>(Resource.Id.accept_button);
            Assert.Equal("ACCOUNT_ACCEPTBTN", accept.Text);
            accept.PerformClick();
            await AppSession.Until(() => AndroidHost.CurrentActivity is MainActivity);
            Assert.True(registered.ConsentSubmitted);
            Assert.Equal((1002, Language.FR), (AppSettings.CurrentMove.MoveId, AppSettings.CurrentLanguage));
            Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(Language.EN);
        }

        // Job 4: forgot and reset password

        [Fact]
        public async Task ForgottenPasswordIsResetWithTheMailedCodeAndTheAnswer()
        {
            await ((IMvxAsyncCommand)(await AppSession.SignInScreen()).ForgotPasswordClickCommand).ExecuteAsync();
            try
            {
                var forgot = AppSession.Screen<ForgotPasswordViewModel>();
                forgot.Items[0].Text = AppSession.Email;
                await SolveRecaptcha();
                forgot.RightNavigationClickCommand.Execute();
                await AppSession.Until(() => forgot.Succeed);
                forgot.MoveToForgotPasswordConfirmViewModel.Execute();
                await AppSession.Until(() => AppSession.Screen<ForgotPasswordConfirmViewModel>() != null);

                var confirm = AppSession.Screen<ForgotPasswordConfirmViewModel>();
                confirm.Items[0].Text = await MailedCode(AppSession.Email);
                confirm.RightNavigationClickCommand.Execute();
                await AppSession.Until(() => AppSession.Screen<ResetPasswordViewModel>() != null);

                var reset = AppSession.Screen<ResetPasswordViewModel>();
                Assert.Equal("In what city were you born?", reset.SecurityQuestion);
                (reset.SecurityQuestionAnswer, reset.NewPassword, reset.Confirm) = ("Moncton", "Freedom7Reset", "Freedom7Reset");
                await ((IMvxAsyncCommand)reset.UpdatePasswordBtnClickCommand).ExecuteAsync();

                // It signs in with the new password and opens the main screen.
                Assert.IsType<MainActivity>(AndroidHost.CurrentActivity);
                await Assert.ThrowsAsync<ServerResponseErrorException>(() => Mvx.IoCProvider.Resolve<IAuthTokenRequestService>().RequestToken(AppSession.Email, AppSession.Password));
                await AppSession.SignIn(password: "Freedom7Reset");
                Assert.IsType<MainActivity>(AndroidHost.CurrentActivity);
            }
            finally
            {
                TestHost.Store.FindAccount(AppSession.Email).SetPassword(AppSession.Password);
            }
        }

        // Job 5: add a move and choose it

        [Fact]
        public async Task AddedMoveIsListedAndChosenAsTheCurrentMove()
        {
            await AppSession.SignIn();
            try
            {
                AndroidHost.CurrentActivity.OptionsMenu.PerformIdentifierAction(Resource.Id.action_move, 0);
                await AppSession.Until(() => AppSession.Screen<MoveChooserViewModel>()?.Moves != null);
                AndroidHost.CurrentActivity.OptionsMenu.PerformIdentifierAction(Resource.Id.goNext, 0);
                await AppSession.Until(() => AppSession.Screen<AddMoveViewModel>() != null);

                var add = AppSession.Screen<AddMoveViewModel>();
                (add.FirstName, add.LastName, add.MoveNumber, add.COSDate) = ("Alex", "Tremblay", "MV-1003", new DateTimeOffset(2027, 6, 1, 0, 0, 0, TimeSpan.Zero));
                await Next(add);
                var confirm = AppSession.Screen<ConfirmViewModel>();
                Assert.Equal("Edmonton", confirm.ConfirmMoveDto.DestinationCity);
                await ((IMvxAsyncCommand)confirm.ConfirmMoveCommand).ExecuteAsync();
                Assert.Equal(AppSession.Email, TestHost.Store.Moves.Single(m => m.Move.MoveId == 1003).Owner);

                AndroidHost.CurrentActivity.OptionsMenu.PerformIdentifierAction(Resource.Id.action_move, 0);
                await AppSession.Until(() => AppSession.Screen<MoveChooserViewModel>()?.Moves?.Count == 2);
                var chooser = AppSession.Screen<MoveChooserViewModel>();
                await ((IMvxAsyncCommand<Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser.MoveChooserItem>)chooser.SelectMoveCommand).ExecuteAsync(chooser.Moves.Single(m => m.MoveId == 1003));

                Assert.Equal(1003, AppSettings.CurrentMove.MoveId);
                Assert.Null(AppSession.Screen<MoveChooserViewModel>());
            }
            finally
            {
                TestHost.Store.Moves.Single(m => m.Move.MoveId == 1003).Owner = null;
            }
        }

        // The order of the registration steps

        [Theory]
        [InlineData("e-mail without a solved reCAPTCHA")]
        [InlineData("move without the e-mailed code")]
        [InlineData("password before the move")]
        [InlineData("confirmation before the move")]
        [InlineData("reset with a code no reset sent")]
        public async Task ALaterStepIsRefusedBeforeTheEarlierOne(string step)
        {
            TestHost.EnsureApp();
            const string email = "order@example.com";
            var account = Mvx.IoCProvider.Resolve<IAccountService>();
            await Mvx.IoCProvider.Resolve<IAuthTokenRequestService>().Logout();
            AppSettings.RemoveRegistrationKeys();
            // The e-mail is registered (its code e-mailed) but nothing after it is done.
            var page = await Web.GetStringAsync(TestHost.ServerUrl + "/recaptcha");
            await account.RegisterEmail(new RegisterAccountModel { Email = email, RecaptchaToken = Regex.Match(page, "id=\"recaptcha-token\">([^<]+)<").Groups[1].Value });
            var code = await MailedCode(email);
            var move = new MoveInfoSendModel { FirstName = "Sam", LastName = "Gagnon", MoveNumber = "MV-1002", COSDate = new DateTimeOffset(2026, 8, 3, 0, 0, 0, TimeSpan.Zero) };
            var complete = new ConfirmMoveRegistrationModel { MoveInfo = move, Password = "Freedom7Sam", SecurityQuestionId = 1, SecurityQuestionAnswer = "Kingston" };
            Func<Task> call = step switch
            {
                "e-mail without a solved reCAPTCHA" => () => account.RegisterEmail(new RegisterAccountModel { Email = "other@example.com", RecaptchaToken = "unsolved" }),
                "move without the e-mailed code" => () => account.RegisterMove(move),
                "password before the move" => () => account.SetupPassword(complete),
                "confirmation before the move" => () => account.ConfirmMove(code, complete),
                _ => () => account.ResetPassword(new ResetPasswordModel { ConfirmationCode = code, SecurityQuestionAnswer = "Moncton", NewPassword = "Freedom7Reset" }),
            };

            var ex = await Assert.ThrowsAsync<ServerResponseErrorException>(call);

            Assert.Contains(ex.HttpStatusCode, new[] { System.Net.HttpStatusCode.BadRequest, System.Net.HttpStatusCode.Unauthorized });
            Assert.Null(TestHost.Store.FindAccount(email));
        }
    }
}
