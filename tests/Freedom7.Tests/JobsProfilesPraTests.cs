/*
 * End-to-end tests drive the Android app through the move-profile, PRA and user-profile screens
 * against the data in TestHost.Store, and theories then check the validation rules those screens
 * depend on. Each [Fact] runs its body on the UI thread through Sections.OnUiThread. It copies the
 * store records it will change with a JSON round trip and puts them back in a finally block, so
 * move 1001 and the seeded account stay as later tests expect. The private helpers handle
 * navigation and lookup. OpenMoveProfile and OpenUserProfile sign in when needed, open the
 * dashboard and wait for their data. EditMoveProfile must follow OpenMoveProfile because it taps
 * the edit button of the profile already shown. Rows, Question, Nested and FieldRow find views by
 * the member their list is bound to. The theories provoke one mistake per case and compare the
 * resx key found in ValidationErrors or ErrorMessage, with several messages joined by '|'.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Activities.PRA;
using Galvifen.Freedom7.Mobile.Droid.Activities.PraSubmitVideo;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Dialogs;
using Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Option;
using Galvifen.Freedom7.Mobile.Droid.Fragments.UserProfile;
using Galvifen.Freedom7.Mobile.Services.DTO.Communications;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PraSubmitVideo;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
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
        public void MoveProfileIsReadThenEditedSectionBySectionAndSaved() => Sections.OnUiThread(async () =>
        {
            // Move 1001 is the seeded move these tests share, and each of them reads its Profile
            // through this same entry.
            var move = TestHost.Store.Moves.First(m => m.Move.MoveId == 1001);
            // Copy is a JSON round trip, so kept is a separate object graph that the edits below
            // cannot reach; the finally block assigns it back whether or not an assert fails.
            var kept = Copy(move.Profile);
            // Not a release move: the years of service are hidden and may stay empty.
            move.Profile.BasicInfo.YearsOfService = null;
            try
            {
                // details is kept so that after the save the test can wait for this same read view
                // model to be current again and finished loading.
                var details = await OpenMoveProfile();
                // Before any edit, the read screen shows the seeded first name and two dependants;
                // after the save it must show three.
                Assert.Equal("Alex", AppSession.Shown(nameof(MoveProfileBasicInfoViewModel.FirstName)));
                Assert.Equal(2, Rows(nameof(MoveProfileFamilyDetailsViewModel.ListOfDependents)).Length);
                // EditMoveProfile returns only once every edit tab has its lists, so the rows and
                // pickers tapped below exist.
                var edit = await EditMoveProfile();

                // A harmless mistake: the save is refused with the code's message on its tab.
                var tabs = AppSession.Fragments.OfType<MoveProfileEditFragment>().Last().View.FindViewById<TabLayout>(Resource.Id.tablayout_edit);
                tabs.SelectTab(tabs.GetTabAt(0));
                // With the phone cleared, the save is refused. Tab 0 gets the red icon and the
                // phone field's Error gets the key, instead of the screen going back to the read
                // view.
                AppSession.Type(nameof(MoveProfileBasicInfoViewModel.MobilePhone), "");
                AppSession.Tap(Resource.Id.menu_btn_save, answersTrue: false);
                Assert.Equal(Resource.Drawable.red, tabs.GetTabAt(0).IconResource);
                Assert.Equal("MOVEPROFILE_PHONEREQUIRED", ((TextView)AppSession.Bound("ValidationErrors['MobilePhone']")).Error);

                // The phone is put back before the real edits so that the final save passes the
                // basic-info rules.
                AppSession.Type(nameof(MoveProfileBasicInfoViewModel.MobilePhone), "902-555-0100");
                AppSession.Type(nameof(MoveProfileBasicInfoViewModel.MiddleName), "Jean");
                tabs.SelectTab(tabs.GetTabAt(1));
                await AppSession.TapAndWait(nameof(MoveProfileFamilyDetailsViewModel.AddDependentCommand));
                // The new dependant is the last row of the list. The Type and TapRow calls that
                // follow are scoped to that row view so they reach its fields and not those of the
                // seeded dependants.
                var child = Rows(nameof(MoveProfileFamilyDetailsViewModel.ListOfDependents)).Last();
                AppSession.Type(nameof(DependentInfoViewModel.FirstName), "Lea", child);
                AppSession.Type(nameof(DependentInfoViewModel.LastName), "Tremblay", child);
                AppSession.TapRow(nameof(DependentInfoViewModel.RelationshipsToMembers), r => ((DictionaryItemStringModel)r).Id == "CHILD", child);
                tabs.SelectTab(tabs.GetTabAt(2));
                // Picking the last residence type makes the move a rental, which shows the rent
                // field; the saved profile is later checked for IsRenter true and a rent of 1500.
                AppSession.TapRow(nameof(MoveProfileMoveDetailsViewModel.PrincipleResidenceTypes), t => t == edit.MoveDetails.PrincipleResidenceTypes.Last());
                AppSession.TapRow(nameof(MoveProfileMoveDetailsViewModel.RenterIntentions), i => i == edit.MoveDetails.RenterIntentions.Last());
                AppSession.Type(nameof(MoveProfileMoveDetailsViewModel.RenterInfoMonthlyRent), "1500");
                // The intention command opens a separate selection screen. Its list is null until
                // loaded, so the test waits before picking DESRES, and the save sends the choice
                // back, where its title is shown.
                AppSession.Tap(nameof(MoveProfileMoveDetailsViewModel.IntentionClickCommand));
                var intentions = await AppUi.Shown<SelectIntentionViewModel, SelectIntentionFragment>();
                await AppSession.Until(() => intentions.DestinationIntentions != null);
                AppSession.TapRow(nameof(intentions.DestinationIntentions), i => ((DictionaryItemStringModel)i).Id == "DESRES");
                await AppSession.TapAndWait(nameof(intentions.SaveBtnClickCommand));
                Assert.Equal("Designated residence", AppSession.Shown("DestinationIntentions.Selected.Title"));
                // TypeAddress fills the principal-residence form found by its view id; this is the
                // '1 Main St' asserted on the saved profile.
                TypeAddress(AppSession.ViewById<Android.Views.View>(Resource.Id.address_info));
                // An address abroad: the country chosen on the country screen brings that country's provinces.
                AppSession.Tap(nameof(MoveProfileMoveDetailsViewModel.DestinationCountryClickCommand));
                // The country screen's list is also null until loaded, so the tap on FRA waits for
                // it.
                var countries = await AppUi.Shown<SelectCountryViewModel, SelectCountryFragment>();
                await AppSession.Until(() => countries.Countries != null);
                AppSession.TapRow(nameof(countries.Countries), c => ((DictionaryItemStringModel)c).Id == "FRA");
                await AppSession.TapAndWait(nameof(countries.SaveBtnClickCommand));
                // The destination address is a separate form view from the principal residence, so
                // the lookups inside it pass abroad as the view to search in.
                var abroad = AppSession.ViewById<Android.Views.View>(Resource.Id.destination_address_info);
                // After the country screen closes, the province list reloads for the new country.
                // Tapping only after 'Other' is present keeps the tap from landing on the list of
                // the earlier country.
                await AppSession.Until(() => AppSession.Items(AppSession.Bound(nameof(AddressInfoViewModel.Provincies), "ItemsSource", abroad)).Cast<DictionaryItemStringModel>().Any(p => p.Id == "Other"));
                AppSession.TapRow(nameof(AddressInfoViewModel.Provincies), p => ((DictionaryItemStringModel)p).Id == "Other", abroad);
                // ProvinceOther holds the free text for the 'Other' province and must reach the
                // saved destination address as 'Provence'.
                AppSession.Type(nameof(AddressInfoViewModel.ProvinceOther), "Provence", abroad);
                tabs.SelectTab(tabs.GetTabAt(3));
                await AppSession.TapAndWait(nameof(MoveProfileMiscellaneousViewModel.AddVehicleCommand));
                var car = Rows(nameof(MoveProfileMiscellaneousViewModel.ListOfVehicles)).Last();
                // The vehicle intention is compared with the Intentions list of the row's own view
                // model, which Item(car) reads from the row's bindings.
                AppSession.TapRow(nameof(VehicleInfoViewModel.Intentions), i => i == ((VehicleInfoViewModel)Item(car)).Intentions.Last(), car);
                AppSession.TapRow(nameof(VehicleInfoViewModel.Types), t => ((DictionaryItemStringModel)t).Id == "PERSON", car);
                AppSession.Type(nameof(VehicleInfoViewModel.PlateNumber), "ABC 123", car);
                AppSession.Type(nameof(VehicleInfoViewModel.VIN), "1HGCM82633A004352", car);
                AppSession.Type(nameof(VehicleInfoViewModel.MakeModel), "Honda Civic", car);
                // No field is invalid now, so this save leaves the edit screen instead of marking
                // a tab.
                AppSession.Tap(Resource.Id.menu_btn_save, answersTrue: false);

                // Back on the read screen, its first tab shows what was saved.
                await AppSession.Until(() => AppSession.Screen<MoveProfileReadViewModel>() == details.ViewModel && !details.ViewModel.IsLoading
                    && details.ViewModel.FamilyDetails.ListOfDependents.Count == 3);
                // The read screen has its own TabLayout (tablayout, not tablayout_edit), and tab 0
                // must be selected to show the basic-info fields again.
                var readTabs = AppSession.Fragments.OfType<MoveProfileDetailsFragment>().Last().View.FindViewById<TabLayout>(Resource.Id.tablayout);
                readTabs.SelectTab(readTabs.GetTabAt(0));
                Assert.Equal("Jean", AppSession.Shown(nameof(MoveProfileBasicInfoViewModel.MiddleName)));
                Assert.Equal(3, Rows(nameof(MoveProfileFamilyDetailsViewModel.ListOfDependents)).Length);
                // move.Profile is read only after the save because the save may have assigned a
                // new object to it.
                var saved = move.Profile;
                Assert.Equal(("Jean", "902-555-0100"), (saved.BasicInfo.MiddleName, saved.BasicInfo.MobilePhone));
                Assert.Equal("Lea", saved.FamilyDetails.Dependents.Last().Person.FirstName);
                // MonthlyRent is a decimal, so the text '1500' typed into the rent field must
                // arrive as 1500m.
                Assert.Equal((true, 1500m, "1 Main St"), (saved.MoveDetails.IsRenter, saved.MoveDetails.RenterInfo.MonthlyRent, saved.MoveDetails.PrincipalResidence.Address));
                Assert.Equal(("ABC 123", "DESRES"), (saved.Miscellaneous.Vehicles.Single().PlateNumber, saved.MoveDetails.DestinationPropertyInfo.IntentionId));
                var destination = saved.MoveDetails.DestinationPropertyInfo.PropertyAddress;
                // The country, the 'Other' province and its text all reach
                // DestinationPropertyInfo.PropertyAddress.
                Assert.Equal(("FRA", "Other", "Provence"), (destination.CountryId, destination.ProvinceId, destination.ProvinceOther));

                // Edited again, the saved province and its text show as they were saved.
                var again = await EditMoveProfile();
                // The null-conditional chain covers the moments when the destination address view
                // model or its province list is still null while the edit screen loads; comparing
                // with true treats null as not ready.
                await AppSession.Until(() => again.MoveDetails.DestinationAddressInfoViewModel?.Provincies?.Any(p => p.Id == "Other") == true);
                var address = again.MoveDetails.DestinationAddressInfoViewModel;
                Assert.Equal(("Other", "Provence"), (address.Provincies.Selected?.Id, address.ProvinceOther));
            }
            finally
            {
                // Assigning the copy back restores the seeded profile, including the
                // YearsOfService cleared at the start, even if an assert failed midway.
                move.Profile = kept;
            }
        });

        // Job 20: PRA

        [Fact]
        public void PraIsAnsweredPageByPageThenSubmittedIntoTheMoveProfile() => Sections.OnUiThread(async () =>
        {
            var move = TestHost.Store.Moves.First(m => m.Move.MoveId == 1001);
            var kept = Copy(move.Profile);
            // notifications is the live list for move 1001 and notified is its length now; the
            // finally block removes only the entries added after that count.
            var notifications = TestHost.Store.ForMove<Notification>(1001);
            var notified = notifications.Count;
            // The office asks for the assessment again, so sign-in opens it.
            move.Move.IsPRACompleted = false;
            try
            {
                // Because IsPRACompleted is false, signing in lands on the PRA activity, which
                // IsType asserts before its view model is taken.
                await AppSession.SignInAgainIfSignedOut();
                var pra = Assert.IsType<PraActivity>(AndroidHost.CurrentActivity).ViewModel;
                // Pages is null until the questionnaire has loaded. The list is then kept in pages
                // so the same page objects can be compared by reference below.
                await AppSession.Until(() => pra.Pages != null);
                var pages = pra.Pages;
                // Five pages are listed. The last one is the preview that holds the confirmation
                // and the submit.
                Assert.Equal(5, Rows(nameof(pra.Pages)).Length);
                // Question 4 starts with the profile's first name, read from the Text target of
                // its Answer binding.
                Assert.Equal("Alex", ((TextView)AppSession.Bound("Answer", "Text", await Question(4))).Text);

                // A harmless mistake: the page left shows as invalid, with the rule's message.
                AppSession.Type("Answer", "", await Question(4));
                // Moving to page 1 with question 4 empty validates page 0 and marks it Invalid,
                // while the tap still moves on.
                AppSession.TapRow(nameof(pra.Pages), p => p == pages[1]);
                Assert.Equal(PraPageState.Invalid, pages[0].State);
                // Going back shows page 0 again so the error binding on question 4 can be read;
                // 'Alex' is then typed again so the page is valid for the submit.
                AppSession.Tap(nameof(pra.SwitchToPreviousPageCommand));
                Assert.Equal("MOVEPROFILE_FIRSTNAMEREQUIRED", ((TextView)AppSession.Bound(nameof(PraQuestionViewModel.ErrorMessage), "TextViewError", await Question(4))).Error);
                AppSession.Type("Answer", "Alex", await Question(4));

                AppSession.TapRow(nameof(pra.Pages), p => p == pages[1]);
                // The dependants question starts with the two seeded dependants.
                // AddDependentCommand adds a row to the nested list inside that question's row,
                // which Nested searches.
                var dependants = await Question(QuestionType.ListOfDependants);
                Assert.Equal(2, Nested(nameof(PraQuestionViewModel.ListOfDependents), dependants).Length);
                AppSession.Tap(nameof(PraQuestionViewModel.AddDependentCommand), dependants);
                var child = Nested(nameof(PraQuestionViewModel.ListOfDependents), dependants).Last();
                AppSession.Type(nameof(PraDependentViewModel.FirstName), "Lea", child);
                AppSession.Type(nameof(PraDependentViewModel.LastName), "Tremblay", child);
                AppSession.TapRow(nameof(PraDependentViewModel.RelationshipsToMembers), r => ((DictionaryItemStringModel)r).Id == "CHILD", child);
                // The new dependant's tooltip command opens a PRATooltipFragment on top of the
                // page, and its back command must remove it before the next page is tapped.
                AppSession.Tap(nameof(PraDependentViewModel.ViewPraTooltipCommand), child);
                await AppSession.Until(() => AppSession.Fragments.LastOrDefault() is PRATooltipFragment);
                Assert.Equal("PRA_TIN", AppSession.Shown(nameof(PRATooltipViewModel.Title)));
                await AppSession.TapAndWait(nameof(PRATooltipViewModel.BackBtnClickCommand));
                Assert.DoesNotContain(AppSession.Fragments, f => f is PRATooltipFragment);

                AppSession.TapRow(nameof(pra.Pages), p => p == pages[2]);
                // Question 23 stays hidden until the yes/no answer on this page is checked; the
                // 950 typed once it shows is the rent expected in the profile after the submit.
                Assert.Equal(ViewStates.Gone, (await Question(23)).Visibility);
                AppSession.Bound("Answer", "Checked", await Question(QuestionType.YesNoBool)).PerformClick();
                Assert.Equal(ViewStates.Visible, (await Question(23)).Visibility);
                AppSession.Type("Answer", "950", await Question(23));
                var address = await Question(QuestionType.Address);
                // addressInfo is the view model behind the address row, so the waits below read
                // its Countries and Provincies directly instead of through views.
                var addressInfo = pages[2].Questions.Single(q => q.Type == QuestionType.Address).AddressInfo;
                // The address row's country list picks the country and reloads its provinces.
                AppSession.TapRow("AddressInfo.Countries", c => ((DictionaryItemStringModel)c).Id == "USA", address);
                await AppSession.Until(() => addressInfo.Countries.Selected?.Id == "USA" && addressInfo.Provincies.Any(p => p.Id == "Other"));
                // The country's provinces are loaded before another country is chosen.
                await AppUi.Settled(() => addressInfo.Provincies);
                // The address row is looked up again after the reload, so the taps go to the view
                // bound to the question now.
                address = await Question(QuestionType.Address);
                // Switching to CAN reloads the provinces again, and ON is waited for before it is
                // picked.
                AppSession.TapRow("AddressInfo.Countries", c => ((DictionaryItemStringModel)c).Id == "CAN", address);
                await AppSession.Until(() => addressInfo.Provincies.Any(p => p.Id == "ON"));
                AppSession.Type("AddressInfo.Address", "1 Main St", address);
                AppSession.Type("AddressInfo.City", "Ottawa", address);
                AppSession.Type("AddressInfo.PostalCode", "K1A 0B1", address);
                AppSession.TapRow("AddressInfo.Provincies", p => ((DictionaryItemStringModel)p).Id == "ON", address);

                AppSession.TapRow(nameof(pra.Pages), p => p == pages[3]);
                var vehicles = await Question(QuestionType.ListOfVehicles);
                AppSession.Tap(nameof(PraQuestionViewModel.AddVehicleCommand), vehicles);
                var car = Nested(nameof(PraQuestionViewModel.ListOfVehicles), vehicles).Single();
                AppSession.TapRow(nameof(PraVehicleViewModel.Intentions), i => i == ((PraVehicleViewModel)Item(car)).Intentions.Last(), car);
                AppSession.TapRow(nameof(PraVehicleViewModel.Types), t => ((DictionaryItemStringModel)t).Id == "PERSON", car);
                AppSession.Type(nameof(PraVehicleViewModel.PlateNumber), "ABC 123", car);
                AppSession.Type(nameof(PraVehicleViewModel.VIN), "1HGCM82633A004352", car);
                // menu_profile_savebtn stores the answers without submitting them. Single asserts
                // exactly one stored Pra record for move 1001, and Submited must still be false.
                AppSession.Tap(Resource.Id.menu_profile_savebtn);
                Assert.False(TestHost.Store.ForMove<Pra>(1001).Single().Submited);

                AppSession.TapRow(nameof(pra.Pages), p => p == pages[4]);
                // Reaching the preview validates the pages left behind: all four earlier pages
                // must be Valid and the preview Current.
                Assert.Equal(new[] { PraPageState.Valid, PraPageState.Valid, PraPageState.Valid, PraPageState.Valid, PraPageState.Current },
                    pages.Select(p => p.State));
                // Checking IsConfirmedPreview on the confirmation question is followed by the
                // submit button becoming visible.
                AppSession.Bound(nameof(PraQuestionViewModel.IsConfirmedPreview), "Checked", await Question(QuestionType.PraConfirmationText)).PerformClick();
                Assert.Equal(ViewStates.Visible, AppSession.Bound(nameof(pra.SubmitCommand), "Click").Visibility);
                AppSession.Tap(nameof(pra.SubmitCommand));
                // Two dialogs follow the submit, confirmed in order: the question asking for
                // certainty, then the notice that the PRA was submitted.
                await AppSession.Confirm("PRA_ARESUREWANTTOSUBMIT");
                await AppSession.Confirm("PRA_PRAISSUBMITTED");

                // The submitted screen plays the video in the app's language, then goes on to the dashboard.
                await AppSession.Until(() => AndroidHost.CurrentActivity is PraSubmitVideoActivity);
                var submitted = (PraSubmitVideoActivity)AndroidHost.CurrentActivity;
                // The video URI carries the app language as a query parameter, and English is
                // expected because this test does not change the language.
                Assert.EndsWith("?language=en", submitted.FindViewById<VideoView>(Resource.Id.pra_video).VideoUri.ToString());
                AppSession.Tap(nameof(PraSubmitVideoViewModel.GoToDashboardCommand));
                await AppSession.Until(() => AppSession.Screen<DashboardViewModel>() != null);
                var dashboard = AppSession.Screen<DashboardViewModel>();
                // The selector returns null while the dashboard is busy, so Settled cannot settle
                // on a dashboard still loading after the submit.
                await AppUi.Settled(() => dashboard.IsBusy ? null : dashboard);
                // The submit sets IsPRACompleted and copies the answers into move.Profile: the new
                // dependant from page 1, the rent and address from page 2 and the vehicle from
                // page 3. It also adds a notification.
                Assert.True(move.Move.IsPRACompleted);
                var profile = move.Profile;
                Assert.Equal(("Lea", "CHILD"), (profile.FamilyDetails.Dependents.Last().Person.FirstName, profile.FamilyDetails.Dependents.Last().RelationshipToMemberId));
                Assert.Equal((true, 950m, "1 Main St"), (profile.MoveDetails.IsRenter, profile.MoveDetails.RenterInfo.MonthlyRent, profile.MoveDetails.PrincipalResidence.Address));
                Assert.Equal("ABC 123", profile.Miscellaneous.Vehicles.Single().PlateNumber);
                Assert.Equal("Pre-relocation assessment received", notifications.Last().Title);
            }
            finally
            {
                // Only the entries from index notified onward are removed; if none were added, the
                // count is zero and nothing is removed.
                notifications.RemoveRange(notified, notifications.Count - notified);
                // IsPRACompleted goes back to true, the seeded state, so later sign-ins do not
                // open the questionnaire.
                move.Move.IsPRACompleted = true;
                move.Profile = kept;
                // The stored Pra record is cleared so the Single check on it holds the next time
                // this test runs.
                TestHost.Store.ForMove<Pra>(1001).Clear();
            }
        });

        // Job 21: user profile, settings and language

        [Fact]
        public void UserProfileSavesBankLanguagePasswordAndEmail() => Sections.OnUiThread(async () =>
        {
            var account = TestHost.Store.FindAccount(AppSession.Email);
            // The finally block restores the email and the password as well as this profile copy,
            // because this test changes all three.
            var kept = Copy(account.Profile);
            try
            {
                await AppSession.SignInAgainIfSignedOut();
                var profile = await OpenUserProfile();
                Assert.Equal(AppSession.Email, AppSession.Shown(nameof(profile.Email)));

                await AppSession.TapAndWait(nameof(profile.EditBankAccountCommand));
                // The bank screen fills AllBanksList asynchronously, so its picker is tapped only
                // after the list is set.
                var bank = Shown<BankAccountFragment>().ViewModel;
                await AppSession.Until(() => bank.AllBanksList != null);
                AppSession.TapRow(nameof(bank.AllBanksList), b => ((DictionaryItemStringModel)b).Id == "003");
                AppSession.Type(nameof(bank.TransitNumber), "12345");
                AppSession.Type(nameof(bank.ConfirmTransitNumber), "12345");
                AppSession.Type(nameof(bank.AccountNumber), "1234567");
                // The confirmed account number differs from the account number on purpose, so the
                // first save is refused with the mismatch key on the confirm field.
                AppSession.Type(nameof(bank.ConfirmAccountNumber), "7654321");
                AppSession.Tap(Resource.Id.header_save_button);
                Assert.Equal("PROFILE_ACCOUNTNUMNOTMATCH", ((TextView)AppSession.Bound("ValidationErrors['ConfirmAccountNumber']")).Error);
                AppSession.Type(nameof(bank.ConfirmAccountNumber), "1234567");
                AppSession.Tap(Resource.Id.header_save_button);
                await AppSession.Confirm("PROFILE_PROFILESUCCESS");
                // After the success dialog, the store holds the chosen bank, transit and account
                // numbers.
                Assert.Equal(("003", "12345", "1234567"), (account.Profile.BankId, account.Profile.TransitNumber, account.Profile.AccountNumber));
                await Settled(profile);
                // The dotted form shows dots followed by the last three digits, so '1234567' is
                // displayed as '••••567'.
                Assert.Equal("••••567", AppSession.Shown(nameof(profile.AccountNumberDotted)));
                // The cheque screen is opened to check that it appears, then closed with Back;
                // Settled waits for the profile's reloads before the next tap.
                await AppSession.TapAndWait(nameof(profile.ChequeCommand));
                Shown<ChequeFragment>();
                AndroidHost.PressBack();

                await Settled(profile);
                // The language row opens the language screen; the language picked there shows on the profile.
                AppSession.Tap(nameof(profile.ChangeLanguageCommand));
                await AppSession.Until(() => AppSession.Fragments.Last() is LanguagePreferencesFragment);
                // Picking FR on the language screen returns to the profile, where the preference
                // reads 'Français' once its loads have settled.
                AppSession.TapRow(nameof(LanguagePreferencesViewModel.LanguageTableItems), l => ((LanguagePreferencesViewModel.LanguageItem)l).Id == Language.FR);
                await Settled(profile);
                await AppSession.Until(() => AppSession.Shown(nameof(profile.LanguagePreference)) == "Français");
                // The header save stores the language. After the success dialog, the account's
                // preference, the UI culture (fr-CA) and AppSettings.CurrentLanguage must all be
                // French.
                AppSession.Tap(Resource.Id.header_save_button, answersTrue: false);
                await AppSession.Confirm("PROFILE_PROFILESUCCESS");
                Assert.Equal((Language?)Language.FR, account.Profile.LanguagePreference);
                Assert.Equal(("fr-CA", (Language?)Language.FR), (CultureInfo.CurrentUICulture.Name, AppSettings.CurrentLanguage));

                await AppSession.TapAndWait(nameof(profile.ChangePasswordClickCommand));
                Shown<ChangePasswordFragment>();
                // A wrong current password with a valid new one passes the form's rules, as the
                // password theory below shows, so the refusal comes only after the confirmation
                // question.
                await TypeRow(nameof(ChangePasswordViewModel.OldPassword), "Freedom7!Wrong");
                await TypeRow(nameof(ChangePasswordViewModel.NewPassword), "Freedom8Move");
                await TypeRow(nameof(ChangePasswordViewModel.Confirm), "Freedom8Move");
                // asked counts the dialogs before the save. Refusal skips those and one more, the
                // confirmation question, so it finds only a later alert that is still showing.
                var asked = AndroidHost.Dialogs.Count;
                AppSession.Tap(Resource.Id.header_edit_button, answersTrue: false);
                await AppSession.Confirm("PROFILE_CHANGEPASSDLGQUESTION");
                // The refusal is shown, in the words the app has for it; the password stays.
                AlertDialog Refusal() => AndroidHost.Dialogs.Skip(asked + 1).OfType<AlertDialog>().LastOrDefault(d => d.IsShowing);
                await AppSession.Until(() => Refusal() != null);
                Refusal().GetButton((int)DialogButtonType.Positive).PerformClick();
                // The old password still works on the account after the refusal.
                Assert.True(account.CheckPassword(AppSession.Password));
                // With the right current password typed, the second attempt goes through.
                await TypeRow(nameof(ChangePasswordViewModel.OldPassword), AppSession.Password);
                AppSession.Tap(Resource.Id.header_edit_button, answersTrue: false);
                await AppSession.Confirm("PROFILE_CHANGEPASSDLGQUESTION");
                await AppSession.Confirm("MYACCOUNT_PASSCHANGED");
                // A successful change ends on the login screen, after which the account accepts
                // only the new password.
                await AppSession.Until(() => AppSession.Screen<LoginViewModel>() != null);
                Assert.True(account.CheckPassword("Freedom8Move"));

                // Signing in again uses the new password because the old one no longer matches.
                await AppSession.SignInAgainIfSignedOut("Freedom8Move");
                profile = await OpenUserProfile();
                AppSession.Tap(nameof(profile.ChangeEmailDialogCommand));
                // The email change starts with a warning dialog, and its screen opens only after
                // that dialog is confirmed.
                await AppSession.Confirm("PROFILE_EMAILDLGWARNING");
                await AppSession.Until(() => AppSession.Screen<ChangeEmailViewModel>() != null);
                Shown<ChangeEmailFragment>();
                await TypeRow(nameof(ChangeEmailViewModel.NewEmail), "alex.tremblay@example.com");
                // The confirm email lacks the ending of the new one, so the save is refused with
                // PROFILE_CONFIRMNEWEMAILREQUIRED on the confirm field's row.
                await TypeRow(nameof(ChangeEmailViewModel.ConfirmEmail), "alex.tremblay@example");
                await TypeRow(nameof(ChangeEmailViewModel.Password), "Freedom8Move");
                AppSession.Tap(Resource.Id.header_edit_button, answersTrue: false);
                Assert.Equal("PROFILE_CONFIRMNEWEMAILREQUIRED", ((TextView)AppSession.Bound(nameof(ValidatedItemModel.ErrorMessage), "TextViewError", await FieldRow(nameof(ChangeEmailViewModel.ConfirmEmail)))).Error);
                await TypeRow(nameof(ChangeEmailViewModel.ConfirmEmail), "alex.tremblay@example.com");
                // A wrong code first: it tells no success, and the change is asked for again.
                var before = AndroidHost.Dialogs.Count;
                // The loop runs twice: first with a wrong code, then with the code the store
                // mailed to the new address, taken from the last mail sent there. Each pass taps
                // save, waits for the code dialog and submits; before each code is entered, no
                // success alert may have shown.
                foreach (var wrong in new[] { true, false })
                {
                    AppSession.Tap(Resource.Id.header_edit_button, answersTrue: false);
                    var codeDialog = await AppSession.Dialog("_MOBILE_CONFIRM_INFO_MSG");
                    Assert.DoesNotContain(AndroidHost.Dialogs.Skip(before).OfType<AlertDialog>(), d => d.Message == "PROFILE_EMAILCONFIRMSUCCESS");
                    ((EditText)codeDialog.ContentView).Text = wrong ? "not the code" : TestHost.Store.Mailbox.Last(m => m.To == "alex.tremblay@example.com").Code;
                    codeDialog.GetButton((int)DialogButtonType.Positive).PerformClick();
                    AppSession.Tap(nameof(ChangeEmailViewModel.SubmitBtnClickCommand));
                }
                await AppSession.Confirm("PROFILE_EMAILCONFIRMSUCCESS");
                // Assert.Same checks that the change renamed the same account rather than creating
                // another one.
                Assert.Same(account, TestHost.Store.FindAccount("alex.tremblay@example.com"));
                // After the success dialog, the app returns to the same profile view model, whose
                // loads are awaited before the restore.
                await AppSession.Until(() => AppSession.Screen<UserProfileViewModel>() == profile);
                await Settled(profile);
            }
            finally
            {
                // The seeded email is restored first, so later FindAccount(AppSession.Email) calls
                // find this account. English is restored because other tests, such as the PRA
                // submit, expect language=en.
                TestHost.Store.ChangeEmail(account, AppSession.Email);
                account.Profile = kept;
                account.SetPassword(AppSession.Password);
                Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(Language.EN);
            }
        });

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
        public void MoveProfileSectionsRefuseEachMistakeWithItsMessage(string mistake, string field, string error) => Sections.OnUiThread(async () =>
        {
            // Each case opens the edit screen, makes one mistake and reads the message under the
            // field key in the ValidationErrors of the view model that owns the field. Basic-info
            // mistakes are set here; MakeMistake makes the others and returns their owner.
            await OpenMoveProfile();
            var edit = await EditMoveProfile();
            IValidatorOwner owner = edit.BasicInfo;
            switch (mistake)
            {
                case "no mobile phone": edit.BasicInfo.MobilePhone = null; break;
                // 51 characters is one more than the limit named by MOVEPROFILE_MAXLENGTH50.
                case "long middle name": edit.BasicInfo.MiddleName = new string('a', 51); break;
                case "born tomorrow": edit.BasicInfo.DateOfBirth = DateTimeOffset.Now.AddDays(1); break;
                case "negative years of service": edit.BasicInfo.YearsOfService = -1; break;
                default:
                    owner = await MakeMistake(edit, mistake);
                    break;
            }

            // Validate on the whole edit view model must return false for each single mistake.
            Assert.False(edit.Validate());
            // TryGetValue leaves shown null when the field has no error, so the equality check
            // below fails instead of throwing.
            owner.ValidationErrors.TryGetValue(field, out var shown);
            // Several messages for one field are separated by Environment.NewLine. Turning them
            // into '|' lets one InlineData string hold them, for example
            // 'MOVEPROFILE_PHONEREQUIRED|MOVEPROFILE_MAXLENGTH50' for a null phone.
            Assert.Equal(error, shown?.Replace(Environment.NewLine, "|"));
        });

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
            // OpenPra builds the PRA view model without the activity; pages[0].ViewModel gives
            // back that view model to run its commands.
            var pages = await OpenPra();
            var pra = pages[0].ViewModel;
            // The page-2 address is filled first so that only the page-0 answer decides whether
            // the preview opens.
            FillAddress(pages[2].Questions.Single(q => q.Type == QuestionType.Address).AddressInfo);
            var question = pages[0].Questions.Single(q => q.QuestionId == questionId);
            // The string 'tomorrow' is turned into now plus one day, giving question 6 a future
            // date; other answers are set as given, null included.
            question.Answer = answer == "tomorrow" ? DateTimeOffset.Now.AddDays(1) : answer;

            // Selecting page 1 leaves page 0 and validates it. Page 1 becomes Current, while page
            // 2, not yet visited, stays Unchecked.
            pra.SelectPageCommand.Execute(pages[1]);
            Assert.Equal((state, error), (pages[0].State, question.ErrorMessage));
            Assert.Equal((PraPageState.Current, PraPageState.Unchecked), (pages[1].State, pages[2].State));

            // Jumping to page 4 opens the preview only when the pages are valid; with the page-0
            // error, the current page stays page 1.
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
            // This page holds questions 20 to 23: the renter yes/no (20), the required address
            // (21), the optional mailing address (22) and the rent (23), which shows for a renter.
            var page = (await OpenPra())[2];
            page.Questions.Single(q => q.QuestionId == 20).Answer = renter;
            // The rent is parsed with the invariant culture, so '800' gives 800m under any current
            // culture; null leaves the rent unanswered.
            page.Questions.Single(q => q.QuestionId == 23).Answer = rent == null ? null : (object)decimal.Parse(rent, CultureInfo.InvariantCulture);
            if (address)
            {
                FillAddress(page.Questions.Single(q => q.QuestionId == 21).AddressInfo);
            }

            // Traced through the four cases: no renter, no rent and an address is valid; a renter
            // with no rent is not; rent 800 with an address is valid; the same rent without an
            // address is not.
            Assert.Equal(valid, page.Validate());
            // Question 22 stays valid in every case because the mailing address is optional.
            Assert.True(page.Questions.Single(q => q.QuestionId == 22).IsValid);
        }

        /// <summary>
        /// Each case sets the three fields and executes Change. A field error must open no dialog;
        /// with no error, the confirmation question opens and is dismissed with its negative
        /// button, so no password changes.
        /// </summary>
        [Theory]
        [InlineData("", "Freedom8Move", "Freedom8Move", "OldPassword", "PROFILE_NEWPASSREQUIRED")]
        [InlineData("Freedom7!Move", "", "", "NewPassword", "PROFILE_NEWPASSREQUIRED|PROFILE_NEWPASSINVALID")]
        [InlineData("Freedom7!Move", "freedom8move", "freedom8move", "NewPassword", "PROFILE_NEWPASSINVALID")]
        [InlineData("Freedom7!Move", "Freedom8Move", "Freedom8Mov", "Confirm", "PROFILE_CONFIRMPASSREQUIRED")]
        [InlineData("Freedom7!Move", "Freedom8Move", "Freedom8Move", null, null)]
        public async Task ChangingThePasswordNeedsTheCurrentOneAndAConfirmedNewOneOfThePolicy(string old, string password, string confirm, string field, string error)
        {
            // EnsureApp comes first because the view model is built through the MvvmCross IoC
            // container without opening any screen.
            TestHost.EnsureApp();
            var change = Mvx.IoCProvider.IoCConstruct<ChangePasswordViewModel>();
            await change.Initialize();
            (change.OldPassword, change.NewPassword, change.Confirm) = (old, password, confirm);
            // dialogs records the count before Change, so an error case can assert that no dialog
            // was added.
            var dialogs = AndroidHost.Dialogs.Count;

            change.Change.Execute();

            if (field == null)
            {
                Assert.Empty(change.ValidationErrors);
                (await AppSession.Dialog("PROFILE_CHANGEPASSDLGQUESTION")).GetButton((int)DialogButtonType.Negative).PerformClick();
                return;
            }
            // For example, an empty new password gives
            // 'PROFILE_NEWPASSREQUIRED|PROFILE_NEWPASSINVALID', while 'freedom8move' fails only
            // the policy.
            Assert.Equal(error, change.ValidationErrors[field].Replace(Environment.NewLine, "|"));
            Assert.Equal(dialogs, AndroidHost.Dialogs.Count);
        }

        /// <summary>
        /// Signs in, opens the dashboard from the menu and the move profile from its move card, and
        /// waits for the profile.
        /// </summary>
        private static async Task<MoveProfileDetailsFragment> OpenMoveProfile()
        {
            await AppSession.SignInAgainIfSignedOut();
            await OpenDashboard();
            // The dashboard's move card opens the profile. The first wait needs the read view
            // model and its vehicle list; the second needs IsLoading false on the shown fragment.
            Shown<DashboardFragment>().View.FindViewById(Resource.Id.moveInfoCard).PerformClick();
            await AppSession.Until(() => AppSession.Screen<MoveProfileReadViewModel>()?.Miscellaneous.ListOfVehicles != null);
            var details = Shown<MoveProfileDetailsFragment>();
            await AppSession.Until(() => !details.ViewModel.IsLoading);
            return details;
        }

        /// <summary>
        /// Opens the edit screen from the action bar of the shown move profile.
        /// </summary>
        private static async Task<MoveProfileEditViewModel> EditMoveProfile()
        {
            AppSession.Tap(Resource.Id.menu_btn_edit);
            var edit = Shown<MoveProfileEditFragment>().ViewModel;
            // IsBusy must be false and the data of all four tabs present, because callers tap rows
            // on any tab right after this returns.
            await AppSession.Until(() => !edit.IsBusy && edit.Miscellaneous.ListOfVehicles != null && edit.MoveDetails.DestinationIntentions != null && edit.FamilyDetails.ItemsEdit2D != null && edit.BasicInfo.ItemsEdit2D != null);
            return edit;
        }

        /// <summary>
        /// Returns the IValidatorOwner whose ValidationErrors hold the field's message: the move
        /// details for the ownership and rent cases, the address view model for the city, or the
        /// newly added dependant or vehicle.
        /// </summary>
        private static async Task<IValidatorOwner> MakeMistake(MoveProfileEditViewModel edit, string mistake)
        {
            var move = edit.MoveDetails;
            switch (mistake)
            {
                case "co-owned at 120%":
                    // Co-ownership makes the owned percentage subject to its rule, and 120 is
                    // expected to fail it with MOVEPROFILE_PERCCOWNEDREQUIRED.
                    move.HomeOwnerInfoIsPropertyCoOwned = true;
                    move.HomeOwnerOwnedPercent = 120;
                    return move;
                case "renter without rent":
                case "renter with negative rent":
                    // The last residence type makes the move a rental, as in the move-profile
                    // flow. A null rent fails both rent rules; -5 fails only the non-negative one.
                    move.PrincipleResidenceTypes.Selected = move.PrincipleResidenceTypes.Last();
                    move.RenterInfoMonthlyRent = mistake == "renter without rent" ? null : -5m;
                    return move;
                case "address without city":
                    // The address is filled first so that the emptied city is its only missing
                    // field.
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
            // Any mistake not handled above is a vehicle case. A new vehicle is added and filled,
            // then one thing is changed to break it.
            await edit.Miscellaneous.AddVehicleCommand.ExecuteAsync();
            var vehicle = edit.Miscellaneous.ListOfVehicles.Last();
            FillVehicle(vehicle);
            if (mistake == "personal vehicle without VIN")
            {
                vehicle.VIN = null;
            }
            else
            {
                // IsRegistered true with no province chosen leads to
                // PRAVALIDATION_VEHICLEPROVINCEREQUIRED on the Provincies key.
                vehicle.IsRegistered = true;
            }
            return vehicle;
        }

        /// <summary>
        /// The questionnaire of the current move as its screen loads it from the stand-in.
        /// </summary>
        private static async Task<System.Collections.Generic.List<PraPageViewModel>> OpenPra()
        {
            await AppSession.SignInAgainIfSignedOut();
            // The view model is constructed and initialized without its activity, and Initialize
            // loads the pages that are returned.
            var pra = Mvx.IoCProvider.IoCConstruct<PraViewModel>();
            await pra.Initialize();
            return pra.Pages;
        }

        /// <summary>
        /// Opens the profile through the dashboard's profile command and returns its view model
        /// once AllBanksList is set.
        /// </summary>
        private static async Task<UserProfileViewModel> OpenUserProfile()
        {
            await OpenDashboard();
            await AppSession.TapAndWait(nameof(DashboardViewModel.MyProfileCommand));
            var profile = Shown<UserProfileFragment>().ViewModel;
            await AppSession.Until(() => profile.AllBanksList != null);
            return profile;
        }

        /// <summary>
        /// Opens the dashboard from the menu, as its first entry.
        /// </summary>
        private static async Task OpenDashboard()
        {
            // The menu tap is awaited until the dashboard fragment is the last one shown, so
            // callers can use it at once.
            AppSession.TapMenu(MenuType.Dashboard);
            await AppSession.Until(() => AppSession.Fragments.LastOrDefault() is DashboardFragment);
        }

        /// <summary>
        /// The rows of the shown list bound to that member.
        /// </summary>
        private static Android.Views.View[] Rows(string itemsSource) => AppSession.Rows(AppSession.Bound(itemsSource, "ItemsSource"));

        /// <summary>
        /// The row of the shown questionnaire page for that question.
        /// </summary>
        private static Task<Android.Views.View> Question(int questionId) =>
            AppSession.Row("CurrentPage.Questions", q => ((PraQuestionViewModel)q).QuestionId == questionId);

        /// <summary>
        /// Same lookup as by id, matched on question type, for rows such as the address or
        /// dependants whose id the tests do not use.
        /// </summary>
        private static Task<Android.Views.View> Question(QuestionType type) =>
            AppSession.Row("CurrentPage.Questions", q => ((PraQuestionViewModel)q).Type == type);

        /// <summary>
        /// The rows of the list bound to that member in a row.
        /// </summary>
        private static Android.Views.View[] Nested(string itemsSource, Android.Views.View row) =>
            AppSession.Rows(AppSession.Bound(itemsSource, "ItemsSource", row));

        /// <summary>
        /// The item a row shows.
        /// </summary>
        private static object Item(Android.Views.View row) =>
            AppSession.Bindings().First(b => row.FindAll().Contains(b.View)).DataContext;

        /// <summary>
        /// Types an address into the address form shown in that part of the screen.
        /// </summary>
        private static void TypeAddress(Android.Views.View form)
        {
            AppSession.Type(nameof(AddressInfoViewModel.Address), "1 Main St", form);
            AppSession.Type(nameof(AddressInfoViewModel.City), "Ottawa", form);
            AppSession.Type(nameof(AddressInfoViewModel.PostalCode), "K1A 0B1", form);
            // Province ON is picked from this form's own list, since the lookup is scoped to the
            // form view passed in.
            AppSession.TapRow(nameof(AddressInfoViewModel.Provincies), p => ((DictionaryItemStringModel)p).Id == "ON", form);
        }

        /// <summary>
        /// Sets the same values on the view model without views; Provincies must already contain
        /// ON, or First throws.
        /// </summary>
        private static void FillAddress(AddressInfoViewModel address)
        {
            (address.Address, address.City, address.PostalCode) = ("1 Main St", "Ottawa", "K1A 0B1");
            address.Provincies.Selected = address.Provincies.First(p => p.Id == "ON");
        }

        /// <summary>
        /// Sets every vehicle field that MakeMistake may later undo, so the single change it makes
        /// afterwards decides the message.
        /// </summary>
        private static void FillVehicle(VehicleInfoViewModel vehicle)
        {
            vehicle.Intentions.Selected = vehicle.Intentions.Last();
            vehicle.Types.Selected = vehicle.Types.First(t => t.Id == "PERSON");
            (vehicle.PlateNumber, vehicle.VIN, vehicle.MakeModel) = ("ABC 123", "1HGCM82633A004352", "Honda Civic");
        }

        /// <summary>
        /// The row of the shown form for that field (its validation key).
        /// </summary>
        private static Task<Android.Views.View> FieldRow(string key) => AppSession.Row("Items", i => ((ValidatedItemModel)i).Key == key);

        /// <summary>
        /// Awaits the form row whose validation key matches, then types into that row's Text
        /// binding.
        /// </summary>
        private static async Task TypeRow(string key, string text) => AppSession.Type("Text", text, await FieldRow(key));

        /// <summary>
        /// Waits for the loads the user profile starts as it appears again.
        /// </summary>
        private static Task Settled(UserProfileViewModel profile) =>
            AppUi.Settled(() => profile.IsBusy ? null : profile.LanguagePreferences);

        /// <summary>
        /// Asserts that the newest fragment is of type T and returns it, failing the test
        /// otherwise.
        /// </summary>
        private static T Shown<T>() where T : Fragment => Assert.IsType<T>(AppSession.Fragments.Last());

        /// <summary>
        /// Round-trips the value through Newtonsoft JSON, so the result is a new object graph
        /// holding the members it serializes.
        /// </summary>
        private static T Copy<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
    }
}
