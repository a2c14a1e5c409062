/*
 * Checks the view models' validation rules and a few screen behaviours. Each test builds a view
 * model through ViewModelHost.Make, which starts the test app and then constructs the view model
 * from the MvvmCross container. It then sets the bound properties and runs the same command or
 * Validate call the screen would. Errors are read back from ValidationErrors, and AssertError
 * joins a field's multi-line message with "|" before comparing. Tests that need server data sign
 * in through AppSession first. Changes to TestHost.Store are made inside Sections.InStore and
 * undone in a finally block, so the next test sees the store as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.DTO.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.ExpenseDetails;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Communications;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Core;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using Android.App;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// The validation rules of sign-in, registration, claims and advances, run as the screens run
    /// them (their commands, or Validate). The texts are the resx keys, so each message is its key;
    /// "A|B" means both messages of one field, in rule order.
    /// </summary>
    public class ViewModelRulesTests
    {
        /// <summary>
        /// Blank or missing input in either field produces that field's required message. A null
        /// email counts as missing, and a password of one space counts as missing too. After the
        /// failed attempt the test edits both fields to see which errors react to typing.
        /// </summary>
        [Theory]
        [InlineData("", "", "CLIENTUSER_EMAILCONFIRMREQUIRED", "PROFILE_NEWPASSREQUIRED")]
        [InlineData("transferee@example.com", " ", null, "PROFILE_NEWPASSREQUIRED")]
        [InlineData(null, "Freedom7!Move", "CLIENTUSER_EMAILCONFIRMREQUIRED", null)]
        public async Task SignInNeedsEmailAndPasswordBeforeAnyCall(string email, string password, string emailError, string passwordError)
        {
            var login = ViewModelHost.Make<LoginViewModel>();
            login.Email = email;
            login.Password = password;

            // The command is cast to IMvxAsyncCommand and awaited, so every assertion below runs
            // only after the whole command has finished.
            await ((IMvxAsyncCommand)login.LoginBtnClickCommand).ExecuteAsync();

            // Items[0] is the email row and Items[1] the password row, matching the order of the
            // theory's two expected messages.
            Assert.Equal(emailError, login.Items[0].ErrorMessage);
            Assert.Equal(passwordError, login.Items[1].ErrorMessage);
            // The flag is still true after the rejected attempt, which is consistent with
            // validation stopping the command before any service call could fail.
            Assert.True(login.ServiceSucceeded);

            // Typing a password clears its error at once. Emptying Email leaves the email message
            // exactly as the command left it: the required message in rows one and three, and null
            // in row two, where the email was valid.
            login.Email = "";
            login.Password = "typed";
            Assert.Equal(emailError, login.Items[0].ErrorMessage);
            Assert.Null(login.Items[1].ErrorMessage);
        }

        /// <summary>
        /// A wrong password is tried first and then the right one. Only the dialogs that appear
        /// after the first attempt are checked, so the first attempt's own error dialog is ignored.
        /// </summary>
        [Fact]
        public async Task ARightPasswordAfterAWrongOneShowsNoStaleError()
        {
            await AppSession.SignIn(password: "Freedom7!Wrong");
            // This count marks where the second sign-in's dialogs begin in the shared
            // AndroidHost.Dialogs list.
            var dialogs = AndroidHost.Dialogs.Count;

            await AppSession.SignIn();

            // Skip(dialogs) limits the check to dialogs raised by the successful sign-in. Any
            // entry that is not an AlertDialog yields a null message and never matches.
            Assert.DoesNotContain(AndroidHost.Dialogs.Skip(dialogs), d => (d as AlertDialog)?.Message == "The user name or password is incorrect.");
        }

        /// <summary>
        /// The ServiceError key comes from the parameter's flag: "TokenExpired" when IsTokenExpired
        /// is true and "Error" when it is false. The message passes through unchanged as the value.
        /// </summary>
        [Theory]
        [InlineData(true, "TokenExpired")]
        [InlineData(false, "Error")]
        public async Task SignInShowsTheReasonItWasOpenedWith(bool tokenExpired, string title)
        {
            var login = ViewModelHost.Make<LoginViewModel>();
            // Prepare receives the parameter before Initialize runs, following the MvvmCross order
            // of a navigated view model.
            login.Prepare(new LoginParameter { IsTokenExpired = tokenExpired, Message = "Signed out" });

            await login.Initialize();

            // Both rows expect the same value, "Signed out", so only the key depends on
            // IsTokenExpired.
            Assert.Equal(new KeyValuePair<string, string>(title, "Signed out"), login.ServiceError);
            login.ViewDestroy();
        }

        /// <summary>
        /// The sequence Yes, No, Yes shows that each command raises only its own event, and that a
        /// command can run again after the other one has run.
        /// </summary>
        [Fact]
        public void EachAnswerOfAYesNoChoiceRaisesItsOwnEvent()
        {
            // The model is created with new rather than through Make, so the app is started
            // explicitly first.
            ViewModelHost.Start();
            var choice = new Galvifen.Freedom7.Mobile.ViewModels.Models.YesNoModel();
            var raised = new List<string>();
            choice.YesSelected += (s, e) => raised.Add("Yes");
            choice.NoSelected += (s, e) => raised.Add("No");

            choice.YesSelectedCommand.Execute();
            choice.NoSelectedCommand.Execute();
            choice.YesSelectedCommand.Execute();

            Assert.Equal(new[] { "Yes", "No", "Yes" }, raised);
        }

        /// <summary>
        /// Calling Show on the main login view model should produce a navigation to the sign-in
        /// view model, which the test observes through the navigation service's DidNavigate event.
        /// </summary>
        [Fact]
        public void MainLoginOpensSignIn()
        {
            var opened = new List<IMvxViewModel>();
            EventHandler<NavigateEventArgs> handler = (s, e) => opened.Add(e.ViewModel);
            var main = ViewModelHost.Make<MainLoginViewModel>();
            // The handler is attached after Make, so only navigations raised by Show are
            // collected, not anything raised while the view model was being constructed.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().DidNavigate += handler;
            try
            {
                // Show is not awaited, so the assertion relies on DidNavigate having been raised
                // by the time Show returns.
                main.Show();
            }
            finally
            {
                // The handler is detached in finally so it does not stay on the container's
                // navigation service for later tests, even if Show throws.
                Mvx.IoCProvider.Resolve<IMvxNavigationService>().DidNavigate -= handler;
            }
            Assert.Contains(opened, vm => vm is LoginViewModel);
        }

        [Theory]
        [InlineData("", "", "Email", "REGISTRATION_EMAILREQUIRED|LOGIN_EMAILISINVALID")]
        [InlineData("", "", "ConfirmEmail", "REGISTRATION_CONFIRMEMAILREQUIRED")]
        [InlineData("name@example", "name@example", "Email", "LOGIN_EMAILISINVALID")]
        [InlineData("name@example.com", "Name@example.com", "ConfirmEmail", "PROFILE_EMAILNOTMATCH")]
        [InlineData("name@example.com", "name@example.com", null, null)]
        public void RegistrationEmailIsRequiredValidAndConfirmed(string email, string confirm, string field, string error)
        {
            var register = ViewModelHost.Make<RegisterEmailViewModel>();
            register.Email = email;
            register.ConfirmEmail = confirm;

            // Validate returns true exactly in the row that expects no field error.
            Assert.Equal(field == null, register.Validate());
            AssertError(register, field, error);
            register.ViewDestroy();
        }

        /// <summary>
        /// The rows show the policy's edges. "Short1a" has seven characters and fails.
        /// All-lowercase-with-digit and all-uppercase-without-digit both fail, while "Freedom7Move"
        /// passes. An empty confirmation gets both the required and the mismatch message, and a
        /// valid matching pair still needs the security answer.
        /// </summary>
        [Theory]
        [InlineData("", "", "Password", "REGISTRATION_PASSREQUIRED|REGISTRATION_PASSINVALID")]
        [InlineData("Short1a", "Short1a", "Password", "REGISTRATION_PASSINVALID")]
        [InlineData("freedom7move", "freedom7move", "Password", "REGISTRATION_PASSINVALID")]
        [InlineData("FREEDOMMOVE", "FREEDOMMOVE", "Password", "REGISTRATION_PASSINVALID")]
        [InlineData("Freedom7Move", "Freedom7Move", "Password", null)]
        [InlineData("Freedom7Move", "", "ConfirmPassword", "REGISTRATION_PASSCONFIRMREQUIRED|REGISTRATION_PASSNOTMATCH")]
        [InlineData("Freedom7Move", "Freedom7move", "ConfirmPassword", "REGISTRATION_PASSNOTMATCH")]
        [InlineData("Freedom7Move", "Freedom7Move", "Answer", "REGISTRATION_SECURANSWERREQUIRED")]
        public async Task RegistrationPasswordFollowsThePolicyAndNeedsAnAnswer(string password, string confirm, string field, string error)
        {
            // The discard keeps only the effect of reading TestHost.Server, which happens before
            // Initialize runs.
            _ = TestHost.Server;
            var setup = ViewModelHost.Make<SetupPasswordViewModel>();
            // Questions is indexed right after this call, so Initialize is what fills the question
            // list.
            await setup.Initialize();
            // The question list shows its first question chosen, as its spinner does.
            setup.Questions.Selected = setup.Questions[0];
            setup.Password = password;
            setup.ConfirmPassword = confirm;

            // The right navigation button is this screen's submit, and awaiting it lets validation
            // finish before the errors are read.
            await ((IMvxAsyncCommand)setup.RightNavigationClickCommand).ExecuteAsync();

            AssertError(setup, field, error);
            // ServiceSucceeded is still true after submission, so the validation failures are not
            // reported as a failed service call.
            Assert.True(setup.ServiceSucceeded);
        }

        /// <summary>
        /// The first name is checked for length as well as presence. The 51-character name gets the
        /// length message, while the 50-character name in the last row passes, so 50 is the largest
        /// length allowed. A move number of one space counts as empty.
        /// </summary>
        [Theory]
        [InlineData("", "Doe", "M-1", true, "FirstName", "REGISTRATION_FIRSTNAMEREQUIRED")]
        [InlineData("Abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxy", "Doe", "M-1", true, "FirstName", "_MOBILE_LENGTHMORETHAN50")]
        [InlineData("Jane", "", "M-1", true, "LastName", "REGISTRATION_LASTNAMEREQUIRED")]
        [InlineData("Jane", "Doe", " ", true, "MoveNumber", "REGISTRATION_MOVENUMBERREQUIRED")]
        [InlineData("Jane", "Doe", "M-1", false, "COSDate", "REGISTRATION_COSDATEREQUIRED")]
        [InlineData("Abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwx", "Doe", "M-1", true, null, null)]
        public void RegistrationMoveNeedsNamesNumberAndStartOfService(string first, string last, string number, bool date, string field, string error)
        {
            var move = ViewModelHost.Make<RegisterMoveViewModel>();
            // Index 3 is left untouched. The date is set on Items[4], and the others hold the
            // first name, last name and move number, in that order.
            var items = move.Items;
            items[0].Text = first;
            items[1].Text = last;
            items[2].Text = number;
            // A local time of 15:30 is picked so the expected value below shows the time part is
            // dropped. 2025-03-14 15:30 local becomes 2025-03-14 00:00 +00:00.
            items[4].CosDate = date ? new DateTime(2025, 3, 14, 15, 30, 0, DateTimeKind.Local) : (DateTime?)null;

            Assert.Equal(field == null, move.Validate());
            AssertError(move, field, error);
            // The picked day is kept as that calendar day at UTC midnight.
            Assert.Equal(date ? new DateTimeOffset(2025, 3, 14, 0, 0, 0, TimeSpan.Zero) : (DateTimeOffset?)null, move.COSDate);
        }

        /// <summary>
        /// An email without a dot after the @ fails before the captcha is considered. With a valid
        /// email, an empty captcha token gives the captcha message.
        /// </summary>
        [Theory]
        [InlineData("name@example", "token", "Email", "RESETPASS_EMAILISINVALID")]
        [InlineData("name@example.com", "", "Captcha", "_MOBILE_VALIDATECAPTCHA")]
        public async Task ForgotPasswordNeedsAnEmailThenASolvedCaptcha(string email, string captcha, string field, string error)
        {
            var forgot = ViewModelHost.Make<ForgotPasswordViewModel>();
            await forgot.Initialize();
            forgot.Items[0].Text = email;
            // The token goes through the same RecaptchaService path the reCAPTCHA page uses,
            // before the command reads it.
            ViewModelHost.RecaptchaToken = captcha;

            // The command runs synchronously through Execute, and the assertions that follow
            // expect its validation to be done by the time it returns.
            forgot.RightNavigationClickCommand.Execute();

            AssertError(forgot, field, error);
            // Succeed stays false in both rows because validation failed.
            Assert.False(forgot.Succeed);
            // A new captcha clears the captcha error only.
            BaseViewModel.Messenger.Publish(new RecaptchaChangedMessage(this));
            // In the Email row the email error survives the message, so ContainsKey is true and
            // both sides of the comparison are false.
            Assert.Equal(field == "Captcha", !forgot.ValidationErrors.ContainsKey(field));
            forgot.ViewDestroy();
        }

        /// <summary>
        /// Unlike registration, an empty confirmation with an empty password gives only the
        /// required message, with no mismatch. "Freedom7Mov" differs from "Freedom7Move" by its
        /// last letter and gets the mismatch message. A valid matching pair still needs the
        /// security answer.
        /// </summary>
        [Theory]
        [InlineData("", "", "NewPassword", "RESETPASS_NEWPASSREQUIRED|RESETPASS_NEWPASSINVALID")]
        [InlineData("", "", "Confirm", "RESETPASS_CONFIRMPASSREQUIRED")]
        [InlineData("Short1a", "Short1a", "NewPassword", "RESETPASS_NEWPASSINVALID")]
        [InlineData("Freedom7Move", "Freedom7Move", "NewPassword", null)]
        [InlineData("Freedom7Move", "Freedom7Mov", "Confirm", "RESETPASS_PASSNOTMATCH")]
        [InlineData("Freedom7Move", "Freedom7Move", "SecurityQuestionAnswer", "RESETPASS_SECURANSWERREQUIRED")]
        public async Task ResetPasswordFollowsThePolicyAndIsConfirmed(string password, string confirm, string field, string error)
        {
            ViewModelHost.Start();
            // The step-two model is stored in AppSettings before Prepare runs. Items[0].Hint is
            // then expected to carry its SecurityQuestion, so Prepare takes the question from
            // here.
            AppSettings.ResetPasswordRequestModel = new ResetPasswordRequestStep2Model { Email = "transferee@example.com", SecurityQuestion = "First pet?" };
            var reset = ViewModelHost.Make<ResetPasswordViewModel>();
            reset.Prepare();
            // Items[1] holds the new password and Items[2] the confirmation. Items[0] is the
            // answer row whose hint shows the question.
            reset.Items[1].Text = password;
            reset.Items[2].Text = confirm;

            await ((IMvxAsyncCommand)reset.UpdatePasswordBtnClickCommand).ExecuteAsync();

            // ServiceSucceeded remains true below, so validation failures never show up as service
            // errors.
            AssertError(reset, field, error);
            Assert.Equal("First pet?", reset.Items[0].Hint);
            Assert.True(reset.ServiceSucceeded);
        }

        /// <summary>
        /// The name and the comment each allow at most 255 characters, and 256 gets the length
        /// message. An empty comment is allowed. The category and expense rows use a valid
        /// ten-character name, so only those two rules are being tested.
        /// </summary>
        [Theory]
        [InlineData(0, 0, "ClaimName", "CLAIMS_ENTERNAME")]
        [InlineData(256, 0, "ClaimName", "CLAIMS_MAXLENGTH255")]
        [InlineData(255, 0, "ClaimName", null)]
        [InlineData(10, 256, "NewComment", "CLAIMS_MAXLENGTH255")]
        [InlineData(10, 255, "NewComment", null)]
        [InlineData(10, 0, "Categories", "CLAIMS_SELECTCATEGORY")]
        [InlineData(10, 0, "Expenses", "_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE")]
        public async Task ClaimNeedsANameACategoryAndShortTexts(int nameLength, int commentLength, string field, string error)
        {
            var claim = ViewModelHost.Make<ClaimEditViewModel>();
            // Expenses is an empty list rather than null, so the claim reaches the expense rule
            // without a null list.
            claim.ClaimDto = new ClaimModel { Name = new string('n', nameLength), Comment = new string('c', commentLength), Expenses = new List<ClaimExpenseModel>() };
            // The category list holds only the dropdown hint item, so no real category is chosen.
            claim.Categories = new TitledSelectableListModel<DictionaryItemModel>(new DictionaryItemModel(0, "COMMON_DROPDOWNHINT"));
            // An empty Items list means the claim has no expense rows for the expense rule to
            // find.
            claim.Items = new List<ClaimEditViewModel.Item>();

            await claim.SubmitCommand.ExecuteAsync();

            // For the Categories and Expenses rows, AssertError finds only that field's message,
            // so the other field's rule adds nothing in the same run.
            AssertError(claim, field, error);
            // Before a category is chosen the category error stands for the expense one.
            Assert.Null(claim.PopupValidationError.Key);
        }

        /// <summary>
        /// An expense card's dates, amount and location, validated as a whole; each field shows its
        /// own message.
        /// </summary>
        [Theory]
        [InlineData(false, null, null, "5", "Origin", "Date", "PLEASE_ENTER_SERVICE_DATE")]
        [InlineData(true, "2025-03-14", null, "5", "Origin", "Range", "PLEASE_ENTER_DATES")]
        [InlineData(true, "2025-03-14", "2025-03-13", "5", "Origin", "Range", "CLAIMS_START_DATE_LESS_THAN_END_DATE")]
        [InlineData(true, "2025-03-14T18:00:00+00:00", "2025-03-14T08:00:00+00:00", "5", "", "Range", null)]
        [InlineData(false, "2025-03-14", null, "0", "Origin", "Amount", "VALID_AMOUNT_REQUIRED")]
        [InlineData(false, "2025-03-14", null, "5.", "Origin", "Amount", "VALID_AMOUNT_REQUIRED")]
        [InlineData(false, "2025-03-14", null, "5", "", "Location", "LOCATION_IS_REQUIRED")]
        [InlineData(false, "2025-03-14", null, "5", "Origin", "Amount", null)]
        public void ExpenseCardNeedsDatesAPositiveAmountAndALocation(bool range, string start, string end, string amount, string location, string field, string error)
        {
            // The range rows show that a start date alone asks for both dates, and that an end
            // date a day before the start is rejected. An end time ten hours before the start on
            // the same day gives no range error. Amounts of "0" and "5." are not valid, and an
            // empty location gets its own message.
            ViewModelHost.Start();
            var card = new BaseExpenseModel { ShowDateAndDateRangeField = range };
            // Rows with no date leave both dates null, so the Date row shows what a single-date
            // card says when nothing is set.
            card.ValidDateRange.StartDate = start == null ? (DateTimeOffset?)null : DateTimeOffset.Parse(start);
            card.ValidDateRange.EndDate = end == null ? (DateTimeOffset?)null : DateTimeOffset.Parse(end);
            card.ValidAmount.StringAmount = amount;
            card.ValidLocation.Location = location;

            // ValidateExpense fills every part's message in one call. Each row then reads only the
            // message of the field it names.
            card.ValidateExpense();

            var shown = new Dictionary<string, string>
            {
                ["Date"] = card.ValidDateRange.DateErrorMessage,
                ["Range"] = card.ValidDateRange.DateRangeErrorMessage,
                ["Amount"] = card.ValidAmount.ErrorMessage,
                ["Location"] = card.ValidLocation.ErrorMessage,
            };
            // A message that was never set and an empty one are treated alike, so a null
            // expectation also accepts string.Empty.
            Assert.Equal(error ?? string.Empty, shown[field] ?? string.Empty);
        }

        /// <summary>
        /// Mortgage rate differential: both rates above 0 and at most 100 (text that is no number
        /// counts as 0), and the destination rate not below the origin rate.
        /// </summary>
        [Theory]
        [InlineData("0", "5", "Origin", "VALUE_REQUIRED_FIELD")]
        [InlineData("abc", "5", "Origin", "VALUE_REQUIRED_FIELD")]
        [InlineData("120", "130", "Origin", "VALUE_BETWEEN_0_100")]
        [InlineData("5", "4.5", "Destination", "HOME_PURCHASE_PERCENTAGE_ERROR_MESSAGE")]
        [InlineData("5", "5", "Destination", null)]
        [InlineData("100", "100", "Origin", null)]
        public void MortgageRatesArePercentagesWithTheDestinationNotLower(string origin, string destination, string field, string error)
        {
            // "120" is reported on the origin as out of range. "100" with "100" passes, so 100
            // itself is allowed. A destination of 4.5 under an origin of 5 fails, while two equal
            // rates pass.
            ViewModelHost.Start();
            var card = new HPMortgageInterestRateDifferentialExpenseModel();
            card.ValidOriginInterestAmount.StringPercentage = origin;
            card.ValidDestinationInterestAmount.StringPercentage = destination;

            // Each row reads only one of the two rates' messages, chosen by the field column.
            card.ValidateExpense();

            var shown = field == "Origin" ? card.ValidOriginInterestAmount.ErrorMessage : card.ValidDestinationInterestAmount.ErrorMessage;
            Assert.Equal(error ?? string.Empty, shown ?? string.Empty);
        }

        /// <summary>
        /// Typed amount text: a number sets the amount, "12." (still being typed) leaves it, text
        /// that is no number clears it; the text itself is kept.
        /// </summary>
        [Theory]
        [InlineData("12.5", "12.5")]
        [InlineData("12.", "7")]
        [InlineData("abc", "0")]
        public void TypedAmountTextSetsTheAmount(string typed, string amount)
        {
            // The amount starts at 7 from the "7" text, which gives the "12." row something to
            // keep. "12." leaves Amount at 7, "12.5" sets 12.5, and "abc" clears it to 0.
            var field = new ValidAmount { StringAmount = "7" };

            field.StringAmount = typed;

            // The expected amount is parsed with the invariant culture, so "12.5" means twelve and
            // a half on any test machine.
            Assert.Equal(decimal.Parse(amount, System.Globalization.CultureInfo.InvariantCulture), field.Amount);
            Assert.Equal(typed, field.StringAmount);
        }

        /// <summary>
        /// Comments are required unless the category is a trip category, but the 255-character
        /// limit holds either way: 256 fails even for a trip. An empty amount gets both the
        /// required and the non-negative message. "0" gets only the non-negative message, and
        /// "0.01" passes.
        /// </summary>
        [Theory]
        [InlineData(0, "100", false, "Comments", "ADVANCES_COMMENTSREQUIRED")]
        [InlineData(0, "100", true, "Comments", null)]
        [InlineData(256, "100", true, "Comments", "ADVANCES_MAXLENGTH255")]
        [InlineData(255, "100", false, "Comments", null)]
        [InlineData(5, "", false, "RequestedAmount", "ADVANCES_REQAMOUNTREQUIRED|_MOBILE_EXPENSEAMOUNTNONNEGATIVE")]
        [InlineData(5, "0", false, "RequestedAmount", "_MOBILE_EXPENSEAMOUNTNONNEGATIVE")]
        [InlineData(5, "0.01", false, "RequestedAmount", null)]
        public void AdvanceCategoryNeedsAPositiveAmountAndACommentUnlessTravel(int commentLength, string amount, bool tripCategory, string field, string error)
        {
            var category = ViewModelHost.Make<AdvanceCategoryViewModel>();
            // Prepare is given a category with id 1 so the view model has a model to validate
            // against without loading anything.
            category.Prepare(new AdvanceExpenseCategoryParemeter { AdvanceExpenseCategoryModel = new AdvanceExpenseCategoryModel { ExpenseCategoryId = 1 } });
            // An empty Items list stands in for the groups that Initialize would otherwise build.
            category.Items = new List<AdvanceCategoryViewModel.Group>();
            category.IsTripExpenseCategory = tripCategory;
            category.Comments = new string('c', commentLength);
            category.RequestedAmountString = amount;

            category.Validate();

            AssertError(category, field, error);
        }

        /// <summary>
        /// A 255-character comment is published to subscribers. A 256-character one is held back
        /// and shown as a popup error instead.
        /// </summary>
        [Theory]
        [InlineData(255, true)]
        [InlineData(256, false)]
        public void AdvanceCommentIsSentOnlyUpTo255Characters(int length, bool sent)
        {
            var comment = ViewModelHost.Make<AdvanceAddCommentViewModel>();
            comment.Prepare(new AdvanceCommentParameter { Comment = new string('c', length), IsAdvanceComment = true });
            AdvancesAddCommentMessage received = null;
            // The subscription token is disposed when the using block ends, so only a message
            // published while SaveCommand runs is recorded.
            using (BaseViewModel.Messenger.Subscribe<AdvancesAddCommentMessage>(m => received = m))
            {
                comment.SaveCommand.Execute();
            }

            // The published message must carry the full comment and keep the IsAdvanceComment flag
            // that Prepare was given.
            Assert.Equal(sent, received != null && received.Comment.Length == length && received.IsAdvanceComment);
            Assert.Equal(sent ? null : "ADVANCES_MAXLENGTH255", comment.PopupValidationError.Value);
        }

        /// <summary>
        /// A field of a category page with no value takes the field's default.
        /// </summary>
        [Fact]
        public async Task AdvanceCategoryFieldsWithoutAValueTakeTheirDefault()
        {
            // Signing in lets Initialize load category 7's dynamic fields from the test server
            // into the model passed to Prepare.
            await AppSession.SignIn();
            var model = new AdvanceExpenseCategoryModel { ExpenseCategoryId = 7 };
            var category = ViewModelHost.Make<AdvanceCategoryViewModel>();
            category.Prepare(new AdvanceExpenseCategoryParemeter { AdvanceExpenseCategoryModel = model });

            await category.Initialize();

            // Single also asserts that category 7 brings exactly one dynamic field. Its empty
            // FieldValue is the default that was filled in.
            Assert.Equal("", model.DynamicFields.Single().FieldValue);
            category.ViewDestroy();
        }

        /// <summary>
        /// A new expense (no dynamic fields yet) opens, and is not saved until its transaction date is set.
        /// </summary>
        [Fact]
        public async Task ANewExpenseNeedsATransactionDate()
        {
            // A null parameter to Prepare opens the form as a new expense with no id.
            await AppSession.SignIn();
            var expense = ViewModelHost.Make<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses.ExpenseEditViewModel>();
            expense.Prepare(null);
            await expense.Initialize();
            // The form keeps loading after Initialize returns, so the test waits until the expense
            // and its tax selection are ready before validating.
            await AppSession.Until(() => expense.ExpenseDto != null && expense.Tax2List?.Selected != null);

            Assert.False(expense.Validate());
            AssertError(expense, "TransactionDate", "EXPENSES_TRANSDATEREQUIRED");
            expense.ViewDestroy();
        }

        /// <summary>
        /// A lodging expense's nights (no amount multiplier) are edited without touching its total,
        /// and once the expense is moved to a subtype without nights they no longer block its save.
        /// </summary>
        [Fact]
        public async Task AnExpensesNightsLeaveItsTotalAndGoWithItsSubtype()
        {
            // The stored lodging expense has subtype 1202, an amount of 300, and field 205 set to
            // "3". ReceiptIsLost lets it be saved with no receipt.
            await AppSession.SignIn();
            await OnAStoredExpense(new Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses.ExpenseModel
            {
                Name = "Hotel", MerchantName = "Harbour Inn", TransactionDate = new DateTimeOffset(2025, 3, 3, 0, 0, 0, TimeSpan.Zero), ExpenseCategoryId = 12,
                ExpenseSubTypeId = 1202, Amount = 300, ReceiptIsLost = true, DynamicFields = new() { new() { FieldId = 205, FieldValue = "3" } }
            }, async expense =>
            {
                await AppSession.Until(() => expense.DynamicFieldsWrapper?.Count == 1);
                var nights = expense.DynamicFieldsWrapper.Single().DynamicFieldValue;

                // Whole, fractional and empty night counts are all typed in turn. None of them
                // changes TotalAmount from the stored 300.
                foreach (var typed in new[] { "2", "2.5", "" })
                    nights.FieldValue = typed;
                Assert.Equal(300m, expense.TotalAmount);

                nights.FieldValue = "2";
                // Subtype 1201 is chosen, and the wait below for zero wrapped fields shows it has
                // no nights field. The "2" typed just before then no longer counts in Validate.
                expense.SubTypes.Selected = expense.SubTypes.Single(s => s.Id == 1201);
                await AppSession.Until(() => expense.DynamicFieldsWrapper?.Count == 0);
                Assert.True(expense.Validate());
            });
        }

        /// <summary>
        /// An expense keeps its receipt when the removal of the receipt is cancelled.
        /// </summary>
        [Fact]
        public async Task AnExpenseKeepsItsReceiptWhenItsRemovalIsCancelled()
        {
            await AppSession.SignIn();
            // The receipt is uploaded to move 1001 under the name "inn.png". That name is how the
            // test finds this receipt among everything the upload returns.
            var receipts = await Mvx.IoCProvider.Resolve<IReceiptService>().UploadReceipt(1001, "single", new[] { new ReceiptPageModel { RawData = new byte[] { 1 }, FileName = "inn.png" } });
            var receiptId = receipts.Single(r => r.Pages.Any(p => p.FileName == "inn.png")).ReceiptId;
            try
            {
                await OnAStoredExpense(new Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses.ExpenseModel
                {
                    Name = "Hotel", MerchantName = "Harbour Inn", TransactionDate = new DateTimeOffset(2025, 3, 3, 0, 0, 0, TimeSpan.Zero), ExpenseCategoryId = 12,
                    ExpenseSubTypeId = 1201, Amount = 300, ReceiptId = receiptId
                }, async expense =>
                {
                    await AppSession.Until(() => expense.ReceiptPages?.Count() == 1);

                    // The delete command opens a confirmation. Clicking its negative button
                    // cancels the removal, and the receipt id must stay on the expense.
                    await expense.DeleteReceiptFromExpenseCommand.ExecuteAsync();
                    (await AppSession.Dialog("DIALOG_RECEIPT_DELETE_BODY")).GetButton((int)Android.Content.DialogButtonType.Negative).PerformClick();

                    Assert.Equal(receiptId, expense.ReceiptId);
                });
            }
            finally
            {
                // The uploaded receipt is removed from the store directly so later receipt counts
                // are not affected.
                Sections.InStore(() => TestHost.Store.ForMove<Freedom7Server.ReceiptRecord>(1001).RemoveAll(r => r.Info.ReceiptId == receiptId));
            }
        }

        /// <summary>
        /// A receipt-type field asks for a receipt (hint and rule) only while it holds the value
        /// that demands one and no receipt is attached; its other value blocks no save.
        /// </summary>
        [Fact]
        public async Task AnExpensesReceiptFieldAsksForAReceiptOnlyWhenSetToItsValue()
        {
            // Field 299 is added to the policy and to the meals subtype, and removed from both in
            // finally. Its type asks for a receipt when the field holds "True", as its
            // AdditionalInfo says.
            await AppSession.SignIn();
            // The subtype reference is taken once and reused in finally to remove the field id it
            // received.
            var meals = Freedom7Server.Finance.SubType(TestHost.Store, 1203);
            Sections.InStore(() =>
            {
                Freedom7Server.Finance.Policy(TestHost.Store).Fields.Add(new DynamicFieldInfo
                {
                    FieldId = 299, FieldName = "PaidInCash", Title = "Paid in cash", ValidationsInfo = new(),
                    TypeInfo = new DynamicFieldTypeInfo { FieldType = DynamicFieldType.BooleanReceiptRequired, AdditionalInfo = "True" }
                });
                meals.Fields.Add(299);
            });
            try
            {
                await OnAStoredExpense(new Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses.ExpenseModel
                {
                    Name = "Lunch", MerchantName = "Harbour Cafe", TransactionDate = new DateTimeOffset(2025, 3, 3, 0, 0, 0, TimeSpan.Zero), ExpenseCategoryId = 12,
                    ExpenseSubTypeId = 1203, Amount = 40, DynamicFields = new() { new() { FieldId = 299, FieldValue = "False" } }
                }, async expense =>
                {
                    // Validation is checked only after the dynamic field and the tax selection
                    // have loaded, so an unloaded form cannot fail it.
                    await AppSession.Until(() => expense.DynamicFieldsWrapper?.Count == 1 && expense.Tax2List?.Selected != null);
                    // Set to "False", the field's other value, the expense saves without a
                    // receipt.
                    Assert.True(expense.Validate());

                    expense.DynamicFieldsWrapper.Single().DynamicFieldValue.FieldValue = "True";
                    // Changing the value to "True" shows the receipt hint at once and fails the
                    // field with REPORT_VALUENOTEMPTY.
                    Assert.Equal("EXPENSES_RECEIPTREQUIRED", expense.ReceiptRequired);
                    Assert.False(expense.Validate());
                    AssertError(expense, "PaidInCash", "REPORT_VALUENOTEMPTY");
                });
            }
            finally
            {
                Sections.InStore(() =>
                {
                    Freedom7Server.Finance.Policy(TestHost.Store).Fields.RemoveAll(f => f.FieldId == 299);
                    meals.Fields.Remove(299);
                });
            }
        }

        /// <summary>
        /// Stores this expense for the move, opens its edit form and runs the test on it; the form is closed and the
        /// expense deleted afterwards.
        /// </summary>
        private static async Task OnAStoredExpense(Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses.ExpenseModel stored, Func<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses.ExpenseEditViewModel, Task> test)
        {
            // The expense is created through the service for move 1001. The returned ExpenseId is
            // what the form opens and what cleanup deletes.
            var saved = await Mvx.IoCProvider.Resolve<IExpenseService>().CreateExpense(1001, stored);
            var expense = ViewModelHost.Make<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses.ExpenseEditViewModel>();
            try
            {
                // The id parameter makes the form load this stored expense, unlike a new expense
                // opened with a null parameter.
                expense.Prepare(new Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses.ExpenseEditParameter { ExpenseId = saved.ExpenseId });
                await expense.Initialize();
                await test(expense);
            }
            finally
            {
                // Cleanup removes the expense from the store directly and then closes the form,
                // whether or not the test passed.
                Sections.InStore(() => TestHost.Store.ForMove<Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses.ExpenseModel>(1001).RemoveAll(e => e.ExpenseId == saved.ExpenseId));
                expense.ViewDestroy();
            }
        }

        /// <summary>
        /// An expense's detail shows no date while it has none (before its expense loads).
        /// </summary>
        [Fact]
        public void AnExpenseDetailShowsNoDateWhileItHasNone()
        {
            // The view model is made without Prepare or Initialize, so it has no expense yet. The
            // transaction date row is found by its title key across all groups of Items2D.
            var detail = ViewModelHost.Make<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses.ExpenseDetailViewModel>();
            var row = detail.Items2D.SelectMany(g => g).OfType<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses.ExpenseDetailViewModel.Item>().Single(i => i.Title == "EXPENSES_COLUMNTRANSDATE");
            Assert.Equal("", row.Text);
        }

        /// <summary>
        /// A document the category already holds is deleted, once confirmed, from the category and its rows.
        /// </summary>
        [Fact]
        public async Task AdvanceCategoryDeletesADocumentItAlreadyHolds()
        {
            // The category model starts with one document, file id 5. The test expects it to
            // appear as a row of the last item group once Initialize has run.
            await AppSession.SignIn();
            var model = new AdvanceExpenseCategoryModel { ExpenseCategoryId = 7, Documents = new List<AdvanceDocumentModel> { new AdvanceDocumentModel { FileId = 5, FileName = "offer.pdf" } } };
            var category = ViewModelHost.Make<AdvanceCategoryViewModel>();
            category.Prepare(new AdvanceExpenseCategoryParemeter { AdvanceExpenseCategoryModel = model });
            await category.Initialize();

            // The last group of Items is the documents group, and the row is matched to the
            // document by its Id of 5.
            category.Items.Last().Single(i => i.Id == 5).DeleteDocumentCommand.Execute();
            // Deletion waits for this confirmation, which is accepted here. Afterwards the
            // document must be gone from both the model and the rows.
            await AppSession.Confirm("ADVANCES_REMOVEFILEDLG");

            Assert.Empty(model.Documents);
            Assert.DoesNotContain(category.Items.Last(), i => i.Id == 5);
            category.ViewDestroy();
        }

        [Fact]
        public async Task EachReceiptUploadListsAllTheMovesReceipts()
        {
            // The list starts loading in ViewAppearing, and the count is taken only after the
            // first load has filled Receipts.
            await AppSession.SignIn();
            var list = ViewModelHost.Make<ReceiptListViewModel>();
            list.ViewAppearing();
            await AppSession.Until(() => list.Receipts != null);
            var before = list.Receipts.Count;
            try
            {
                foreach (var name in new[] { "taxi.png", "hotel.png" })
                    await list.UploadFiles("single", new[] { new ReceiptPageModel { RawData = new byte[] { 1 }, FileName = name } });

                // Two uploads raise the count by exactly two, so each upload's refresh lists every
                // receipt of the move, including the one uploaded before it.
                Assert.Equal(before + 2, list.Receipts.Count);
            }
            finally
            {
                // Cleanup picks out the test's receipts by their two page names.
                Sections.InStore(() => TestHost.Store.ForMove<Freedom7Server.ReceiptRecord>(1001).RemoveAll(r => r.Info.Pages.Any(p => p.FileName is "taxi.png" or "hotel.png")));
                list.ViewDestroy();
            }
        }

        /// <summary>
        /// The final statement can be certified while no claim or advance waits for the office.
        /// </summary>
        [Fact]
        public async Task FinalStatementIsEditableWhileTheOfficeAllowsCertifying()
        {
            // The test sets the office state to allow certifying. It takes out move 1001's
            // submitted claims and advances and clears its consent date, then puts all three back
            // in finally.
            await AppSession.SignIn();
            var (claims, advances) = (TestHost.Store.ForMove<ClaimListModel>(1001), TestHost.Store.ForMove<AdvanceListModel>(1001));
            // ToList copies the submitted items, so they survive RemoveAll and can be added back
            // afterwards.
            var waiting = (claims.Where(c => c.Status == ClaimStatus.Submitted).ToList(), advances.Where(a => a.Status == AdvanceStatus.Submitted).ToList());
            var finance = Freedom7Server.Finance.Of(TestHost.Store.Moves.Single(m => m.Move.MoveId == 1001));
            // The consent date is kept here so finally can restore it after the test clears it.
            var certified = finance.ReconConsentDate;
            Sections.InStore(() => { claims.RemoveAll(waiting.Item1.Contains); advances.RemoveAll(waiting.Item2.Contains); finance.ReconConsentDate = null; });
            try
            {
                var statement = ViewModelHost.Make<FinalStatementViewModel>();
                await statement.Initialize();

                Assert.True(statement.IsEditable);
                statement.ViewDestroy();
            }
            finally
            {
                Sections.InStore(() => { claims.AddRange(waiting.Item1); advances.AddRange(waiting.Item2); finance.ReconConsentDate = certified; });
            }
        }

        /// <summary>
        /// The field's messages joined by "|", or none when error is null.
        /// </summary>
        private static void AssertError(IValidatorOwner owner, string field, string error)
        {
            // A null field means the view model must show no errors at all, not just none for some
            // particular field.
            if (field == null)
            {
                Assert.Empty(owner.ValidationErrors);
                return;
            }
            // A field with no entry leaves shown null, so a null expected error passes for that
            // field.
            owner.ValidationErrors.TryGetValue(field, out var shown);
            // Messages of one field are separated by Environment.NewLine, and each one is replaced
            // by "|" to match the "A|B" notation in the data.
            Assert.Equal(error, shown?.Replace(Environment.NewLine, "|"));
        }

        /// <summary>
        /// A task the server refuses for a reason the screen does not check itself: the refusal
        /// shows through the Validator, once, and the screen stays open with nothing saved.
        /// </summary>
        [Fact]
        public void TaskRefusedByTheServerShowsItsFieldErrorAndStays() => Sections.OnUiThread(async () =>
        {
            // The tasks menu is opened first, and the wait lasts until its task groups have
            // loaded.
            await Sections.Open<TasksMainViewModel>(Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu.MenuType.Tasks, m => m.TaskList.TaskGroups != null);
            // The task's category id "XYZ" passes the screen's own check but is refused by the
            // server.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TaskEditViewModel, CheckListItem>(
                new CheckListItem { Task = new TaskModel { Description = "Book movers", CategoryId = "XYZ", DueDate = DateTimeOffset.Now.AddDays(2) } });
            // The wait for Categories ensures the edit screen has loaded before the update menu
            // item is tapped.
            var edit = await Sections.Shown<TaskEditViewModel>(e => e.Categories != null);

            // Tapping the update menu item submits the task the same way a user would.
            AppSession.Tap(Galvifen.Freedom7.Mobile.Droid.Resource.Id.menu_update);
            await Sections.Until(() => edit.ValidationErrors.ContainsKey("CategoryId"));

            // The refusal's text shows on the screen through its binding to
            // ValidationErrors['CategoryId'].
            Assert.Equal("Select a category.", AppSession.Shown("ValidationErrors['CategoryId']"));
            Assert.Single(edit.ValidationErrors);
            Assert.DoesNotContain(TestHost.Store.ForMove<TaskModel>(1001), t => t.Description == "Book movers");
            // Validate is still true after the refusal, so the CategoryId error came from the
            // server and not from the screen's own rules.
            Assert.True(edit.Validate());
        });

        /// <summary>
        /// Each day of notifications counts the ones not viewed yet.
        /// </summary>
        [Fact]
        public void NotificationDaysCountTheirUnviewedNotifications() => Sections.OnUiThread(async () =>
        {
            // The test runs on the UI thread and needs a signed-in session, since the list comes
            // from the server.
            await AppSession.SignIn();
            var list = ViewModelHost.Make<NotificationListViewModel>();
            await list.Initialize();

            // RefreshList is called after Initialize, and the groups are checked after this
            // refresh.
            await list.RefreshList();

            Assert.NotEmpty(list.Notifications);
            // Each day's UnreadCount must equal the number of its notifications with IsViewed
            // false.
            Assert.All(list.Notifications, day => Assert.Equal(day.Count(n => !n.IsViewed), day.UnreadCount));
            // At least one day has an unread notification, so the equality above is not only
            // checked on zeros.
            Assert.Contains(list.Notifications, day => day.UnreadCount > 0);
        });

        /// <summary>
        /// A move profile whose view is gone takes no more intention or country chosen on another
        /// screen, whether or not its lists loaded.
        /// </summary>
        [Fact]
        public async Task AClosedMoveProfileTakesNoMoreChoices()
        {
            // The view model is destroyed right after it is made, before any of its lists could
            // load.
            await AppSession.SignInScreen();
            var closed = ViewModelHost.Make<Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile.MoveProfileReadViewModel>();
            closed.ViewDestroy();

            var messenger = Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>();
            // An intention and a country are published as if chosen on other screens, after the
            // view was destroyed.
            messenger.Publish(new MoveProfileSelectIntentionMessage(this) { SelectedItem = new DictionaryItemStringModel("DESRES", "Designated residence") });
            messenger.Publish(new MoveProfileDestinationDetailsSelectedCountryIdMessage(this) { CountryId = "CAN" });
            // DestinationIntentions stays null, so the destroyed view model took neither choice.
            Assert.Null(closed.MoveDetails.DestinationIntentions);
        }
    }

    /// <summary>
    /// View models made as navigation makes them, in the app started as start/ starts it.
    /// </summary>
    internal static class ViewModelHost
    {
        /// <summary>
        /// Every helper below calls this first, so tests that build models with new also get a
        /// started app.
        /// </summary>
        public static void Start() => TestHost.EnsureApp();

        public static T Make<T>() where T : class
        {
            Start();
            // IoCConstruct builds a new instance on each call and fills its constructor parameters
            // from the container. Prepare, Initialize and the view lifecycle calls are left to the
            // test.
            return Mvx.IoCProvider.IoCConstruct<T>();
        }

        /// <summary>
        /// The reCAPTCHA page hands its token to the app through 001's RecaptchaService, as on Android.
        /// </summary>
        public static string RecaptchaToken
        {
            // The property can only be set. Each assignment creates a RecaptchaService on the
            // application context and sends it the token.
            set => new RecaptchaService(Android.App.Application.Context).Send(value);
        }
    }
}
