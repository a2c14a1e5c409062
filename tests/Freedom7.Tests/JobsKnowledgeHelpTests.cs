/*
 * End-to-end xUnit tests that sign in, open screens through the app's menus and assert on both the
 * view models and the Android views bound to them. The async tests run inside Sections.OnUiThread.
 * They move through the app with AppSession taps and wait with AppUi.Shown for the expected view
 * model and fragment pair, or with AppUi.Until for a condition. One test drives the knowledge
 * centre, its file preview and a category-filtered search; a theory checks the category screen's
 * marking and how its saved choice is split; another walks help, support, the relocation policy
 * and the login and registration menus. The private helpers at the end locate the menus and web
 * views these tests inspect.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Help;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Enum;
using Galvifen.Freedom7.Mobile.Droid.Fragments.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Login;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Menu;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Option;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Search;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Support;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Menu;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Options;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.SearchCategories;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Support;
using Google.Android.Material.Navigation;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Xunit;

namespace Freedom7.Tests
{
    /// <summary>
    /// Jobs 18 and 22: the knowledge centre and its search, help, support and the relocation policy.
    /// </summary>
    public class JobsKnowledgeHelpTests
    {
        [Fact]
        public void KnowledgeCentrePagesLoadAFileIsPreviewedAndSearchKeepsTheChosenCategories() => Sections.OnUiThread(async () =>
        {
            await AppSession.SignIn();
            await AppUi.Open<KnowledgeCenterViewModel, KnowledgeCenterFragment>(MenuType.KC);
            // Each knowledge-centre page is reached by tapping the row whose PType matches; Page
            // then waits until that page's web view holds the given heading text.
            AppSession.TapRow(nameof(KnowledgeCenterViewModel.Items), i => ((KnowledgeCenterViewModel.Item)i).PType == KnowledgeCenterViewModel.PropertyType.VIP);
            await Page<VIPViewModel, VIPFragment>("Overview of the relocation process");
            AppSession.TapRow(nameof(KnowledgeCenterViewModel.Items), i => ((KnowledgeCenterViewModel.Item)i).PType == KnowledgeCenterViewModel.PropertyType.FactSheet);
            var factSheets = await Page<FactSheetViewModel, FactSheetFragment>("Planning your move");

            // Its document link asks for a download: the file of the knowledge-centre host is
            // shown in the PDF viewer.
            var link = Regex.Match(factSheets.Data, "href=\"([^\"]+Planning_your_move.pdf)\"").Groups[1].Value;
            // Here the content-disposition quotes the file name; the second call below uses the
            // unquoted form with spaces, so both header shapes are covered.
            factSheets.StartDownload(link, "attachment; filename=Planning_your_move.pdf", "application/pdf");
            // The expected address is the viewer prefix followed by the whole link passed through
            // Uri.EscapeDataString, so characters such as ':' and '/' in the link appear
            // percent-encoded, for example ':' as %3A.
            await AppUi.Until(() => factSheets.Url == "https://drive.google.com/viewerng/viewer?embedded=true&url=" + Uri.EscapeDataString(link));
            // A separate HTTP request checks that the link itself serves a PDF, independently of
            // what the web view shows.
            using (var file = await new HttpClient().GetAsync(link))
            {
                // MediaType compares only the type, so a charset or other parameter on the header
                // would not fail this check.
                Assert.Equal("application/pdf", file.Content.Headers.ContentType.MediaType);
            }
            // A link with its own query, named without quotes, is shown whole.
            factSheets.StartDownload(link + "?lang=en&download=true", "attachment; filename=Planning your move.pdf", "application/pdf");
            // Only the end is compared: the escaped query, with '?' and '&' as %3F and %26, must
            // stay inside the viewer's url parameter and must not be cut off or merged into the
            // viewer's own query.
            await AppUi.Until(() => factSheets.Url.EndsWith(Uri.EscapeDataString(link + "?lang=en&download=true")));

            // Search from help, kept to fact sheets.
            await AppUi.Open<HelpViewModel, HelpFragment>(MenuType.Help);
            // The help list's Search row is the entry point used here, and search is also the view
            // model whose Items are awaited further down.
            AppSession.TapRow(nameof(HelpViewModel.Items), i => ((HelpViewModel.Item)i).Type == TypeOfCell.Search);
            var search = await AppUi.Shown<SearchViewModel, SearchFragment>();
            AppSession.Tap(Resource.Id.action_filter);
            await AppUi.Shown<SearchCategoriesViewModel, SearchFilterFragment>();
            // Tapping All first clears every category, as the theory's single-All case shows, so
            // only the fact sheets tapped next stay chosen.
            AppSession.Tap(nameof(SearchCategoryItem.CheckCommand), await AppSession.Row(nameof(SearchCategoriesViewModel.Items), i => ((SearchCategoryItem)i).Category == SearchCategory.All));
            var factSheetsOnly = await AppSession.Row(nameof(SearchCategoriesViewModel.Items), i => ((SearchCategoryItem)i).Category == SearchCategory.FactSheets);
            AppSession.Tap(nameof(SearchCategoryItem.CheckCommand), factSheetsOnly);
            // The row found for the category is its view, and its CheckBox must show the tap.
            Assert.True(((CheckBox)factSheetsOnly).Checked);
            AppSession.Tap(Resource.Id.actionSave);
            await AppUi.Shown<SearchViewModel, SearchFragment>();
            AppUi.Search(Resource.Id.action_search, "move", true);
            // While Items is null the comparison is false, so the wait continues until results
            // have arrived.
            await AppUi.Until(() => search.Items?.Count > 0);
            var results = AppSession.Bound(nameof(SearchViewModel.Items), "ItemsSource");
            // The rows bound to the list, not only the view model's collection, must all be fact
            // sheets.
            Assert.All(AppSession.Items(results).Cast<SearchResultItem>(), i => Assert.Equal(SearchCategory.FactSheets, i.Category));
            var planning = await AppSession.Row(nameof(SearchViewModel.Items), i => ((SearchResultItem)i).Title == "Planning your move");
            Assert.Equal("Planning your move", ((TextView)AppSession.Bound(nameof(SearchResultItem.Title), "Text", planning)).Text);
            AppSession.Tap(nameof(SearchResultItem.ItemClickCommand), planning);
            await Page<FactSheetViewModel, FactSheetFragment>("Planning your move");
            // The opened page's URL must end with the mobile fact-sheets content path plus the #1
            // fragment.
            Assert.EndsWith("/api/cm/kc/content/mobile/factsheets#1", AppSession.Screen<FactSheetViewModel>().URL);
        });

        /// <summary>
        /// The category filter of the search: All stands for every other category and follows them;
        /// the saved choice is split into the backend's and the knowledge centre's categories.
        /// </summary>
        [Theory]
        [InlineData(new SearchCategory[0], true, "PersonalDocuments,Correspondence,Recordings", "AdvancesExpenses,Airlines,Hotels,Routes,Transport,Vouchers,Requests,Photo,FactSheets,QuickTips,Vips,Faqs")]
        [InlineData(new[] { SearchCategory.All }, false, "", "")]
        [InlineData(new[] { SearchCategory.Faqs }, false, "PersonalDocuments,Correspondence,Recordings", "AdvancesExpenses,Airlines,Hotels,Routes,Transport,Vouchers,Requests,Photo,FactSheets,QuickTips,Vips")]
        [InlineData(new[] { SearchCategory.All, SearchCategory.Recordings, SearchCategory.Vips }, false, "Recordings", "Vips")]
        [InlineData(new[] { SearchCategory.Correspondence, SearchCategory.Correspondence }, true, "PersonalDocuments,Correspondence,Recordings", "AdvancesExpenses,Airlines,Hotels,Routes,Transport,Vouchers,Requests,Photo,FactSheets,QuickTips,Vips,Faqs")]
        public void SearchCategoriesMarkAllAndSplitTheChoice(SearchCategory[] taps, bool all, string backend, string kc)
        {
            // Start runs before Make and before the IoC resolve below, which both use it.
            ViewModelHost.Start();
            var categories = ViewModelHost.Make<SearchCategoriesViewModel>();
            // Prepare fills Items; each lookup below uses Single, which throws if a category is
            // missing or listed twice.
            categories.Prepare();
            foreach (var tap in taps)
            {
                // A tap runs the change command with that category's row; two taps on the same row
                // toggle it back, so the duplicated Correspondence case ends as if nothing had
                // been tapped, with everything marked.
                categories.ChangeCategoryCommand.Execute(categories.Items.Single(i => i.Category == tap));
            }
            // saved stays null unless Save publishes a SearchFilterMessage, and the joins below
            // would then throw.
            SearchParameter saved = null;
            // Disposing the subscription right after Save means the handler only records the
            // message from this save.
            using (Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<SearchFilterMessage>(m => saved = m.Parameter))
            {
                categories.SaveCommand.Execute(null);
            }
            // Worked case: from all marked, tapping All, Recordings and Vips leaves All unmarked,
            // with Recordings as the only backend category and Vips as the only knowledge-centre
            // one.
            Assert.Equal(all, categories.Items.Single(i => i.Category == SearchCategory.All).IsMarked);
            // Backend categories are the three personal ones; every other category except All is a
            // knowledge-centre category.
            Assert.Equal(backend, string.Join(",", saved.BackendCategories));
            Assert.Equal(kc, string.Join(",", saved.KcCategories));
        }

        [Fact]
        public void HelpSupportAndPolicyPagesComeFromTheStandInAndThePolicyGoesToTheBrowser() => Sections.OnUiThread(async () =>
        {
            await AppSession.SignIn();
            await AppUi.Open<HelpViewModel, HelpFragment>(MenuType.Help);
            AppSession.TapRow(nameof(HelpViewModel.Items), i => ((HelpViewModel.Item)i).Type == TypeOfCell.Agreements);
            // Agreements are reached from the help list's row, and the page counts as loaded only
            // once its web view contains the title text.
            await Page<AgreementViewModel, AgreementsFragment>("Terms of use");
            // No screen of the app opens the user guide; its page is shown as its view model asks.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UserGuideViewModel>();
            await Page<UserGuideViewModel, UserGuideFragment>("Complete your pre-relocation assessment.");

            AppSession.TapMenu(MenuType.Support);
            await AppUi.Shown<SupportViewModel, SupportFragment>();
            var support = AppSession.ViewIn<SupportFragment, WebView>();
            // Url stays null until the support web view starts loading, so the query check waits
            // for it.
            await AppUi.Until(() => support.Url != null);
            // The query carries the signed-in profile's escaped name, the language and the
            // reference number, followed by the email parameter.
            Assert.Contains("?name=Alex%20Tremblay&lang=en&refnumber=F7-1001&email=", support.Url);

            AppSession.TapMenu(MenuType.MyRelocationPolicy);
            // The policy opens no in-app screen; the menu tap is checked through the last log
            // entry that the browser call writes.
            Assert.Equal("WebBrowser.ShowWebPage https://www.njc-cnm.gc.ca/directive/app_d.php?lang=en", MvxLog.Entries.Last());

            // Before sign-in, the sign-in screen's menu: help, the privacy policy and the language, each leading back to
            // the menu, whose back leads to sign-in.
            await AppSession.SignOut();
            await AppUi.Shown<LoginViewModel, SignInFragment>();
            await AppSession.TapAndWait(nameof(LoginViewModel.ShowDropDownMenu));
            await AppUi.Shown<LoginMenuViewModel, LoginMenuFragment>();
            // The bound text is the resource key itself, because texts appear as their resx keys
            // in these tests.
            Assert.Equal("MOBILE_PREFERRED_LANGUAGE", ((TextView)AppSession.Bound(nameof(LoginMenuViewModel.ShowLanguagePreferencesCommand), "Click")).Text);
            // The menu (the first commit's drawer over the login screens) opens one page over the other: back from it
            // makes the page below again, after its text came, and its text shows.
            const string help = "<p>Call 1-800-555-0134 or write to help@relocation.example.</p>";
            // Help is opened first and the policy over it; the helper returns with help showing
            // again.
            await PolicyOverHelpAndBack<NeedHelpViewModel, NeedHelpFragment, PrivacyPolicyLoginMenuViewModel, PrivacyPolicyMenuLoginFragment>(
                LoginMenu(), (int)LoginNavigationMenu.NeedHelp, (int)LoginNavigationMenu.PrivacyPolicy, help);
            // The system back from help leads to the login menu.
            AndroidHost.PressBack();
            await AppUi.Shown<LoginMenuViewModel, LoginMenuFragment>();
            var loginMenu = LoginMenu();
            // PerformIdentifierAction returns true only when the menu has an item with that id and
            // handled it.
            Assert.True(loginMenu.PerformIdentifierAction((int)LoginNavigationMenu.PrivacyPolicy, 0));
            await AppUi.Shown<PrivacyPolicyLoginMenuViewModel, PrivacyPolicyMenuLoginFragment>();
            // The privacy text loads asynchronously, so the test waits for a phrase from it
            // instead of reading it at once.
            await AppUi.Until(() => WebText<PrivacyPolicyMenuLoginFragment>()?.Contains("never sold") == true);
            // This time help opens over the policy, the reverse of the helper's order.
            Assert.True(loginMenu.PerformIdentifierAction((int)LoginNavigationMenu.NeedHelp, 0));
            await AppUi.Shown<NeedHelpViewModel, NeedHelpFragment>();
            await AppUi.Until(() => WebText<NeedHelpFragment>() == help);
            // The system back from help must restore the policy with its text still in place.
            AndroidHost.PressBack();
            await AppUi.Shown<PrivacyPolicyLoginMenuViewModel, PrivacyPolicyMenuLoginFragment>();
            Assert.Contains("never sold", WebText<PrivacyPolicyMenuLoginFragment>());
            // The policy's own back button, rather than the system back, is what returns to the
            // menu here.
            await AppSession.TapAndWait(nameof(PrivacyPolicyViewModel.BackBtnClickCommand));
            await AppUi.Shown<LoginMenuViewModel, LoginMenuFragment>();

            await AppSession.TapAndWait(nameof(LoginMenuViewModel.ShowLanguagePreferencesCommand));
            await AppUi.Shown<LoginMenuLanguageViewModel, LoginLanguageFragment>();
            // Both Cancel and the system back must return from the language screen to the menu.
            await AppSession.TapAndWait(nameof(LanguagePreferencesViewModel.CancelBtnClickCommand));
            await AppUi.Shown<LoginMenuViewModel, LoginMenuFragment>();
            await AppSession.TapAndWait(nameof(LoginMenuViewModel.ShowLanguagePreferencesCommand));
            await AppUi.Shown<LoginMenuLanguageViewModel, LoginLanguageFragment>();
            AndroidHost.PressBack();
            await AppUi.Shown<LoginMenuViewModel, LoginMenuFragment>();
            AndroidHost.PressBack();
            await AppUi.Shown<LoginViewModel, SignInFragment>();
            // Single checks that the fragment stack was unwound to the sign-in screen alone, with
            // no menu or page fragments left above it.
            Assert.IsType<SignInFragment>(AppSession.Fragments.Single());

            // French chosen on the menu's language screen is the app's language: the policy comes in French, and back
            // on sign-in the language stays.
            try
            {
                await AppSession.TapAndWait(nameof(LoginViewModel.ShowDropDownMenu));
                await AppUi.Shown<LoginMenuViewModel, LoginMenuFragment>();
                await AppSession.TapAndWait(nameof(LoginMenuViewModel.ShowLanguagePreferencesCommand));
                await AppUi.Shown<LoginMenuLanguageViewModel, LoginLanguageFragment>();
                // Picking French closes the language screen and returns to the menu with no
                // further tap.
                AppSession.TapRow(nameof(LanguagePreferencesViewModel.LanguageTableItems), i => ((LanguagePreferencesViewModel.LanguageItem)i).Id == Language.FR);
                await AppUi.Shown<LoginMenuViewModel, LoginMenuFragment>();
                Assert.True(LoginMenu().PerformIdentifierAction((int)LoginNavigationMenu.PrivacyPolicy, 0));
                await AppUi.Shown<PrivacyPolicyLoginMenuViewModel, PrivacyPolicyMenuLoginFragment>();
                await AppUi.Until(() => WebText<PrivacyPolicyMenuLoginFragment>()?.Contains("ne sont jamais vendus") == true);
                AndroidHost.PressBack();
                await AppUi.Shown<LoginMenuViewModel, LoginMenuFragment>();
                AndroidHost.PressBack();
                await AppUi.Shown<LoginViewModel, SignInFragment>();
                // The chosen language is kept in AppSettings after leaving the menu.
                Assert.Equal(Language.FR, AppSettings.CurrentLanguage);
            }
            finally
            {
                // English is restored in the finally block, so later tests run in the language
                // they expect even if an assertion above fails.
                Mvx.IoCProvider.Resolve<ILanguageService>().SetUpLanguage(Language.EN);
            }

            // The registration screens' menu opens the same pages one over the other: back makes help again, with its text,
            // and back from help leads to the registration screen.
            await AppSession.TapAndWait(nameof(LoginViewModel.RegisterLinkClickCommand));
            await AppUi.Shown<RegisterEmailViewModel, SetupUsernameFragment>();
            // This menu comes from the newest RegistrationMenuFragment and its nav_view, not the
            // login menu's navigation_view.
            await PolicyOverHelpAndBack<NeedHelpRegistrationViewModel, NeedHelpRegistrationFragment, PrivacyPolicyRegistrationMenuViewModel, PrivacyPolicyRegistrationFragment>(
                AppSession.Fragments.OfType<RegistrationMenuFragment>().Last().View.FindViewById<NavigationView>(Resource.Id.nav_view).Menu,
                (int)RegistrationNavigationMenu.NeedHelp, (int)RegistrationNavigationMenu.PrivacyPolicy, help);
            // Back from help now leads to the registration screen, not to a menu.
            AndroidHost.PressBack();
            await AppUi.Shown<RegisterEmailViewModel, SetupUsernameFragment>();
            // The last fragment must not be help, so help was removed and not left above the
            // registration screen.
            Assert.IsNotType<NeedHelpRegistrationFragment>(AppSession.Fragments.Last());
        });

        /// <summary>
        /// Opens help from that menu, then the privacy policy over it, and goes back with the policy's back button: help,
        /// made again after its text came, shows the text.
        /// </summary>
        private static async Task PolicyOverHelpAndBack<THelp, THelpPage, TPolicy, TPolicyPage>(IMenu menu, int helpItem, int policyItem, string help)
            where THelp : class where THelpPage : Fragment where TPolicy : class where TPolicyPage : Fragment
        {
            // Assert.True fails when this menu has no item with the given id or did not handle it.
            Assert.True(menu.PerformIdentifierAction(helpItem, 0));
            await AppUi.Shown<THelp, THelpPage>();
            // Help must show exactly the expected HTML before the policy is opened over it.
            await AppUi.Until(() => WebText<THelpPage>() == help);
            Assert.True(menu.PerformIdentifierAction(policyItem, 0));
            await AppUi.Shown<TPolicy, TPolicyPage>();
            await AppUi.Until(() => WebText<TPolicyPage>()?.Contains("never sold") == true);
            // The policy's back command, not the system back, has to bring help back.
            await AppSession.TapAndWait(nameof(PrivacyPolicyViewModel.BackBtnClickCommand));
            await AppUi.Shown<THelp, THelpPage>();
            // No wait here: once help's screen is shown again, its text must already equal the
            // help HTML.
            Assert.Equal(help, WebText<THelpPage>());
        }

        /// <summary>The items of the sign-in screen's menu that shows.</summary>
        private static IMenu LoginMenu() =>
            AppSession.Fragments.OfType<LoginMenuFragment>().Last().View.FindViewById<NavigationView>(Resource.Id.navigation_view).Menu;

        /// <summary>The HTML in the web view of the shown page.</summary>
        private static string WebText<TFragment>() where TFragment : Fragment =>
            AppSession.ViewIn<TFragment, WebView>().Data;

        /// <summary>
        /// The web view of a knowledge-centre page once the page from the knowledge-centre host is in it.
        /// </summary>
        private static async Task<WebView> Page<T, TFragment>(string text) where T : class where TFragment : Fragment
        {
            // The screen must be shown before its fragment's web view can be looked up.
            await AppUi.Shown<T, TFragment>();
            var web = AppSession.ViewIn<TFragment, WebView>();
            // The null-conditional form keeps waiting while Data is still null as well as while
            // other HTML is loaded.
            await AppUi.Until(() => web.Data?.Contains(text) == true);
            // The web view is returned so callers can read its Data and Url or start a download on
            // it.
            return web;
        }
    }
}
