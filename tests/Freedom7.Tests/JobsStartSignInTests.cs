/*
 * Drives sign-in, sign-out, registration, forgotten password and the move chooser through the
 * app's screens and services, and checks each outcome against the tokens and settings in
 * AppSettings and against what the server reports through TestHost.Store and its HTTP endpoints.
 * Mailed codes and reCAPTCHA tokens are read from the server's own pages over HTTP and fed back to
 * the app as a user would enter them. State shared with other tests (the remembered e-mail, the
 * owner of move 1003, the seeded password, registration settings) is restored in finally blocks.
 * DisposeAsync then signs the seeded user back in. The last theory calls the account service
 * directly and checks that each registration step is refused when the step before it was skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Webkit;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Activities.PRA;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Login;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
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
        /// <summary>
        /// One client shared by all tests, used to fetch reCAPTCHA pages and the mailbox.
        /// </summary>
        static readonly HttpClient Web = new HttpClient();

        /// <summary>
        /// Nothing is prepared before a test; the sign-in a test needs is done inside it.
        /// </summary>
        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>
        /// The app is left signed in as the seeded user: screens left open below react to later setting changes, and
        /// signed out their calls would end in a sign-out that clears the settings other tests set.
        /// </summary>
        public async Task DisposeAsync()
        {
            // Signs in again only if another move is current or the main menu is gone, such as
            // after a sign-out or move change.
            if (AppSettings.CurrentMove?.MoveId != 1001 || AppSession.Menu() == null)
            {
                await AppSession.SignIn();
            }
        }

        /// <summary>The bottom navigation's next button of the shown step.</summary>
        static Task Next() => AppSession.TapAndWait(nameof(BottomNavigationViewModel.RightNavigationClickCommand));

        /// <summary>The user solves the reCAPTCHA page shown in the screen's web view: the page hands its token to the app.</summary>
        static async Task SolveRecaptcha()
        {
            // Searches the web view ids of both the registration and forgot-password screens in
            // every fragment and takes the last one found, the newest screen's; Last throws if
            // none is shown.
            var web = AppSession.Fragments.Select(f => f.View?.FindViewById<WebView>(Resource.Id.recaptcha_web) ?? f.View?.FindViewById<WebView>(Resource.Id.forgot_password_recaptcha_web))
                .Last(w => w != null);
            // The page at the web view's address holds the token in the recaptcha-token element;
            // the regex pulls it out and hands it to the app through the RecaptchaService script
            // interface.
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
            // After sign-in the main activity shows the dashboard fragment for move 1001.
            await AppSession.SignIn();
            var main = Assert.IsType<MainActivity>(AndroidHost.CurrentActivity);
            Assert.IsType<MainDroidViewModel>(main.ViewModel);
            Assert.IsType<DashboardViewModel>(AppSession.Fragments.OfType<DashboardFragment>().Single().ViewModel);
            Assert.Equal(1001, AppSettings.CurrentMove.MoveId);
            // The token is kept so the server can be asked afterwards whether it still belongs to
            // an account.
            var session = AppSettings.AccessToken;

            await AppSession.SignOut();

            Assert.NotNull(AppSession.Screen<LoginViewModel>());
            // Sign-out leaves both tokens empty and no current move.
            Assert.Equal((string.Empty, string.Empty, null), (AppSettings.AccessToken, AppSettings.RefreshToken, AppSettings.CurrentMove));
            // The server no longer maps the old access token to any account, so the session ended
            // there too.
            Assert.Null(TestHost.Store.AccountForAccessToken(session));
        }

        [Fact]
        public async Task WrongPasswordShowsTheServersMessageAndStaysOnSignIn()
        {
            // SignIn returns the sign-in screen's view model, which is compared below with the
            // screen still shown.
            var login = await AppSession.SignIn(password: "Freedom7!Wrong");

            Assert.Equal("The user name or password is incorrect.", (await AppSession.Dialog()).Message);
            // The same screen instance stays, so a failed sign-in does not navigate.
            Assert.Same(login, AppSession.Screen<LoginViewModel>());
            Assert.Equal(string.Empty, AppSettings.AccessToken);
        }

        [Fact]
        public async Task RememberedEmailIsShownByTheNextSignInScreen()
        {
            await AppSession.SignInScreen();
            // Ticking the box before signing in is what stores the e-mail in the settings.
            AppSession.Check(nameof(LoginViewModel.NeedToRememberEmail), true);
            try
            {
                await AppSession.SignIn();
                await AppSession.SignOut();

                // The sign-in screen shown now is made anew and reads what the app reads at start.
                Assert.Equal(AppSession.Email, AppSession.Shown(nameof(LoginViewModel.Email)));
                Assert.True(((Android.Widget.CompoundButton)AppSession.Bound(nameof(LoginViewModel.NeedToRememberEmail), "Checked")).Checked);
            }
            finally
            {
                // Unticking on a fresh sign-in screen clears the stored e-mail, even if an
                // assertion above failed.
                await AppSession.SignInScreen();
                AppSession.Check(nameof(LoginViewModel.NeedToRememberEmail), false);
            }
            // Checked after the finally block: unticking must leave AppSettings.Email empty.
            Assert.Equal(string.Empty, AppSettings.Email);
        }

        /// <summary>The rule's message that the field bound to that member shows.</summary>
        static string ErrorShown(string member) => ((TextView)AppSession.Bound("ValidationErrors['" + member + "']")).Error;

        /// <summary>
        /// One rule per screen: an empty password, an e-mail without a full domain, and the same in
        /// forgot password.
        /// </summary>
        [Fact]
        public async Task AHarmlessMistakeOnSignInRegistrationOrForgotPasswordShowsTheRulesMessageOnItsField()
        {
            await AppSession.SignInScreen();
            AppSession.Type(nameof(LoginViewModel.Email), AppSession.Email);
            AppSession.Type(nameof(LoginViewModel.Password), "");
            await AppSession.TapAndWait(nameof(LoginViewModel.LoginBtnClickCommand));
            // An empty password stops sign-in before any server call, with the rule's message on
            // the password field.
            Assert.Equal("PROFILE_NEWPASSREQUIRED", ErrorShown(nameof(LoginViewModel.Password)));

            await AppSession.TapAndWait(nameof(LoginViewModel.RegisterLinkClickCommand));
            AppSession.Type(nameof(RegisterEmailViewModel.Email), "morgan.leblanc@relocate-test");
            AppSession.Type(nameof(RegisterEmailViewModel.ConfirmEmail), "morgan.leblanc@relocate-test");
            await Next();
            Assert.Equal("LOGIN_EMAILISINVALID", ErrorShown(nameof(RegisterEmailViewModel.Email)));
            // The left button of the registration step goes back to the sign-in screen.
            await AppSession.TapAndWait(nameof(BottomNavigationViewModel.LeftNavigationClickCommand));
            await AppSession.Until(() => AppSession.Screen<LoginViewModel>() != null);

            await AppSession.TapAndWait(nameof(LoginViewModel.ForgotPasswordClickCommand));
            AppSession.Type(nameof(ForgotPasswordViewModel.Email), "transferee@example");
            // The error is read right after the tap, without waiting.
            AppSession.Tap(nameof(ForgotPasswordViewModel.RightNavigationClickCommand));
            Assert.Equal("RESETPASS_EMAILISINVALID", ErrorShown(nameof(ForgotPasswordViewModel.Email)));
        }

        // Job 3: registration

        [Fact]
        public async Task RegistrationMakesTheAccountOfItsMoveAndTheNextSignInOpensIt()
        {
            // Registers a new account for move 1002 step by step, then signs in with it through
            // the consent screen.
            const string email = "sam.gagnon@example.com";
            await AppSession.SignInScreen();
            await AppSession.TapAndWait(nameof(LoginViewModel.RegisterLinkClickCommand));

            AppSession.Type(nameof(RegisterEmailViewModel.Email), email);
            AppSession.Type(nameof(RegisterEmailViewModel.ConfirmEmail), email);
            await AppSession.TapAndWait(nameof(RegisterEmailViewModel.SelectLanguageCommand));
            AppSession.TapRow(nameof(RegistrationLanguageViewModel.LanguageTableItems), i => ((LanguagePreferencesViewModel.LanguageItem)i).Id == Language.FR);
            await AppSession.Until(() => AppSession.Screen<RegistrationLanguageViewModel>() == null);
            // Choosing French closes the language list and shows the language's own name on the
            // e-mail step.
            Assert.Equal("Français", AppSession.Shown(nameof(RegisterEmailViewModel.Language)));
            // The token is handed to the app before Next, since the e-mail step needs a solved
            // reCAPTCHA.
            await SolveRecaptcha();
            await Next();
            AppSession.Type(nameof(RegisterEmailViewModel.ConfirmationCode), "WRONG");
            await Next();
            // A wrong code is refused with a dialog and the step stays, so the mailed code can be
            // entered next.
            Assert.Equal("REGISTRATION_INVALIDTOKEN", (await AppSession.Dialog()).Message);
            // The code comes from the last e-mail the server sent to this address.
            AppSession.Type(nameof(RegisterEmailViewModel.ConfirmationCode), await MailedCode(email));
            await Next();

            await AppSession.Until(() => AppSession.Screen<RegisterMoveViewModel>() != null);
            AppSession.Type(nameof(RegisterMoveViewModel.FirstName), "Sam");
            AppSession.Type(nameof(RegisterMoveViewModel.LastName), "Gagnon");
            AppSession.Type(nameof(RegisterMoveViewModel.MoveNumber), "MV-1002");
            await AppSession.PickDate(nameof(RegisterMoveViewModel.SetCOSDateCommand), new DateTime(2026, 8, 3));
            await Next();

            // The password step counts as ready once its security questions have loaded.
            await AppSession.Until(() => AppSession.Screen<SetupPasswordViewModel>()?.Questions != null);
            AppSession.Type(nameof(SetupPasswordViewModel.Password), "Freedom7Sam");
            AppSession.Type(nameof(SetupPasswordViewModel.ConfirmPassword), "Freedom7Sam");
            AppSession.TapRow(nameof(SetupPasswordViewModel.Questions), q => ((DictionaryItemModel)q).Id == 2);
            AppSession.Type(nameof(SetupPasswordViewModel.Answer), "Rex");
            await Next();
            await AppSession.Until(() => AppSession.Screen<LoginViewModel>() != null);

            // The account holds security question 2 and French, the choices made on the screens
            // above.
            Assert.Equal((2, Language.FR), (TestHost.Store.FindAccount(email).Profile.SecurityQuestionId, TestHost.Store.FindAccount(email).Profile.LanguagePreference));
            // The questionnaire is a job of its own, taken as done. The next sign-in asks for the move's consent: declined
            // (and confirmed) it goes back to sign-in; accepted it is recorded and the new account's move opens.
            var registered = TestHost.Store.Moves.Single(m => m.Move.MoveId == 1002);
            // Set directly in the store so the next sign-in goes to the consent screen.
            registered.Move.IsPRACompleted = true;
            await AppSession.SignIn(email, "Freedom7Sam");
            // The first sign-in of the new account opens the acknowledgement screen instead of the
            // main one.
            Assert.IsType<AcknowledgementActivity>(AndroidHost.CurrentActivity);
            await AppSession.TapAndWait(nameof(BottomNavigationViewModel.LeftNavigationClickCommand));
            // Declining asks for confirmation; confirmed, it returns to sign-in without recording
            // consent.
            await AppSession.Confirm("ACCOUNT_DECLINECONSENTDLG");
            await AppSession.Until(() => AppSession.Screen<LoginViewModel>() != null);
            await AppSession.SignIn(email, "Freedom7Sam");
            Assert.Equal("ACCOUNT_ACCEPTBTN", AppSession.Shown(nameof(BottomNavigationViewModel.RightNavigationLabel)));
            // Accepting records the consent and opens the main activity on the new move.
            await AppSession.TapAndWait(nameof(BottomNavigationViewModel.RightNavigationClickCommand));
            await AppSession.Until(() => AndroidHost.CurrentActivity is MainActivity);
            Assert.True(registered.ConsentSubmitted);
            // The new account's move is current and the app's language is the one chosen during
            // registration.
            Assert.Equal((1002, Language.FR), (AppSettings.CurrentMove.MoveId, AppSettings.CurrentLanguage));
            // The app's language is set back to English.
            Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(Language.EN);
        }

        /// <summary>
        /// The move confirmation screen (opened as the app's screen list opens it): once the server takes the move, the
        /// success dialog shows over the screen and its Continue opens sign-in.
        /// </summary>
        [Fact]
        public async Task ConfirmedMoveOpensSignInFromTheSuccessDialogOnly()
        {
            await AppSession.SignInScreen();
            // The registration settings are set by hand, as if the earlier steps had run.
            AppSettings.RegistrationEmail = AppSession.Email;
            AppSettings.MoveInfo = new MoveInfoModel { MoveNumber = "MV-1003" };
            var signIns = 0;
            // Counts sign-in fragments shown, so the test can see when sign-in opens.
            Action<object> shown = s => signIns += s is SignInFragment ? 1 : 0;
            try
            {
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ConfirmMoveViewModel>();
                await AppSession.Until(() => AppSession.Screen<ConfirmMoveViewModel>() != null);
                // Subscribed only after the confirmation screen is shown, so only later screens
                // are counted.
                AndroidHost.Shown += shown;
                AppSession.Tap(nameof(ConfirmMoveViewModel.RightNavigationClickCommand));
                await AppSession.Dialog("REGISTRATION_REQUEST_SENT_CONTENT");
                // With the dialog up, sign-in has not opened yet.
                Assert.Equal(0, signIns);
                await AppSession.Confirm("REGISTRATION_REQUEST_SENT_CONTENT");
                // Continue in the dialog opens sign-in and removes the confirmation screen.
                await AppSession.Until(() => signIns > 0 && AppSession.Screen<ConfirmMoveViewModel>() == null);
            }
            finally
            {
                AndroidHost.Shown -= shown;
                // Clears the owner of move 1003 so the move chooser test can add it again.
                TestHost.Store.Moves.Single(m => m.Move.MoveId == 1003).Owner = null;
                AppSettings.RemoveRegistrationKeys();
            }
        }

        // Job 4: forgot and reset password

        [Fact]
        public async Task ForgottenPasswordIsReplacedByAMailedOneOnceTheMailedCodeIsConfirmed()
        {
            await AppSession.SignInScreen();
            // Kept so the test can later tell that a new sign-in screen has opened.
            var login = AppSession.Screen<LoginViewModel>();
            await AppSession.TapAndWait(nameof(LoginViewModel.ForgotPasswordClickCommand));
            try
            {
                var forgot = AppSession.Screen<ForgotPasswordViewModel>();
                // An address with no account is refused with the server's message, and the screen stays.
                AppSession.Type(nameof(forgot.Email), "nobody@example.com");
                await SolveRecaptcha();
                AppSession.Tap(nameof(forgot.RightNavigationClickCommand));
                // The server's refusal shows as a dialog that must be confirmed, and Succeed stays
                // false.
                await AppSession.Confirm("No account is registered with this e-mail address.");
                Assert.False(forgot.Succeed);
                AppSession.Type(nameof(forgot.Email), AppSession.Email);
                await SolveRecaptcha();
                AppSession.Tap(nameof(forgot.RightNavigationClickCommand));
                await AppSession.Until(() => forgot.Succeed);
                // Once the request succeeds, the screen's command opens the confirmation step.
                AppSession.Tap(nameof(forgot.MoveToForgotPasswordConfirmViewModel));
                await AppSession.Until(() => AppSession.Screen<ForgotPasswordConfirmViewModel>() != null);

                var code = await MailedCode(AppSession.Email);
                AppSession.Type(nameof(ForgotPasswordConfirmViewModel.ConfirmationCode), code);
                AppSession.Tap(nameof(ForgotPasswordConfirmViewModel.RightNavigationClickCommand));
                // The confirmed code returns to a new sign-in screen, not the one held since the
                // start.
                await AppSession.Until(() => AppSession.Screen<LoginViewModel>() is LoginViewModel shown && shown != login);

                // The code confirmed, the server e-mails a new password: the old one is refused, the mailed one signs in.
                var mailed = await MailedCode(AppSession.Email);
                Assert.NotEqual(code, mailed);
                // The token service is called directly with the old password, which the server now
                // refuses.
                await Assert.ThrowsAsync<ServerResponseErrorException>(() => Mvx.IoCProvider.Resolve<IAuthTokenRequestService>().RequestToken(AppSession.Email, AppSession.Password));
                await AppSession.SignIn(password: mailed);
                Assert.IsType<MainActivity>(AndroidHost.CurrentActivity);
            }
            finally
            {
                // Restores the seeded password so later sign-ins with the default password work.
                TestHost.Store.FindAccount(AppSession.Email).SetPassword(AppSession.Password);
            }
        }

        // Job 5: add a move and choose it

        static IEnumerable<string> MoveNumbersShown() =>
            AppSession.Bindings().Where(b => b.Member == nameof(MoveChooserItem.MoveNumber)).Select(b => ((TextView)b.View).Text);

        /// <summary>
        /// Run on one UI-like thread, as Android lays the chooser's list out: two layouts at once would show its rows twice.
        /// </summary>
        [Fact]
        public void AddedMoveIsListedAndChosenAsTheCurrentMove() => Sections.OnUiThread(async () =>
        {
            await AppSession.SignIn();
            try
            {
                // The move button opens the chooser, which at first lists only the seeded move.
                AppSession.Tap(Resource.Id.action_move);
                await AppSession.Until(() => MoveNumbersShown().Any());
                Assert.Equal(new[] { "MV-1001" }, MoveNumbersShown());
                // The chooser's next button opens the screen for adding a move.
                AppSession.Tap(Resource.Id.goNext);
                await AppSession.Until(() => AppSession.Screen<AddMoveViewModel>() != null);

                AppSession.Type(nameof(AddMoveViewModel.FirstName), "Alex");
                AppSession.Type(nameof(AddMoveViewModel.LastName), "Tremblay");
                AppSession.Type(nameof(AddMoveViewModel.MoveNumber), "MV-1003");
                await AppSession.PickDate(nameof(AddMoveViewModel.SetCOSDateCommand), new DateTime(2027, 6, 1));
                AppSession.Tap(Resource.Id.goNext);
                await AppSession.Until(() => AppSession.Screen<ConfirmViewModel>() != null);
                Assert.Equal("Edmonton", AppSession.Shown("ConfirmMoveDto.DestinationCity"));
                // The owner is already set before the move is confirmed, on the confirmation
                // screen's load.
                Assert.Equal(AppSession.Email, TestHost.Store.Moves.Single(m => m.Move.MoveId == 1003).Owner);
                // Kept to tell when a new main activity has replaced this one after confirming.
                var confirming = AndroidHost.CurrentActivity;
                await AppSession.TapAndWait(nameof(ConfirmViewModel.ConfirmMoveCommand));
                // The main screen opens again on the current move; its menu's dashboard shows that move once loaded.
                await AppSession.Until(() => AndroidHost.CurrentActivity is MainActivity main && main != confirming);
                AppSession.TapMenu(MenuType.Dashboard);
                // After the main screen reopens, the dashboard still shows move 1001's reference.
                await AppSession.Until(() => AppSession.Screen<DashboardViewModel>()?.RefNumber == "F7-1001");
                await AppSession.Settle();

                AppSession.Tap(Resource.Id.action_move);
                // Both moves are listed; sorting makes the check independent of row order.
                await AppSession.Until(() => MoveNumbersShown().OrderBy(n => n).SequenceEqual(new[] { "MV-1001", "MV-1003" }));
                AppSession.TapRow(nameof(MoveChooserViewModel.Moves), m => ((MoveChooserItem)m).MoveId == 1003);
                await AppSession.Until(() => AppSession.Screen<MoveChooserViewModel>() == null);

                // Picking the row makes move 1003 current and closes the chooser.
                Assert.Equal(1003, AppSettings.CurrentMove.MoveId);
                await AppSession.Settle();

                // Opened again, the chooser ticks the move the app holds current now.
                AppSession.Tap(Resource.Id.action_move);
                await AppSession.Until(() => MoveNumbersShown().Count() == 2);
                // Only move 1003's box is checked; each IsCurrent binding is matched back to its
                // row's move.
                Assert.Equal(new[] { 1003 }, AppSession.Bindings().Where(b => b.Member == nameof(MoveChooserItem.IsCurrent) && ((CheckBox)b.View).Checked)
                    .Select(b => ((MoveChooserItem)b.DataContext).MoveId));
                AndroidHost.PressBack();
            }
            finally
            {
                // Clears the owner so move 1003 can be added again by another test.
                TestHost.Store.Moves.Single(m => m.Move.MoveId == 1003).Owner = null;
            }
        });

        // The order of the registration steps

        [Theory]
        [InlineData("e-mail without a solved reCAPTCHA")]
        [InlineData("move without the e-mailed code")]
        [InlineData("password before the move")]
        [InlineData("confirmation before the move")]
        [InlineData("reset with a code no reset sent")]
        public async Task ALaterStepIsRefusedBeforeTheEarlierOne(string step)
        {
            // Calls the account service directly, so the app must only exist, not be on any
            // screen.
            TestHost.EnsureApp();
            const string email = "order@example.com";
            var account = Mvx.IoCProvider.Resolve<IAccountService>();
            // Signing out and removing registration keys starts each case with no session and no
            // registration state.
            await Mvx.IoCProvider.Resolve<IAuthTokenRequestService>().Logout();
            AppSettings.RemoveRegistrationKeys();
            // The e-mail is registered (its code e-mailed) but nothing after it is done.
            var page = await Web.GetStringAsync(TestHost.ServerUrl + "/recaptcha");
            // Registers the e-mail with a token from a served reCAPTCHA page, so only the e-mail
            // step is done.
            await account.RegisterEmail(new RegisterAccountModel { Email = email, RecaptchaToken = Regex.Match(page, "id=\"recaptcha-token\">([^<]+)<").Groups[1].Value });
            // The mailed code is used by the confirmation and reset cases, which must still be
            // refused.
            var code = await MailedCode(email);
            var move = new MoveInfoSendModel { FirstName = "Sam", LastName = "Gagnon", MoveNumber = "MV-1002", COSDate = new DateTimeOffset(2026, 8, 3, 0, 0, 0, TimeSpan.Zero) };
            var complete = new ConfirmMoveRegistrationModel { MoveInfo = move, Password = "Freedom7Sam", SecurityQuestionId = 1, SecurityQuestionAnswer = "Kingston" };
            // Each case calls one later step; the default branch is the reset with a code that was
            // sent for registration.
            Func<Task> call = step switch
            {
                "e-mail without a solved reCAPTCHA" => () => account.RegisterEmail(new RegisterAccountModel { Email = "other@example.com", RecaptchaToken = "unsolved" }),
                "move without the e-mailed code" => () => account.RegisterMove(move),
                "password before the move" => () => account.SetupPassword(complete),
                "confirmation before the move" => () => account.ConfirmMove(code, complete),
                _ => () => account.ResetPassword(new ResetPasswordModel { ConfirmationCode = code, SecurityQuestionAnswer = "Moncton", NewPassword = "Freedom7Reset" }),
            };

            // Every case must fail with the server's error.
            var ex = await Assert.ThrowsAsync<ServerResponseErrorException>(call);

            // Either bad request or unauthorized counts as refused.
            Assert.Contains(ex.HttpStatusCode, new[] { System.Net.HttpStatusCode.BadRequest, System.Net.HttpStatusCode.Unauthorized });
            // Whatever step was refused, no account exists for the registered e-mail afterwards.
            Assert.Null(TestHost.Store.FindAccount(email));
        }
    }
}
