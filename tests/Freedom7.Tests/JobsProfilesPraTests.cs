using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Activities.PRA;
using Galvifen.Freedom7.Mobile.Droid.Activities.PraSubmitVideo;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile;
using Galvifen.Freedom7.Mobile.Droid.Fragments.UserProfile;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Commands;
using Newtonsoft.Json;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// Jobs 19 to 21 from the start (move profile, PRA, user profile with settings and language)
    /// through the app's screens, its services and the server stand-in; then the move-profile, PRA
    /// and password rules they rest on. The texts are the resx keys. Each test puts back what it
    /// changed in the stand-in, so the seeded account stays as the other tests expect it.
    /// </summary>
    public class JobsProfilesPraTests
    {
        // Job 19: move profile

        [Fact]
        public async Task MoveProfileIsReadThenEditedSectionBySectionAndSaved()
        {
            var move = TestHost.Store.Moves.First(m => m.Move.MoveId == 1001);
            var kept = Copy(move.Profile);
            try
            {
                var (details, edit) = await OpenMoveProfileEdit();
                var read = details.ViewModel;
                Assert.Equal(("Alex", 2), (read.BasicInfo.FirstName, read.FamilyDetails.ListOfDependents.Count));

                // A harmless mistake: the save is refused with the code's message on its tab.
                edit.BasicInfo.MobilePhone = "";
                Tap(Resource.Id.menu_btn_save);
                Assert.Equal("! MOVEPROFILE_BASICINFOTITLE", edit.BasicInfoTitle);
                Assert.Equal("MOVEPROFILE_PHONEREQUIRED", edit.BasicInfo.ValidationErrors["MobilePhone"]);

                var tabs = AppSession.Fragments.OfType<MoveProfileEditFragment>().Last().View.FindViewById<TabLayout>(Resource.Id.tablayout_edit);
                tabs.SelectTab(tabs.GetTabAt(0));
                edit.BasicInfo.MobilePhone = "902-555-0100";
                edit.BasicInfo.MiddleName = "Jean";
                tabs.SelectTab(tabs.GetTabAt(1));
                await edit.FamilyDetails.AddDependentCommand.ExecuteAsync();
                var child = edit.FamilyDetails.ListOfDependents.Last();
                child.FirstName = "Lea";
                child.LastName = "Tremblay";
                child.RelationshipsToMembers.Selected = child.RelationshipsToMembers.First(r => r.Id == "CHILD");
                tabs.SelectTab(tabs.GetTabAt(2));
                var moveDetails = edit.MoveDetails;
                moveDetails.PrincipleResidenceTypes.Selected = moveDetails.PrincipleResidenceTypes.Last();
                moveDetails.RenterIntentions.Selected = moveDetails.RenterIntentions.Last();
                moveDetails.RenterInfoMonthlyRent = 1500m;
                FillAddress(moveDetails.AddressInfoAddressViewModel);
                tabs.SelectTab(tabs.GetTabAt(3));
                await edit.Miscellaneous.AddVehicleCommand.ExecuteAsync();
                FillVehicle(edit.Miscellaneous.ListOfVehicles.Last());
                Tap(Resource.Id.menu_btn_save);

                await AppSession.Until(() => AppSession.Screen<MoveProfileReadViewModel>() == read && read.FamilyDetails.ListOfDependents.Count == 3);
                Assert.Equal("Jean", read.BasicInfo.MiddleName);
                var saved = move.Profile;
                Assert.Equal(("Jean", "902-555-0100"), (saved.BasicInfo.MiddleName, saved.BasicInfo.MobilePhone));
                Assert.Equal("Lea", saved.FamilyDetails.Dependents.Last().Person.FirstName);
                Assert.Equal((true, 1500m, "1 Main St"), (saved.MoveDetails.IsRenter, saved.MoveDetails.RenterInfo.MonthlyRent, saved.MoveDetails.PrincipalResidence.Address));
                Assert.Equal("ABC 123", saved.Miscellaneous.Vehicles.Single().PlateNumber);
            }
            finally
            {
                move.Profile = kept;
            }
        }

        // Job 20: PRA

        [Fact]
        public async Task PraIsAnsweredPageByPageThenSubmittedIntoTheMoveProfile()
        {
            var move = TestHost.Store.Moves.First(m => m.Move.MoveId == 1001);
            var kept = Copy(move.Profile);
            var notifications = TestHost.Store.ForMove<Notification>(1001);
            var notified = notifications.Count;
            // The office asks for the assessment again, so sign-in opens it.
            move.Move.IsPRACompleted = false;
            try
            {
                await SignIn();
                var pra = Assert.IsType<PraActivity>(AndroidHost.CurrentActivity).ViewModel;
                await AppSession.Until(() => pra.Pages != null);
                var pages = pra.Pages;
                Assert.Equal(5, pages.Count);
                var firstName = pages[0].Questions.Single(q => q.QuestionId == 4);
                Assert.Equal("Alex", firstName.Answer);

                // A harmless mistake: the page left shows as invalid, with the rule's message.
                firstName.Answer = "";
                pra.SelectPageCommand.Execute(pages[1]);
                Assert.Equal((PraPageState.Invalid, "MOVEPROFILE_FIRSTNAMEREQUIRED"), (pages[0].State, firstName.ErrorMessage));
                pra.SwitchToPreviousPageCommand.Execute();
                firstName.Answer = "Alex";

                pra.SelectPageCommand.Execute(pages[1]);
                var dependants = pages[1].Questions.Single(q => q.Type == QuestionType.ListOfDependants);
                Assert.Equal(2, dependants.ListOfDependents.Count);
                dependants.AddDependentCommand.Execute();
                var child = dependants.ListOfDependents.Last();
                child.FirstName = "Lea";
                child.LastName = "Tremblay";
                child.RelationshipsToMembers.Selected = child.RelationshipsToMembers.First(r => r.Id == "CHILD");

                pra.SelectPageCommand.Execute(pages[2]);
                var rent = pages[2].Questions.Single(q => q.QuestionId == 23);
                Assert.True(rent.IsHidden);
                pages[2].Questions.Single(q => q.Type == QuestionType.YesNoBool).Answer = true;
                Assert.False(rent.IsHidden);
                rent.Answer = 950m;
                var address = pages[2].Questions.Single(q => q.Type == QuestionType.Address).AddressInfo;
                // The country is picked on the countries screen, which hands it back to the question.
                pages[2].SelectQuestionCommand.Execute(pages[2].Items2D.SelectMany(g => g).OfType<PraCountryItem>().First(c => c.Dicts == address.Countries));
                await AppSession.Until(() => (AndroidHost.CurrentActivity as CountriesActivity)?.ViewModel.Countries != null);
                var countries = ((CountriesActivity)AndroidHost.CurrentActivity).ViewModel;
                countries.SelectCountryCommand.Execute(countries.Countries.First(c => c.Id == "USA"));
                await AppSession.Until(() => AndroidHost.CurrentActivity is PraActivity && address.Countries.Selected?.Id == "USA" && address.Provincies.Any(p => p.Id == "Other"));
                address.Countries.Selected = address.Countries.First(c => c.Id == "CAN");
                await AppSession.Until(() => address.Provincies.Any(p => p.Id == "ON"));
                FillAddress(address);

                pra.SelectPageCommand.Execute(pages[3]);
                var vehicles = pages[3].Questions.Single(q => q.Type == QuestionType.ListOfVehicles);
                vehicles.AddVehicleCommand.Execute();
                var car = vehicles.ListOfVehicles.Single();
                car.Intentions.Selected = car.Intentions.Last();
                car.Types.Selected = car.Types.First(t => t.Id == "PERSON");
                car.PlateNumber = "ABC 123";
                car.VIN = "1HGCM82633A004352";
                Tap(Resource.Id.menu_profile_savebtn);
                Assert.False(TestHost.Store.ForMove<Pra>(1001).Single().Submited);

                pra.SelectPageCommand.Execute(pages[4]);
                Assert.Equal(new[] { PraPageState.Valid, PraPageState.Valid, PraPageState.Valid, PraPageState.Valid, PraPageState.Current },
                    pages.Select(p => p.State));
                pages[4].Questions.Single(q => q.Type == QuestionType.PraConfirmationText).IsConfirmedPreview = true;
                Assert.True(pra.ShowSubmitButton);
                pra.SubmitCommand.Execute();
                await Confirm("PRA_ARESUREWANTTOSUBMIT");
                await Confirm("PRA_PRAISSUBMITTED");

                // The submitted screen plays the video in the app's language, then goes on to the dashboard.
                await AppSession.Until(() => AndroidHost.CurrentActivity is PraSubmitVideoActivity);
                var submitted = (PraSubmitVideoActivity)AndroidHost.CurrentActivity;
                Assert.EndsWith("?language=en", submitted.FindViewById<VideoView>(Resource.Id.pra_video).VideoUri.ToString());
                submitted.FindViewById(Resource.Id.go_button).PerformClick();
                await AppSession.Until(() => AppSession.Screen<DashboardViewModel>() != null);
                Assert.True(move.Move.IsPRACompleted);
                var profile = move.Profile;
                Assert.Equal(("Lea", "CHILD"), (profile.FamilyDetails.Dependents.Last().Person.FirstName, profile.FamilyDetails.Dependents.Last().RelationshipToMemberId));
                Assert.Equal((true, 950m, "1 Main St"), (profile.MoveDetails.IsRenter, profile.MoveDetails.RenterInfo.MonthlyRent, profile.MoveDetails.PrincipalResidence.Address));
                Assert.Equal("ABC 123", profile.Miscellaneous.Vehicles.Single().PlateNumber);
                Assert.Equal("Pre-relocation assessment received", notifications.Last().Title);
            }
            finally
            {
                notifications.RemoveRange(notified, notifications.Count - notified);
                move.Move.IsPRACompleted = true;
                move.Profile = kept;
                TestHost.Store.ForMove<Pra>(1001).Clear();
            }
        }

        // Job 21: user profile, settings and language

        [Fact]
        public async Task UserProfileSavesBankLanguagePasswordAndEmail()
        {
            var account = TestHost.Store.FindAccount(AppSession.Email);
            var kept = Copy(account.Profile);
            try
            {
                await SignIn();
                var profile = await OpenUserProfile();
                Assert.Equal(AppSession.Email, profile.Email);

                await ((IMvxAsyncCommand)profile.EditBankAccountCommand).ExecuteAsync();
                var bank = Shown<BankAccountFragment>().ViewModel;
                await AppSession.Until(() => bank.AllBanksList != null);
                bank.AllBanksList.Selected = bank.AllBanksList.First(b => b.Id == "003");
                (bank.TransitNumber, bank.ConfirmTransitNumber) = ("12345", "12345");
                (bank.AccountNumber, bank.ConfirmAccountNumber) = ("1234567", "7654321");
                Tap(Resource.Id.header_save_button);
                Assert.Equal("PROFILE_ACCOUNTNUMNOTMATCH", bank.ValidationErrors["ConfirmAccountNumber"]);
                bank.ConfirmAccountNumber = "1234567";
                Tap(Resource.Id.header_save_button);
                await Confirm("PROFILE_PROFILESUCCESS");
                Assert.Equal(("003", "12345", "1234567"), (account.Profile.BankId, account.Profile.TransitNumber, account.Profile.AccountNumber));
                await ((IMvxAsyncCommand)profile.ChequeCommand).ExecuteAsync();
                Shown<ChequeFragment>();
                AndroidHost.PressBack();

                profile.LanguagePreferences.Selected = profile.LanguagePreferences.Single(l => l.Id == (int)Language.FR);
                Tap(Resource.Id.header_save_button);
                await Confirm("PROFILE_PROFILESUCCESS");
                Assert.Equal((Language?)Language.FR, account.Profile.LanguagePreference);
                Assert.Equal(("fr-CA", (Language?)Language.FR), (CultureInfo.CurrentUICulture.Name, AppSettings.CurrentLanguage));

                await ((IMvxAsyncCommand)profile.ChangePasswordClickCommand).ExecuteAsync();
                var password = Shown<ChangePasswordFragment>().ViewModel;
                (password.OldPassword, password.NewPassword, password.Confirm) = ("Freedom7!Wrong", "Freedom8Move", "Freedom8Move");
                Tap(Resource.Id.header_edit_button);
                await Confirm("PROFILE_CHANGEPASSDLGQUESTION");
                await Confirm("GENERIC_ERROR_SAVE");
                password.OldPassword = AppSession.Password;
                Tap(Resource.Id.header_edit_button);
                await Confirm("PROFILE_CHANGEPASSDLGQUESTION");
                await Confirm("MYACCOUNT_PASSCHANGED");
                await AppSession.Until(() => AppSession.Screen<LoginViewModel>() != null);
                Assert.True(account.CheckPassword("Freedom8Move"));

                await SignIn("Freedom8Move");
                profile = await OpenUserProfile();
                profile.ChangeEmailDialogCommand.Execute();
                await Confirm("PROFILE_EMAILDLGWARNING");
                await AppSession.Until(() => AppSession.Screen<ChangeEmailViewModel>() != null);
                var email = Shown<ChangeEmailFragment>().ViewModel;
                (email.NewEmail, email.ConfirmEmail, email.Password) = ("alex.tremblay@example.com", "alex.tremblay@example", "Freedom8Move");
                Tap(Resource.Id.header_edit_button);
                Assert.Equal("PROFILE_CONFIRMNEWEMAILREQUIRED", email.ValidationErrors["ConfirmEmail"]);
                email.ConfirmEmail = email.NewEmail;
                Tap(Resource.Id.header_edit_button);
                var codeDialog = await Dialog("_MOBILE_CONFIRM_INFO_MSG");
                ((EditText)codeDialog.ContentView).Text = TestHost.Store.Mailbox.Last(m => m.To == email.NewEmail).Code;
                codeDialog.GetButton((int)DialogButtonType.Positive).PerformClick();
                email.SubmitBtnClickCommand.Execute();
                await Confirm("PROFILE_EMAILCONFIRMSUCCESS");
                Assert.Same(account, TestHost.Store.FindAccount("alex.tremblay@example.com"));
            }
            finally
            {
                TestHost.Store.ChangeEmail(account, AppSession.Email);
                account.Profile = kept;
                account.SetPassword(AppSession.Password);
                Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(Language.EN);
            }
        }

        // The rules these jobs rest on

        [Theory]
        [InlineData("no mobile phone", "MobilePhone", "MOVEPROFILE_PHONEREQUIRED|MOVEPROFILE_MAXLENGTH50")]
        [InlineData("long middle name", "MiddleName", "MOVEPROFILE_MAXLENGTH50")]
        [InlineData("born tomorrow", "DateOfBirth", "MOVEPROFILE_NONFUTUREDATE")]
        [InlineData("negative years of service", "YearsOfService", "_MOBILE_PLEASEENTERNONNEGATIVENUMBER")]
        [InlineData("owner without intention", "HomeOwnerIntentions", "MOVEPROFILE_INTENTIONREQUIRED")]
        [InlineData("co-owned at 120%", "HomeOwnerOwnedPercent", "MOVEPROFILE_PERCCOWNEDREQUIRED")]
        [InlineData("renter without rent", "RenterInfoMonthlyRent", "MOVEPROFILE_MONTHRENTREQUIRED|_MOBILE_ENTERNONNEGATIVENUMBER")]
        [InlineData("renter with negative rent", "RenterInfoMonthlyRent", "_MOBILE_ENTERNONNEGATIVENUMBER")]
        [InlineData("address without city", "City", "PRAVALIDATION_CITYREQUIRED")]
        [InlineData("dependant without relationship", "RelationshipsToMembers", "MOVEPROFILE_DEPENDANTRELATIONREQUIRED")]
        [InlineData("personal vehicle without VIN", "VIN", "MOVEPROFILE_VINREQUIRED|MOVEPROFILE_MAXLENGTH50")]
        [InlineData("registered vehicle without province", "Provincies", "PRAVALIDATION_VEHICLEPROVINCEREQUIRED")]
        public async Task MoveProfileSectionsRefuseEachMistakeWithItsMessage(string mistake, string field, string error)
        {
            var (_, edit) = await OpenMoveProfileEdit();
            IValidatorOwner owner = edit.BasicInfo;
            switch (mistake)
            {
                case "no mobile phone": edit.BasicInfo.MobilePhone = null; break;
                case "long middle name": edit.BasicInfo.MiddleName = new string('a', 51); break;
                case "born tomorrow": edit.BasicInfo.DateOfBirth = DateTimeOffset.Now.AddDays(1); break;
                case "negative years of service": edit.BasicInfo.YearsOfService = -1; break;
                default:
                    owner = await MakeMistake(edit, mistake);
                    break;
            }

            Assert.False(edit.Validate());
            owner.ValidationErrors.TryGetValue(field, out var shown);
            Assert.Equal(error, shown?.Replace(Environment.NewLine, "|"));
        }

        /// <summary>
        /// Leaving a page marks it valid or invalid, with the message of the rule that failed; the
        /// preview opens only once every page is valid.
        /// </summary>
        [Theory]
        [InlineData(4, "", PraPageState.Invalid, "MOVEPROFILE_FIRSTNAMEREQUIRED")]
        [InlineData(4, "Abcdefghijklmnopqrstuvwxyzabcdefghijklmnopqrstuvwxy", PraPageState.Invalid, "MOVEPROFILE_MAXLENGTH50")]
        [InlineData(6, "tomorrow", PraPageState.Invalid, "MOVEPROFILE_NONFUTUREDATE")]
        [InlineData(7, null, PraPageState.Invalid, "MOVEPROFILE_PHONEREQUIRED")]
        [InlineData(4, "Alexandra", PraPageState.Valid, null)]
        public async Task PraPagesAreMarkedAsTheyAreLeftAndTheirRulesGuardThePreview(int questionId, string answer, PraPageState state, string error)
        {
            var pages = await OpenPra();
            var pra = pages[0].ViewModel;
            FillAddress(pages[2].Questions.Single(q => q.Type == QuestionType.Address).AddressInfo);
            var question = pages[0].Questions.Single(q => q.QuestionId == questionId);
            question.Answer = answer == "tomorrow" ? DateTimeOffset.Now.AddDays(1) : answer;

            pra.SelectPageCommand.Execute(pages[1]);
            Assert.Equal((state, error), (pages[0].State, question.ErrorMessage));
            Assert.Equal((PraPageState.Current, PraPageState.Unchecked), (pages[1].State, pages[2].State));

            pra.SelectPageCommand.Execute(pages[4]);
            Assert.Same(error == null ? pages[4] : pages[1], pra.CurrentPage);
        }

        /// <summary>
        /// The address is required and the mailing address is not; the rent, shown only for a
        /// renter, is required only while shown.
        /// </summary>
        [Theory]
        [InlineData(false, null, true, true)]
        [InlineData(true, null, true, false)]
        [InlineData(true, "800", true, true)]
        [InlineData(true, "800", false, false)]
        public async Task PraAddressAndFollowUpQuestionsAreRequiredOnlyWhenShown(bool renter, string rent, bool address, bool valid)
        {
            var page = (await OpenPra())[2];
            page.Questions.Single(q => q.QuestionId == 20).Answer = renter;
            page.Questions.Single(q => q.QuestionId == 23).Answer = rent == null ? null : (object)decimal.Parse(rent, CultureInfo.InvariantCulture);
            if (address)
            {
                FillAddress(page.Questions.Single(q => q.QuestionId == 21).AddressInfo);
            }

            Assert.Equal(valid, page.Validate());
            Assert.True(page.Questions.Single(q => q.QuestionId == 22).IsValid);
        }

        [Theory]
        [InlineData("", "Freedom8Move", "Freedom8Move", "OldPassword", "PROFILE_NEWPASSREQUIRED")]
        [InlineData("Freedom7!Move", "", "", "NewPassword", "PROFILE_NEWPASSREQUIRED|PROFILE_NEWPASSINVALID")]
        [InlineData("Freedom7!Move", "freedom8move", "freedom8move", "NewPassword", "PROFILE_NEWPASSINVALID")]
        [InlineData("Freedom7!Move", "Freedom8Move", "Freedom8Mov", "Confirm", "PROFILE_CONFIRMPASSREQUIRED")]
        [InlineData("Freedom7!Move", "Freedom8Move", "Freedom8Move", null, null)]
        public async Task ChangingThePasswordNeedsTheCurrentOneAndAConfirmedNewOneOfThePolicy(string old, string password, string confirm, string field, string error)
        {
            TestHost.EnsureApp();
            var change = Mvx.IoCProvider.IoCConstruct<ChangePasswordViewModel>();
            await change.Initialize();
            (change.OldPassword, change.NewPassword, change.Confirm) = (old, password, confirm);
            var dialogs = AndroidHost.Dialogs.Count;

            change.Change.Execute();

            if (field == null)
            {
                Assert.Empty(change.ValidationErrors);
                (await Dialog("PROFILE_CHANGEPASSDLGQUESTION")).GetButton((int)DialogButtonType.Negative).PerformClick();
                return;
            }
            Assert.Equal(error, change.ValidationErrors[field].Replace(Environment.NewLine, "|"));
            Assert.Equal(dialogs, AndroidHost.Dialogs.Count);
        }

        /// <summary>
        /// Signs in, opens the dashboard from the menu and the move profile from its move card, waits
        /// for the profile, then opens the edit screen from the action bar.
        /// </summary>
        private static async Task<(MoveProfileDetailsFragment, MoveProfileEditViewModel)> OpenMoveProfileEdit()
        {
            await SignIn();
            await OpenDashboard();
            Shown<DashboardFragment>().View.FindViewById(Resource.Id.moveInfoCard).PerformClick();
            await AppSession.Until(() => AppSession.Screen<MoveProfileReadViewModel>()?.Miscellaneous.ListOfVehicles != null);
            var details = Shown<MoveProfileDetailsFragment>();
            await AppSession.Until(() => !details.ViewModel.IsLoading);
            Tap(Resource.Id.menu_btn_edit);
            var edit = Shown<MoveProfileEditFragment>().ViewModel;
            await AppSession.Until(() => !edit.IsBusy && edit.Miscellaneous.ListOfVehicles != null && edit.MoveDetails.DestinationIntentions != null && edit.FamilyDetails.ItemsEdit2D != null && edit.BasicInfo.ItemsEdit2D != null);
            return (details, edit);
        }

        private static async Task<IValidatorOwner> MakeMistake(MoveProfileEditViewModel edit, string mistake)
        {
            var move = edit.MoveDetails;
            switch (mistake)
            {
                case "co-owned at 120%":
                    move.HomeOwnerInfoIsPropertyCoOwned = true;
                    move.HomeOwnerOwnedPercent = 120;
                    return move;
                case "renter without rent":
                case "renter with negative rent":
                    move.PrincipleResidenceTypes.Selected = move.PrincipleResidenceTypes.Last();
                    move.RenterInfoMonthlyRent = mistake == "renter without rent" ? null : -5m;
                    return move;
                case "address without city":
                    FillAddress(move.AddressInfoAddressViewModel);
                    move.AddressInfoAddressViewModel.City = "";
                    return move.AddressInfoAddressViewModel;
                case "dependant without relationship":
                    await edit.FamilyDetails.AddDependentCommand.ExecuteAsync();
                    return edit.FamilyDetails.ListOfDependents.Last();
                case "owner without intention":
                    // The hint chosen: no intention (a claim flow may have set one in the profile).
                    move.HomeOwnerIntentions.Selected = move.HomeOwnerIntentions[0];
                    return move;
            }
            await edit.Miscellaneous.AddVehicleCommand.ExecuteAsync();
            var vehicle = edit.Miscellaneous.ListOfVehicles.Last();
            FillVehicle(vehicle);
            if (mistake == "personal vehicle without VIN")
            {
                vehicle.VIN = null;
            }
            else
            {
                vehicle.IsRegistered = true;
            }
            return vehicle;
        }

        /// <summary>
        /// The questionnaire of the current move as its screen loads it from the stand-in.
        /// </summary>
        private static async Task<System.Collections.Generic.List<PraPageViewModel>> OpenPra()
        {
            await SignIn();
            var pra = Mvx.IoCProvider.IoCConstruct<PraViewModel>();
            await pra.Initialize();
            return pra.Pages;
        }

        private static async Task<UserProfileViewModel> OpenUserProfile()
        {
            await OpenDashboard();
            await ((IMvxAsyncCommand)Shown<DashboardFragment>().ViewModel.MyProfileCommand).ExecuteAsync();
            var profile = Shown<UserProfileFragment>().ViewModel;
            await AppSession.Until(() => profile.AllBanksList != null);
            return profile;
        }

        /// <summary>
        /// Signs in; requests still running for the session just closed may end the new one (their
        /// refused token refresh signs out), so it is done again then.
        /// </summary>
        private static async Task SignIn(string password = AppSession.Password)
        {
            for (var attempt = 0; attempt < 3; attempt++)
            {
                await AppSession.SignIn(AppSession.Email, password);
                await Task.Delay(200);
                if (!string.IsNullOrEmpty(AppSettings.AccessToken))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Opens the dashboard from the menu, as its first entry.
        /// </summary>
        private static async Task OpenDashboard()
        {
            AppSession.Menu().Items.First(g => g.Type == MenuType.Dashboard).SelectItem();
            await AppSession.Until(() => AppSession.Fragments.LastOrDefault() is DashboardFragment);
        }

        private static void FillAddress(AddressInfoViewModel address)
        {
            (address.Address, address.City, address.PostalCode) = ("1 Main St", "Ottawa", "K1A 0B1");
            address.Provincies.Selected = address.Provincies.First(p => p.Id == "ON");
        }

        private static void FillVehicle(VehicleInfoViewModel vehicle)
        {
            vehicle.Intentions.Selected = vehicle.Intentions.Last();
            vehicle.Types.Selected = vehicle.Types.First(t => t.Id == "PERSON");
            (vehicle.PlateNumber, vehicle.VIN, vehicle.MakeModel) = ("ABC 123", "1HGCM82633A004352", "Honda Civic");
        }

        private static T Shown<T>() where T : Fragment => Assert.IsType<T>(AppSession.Fragments.Last());

        /// <summary>
        /// Taps an item of the action bar's menu (the screens answer false for some they handle).
        /// </summary>
        private static void Tap(int id)
        {
            var menu = AndroidHost.CurrentActivity.OptionsMenu;
            Assert.NotNull(menu.FindItem(id));
            menu.PerformIdentifierAction(id, 0);
        }

        /// <summary>
        /// The newest dialog that shows this text, once it is shown.
        /// </summary>
        private static async Task<AlertDialog> Dialog(string text)
        {
            AlertDialog Find() => AndroidHost.Dialogs.OfType<AlertDialog>().LastOrDefault(d => d.IsShowing && (d.Title == text || d.Message == text));
            await AppSession.Until(() => Find() != null);
            return Assert.IsAssignableFrom<AlertDialog>(Find());
        }

        /// <summary>
        /// Answers the dialog that shows this text with its positive button.
        /// </summary>
        private static async Task Confirm(string text) =>
            (await Dialog(text)).GetButton((int)DialogButtonType.Positive).PerformClick();

        private static T Copy<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
    }
}
