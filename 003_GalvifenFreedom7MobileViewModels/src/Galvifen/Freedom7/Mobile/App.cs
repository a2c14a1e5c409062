/*
 * Configures the MvvmCross application at launch. Initialize registers services in the IoC
 * container, then sets up the current language, then chooses the startup screen. Services are
 * registered twice: first by a naming convention, then through an explicit list that maps each
 * interface to its class. Most are lazy singletons, built on first resolve and shared after that.
 * Culture setup has to follow registration because it resolves the language service from the same
 * container.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Services.Account;
using Galvifen.Freedom7.Mobile.Services.Services.AuthToken;
using Galvifen.Freedom7.Mobile.Services.Services.Common;
using Galvifen.Freedom7.Mobile.Services.Services.Communications;
using Galvifen.Freedom7.Mobile.Services.Services.Dictionaries;
using Galvifen.Freedom7.Mobile.Services.Services.Documents;
using Galvifen.Freedom7.Mobile.Services.Services.Finance;
using Galvifen.Freedom7.Mobile.Services.Services.Google_API;
using Galvifen.Freedom7.Mobile.Services.Services.Http;
using Galvifen.Freedom7.Mobile.Services.Services.MoveProfileService;
using Galvifen.Freedom7.Mobile.Services.Services.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.Services.Notifications;
using Galvifen.Freedom7.Mobile.Services.Services.PlanningSessions;
using Galvifen.Freedom7.Mobile.Services.Services.PRA;
using Galvifen.Freedom7.Mobile.Services.Services.PraSubmitVideo;
using Galvifen.Freedom7.Mobile.Services.Services.Search;
using Galvifen.Freedom7.Mobile.Services.Services.Supplier;
using Galvifen.Freedom7.Mobile.Services.Services.Tasks;
using Galvifen.Freedom7.Mobile.Services.Services.Trip;
using Galvifen.Freedom7.Mobile.Services.Services.UserProfileService;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow.Navigation;

using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Galvifen.Freedom7.Mobile.Services.Services.KnowledgeCenter;
using Galvifen.Freedom7.Mobile.Services.Services.ScreenButtons;
using Galvifen.Freedom7.Mobile.Services.Services.ReconRecovery;

namespace Galvifen.Freedom7.Mobile
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // Keeps the types from CreatableTypes whose names end in "Service". Each is registered
            // under every interface it implements as a lazy singleton, so one instance is created
            // on first resolve and then reused.
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            // Runs before SetUpCulture because that method resolves ILanguageService, which is
            // registered here.
            RegisterIocServices();
            SetUpCulture();

            // Registers the app-start class. Its type argument, LoginViewModel, is the view model
            // that Start and StartAsync navigate to.
            RegisterCustomAppStart<ViewModels.AppStart<LoginViewModel>>();
        }

        /// <summary>
        /// The explicit registrations name the implementation for each interface. This also covers
        /// classes the convention scan skips, such as PageNodeManager, whose name does not end in
        /// "Service".
        /// </summary>
        private void RegisterIocServices()
        {
            // The text provider is registered as a ready-made instance, so it exists at once
            // rather than on first use. It serves localized strings from the Strings resource
            // file.
            Mvx.IoCProvider.RegisterSingleton((IMvxTextProvider)new ResxTextProvider(Strings.ResourceManager));

            // Each LazyConstructAndRegisterSingleton call defers construction until the interface
            // is first resolved. Services are therefore built in resolve order, not in the order
            // listed here, and their constructor dependencies are taken from the container at that
            // moment.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAccountService, AccountService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAdvanceService, AdvanceService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAuthTokenRequestService, AuthTokenRequestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAuthTokenStorageService, AuthTokenStorageService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IClaimService, ClaimService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPageNodeManager, PageNodeManager>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICommonService, CommonService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICommunicationsService, CommunicationsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDictionaryService, DictionaryService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IDocumentService, DocumentService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IExpenseService, ExpenseService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IHttpService, HttpService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMoveChooserService, MoveChooserService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMoveProfileService, MoveProfileService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPlacesService, GooglePlacesService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPraService, PraService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPraSubmitVideoService, PraSubmitVideoService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IReceiptService, ReceiptService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISearchService, SearchService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISupplierService, SupplierService>();            
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITaskService, TaskService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserProfileService, UserProfileService>();            
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITripService, TripService>();            
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IBudgetService, BudgetService>();            
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IKnowledgeCenterService, KnowledgeCenterService>();            
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILanguageService, LanguageService>();            
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<INotificationService, NotificationService>();            
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPlanningSessionsService, PlanningSessionsService>();            
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IScreenButtonsService, ScreenButtonsService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPaymentHistoryService, PaymentHistoryService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IReconRecoveryService, ReconRecoveryService>();

            // Registered with a factory rather than a class. The first resolve of IFingerprint
            // returns the plugin's static CrossFingerprint.Current, and that result is kept as the
            // singleton.
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IFingerprint>(() => CrossFingerprint.Current);
        }

        /// <summary>
        /// Resolving ILanguageService here forces the lazily registered LanguageService to be
        /// constructed during Initialize. Language setup therefore runs before the app-start class
        /// is registered.
        /// </summary>
        private void SetUpCulture()
        {
            var languageService = Mvx.IoCProvider.Resolve<ILanguageService>();
            languageService.SetUpCurrentLanguage();
        }
    }
}
