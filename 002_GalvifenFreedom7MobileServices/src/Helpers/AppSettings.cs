/*
 * Keeps the app's persisted state as static properties over the Acr.Settings store, each tied to
 * one string key. That state covers tokens, login and registration data, the current move, claim,
 * supplier and session selections, document upload limits, language and one-off flags. Each stored
 * property's getter asks CrossSettings.Current for its key and passes a fallback that comes back
 * when nothing is stored. So a fresh install sees nulls, zeros, false or the listed defaults.
 * Model objects and lists go through the same generic Get and Set. RemoveUserKeys and
 * RemoveRegistrationKeys clear fixed groups of keys, and AppSettingsApi lazily creates one shared
 * settings service.
 */
using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.Search;
using Galvifen.Freedom7.Mobile.Services.DTO.Suppliers;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Galvifen.Freedom7.Mobile.Services.Services.Settings;
using Acr.Settings;

namespace Galvifen.Freedom7.Mobile.Services.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// Fallbacks that Email and Password return when nothing has been stored under their keys.
        /// </summary>
        private const string _defaultEmail = "";
        private const string _defaultPassword = "";
        /// <summary>
        /// Fallback upload limits returned by the four Document* properties until a value is stored
        /// under the matching key. With nothing stored, DocumentsUploadCount reads 50 and
        /// DocumentsMaxUserFilesCount reads 100.
        /// </summary>
        private const int _defaultDocumentsMaxUserFilesCount = 100;
        private const int _defaultDocumentsUploadCount = 50;
        private const int _defaultDocumentsUploadSize = 100;
        private const int _defaultDocumentUploadNameLength = 50;

        /// <summary>
        /// Fallbacks for IosMicrosoftAPI and AndroidMicrosoftAPI, used only while no value is
        /// stored under their keys. They are public const, so other code can read them directly and
        /// gets the value compiled in.
        /// </summary>
        public const string _iosMicrosoftAppCenterKey = "<IOS_APP_CENTER_SECRET>";
        public const string _androidMicrosoftAppCenterKey = "<ANDROID_APP_CENTER_SECRET>";

        #region Keys

        /// <summary>
        /// The stored name is the string, not the constant's name. Changing a string makes the
        /// getter miss whatever installed devices saved under the old name, so it falls back to its
        /// default.
        /// </summary>
        public const string AccessTokenExpiresInKey = "AccessTokenExpiresIn";
        public const string RegistrationLanguageInKey = "RegistrationLanguage";
        public const string AccessTokenKey = "AccessToken";
        public const string ConfirmMoveRegistrationModelKey = "ConfirmMoveRegistrationModel";
        public const string CurrentClaimIdKey = "CurrentClaimId";
        public const string CurrentTripIdKey = "CurrentTripId";
        public const string CurrentAdvanceIdKey = "CurrentAdvanceId";
        public const string CurrentClaimStatusKey = "CurrentClaimStatus";
        /// <summary>
        /// These two strings end in "Key" while most others do not; the string, not the property
        /// name, is what the store uses.
        /// </summary>
        public const string CurrentClaimTravelStartKey = "CurrentClaimTravelStartKey";
        public const string CurrentClaimTravelEndKey = "CurrentClaimTravelEndKey";
        public const string CurrentMoveKey = "CurrentMove";
        public const string CurrentUserKey = "CurrentUser";
        public const string PinCodeKey = "PinCode";
        public const string CurrentSupplierTypeKey = "CurrentSupplierType";
        public const string ExistingSupplierKey = "ExistingSuppliers";
        public const string CurrentSupplierLocationKey = "CurrentSupplierLocation";
        public const string DocumentsUploadCountKey = "DocumentsUploadCount";
        public const string DocumentsMaxUserFilesCountKey = "DocumentsMaxUserFilesCount";
        public const string DocumentsUploadSizeKey = "DocumentsUploadSize";
        public const string DocumentUploadNameLengthKey = "DocumentUploadNameLength";
        public const string EmailKey = "Email";
        public const string IsLoadingLoginPageKey = "IsLoadingLoginPage";
        public const string GoogleAPIKeyKey = "GoogleAPIKey";
        public const string IosMicrosoftAPIKey = "IosMicrosoftAPI";
        public const string AndroidMicrosoftAPIKey = "AndroidMicrosoftAPI";
        public const string MoveInfoKey = "MoveInfo";
        public const string MoveProfileSelectedTabKey = "MoveProfileSelectedTab";
        public const string NeedToRememberEmailKey = "NeedToRememberEmail";
        public const string PasswordKey = "Password";
        public const string RecaptchaTokenKey = "RecaptchaToken";
        public const string RegistrationEmailKey = "RegistrationEmail";
        public const string RegistrationTokenKey = "RegistrationToken";
        public const string RefreshTokenKey = "RefreshToken";
        public const string ResetPasswordTokenKey = "ResetPasswordToken";
        /// <summary>
        /// Stored name ends in "Key", unlike the ResetPasswordToken string just above, so the two
        /// never collide.
        /// </summary>
        public const string ResetPasswordRequestModelKey = "ResetPasswordRequestModelKey";
        public const string SearchBackendCategoriesKey = "SearchBackendCategories";
        public const string SearchKCCategoriesKey = "SearchKCCategories";

        public const string CurrentLanguageKey = "CurrentLanguage";
        public const string CurrentSessionStatusKey = "CurrentSessionStatus";
        public const string CurrentSessionIdKey = "CurrentSessionId";
        public const string CreateSessionSelectedTimeStringKey = "CreateSessionSelectedTimeString";
        public const string CreateSessionSelectedDateKey = "CreateSessionSelectedDate";
        public const string RateTheAppCounterKey = "RateTheAppCounter";

        public const string CanViewPDFsBoolKey = "CanViewPDFsBool";
        public const string LocaleStringKey = "LocaleString";
        /// <summary>
        /// These strings end in "Bool" while the property names do not; e.g.
        /// HasShownInternalNotification reads "HasShownInternalNotificationBool".
        /// </summary>
        public const string HasShownInternalNotificationKey = "HasShownInternalNotificationBool";
        public const string HasShownReconPopupKey = "HasShownReconPopupBool";
        public const string HasSecurelyStoredCredentialsKey = "HasSecurelyStoredCredentialsBool";

        public const string IsPRAFlowKey = "IsPRAFlowBool";
        public const string IsDemoModeKey = "IsDemoModeBool";
        public const string AuthenticationSuccessfulKey = "AuthenticationSuccessfulBool";

        public const string IsUploadingKey = "IsUploading";
        public const string MyBudgetDateKey = "MyBudgetDate";

        /// <summary>
        /// Deletes one stored key by name and returns the store's own result, so the next read of
        /// that key gets its fallback.
        /// </summary>
        public static bool Remove(string key) => CrossSettings.Current.Remove(key);

        /// <summary>
        /// Keys cleared by RemoveUserKeys: the tokens plus the current claim, move and
        /// supplier-type selections. CurrentUser, Email, Password, PinCode, CurrentTripId and
        /// CurrentAdvanceId are not listed and survive the call.
        /// </summary>
        static IEnumerable<string> UserKeys
        {
            get
            {
                yield return AccessTokenKey;
                yield return AccessTokenExpiresInKey;
                yield return RefreshTokenKey;
                yield return CurrentClaimIdKey;
                yield return CurrentClaimStatusKey;
                yield return CurrentClaimTravelStartKey;
                yield return CurrentClaimTravelEndKey;
                yield return CurrentMoveKey;
                yield return CurrentSupplierTypeKey;
            }
        }

        /// <summary>
        /// Keys cleared by RemoveRegistrationKeys; RegistrationLanguage and
        /// ResetPasswordRequestModel are not listed and survive it.
        /// </summary>
        static IEnumerable<string> RegistrationKeys
        {
            get
            {
                yield return RegistrationEmailKey;
                yield return RecaptchaTokenKey;
                yield return RegistrationTokenKey;
                yield return MoveInfoKey;
                yield return ConfirmMoveRegistrationModelKey;
            }
        }

        /// <summary>
        /// Walks the yield-based list and removes each key in turn. A new per-user key has to be
        /// added to UserKeys, or it keeps its value across this reset.
        /// </summary>
        public static void RemoveUserKeys()
        {
            foreach (var key in UserKeys)
                CrossSettings.Current.Remove(key);
        }

        /// <summary>
        /// Same pattern over RegistrationKeys; afterwards RegistrationEmail, RecaptchaToken and
        /// RegistrationToken read as empty, while MoveInfo and ConfirmMoveRegistrationModel read as
        /// null.
        /// </summary>
        public static void RemoveRegistrationKeys()
        {
            foreach (var key in RegistrationKeys)
                CrossSettings.Current.Remove(key);
        }

        /// <summary>
        /// Pass-through for keys without a typed property. The fallback defaults to default(T), so
        /// a missing int key reads as 0 and a missing string as null.
        /// </summary>
        public static T Get<T>(string key, T defaultValue = default)
            => CrossSettings.Current.Get(key, defaultValue);

        /// <summary>
        /// Writes any value under any key; pairs with Get&lt;T&gt;, and with the typed properties
        /// when they share a key.
        /// </summary>
        public static void Set<T>(string key, T value)
            => CrossSettings.Current.Set(key, value);
        #endregion

        /// <summary>
        /// Reads as string.Empty rather than null when no token is stored; cleared by
        /// RemoveUserKeys.
        /// </summary>
        public static string AccessToken
        {
            get => CrossSettings.Current.Get(AccessTokenKey, string.Empty);
            set => CrossSettings.Current.Set(AccessTokenKey, value);
        }

        /// <summary>
        /// Stored as a nullable int rather than the enum. The getter casts a stored number back to
        /// Language, e.g. 2 becomes (Language)2, and keeps a missing value as null.
        /// </summary>
        public static Language? RegistrationLanguage
        {
            get
            {
                var language = CrossSettings.Current.Get<int?>(RegistrationLanguageInKey, default(int?));
                return !language.HasValue ? default(Language?) : (Language?)language.GetValueOrDefault();
            }
            // The cast to int? keeps null as null and turns any enum value into its number before
            // storing.
            set => CrossSettings.Current.Set(RegistrationLanguageInKey, (int?)value);
        }

        public static string ResetPasswordToken
        {
            get => CrossSettings.Current.Get(ResetPasswordTokenKey, string.Empty);
            set => CrossSettings.Current.Set(ResetPasswordTokenKey, value);
        }

        public static string RefreshToken
        {
            get => CrossSettings.Current.Get(RefreshTokenKey, string.Empty);
            set => CrossSettings.Current.Set(RefreshTokenKey, value);
        }

        public static string RegistrationToken
        {
            get => CrossSettings.Current.Get(RegistrationTokenKey, string.Empty);
            set => CrossSettings.Current.Set(RegistrationTokenKey, value);
        }

        /// <summary>
        /// Falls back to default(DateTime), i.e. DateTime.MinValue, which is earlier than any real
        /// expiry time; cleared by RemoveUserKeys.
        /// </summary>
        public static DateTime AccessTokenExpiresIn
        {
            get => CrossSettings.Current.Get(AccessTokenExpiresInKey, default(DateTime));
            set => CrossSettings.Current.Set(AccessTokenExpiresInKey, value);
        }

        public static string RecaptchaToken
        {
            get => CrossSettings.Current.Get(RecaptchaTokenKey, string.Empty);
            set => CrossSettings.Current.Set(RecaptchaTokenKey, value);
        }

        public static string RegistrationEmail
        {
            get => CrossSettings.Current.Get(RegistrationEmailKey, string.Empty);
            set => CrossSettings.Current.Set(RegistrationEmailKey, value);
        }

        public static bool NeedToRememberEmail
        {
            get => CrossSettings.Current.Get(NeedToRememberEmailKey, false);
            set => CrossSettings.Current.Set(NeedToRememberEmailKey, value);
        }

        /// <summary>
        /// Starts at 0 on a fresh install; this class never changes it, and the setter stores
        /// whatever count it is given.
        /// </summary>
        public static int RateTheAppCounter
        {
            get => CrossSettings.Current.Get(RateTheAppCounterKey, 0);
            set => CrossSettings.Current.Set(RateTheAppCounterKey, value);
        }

        /// <summary>
        /// Falls back to _defaultEmail; not part of either removal list, so it outlives
        /// RemoveUserKeys.
        /// </summary>
        public static string Email
        {
            get => CrossSettings.Current.Get(EmailKey, _defaultEmail);
            set => CrossSettings.Current.Set(EmailKey, value);
        }

        public static bool IsLoadingLoginPage
        {
            get => CrossSettings.Current.Get(IsLoadingLoginPageKey, false);
            set => CrossSettings.Current.Set(IsLoadingLoginPageKey, value);
        }

        public static string Password
        {
            get => CrossSettings.Current.Get(PasswordKey, _defaultPassword);
            set => CrossSettings.Current.Set(PasswordKey, value);
        }

        /// <summary>
        /// The version of this app.
        /// </summary>
        public static string SelfUiVersion => typeof(AppSettings).Assembly.GetName().Version?.ToString();

        /// <summary>
        /// Reads as string.Empty when unset; not in UserKeys, so it survives RemoveUserKeys.
        /// </summary>
        public static string PinCode
        {
            get => CrossSettings.Current.Get(PinCodeKey, string.Empty);
            set => CrossSettings.Current.Set(PinCodeKey, value);
        }

        /// <summary>
        /// A whole model stored under one key through the generic Set; it reads as null when absent
        /// and is cleared by RemoveRegistrationKeys.
        /// </summary>
        public static ConfirmMoveRegistrationModel ConfirmMoveRegistrationModel
        {
            get => CrossSettings.Current.Get(ConfirmMoveRegistrationModelKey, default(ConfirmMoveRegistrationModel));
            set => CrossSettings.Current.Set(ConfirmMoveRegistrationModelKey, value);
        }

        /// <summary>
        /// Stored under the key ending in "Key"; not in either removal list, so it stays until
        /// overwritten or removed by name.
        /// </summary>
        public static ResetPasswordRequestStep2Model ResetPasswordRequestModel
        {
            get => CrossSettings.Current.Get(ResetPasswordRequestModelKey, default(ResetPasswordRequestStep2Model));
            set => CrossSettings.Current.Set(ResetPasswordRequestModelKey, value);
        }

        /// <summary>
        /// Null when absent; cleared by RemoveRegistrationKeys along with the other registration
        /// values.
        /// </summary>
        public static MoveInfoModel MoveInfo
        {
            get => CrossSettings.Current.Get(MoveInfoKey, default(MoveInfoModel));
            set => CrossSettings.Current.Set(MoveInfoKey, value);
        }

        /// <summary>
        /// Null when no user is stored. It is not in UserKeys, so RemoveUserKeys leaves it in
        /// place.
        /// </summary>
        public static UserProfileInfo CurrentUser
        {
            get => CrossSettings.Current.Get(CurrentUserKey, default(UserProfileInfo));
            set => CrossSettings.Current.Set(CurrentUserKey, value);
        }

        /// <summary>
        /// Null when no move is selected; cleared by RemoveUserKeys.
        /// </summary>
        public static MoveChooserItem CurrentMove
        {
            get => CrossSettings.Current.Get(CurrentMoveKey, default(MoveChooserItem));
            set => CrossSettings.Current.Set(CurrentMoveKey, value);
        }

        /// <summary>
        /// Null when absent; cleared by RemoveUserKeys.
        /// </summary>
        public static MoveSupplierServiceTypeModel CurrentSupplierType
        {
            get => CrossSettings.Current.Get(CurrentSupplierTypeKey, default(MoveSupplierServiceTypeModel));
            set => CrossSettings.Current.Set(CurrentSupplierTypeKey, value);
        }

        /// <summary>
        /// Falls back to null, not an empty sequence, unlike the two search category lists further
        /// down; callers must handle null.
        /// </summary>
        public static IEnumerable<SupplierModel> ExistingSuppliers
        {
            get => CrossSettings.Current.Get(ExistingSupplierKey, default(IEnumerable<SupplierModel>));
            set => CrossSettings.Current.Set(ExistingSupplierKey, value);
        }

        /// <summary>
        /// Falls back to SupplierLocation.Origin, so an unset location reads as Origin rather than
        /// null.
        /// </summary>
        public static SupplierLocation CurrentSupplierLocation
        {
            get => CrossSettings.Current.Get(CurrentSupplierLocationKey, SupplierLocation.Origin);
            set => CrossSettings.Current.Set(CurrentSupplierLocationKey, value);
        }
        /// <summary>
        /// No compiled-in fallback: reads as string.Empty until something stores a key.
        /// </summary>
        public static string GoogleAPIKey
        {
            get => CrossSettings.Current.Get(GoogleAPIKeyKey, string.Empty);
            set => CrossSettings.Current.Set(GoogleAPIKeyKey, value);
        }

        /// <summary>
        /// Returns a stored value when one was set, otherwise the _iosMicrosoftAppCenterKey
        /// constant; storing a value overrides the constant on that device.
        /// </summary>
        public static string IosMicrosoftAPI
        {
            get => CrossSettings.Current.Get(IosMicrosoftAPIKey, _iosMicrosoftAppCenterKey);
            set => CrossSettings.Current.Set(IosMicrosoftAPIKey, value);
        }

        /// <summary>
        /// Same fallback rule as IosMicrosoftAPI, using _androidMicrosoftAppCenterKey.
        /// </summary>
        public static string AndroidMicrosoftAPI
        {
            get => CrossSettings.Current.Get(AndroidMicrosoftAPIKey, _androidMicrosoftAppCenterKey);
            set => CrossSettings.Current.Set(AndroidMicrosoftAPIKey, value);
        }

        /// <summary>
        /// Returns the stored limit or _defaultDocumentsUploadCount (50); the setter stores the
        /// value as given.
        /// </summary>
        public static int DocumentsUploadCount
        {
            get => CrossSettings.Current.Get(DocumentsUploadCountKey, _defaultDocumentsUploadCount);
            set => CrossSettings.Current.Set(DocumentsUploadCountKey, value);
        }

        /// <summary>
        /// Returns the stored limit or _defaultDocumentsMaxUserFilesCount (100).
        /// </summary>
        public static int DocumentsMaxUserFilesCount
        {
            get => CrossSettings.Current.Get(DocumentsMaxUserFilesCountKey, _defaultDocumentsMaxUserFilesCount);
            set => CrossSettings.Current.Set(DocumentsMaxUserFilesCountKey, value);
        }

        /// <summary>
        /// Returns the stored limit or _defaultDocumentsUploadSize (100); the unit is whatever
        /// callers give it.
        /// </summary>
        public static int DocumentsUploadSize
        {
            get => CrossSettings.Current.Get(DocumentsUploadSizeKey, _defaultDocumentsUploadSize);
            set => CrossSettings.Current.Set(DocumentsUploadSizeKey, value);
        }

        /// <summary>
        /// Returns the stored limit or _defaultDocumentUploadNameLength (50).
        /// </summary>
        public static int DocumentUploadNameLength
        {
            get => CrossSettings.Current.Get(DocumentUploadNameLengthKey, _defaultDocumentUploadNameLength);
            set => CrossSettings.Current.Set(DocumentUploadNameLengthKey, value);
        }

        /// <summary>
        /// Reads as 0 when unset; cleared by RemoveUserKeys, so it reads 0 again after that call.
        /// </summary>
        public static int CurrentClaimId
        {
            get => CrossSettings.Current.Get(CurrentClaimIdKey, default(int));
            set => CrossSettings.Current.Set(CurrentClaimIdKey, value);
        }

        /// <summary>
        /// Reads as string.Empty when unset. Not in UserKeys, so it keeps its value through
        /// RemoveUserKeys, unlike CurrentClaimId.
        /// </summary>
        public static string CurrentTripId
        {
            get => CrossSettings.Current.Get(CurrentTripIdKey, string.Empty);
            set => CrossSettings.Current.Set(CurrentTripIdKey, value);
        }

        /// <summary>
        /// Reads as 0 when unset; also absent from UserKeys.
        /// </summary>
        public static int CurrentAdvanceId
        {
            get => CrossSettings.Current.Get(CurrentAdvanceIdKey, default(int));
            set => CrossSettings.Current.Set(CurrentAdvanceIdKey, value);
        }

        /// <summary>
        /// Falls back to ClaimStatus.Draft, so once RemoveUserKeys clears it the status reads as
        /// Draft, not as a missing value.
        /// </summary>
        public static ClaimStatus CurrentClaimStatus
        {
            get => CrossSettings.Current.Get(CurrentClaimStatusKey, ClaimStatus.Draft);
            set => CrossSettings.Current.Set(CurrentClaimStatusKey, value);
        }

        /// <summary>
        /// Kept as a string and read back unparsed; null (not empty) when unset, and cleared by
        /// RemoveUserKeys.
        /// </summary>
        public static string CurrentClaimTravelStart
        {
            get => CrossSettings.Current.Get(CurrentClaimTravelStartKey, null as string);
            set => CrossSettings.Current.Set(CurrentClaimTravelStartKey, value);
        }

        /// <summary>
        /// Same handling as CurrentClaimTravelStart: null when unset, cleared by RemoveUserKeys.
        /// </summary>
        public static string CurrentClaimTravelEnd
        {
            get => CrossSettings.Current.Get(CurrentClaimTravelEndKey, null as string);
            set => CrossSettings.Current.Set(CurrentClaimTravelEndKey, value);
        }

        /// <summary>
        /// The fallback list is built anew on each read, so a missing key reads as an empty list
        /// rather than null.
        /// </summary>
        public static List<SearchCategory> SearchBackendCategories
        {
            get => CrossSettings.Current.Get(SearchBackendCategoriesKey, new List<SearchCategory>());
            set => CrossSettings.Current.Set(SearchBackendCategoriesKey, value);
        }

        /// <summary>
        /// Same empty-list fallback as SearchBackendCategories, under its own key.
        /// </summary>
        public static List<SearchCategory> SearchKCCategories
        {
            get => CrossSettings.Current.Get(SearchKCCategoriesKey, new List<SearchCategory>());
            set => CrossSettings.Current.Set(SearchKCCategoriesKey, value);
        }

        /// <summary>
        /// Reads as 0 when nothing is stored; the value is kept as the number it was given.
        /// </summary>
        public static int MoveProfileSelectedTab
        {
            get => CrossSettings.Current.Get(MoveProfileSelectedTabKey, 0);
            set => CrossSettings.Current.Set(MoveProfileSelectedTabKey, value);
        }

        /// <summary>
        /// Same nullable-int storage as RegistrationLanguage, under a separate key, so the two
        /// languages can differ; null until one is stored.
        /// </summary>
        public static Language? CurrentLanguage
        {
            get
            {
                var language = CrossSettings.Current.Get(CurrentLanguageKey, default(int?));
                return !language.HasValue ? default(Language?) : (Language?)language.GetValueOrDefault();
            }
            set => CrossSettings.Current.Set(CurrentLanguageKey, (int?)value);
        }

        /// <summary>
        /// Reads as string.Empty when unset; not part of either removal list.
        /// </summary>
        public static string CurrentSessionStatus
        {
            get => CrossSettings.Current.Get(CurrentSessionStatusKey, string.Empty);
            set => CrossSettings.Current.Set(CurrentSessionStatusKey, value);
        }

        /// <summary>
        /// Reads as 0 when unset; not part of either removal list.
        /// </summary>
        public static int CurrentSessionId
        {
            get => CrossSettings.Current.Get(CurrentSessionIdKey, default(int));
            set => CrossSettings.Current.Set(CurrentSessionIdKey, value);
        }

        /// <summary>
        /// Falls back to default(DateTime), i.e. DateTime.MinValue, when no date has been chosen.
        /// </summary>
        public static DateTime CreateSessionSelectedDate
        {
            get => CrossSettings.Current.Get(CreateSessionSelectedDateKey, default(DateTime));
            set => CrossSettings.Current.Set(CreateSessionSelectedDateKey, value);
        }

        /// <summary>
        /// Time kept as text beside CreateSessionSelectedDate; reads as string.Empty when unset.
        /// </summary>
        public static string CreateSessionSelectedTimeString
        {
            get => CrossSettings.Current.Get(CreateSessionSelectedTimeStringKey, string.Empty);
            set => CrossSettings.Current.Set(CreateSessionSelectedTimeStringKey, value);
        }

        /// <summary>
        /// The only flag here that falls back to true, so PDFs count as viewable until something
        /// stores false.
        /// </summary>
        public static bool CanViewPDFsBool
        {
            get => CrossSettings.Current.Get(CanViewPDFsBoolKey, true);
            set => CrossSettings.Current.Set(CanViewPDFsBoolKey, value);
        }

        /// <summary>
        /// Falls back to "en-US" when no locale string is stored.
        /// </summary>
        public static string LocaleString
        {
            get => CrossSettings.Current.Get(LocaleStringKey, "en-US");
            set => CrossSettings.Current.Set(LocaleStringKey, value);
        }
        
        /// <summary>
        /// Falls back to false, so the notification counts as not yet shown on a fresh install.
        /// </summary>
        public static bool HasShownInternalNotification
        {
            get => CrossSettings.Current.Get(HasShownInternalNotificationKey, false);
            set => CrossSettings.Current.Set(HasShownInternalNotificationKey, value);
        }

        /// <summary>
        /// Falls back to false until something marks the popup as shown.
        /// </summary>
        public static bool HasShownReconPopup
        {
            get => CrossSettings.Current.Get(HasShownReconPopupKey, false);
            set => CrossSettings.Current.Set(HasShownReconPopupKey, value);
        }

        /// <summary>
        /// Falls back to false; only the flag is stored here, not the credentials.
        /// </summary>
        public static bool HasSecurelyStoredCredentials
        {
            get => CrossSettings.Current.Get(HasSecurelyStoredCredentialsKey, false);
            set => CrossSettings.Current.Set(HasSecurelyStoredCredentialsKey, value);
        }

        /// <summary>
        /// Falls back to false when unset.
        /// </summary>
        public static bool IsPRAFlow
        {
            get => CrossSettings.Current.Get(IsPRAFlowKey, false);
            set => CrossSettings.Current.Set(IsPRAFlowKey, value);
        }

        /// <summary>
        /// The app shows fixed demo figures instead of calling the server where a screen offers
        /// them (the final statement); off unless set.
        /// </summary>
        public static bool IsDemoMode
        {
            get => CrossSettings.Current.Get(IsDemoModeKey, false);
            set => CrossSettings.Current.Set(IsDemoModeKey, value);
        }

        /// <summary>
        /// Whether the user's last re-authentication (BaseViewModel.ProcessAuthenticationRequest)
        /// succeeded; read after it completes.
        /// </summary>
        public static bool AuthenticationSuccessful
        {
            get => CrossSettings.Current.Get(AuthenticationSuccessfulKey, false);
            set => CrossSettings.Current.Set(AuthenticationSuccessfulKey, value);
        }

        /// <summary>
        /// Falls back to false when unset; not part of either removal list.
        /// </summary>
        public static bool IsUploading
        {
            get => CrossSettings.Current.Get(IsUploadingKey, false);
            set => CrossSettings.Current.Set(IsUploadingKey, value);
        }

        /// <summary>
        /// When the budget shown was last brought up to date on the server; null when unknown.
        /// </summary>
        public static DateTimeOffset? MyBudgetDate
        {
            get => CrossSettings.Current.Get(MyBudgetDateKey, default(DateTimeOffset?));
            set => CrossSettings.Current.Set(MyBudgetDateKey, value);
        }

        /// <summary>
        /// Backing field for AppSettingsApi. It is created on the first read and reused afterwards;
        /// nothing here resets it.
        /// </summary>
        private static IAppSettingsService _appSettingsApi;

        /// <summary>
        /// The server's answers about the app itself (the version check).
        /// </summary>
        public static IAppSettingsService AppSettingsApi => _appSettingsApi ?? (_appSettingsApi = new AppSettingsService());
    }
}
