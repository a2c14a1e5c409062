/*
 * Builds the absolute URLs the mobile services call: a main API base (pref), a knowledge-center
 * base (prefLocal, and prefKM derived from it), a version-check address, and a few fixed external
 * pages. Members are static properties or expression methods that join their arguments onto those
 * bases, so each path segment is exactly the argument's ToString. The bases are resolved once, at
 * type initialization, through ServerAddress, which can replace their scheme and host with those
 * from the FREEDOM7_SERVER environment variable. Static field initializers run in textual order,
 * so a field that reads another field must stay below it. Arguments are inserted as they are; only
 * GetServiceAreaFilter changes its input, by doubling single quotes.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;

namespace Galvifen.Freedom7.Mobile.Services.Constants
{
	/// <summary>
	/// A static class, so it has no per-instance state; every URL is derived from the static bases
	/// at the top or from fixed literals.
	/// </summary>
	public static class UrlConstants
	{
		/// <summary>
		/// Base of every API link in this class.
		/// </summary>
		public static readonly string pref = ServerAddress("https://api.portal.example/Freedom7API/api");
		/// <summary>
		/// Base for knowledge-center content; prefKM, RecaptchaUrl and the content URLs near the
		/// end are built from it. Its literal has no path, so when the override is set
		/// ServerAddress keeps an empty tail and the result is just the override's scheme, host and
		/// port, the same host pref then gets.
		/// </summary>
		public static readonly string prefLocal = ServerAddress("https://kc.portal.example");

		/// <summary>
		/// A full URL on its own host, but it still goes through ServerAddress, which keeps only
		/// its path, so with FREEDOM7_SERVER set the version check goes to the same host as pref
		/// and prefLocal.
		/// </summary>
		public static readonly string mobileVersionUri = ServerAddress("https://q1.versioncheck.example/Freedom7API/api/common/curMobVer");

		/// <summary>
		/// Keeps the path of the address; its scheme and host come from the environment variable
		/// FREEDOM7_SERVER (for example http://127.0.0.1:5080) when that is set.
		/// </summary>
		public static string ServerAddress(string address)
		{
			// Read on every call of ServerAddress; for the static readonly bases that happens
			// once, at type initialization, so changing the variable later does not move them,
			// while PraSubmitVideo reads it again on each call.
			var server = Environment.GetEnvironmentVariable("FREEDOM7_SERVER");
			// Null or empty means no override and the address is returned unchanged.
			if (string.IsNullOrEmpty(server))
				return address;
			// Both authorities come from GetLeftPart(UriPartial.Authority), which gives scheme,
			// host and any port with no trailing slash. For the pref literal the authority part is
			// 26 characters, so Substring(26) keeps /Freedom7API/api, and with the variable set to
			// the example in the summary the result is that host and port followed by
			// /Freedom7API/api. Any path in the variable itself is dropped. A value that is not an
			// absolute URI makes the Uri constructor throw, which inside a static initializer
			// surfaces as a TypeInitializationException.
			return new Uri(server).GetLeftPart(UriPartial.Authority) + address.Substring(new Uri(address).GetLeftPart(UriPartial.Authority).Length);
		}

		/// <summary>
		/// Shared segment for most finance routes; routes written with a literal finances or
		/// finances1 segment do not follow a change to this constant. As a const, its value is
		/// compiled into any other assembly that reads it.
		/// </summary>
		public const string financesEndpoint = "finances";

		/// <summary>
		/// A service name, not a URL, kept beside the URL values.
		/// </summary>
		public const string RecaptchaServiceName = "RecaptchaService";

		/// <summary>
		/// Properties written this way rebuild the string from the already fixed pref on each read,
		/// so they return equal values every time.
		/// </summary>
		public static string UserProfile
		{
			get
			{
				return pref + "/transferee/profile";
			}
		}

        public static string UserProfileEmail {
			get {
				return pref + "/transferee/profile/email";
            }
        }

        public static string UserProfileEmailConfirm {
            get {
                return pref + "/transferee/profile/email/confirm";
            }
        }

        public static string UserProfilePassword {
            get {
				return pref + "/transferee/profile/password";
            }
        }

        public static string UserProfileGetAllBanks {
			get {
				return pref + "/transferee/profile/banks";
			}
        }

		public static string GetAllMoves {
			get {
                return pref + "/common/moves";
			}
		}

		public static string RegisterEmail {
			get {
				return  pref + "/account/registration";
			}
		}

		/// <summary>
		/// The token is appended as is after the slash; a null token concatenates as nothing,
		/// leaving a path that ends in the slash.
		/// </summary>
		public static string RegistrationEmailNotExpired(string regToken) {
			return pref + "/account/registration/" + regToken;
		}
		public static string GetMove {
			get { return pref + "/account/registration/move"; }
		}

        public static string GetSecurityQuestions
		{
			get { return pref + "/account/securityquestions"; }
        }

        public static string ResetPassword {
			get {
				return pref + "/account/resetpassword";
            }
        }

        public static string CheckConfirmationCode {
			get {
                return pref + "/account/resetpassword/check";
			}
        }

        /// <summary>
        /// The id is appended as the last segment; id 7 gives pref followed by
        /// /account/resetpassword/step3/7.
        /// </summary>
        public static string ResetPasswordRequestStep3(int id) => pref + "/account/resetpassword/step3/" + id;

        public static string GetResetPasswordInfo(string token) {
		
			return pref + "/account/resetpassword/confirm";
        }

		public static string SetupPassword {
			get{
				return pref + "/account/registration/setuppassword";
			}
		}

        public static string AccessToken {
			get {
                return pref + "/token";
			}
        }

        public static string RefreshToken {
            get {
                return pref + "/token/refresh";
            }
        }

		public static string Logout
		{
			get
			{
				return pref + "/token/logout";
			}
		}

		/// <summary>
		/// One segment after /dictionaries/; the overload below adds a second, so ("x", "y") ends
		/// in /dictionaries/x/y.
		/// </summary>
		public static string GetDictionaries(string dictName) => pref + "/dictionaries/" + dictName;

		public static string GetDictionaries(string dictName, string parameter) => pref + "/dictionaries/" + dictName + "/" + parameter;


        public static string RegisterMovePrefix
        {
            get
            {
                return pref + "/move/registration";
            }
        }
		public static string RegisterMove(string regToken)
		{
			return pref + "/move/registration/" + regToken;
		}

		public static string ConfirmMove(string regToken)
		{
			return pref + "/move/registration/confirm/" + regToken;
		}

		public static string ConfirmMove() 
		{
			return pref + "/move/registration/confirm";
		}

		/// <summary>
		/// An expression-bodied property, evaluated on each read just like the get blocks above.
		/// </summary>
		public static string ConfirmMoveRegistration => pref + "/move/registration/request";

		/// <summary>
		/// Move routes put the numeric move id in the segment after /move/; moveId 42 gives pref
		/// followed by /move/42/profile.
		/// </summary>
		public static string MoveProfile(int moveId) => $"{pref}/move/{moveId}/profile";

		public static string GetDocuments(int moveId) => $"{pref}/move/{moveId}/documents";

		public static string GetDocumentsCategories(int moveId) => $"{pref}/move/{moveId}/documents/categories";

		public static string GetDocumentsFolders(int moveId) => $"{pref}/move/{moveId}/documents/folders";

		public static string Document(int moveId, int fileId) => $"{pref}/move/{moveId}/documents/{fileId}";

		/// <summary>
		/// categoryId is a string and goes in unchanged after the numeric folder id.
		/// </summary>
		public static string UploadDocument(int moveId, int folderId, string categoryId) => $"{pref}/move/{moveId}/documents/upload/{folderId}/{categoryId}";

		/// <summary>
		/// Uses the literal finances1 segment rather than financesEndpoint, as do several claim and
		/// screen-text routes below.
		/// </summary>
		public static string ButtonsScreenUrl(int moveId, int claimId) => $"{pref}/move/{moveId}/finances1/GetScreenButtons/{claimId}";

		public static string Checklist(int moveId) => $"{pref}/move/{moveId}/checklist";

		public static string GetTasks(int moveId) => $"{pref}/move/{moveId}/tasks";

		public static string Task(int moveId, int taskId) => $"{pref}/move/{moveId}/task/{taskId}";

		public static string SendTask(int moveId) => $"{pref}/move/{moveId}/task";

		public static string TaskViewed(int moveId, int taskId) => $"{pref}/move/{moveId}/taskviewed/{taskId}";

        public static string GetServiceAreas
        {
            get { return pref + $"/common/serviceareas"; }
        }

		/// <summary>
		/// Three segments in fixed order: service type, province, then the location number.
		/// </summary>
		public static string ServiceRate(string serviceTypeId, string province, int location) => $"{pref}/common/supplierrate/{serviceTypeId}/{province}/{location}";

		/// <summary>
		/// Selects by an OData-style $filter query on the service-areas list; id 12 gives
		/// ?$filter=(ServiceAreaId eq 12).
		/// </summary>
		public static string GetServiceAreasById(int id) => $"{pref}/common/serviceareas?$filter=(ServiceAreaId eq {id})";

		public static string GetServiceAreaFilter(string filter)
		{
			// Doubling single quotes keeps the text inside the quoted literal of the filter, so
			// O'Leary becomes O''Leary. A null filter stays null through ?. and interpolates as
			// nothing, leaving empty quotes in all three tests.
			var escapedFilter = filter?.Replace("'", "''");
			// The same escaped text is checked against City, Province and Area with indexof, and a
			// row matches when any of the three contains it.
			return pref+$"/common/serviceareas?$filter=((indexof(tolower(City),'{escapedFilter}') ge 0) or (indexof(tolower(Province), '{escapedFilter}') ge 0) or (indexof(tolower(Area), '{escapedFilter}') ge 0))";
		}

		/// <summary>
		/// Mixes interpolation and concatenation; the postal code is appended unchanged as the last
		/// segment.
		/// </summary>
		public static string GetPostalCode(string postalCode) => $"{pref}/common/postalcodes/" + postalCode;

        public static string GetSuppliersServiceTypes(int moveId) => $"{pref}/move/{moveId}/suppliers/servicetypes";

        public static string SupplierServiceTypeDone(int moveId) => $"{pref}/move/{moveId}/suppliers/servicetypes/done";

		public static string GetSuppliers(int moveId, int servicerAreaId, string servicerTypeId) => $"{pref}/move/{moveId}/suppliers/{servicerAreaId}/{servicerTypeId}";

        public static string AssignSupplier(int moveId) => $"{pref}/move/{moveId}/suppliers/supplier/assign";

		/// <summary>
		/// Path order is supplier, location, service type, the same order as the parameters.
		/// </summary>
		public static string DeleteSupplier(int moveId, string supplierId, int location, string serviceTypeId) => $"{pref}/move/{moveId}/suppliers/supplier/assign/{supplierId}/{location}/{serviceTypeId}";

        public static string GetNpSuppliers(int moveId, int servicerAreaId, string servicerTypeId, int location) => $"{pref}/move/{moveId}/npsuppliers/{servicerAreaId}/{servicerTypeId}/{location}";

		public static string CheckExistsNpSupplier(int moveId) => $"{pref}/move/{moveId}/npsuppliers/npsupplier/checkexists";

		public static string ChangeNpSupplier(int moveId) => $"{pref}/move/{moveId}/npsuppliers/npsupplier";

		public static string UnassignDeleteNpSupplier(int moveId, string supplierId, int location) => $"{pref}/move/{moveId}/npsuppliers/npsupplier/{supplierId}/{location}";

        public static string AssignNpSupplier(int moveId) => $"{pref}/move/{moveId}/npsuppliers/npsupplier/assign";

		/// <summary>
		/// Path order is supplier, location, service type, which differs from the parameter order,
		/// where the service type comes before the location.
		/// </summary>
		public static string UnassignNpSupplier(int moveId, string npSupplierId, string servicerTypeId, int location) => $"{pref}/move/{moveId}/npsuppliers/npsupplier/assign/{npSupplierId}/{location}/{servicerTypeId}";

		public static string GetAdvisor(int moveId) => $"{pref}/move/{moveId}/communications/advisor";

		public static string GetRecordings(int moveId) => $"{pref}/move/{moveId}/communications/recordings";

		/// <summary>
		/// Routes under /transferee put the move id last rather than after /move/.
		/// </summary>
		public static string GetSensitiveFileStatus(int moveId) => $"{pref}/transferee/SensitiveFileDonotCommunicate/{moveId}";

		/// <summary>
		/// Builds the same string as GetSensitiveMessage further down.
		/// </summary>
		public static string GetSensitiveFileMessage(int moveId) => $"{pref}/transferee/SensitiveFileMessage/{moveId}/MSW";

		public static string GetEmails(int moveId) => $"{pref}/move/{moveId}/communications/emails";

		public static string GetEmailBody(int moveId, string emailId) => $"{pref}/move/{moveId}/communications/email/{emailId}/body";

        public static string GetChats(int moveId) => $"{pref}/move/{moveId}/communications/chats";

        public static string GetChatMessages(int moveId, string chatId) => $"{pref}/move/{moveId}/communications/chat/{chatId}";

		public static string GetNotifications(int moveId) => $"{pref}/move/{moveId}/communications/notifications";

        public static string SetNotificationAsRead(int moveId, int notificationId) => $"{pref}/move/{moveId}/communications/notificationviewed/{notificationId}";

		/// <summary>
		/// Builds the same string as UploadReceipt; type becomes the last segment unchanged.
		/// </summary>
		public static string CreateReceipt(int moveId, string type) => $"{pref}/move/{moveId}/finances1/receipts/upload/{type}";

        public static string GetReceipts(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/receipts";

        public static string Receipt(int moveId, int receiptId) => $"{pref}/move/{moveId}/{financesEndpoint}/receipt/{receiptId}";

        public static string ReceiptDynamicFields(int moveId, int receiptId) => $"{pref}/move/{moveId}/{financesEndpoint}/receipt/{receiptId}/dynamicfields";

        /// <summary>
        /// isThumb is formatted by bool.ToString, so the last segment is True or False with a
        /// capital first letter.
        /// </summary>
        public static string DownloadDocument(int moveId, int receiptPageId, bool isThumb) => $"{pref}/move/{moveId}/{financesEndpoint}/receiptpage/{receiptPageId}/{isThumb}";

        public static string Expense(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/expense";

        public static string Expense(int moveId, int expenseId) => $"{pref}/move/{moveId}/{financesEndpoint}/expense/{expenseId}";

        public static string ExpenseCategoryDynamicFields(int moveId, int categoryId) => $"{pref}/move/{moveId}/{financesEndpoint}/expense/category/{categoryId}/dynamicfields";

        public static string ExpenseCategories(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/expense/categories";

        public static string Expenses(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/expenses";

        public static string ExpenseCategorySubtypes(int moveId, int categoryId) => $"{pref}/move/{moveId}/{financesEndpoint}/expense/category/{categoryId}/subtypes";

        public static string SubtypeDynamicFields(int moveId, int subtypeId) => $"{pref}/move/{moveId}/{financesEndpoint}/expense/subtype/{subtypeId}/dynamicfields";

        public static string GetMyBudgetInfo(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/mybudgets/info";

        public static string GetMyBudgets(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/mybudgets";

        /// <summary>
        /// fundingType is formatted by the enum's ToString, which gives the member name for a
        /// defined value and the number for an undefined one.
        /// </summary>
        public static string GetMyBudgetFundingDetails(int moveId, FundingEnvelopeType fundingType) => $"{pref}/move/{moveId}/{financesEndpoint}/mybudgets/fundingDetails/{fundingType}";

        public static string GetMyBudgetTotalDetails(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/mybudgets/totalDetails";

        public static string GetMyBudgetPersonalizedSection(int moveId) => $"{pref}/move/{moveId}/finances1/GetScreenTexts/mybudget";

		/// <summary>
		/// prefKM is declared further down, but method bodies only run when called, after all
		/// static initializers have finished, so its position does not matter here.
		/// </summary>
		public static string GetConsentInfo() => prefKM + "/consent";

		public static string Consent(int moveId) => $"{pref}/consent/{moveId}";

		public static string Pra(int moveId) => $"{pref}/move/{moveId}/pra";

		public static string SubmitPra(int moveId) => $"{pref}/move/{moveId}/pra/submit";

		public static string CheckPra(int moveId) => $"{pref}/move/{moveId}/pra/check";

		public static string GetTripsMessageByPolicy(int moveId) => $"{pref}/move/{moveId}/finances1/GetScreenTexts/trips";

		public static string GetTripsEditMessageByPolicy(int moveId) => $"{pref}/move/{moveId}/finances1/GetScreenTexts/tripsDetail";

		/// <summary>
		/// A settable static field, not readonly, resolved once through ServerAddress at type
		/// initialization.
		/// </summary>
		public static string PraSubmitVideoUrl = ServerAddress("https://kc.portal.example/VIP/Overview_of_the_MSW.mp4");
		/// <summary>
		/// Only the folder URL goes through ServerAddress, so the environment variable is read on
		/// each call, and filename is appended unchanged after the trailing slash.
		/// </summary>
		public static string PraSubmitVideo(string filename) => ServerAddress("https://kc.portal.example/dist/assets/videos/") + filename;

		/// <summary>
		/// The query comes already encoded: %20 is the space in the orderby clause, which sorts by
		/// DepartureDate descending, latest first.
		/// </summary>
		public static string GetParentTrips(int moveId) => $"{pref}/Trips/{moveId}/GetTrips?$orderby=DepartureDate%20desc";

		/// <summary>
		/// Builds the same string as UpdateTrip below.
		/// </summary>
		public static string GetTrips(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/trips";

		public static string GetMatrixOfVehicleSize(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/trips/vehicleSizes";

		public static string GetTripTypes(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/trips/types";

		public static string GetTrip(int moveId, string tripId) => $"{pref}/Trips/{moveId}/GetTrip/{tripId}";

		public static string SubmitTrip(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/trips/submit";

		/// <summary>
		/// Overload chosen by argument count: SubmitTrip(5) gives the finance trips/submit route,
		/// and SubmitTrip(5, "a") gives the Trips route, the same string as UpdateAndSubmitTrip.
		/// </summary>
		public static string SubmitTrip(int moveId, string tripId) => $"{pref}/Trips/{moveId}/submit/{tripId}";

		public static string UpdateTrip(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/trips";

		public static string UpdateSubmittedTrip(int moveId, int tripId) => $"{pref}/move/{moveId}/{financesEndpoint}/trips/submit/{tripId}";

		public static string GetRelocatingPersons(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/trips/persons";

		public static string GetTripTypeDynamicFields(int moveId, int typeId) => $"{pref}/move/{moveId}/{financesEndpoint}/trips/types/{typeId}/dynamicfields";

		public static string CreateNewTrip(int moveId) => $"{pref}/Trips/{moveId}/CreateNewTrip";

		public static string SaveNewTrip(int moveId) => $"{pref}/Trips/{moveId}/SaveNewTrip";

		public static string UpdateAndSubmitTrip(int moveId, string tripId) => $"{pref}/Trips/{moveId}/submit/{tripId}";

		public static string RemoveTrip(int moveId, string tripId) => $"{pref}/Trips/{moveId}/RemoveTrip/{tripId}";

		public static string CancelTrip(int moveId, string tripId) => $"{pref}/Trips/{moveId}/CancelTrip/{tripId}";

		public static string SubmitChildTrip(int moveId) => $"{pref}/Trips/{moveId}/SubmitChildTrip";

		public static string SubmitParentTrip(int moveId) => $"{pref}/Trips/{moveId}/SubmitParentTrip";

        /// <summary>
        /// Builds the same string as GetClaimDetails further down.
        /// </summary>
        public static string GetClaimList(int moveId) => $"{pref}/move/{moveId}/finances1/claims";

		public static string GetClaim(int moveId, int claimId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/{claimId}";

		public static string GetClaimReport(int moveId, int claimId) => $"{pref}/move/{moveId}/finances1/ClaimReport/{claimId}";

		public static string GetReadonlyClaim(int moveId, int claimId) => $"{pref}/move/{moveId}/finances1/claim/{claimId}/readonly";
        
		public static string GetClaimSettings(int moveId, int categoryId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/category/{categoryId}/settings";

		public static string GetClaimCategories(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/categories";

		public static string GetClaimDynamicFields(int moveId, int categoryId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/category/{categoryId}/dynamicfields";

		public static string GetClaimSettingsModeOfTravel(int moveId, int categoryId, string modeOfTravel) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/category/{categoryId}/{modeOfTravel}/settings";

        public static string ClaimVehicleRegistrationProvinces(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/vehicleRegistrationProvinces";

        /// <summary>
        /// Uses a literal finances segment, so it matches financesEndpoint only while that constant
        /// keeps its value.
        /// </summary>
        public static string ClaimCalculatePMV(int moveId) => $"{pref}/move/{moveId}/finances/claim/calculate/pmvTravel";

        public static string ClaimCalculateCommercial(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/calculate/commercialTravel";

        public static string ClaimCalculateMeal(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/calculate/meal";

        public static string UpdateClaim(int moveId) => $"{pref}/move/{moveId}/finances1/claim";

        /// <summary>
        /// Builds the same string as GetClaimDraft; the two differ only in name.
        /// </summary>
        public static string DeleteClaim(int moveId, int claimId) => $"{pref}/move/{moveId}/finances1/ClaimDraft/{claimId}";

        public static string SubmitClaim(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim_web/submit";

        public static string SubmitSpecificClaim(int moveId, int claimId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/{claimId}/submit";

        public static string ClaimTravelDeductions(int moveId, string claimId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/{claimId}/traveldeductions";

        public static string ClaimModeOfTravelSettings(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/modeoftravelsettings";

        public static string AcknowledgeClaim(int moveId, int claimId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/{claimId}/acknowledge";

		public static string GetClaimExpenses(int moveId, int categoryId) => $"{pref}/move/{moveId}/{financesEndpoint}/claim/category/{categoryId}/expenses";

		public static string GetClaimDraft(int moveId, int claimId) => $"{pref}/move/{moveId}/finances1/ClaimDraft/{claimId}";

        public static string CreateClaimDraft(int moveId) => $"{pref}/move/{moveId}/finances1/ClaimDraft";

        public static string UploadReceipt(int moveId, string type) => $"{pref}/move/{moveId}/finances1/receipts/upload/{type}";

        /// <summary>
        /// Also uses a literal finances segment rather than financesEndpoint.
        /// </summary>
        public static string CalculateMeal(int moveId) => $"{pref}/move/{moveId}/finances/claim/calculate/meal_web";

        public static string GetClaimDetails(int moveId) => $"{pref}/move/{moveId}/finances1/claims";

        public static string GetClaimDetailExpenses(int moveId, int claimId) => $"{pref}/move/{moveId}/finances1/claim_web/{claimId}";

		public static string GetReadOnlyClaim(int moveId, int claimId) => $"{pref}/move/{moveId}/finances1/claim/{claimId}";

		public static string UnsubmitDraft(int moveId, int claimId) => $"{pref}/move/{moveId}/finances1/UnsubmitDraft/{claimId}";

		public static string SearchBackend(int moveId) => $"{pref}/move/{moveId}/search";

		public static string SearchKnowledgeCenter => prefLocal + "/api/cm/kc/search";

		public static string GetAdvances(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/advances";

        public static string GetAdvance(int moveId, int advanceId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/{advanceId}";

		public static string GetReadonlyAdvance(int moveId, int advanceId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/{advanceId}/readonly";

        public static string GetAdvanceInfo(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/info";

        /// <summary>
        /// UpdateAdvance and CreateAdvance build the same string.
        /// </summary>
        public static string UpdateAdvance(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance";

        public static string CreateAdvance(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance";

        public static string CreateUpdateSubmitAdvance(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/submit";

        public static string SubmitAdvance(int moveId, int advanceId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/{advanceId}/submit";

        public static string DeleteAdvance(int moveId, int advanceId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/{advanceId}";

        public static string GetExpenseCategories(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/categories";

		public static string GetAdvanceDocuments(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/documents";

		public static string GetCategoryDynamicFields(int moveId, int categoryId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/category/{categoryId}/dynamicfields";

		/// <summary>
		/// action is appended unchanged as the last segment.
		/// </summary>
		public static string ValidateAdvance(int moveId, string action) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/validate/{action}";

		public static string ValidateAdvanceCategory(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/advance/category/validate";

        public static string HasBankInfo(int moveId) => $"{pref}/move/{moveId}/{financesEndpoint}/hasbankinfo";
		
		/// <summary>
		/// A literal finances segment, like ClaimCalculatePMV, so it does not follow
		/// financesEndpoint.
		/// </summary>
		public static string GetPaymentHistory(int moveId) => $"{pref}/move/{moveId}/finances/payments";

		public static string GetPrivacyPoliceInfo() => prefKM + "/privacypolicy";


		public static string GetNeedHelpInfo() => prefKM + "/needhelp";

		/// <summary>
		/// Static field initializers run in the order they are written. This one can read prefLocal
		/// because prefLocal is written above it. The value keeps its trailing
		/// slash, and GetConsentInfo, GetPrivacyPoliceInfo and GetNeedHelpInfo add their segment
		/// after it.
		/// </summary>
		static string prefKM = prefLocal + "/api/cm/kc/content/pages/transferee/";

		public static string RecaptchaUrl = prefLocal + "/recaptcha";

		/// <summary>
		/// An empty or null id returns the page URL alone; otherwise the id becomes a fragment, so
		/// FactSheetUrl("7") ends in factsheets#7. A fragment is not sent in the HTTP request, so
		/// it only matters to whatever displays the page. The next three methods follow the same
		/// rule.
		/// </summary>
		public static string FactSheetUrl(string id) => $"{prefLocal}/api/cm/kc/content/mobile/factsheets" + (string.IsNullOrEmpty(id) ? "" : "#" + id);

		public static string FaqUrl(string id) => $"{prefLocal}/api/cm/kc/content/mobile/faqs" + (string.IsNullOrEmpty(id) ? "" : "#" + id);

		public static string VipUrl(string id) => $"{prefLocal}/api/cm/kc/content/mobile/vips" + (string.IsNullOrEmpty(id) ? "" : "#" + id);

		public static string QuickTipsUrl(string id) => $"{prefLocal}/api/cm/kc/content/mobile/quicktips" + (string.IsNullOrEmpty(id) ? "" : "#" + id);

		public static string AgreementssUrl => $"{prefLocal}/api/cm/kc/content/mobile/agreements";

		public static string UserGuideUrl => $"{prefLocal}/api/cm/kc/content/mobile/userguide";

		public static string ContactUrl => $"{prefLocal}/api/cm/kc/content/mobile/contactus";

		/// <summary>
		/// The $top=5 query option limits the widget list to five items.
		/// </summary>
		public static string GetKCItemsForDashboard() => $"{prefLocal}/api/cm/kc/content/widget?$top=5";

		public static string GetFactSheetsInfo() => $"{prefLocal}/api/cm/kc/content/factsheets";

		/// <summary>
		/// path is appended directly after /api/cm/kc/ with no separator added, so a path starting
		/// with a slash would produce a double slash.
		/// </summary>
		public static string GetKCDownloadLink(string path) => $"{prefLocal}/api/cm/kc/" + path;

		/// <summary>
		/// + stands for the spaces in the filter and %20 for the space in orderby; it selects
		/// unviewed tasks, soonest due date first.
		/// </summary>
		public static string GetTasksNotifications(int moveId) => $"{pref}/move/{moveId}/tasks?$filter=IsViewed+eq+false&$orderby=DueDate%20asc";

		/// <summary>
		/// Same pattern for notifications: unviewed only, newest Date first.
		/// </summary>
		public static string GetCommHubNotifications(int moveId) => $"{pref}/move/{moveId}/communications/notifications?$filter=IsViewed+eq+false&$orderby=Date%20desc";

		/// <summary>
		/// A fixed external page that does not go through ServerAddress, so FREEDOM7_SERVER does
		/// not affect it or the other directive links below.
		/// </summary>
		public static string KilometreRatesLookUp
		{
			get
			{
                return "http://www.njc-cnm.gc.ca/s3/d692/";
			}
		}

		/// <summary>
		/// Ends with an open lang= parameter, so callers append the language code.
		/// </summary>
		public static string MealAndIncidentalMiscellaneousRatesLookup
		{
			get
			{
                return "http://www.njc-cnm.gc.ca/directive/app_d.php?lang=";
			}
		}

		/// <summary>
		/// These two are const, so their values are compiled into any other assembly that reads
		/// them and do not change there until that assembly is rebuilt.
		/// </summary>
		public const string RelocationDirectiveEn = "https://www.canada.ca/en/department-national-defence/corporate/policies-standards/relocation-directive.html";

		public const string RelocationDirectiveFr = "https://www.canada.ca/fr/ministere-defense-nationale/organisation/politiques-normes/directives-reinstallation.html";

        /// <summary>
        /// Appends the language code to the same query that
        /// MealAndIncidentalMiscellaneousRatesLookup leaves open, with an https scheme instead of
        /// http.
        /// </summary>
        public static string TravelDirective(string language)
        {
            return "https://www.njc-cnm.gc.ca/directive/app_d.php?lang=" + language;
        }

		/// <summary>
		/// This group of communications routes writes the segment as Move with a capital M, unlike
		/// the other move routes.
		/// </summary>
		public static string GetMeetings(int moveId) => $"{pref}/Move/{moveId}/communications/Meetings";

		public static string GetPhoneNumbers(int moveId) => $"{pref}/Move/{moveId}/communications/GetPhoneNumbers";

        public static string GetAvailableMeetingTimes(int moveId) => $"{pref}/move/{moveId}/communications/GetAvailableTime";

		/// <summary>
		/// MeetingCreateOrUpdate and MeetingViewOrDelete take the same session id and differ only
		/// in the segment before it.
		/// </summary>
		public static string MeetingCreateOrUpdate(int moveId, int sessionId) => $"{pref}/Move/{moveId}/communications/MeetingRequest/{sessionId}";

		public static string MeetingViewOrDelete(int moveId, int sessionId) => $"{pref}/Move/{moveId}/communications/Meeting/{sessionId}";

        public static string MeetingAlreadyRequested(int moveId) => $"{pref}/Move/{moveId}/communications/IsAlreadyRequested";

        public static string MarriedAndConsent(int moveId) => $"{pref}/Move/{moveId}/communications/IsMarriedAndConsent";

        public static string GetCountryCodeDetails(int moveId) => $"{pref}/Move/{moveId}/communications/GetCountryDetails";

        public static string GetPrefContactMethods(int moveId) => $"{pref}/Move/{moveId}/communications/GetPrefContact";

        public static string GetTransfereeFamilyDetails(int moveId) => $"{pref}/Move/{moveId}/communications/TransfereeFamilyDetails";

        public static string GetCategories(int moveId) => $"{pref}/Move/{moveId}/communications/GetCategories";

		/// <summary>
		/// Builds the same string as GetSensitiveFileMessage above.
		/// </summary>
		public static string GetSensitiveMessage(int moveId) => $"{pref}/transferee/SensitiveFileMessage/{moveId}/MSW";

        public static string CeilingRate(int moveId) => $"{pref}/move/{moveId}/finances1/CeilingRate";

		public static string InternalNotification
		{
			get
			{
				return pref + "/common/portal/mswinternalmessage";
			}
		}

		public static string ExternalNotification
		{
			get
			{
				return pref + "/PopUp/portal/mswexternalmessage/Mobile";
			}
		}

        /// <summary>
        /// The recon-consent routes below are under /transferee with the move id last, apart from
        /// the budget routes that use a literal finances segment.
        /// </summary>
        public static string GetFSAReconStatus(int moveId) => $"{pref}/transferee/reconConsentFSA/{moveId}";

        public static string GetTAApprovalDate(int moveId) => $"{pref}/move/{moveId}/finances/mybudgets/taapprovaldate";

        public static string GetMemberReconStatus(int moveId) => $"{pref}/transferee/memberConsent/{moveId}";

        public static string GetReconStatus(int moveId) => $"{pref}/transferee/reconConsent/{moveId}";

        public static string SubmitReconConsent(int moveId) => $"{pref}/transferee/updateReconConsent/{moveId}";

        public static string FinalStatement(int moveId) => $"{pref}/move/{moveId}/finances/mybudgets/finalStatement";

        public static string GetFSAReport(int moveId) => $"{pref}/transferee/ReconConsent/GetFSAReport/{moveId}";

		/// <summary>
		/// Read through pref, so it follows the override, like mobileVersionUri above.
		/// </summary>
		public static string MobileAppVersion
		{
			get
			{
				return pref + "/account/MobileAppVersion";
			}
		}

		/// <summary>
		/// Same shape as UploadDocument, with the uploadsync segment in place of upload.
		/// </summary>
		public static string UploadSyncDocument(int moveId, int folderId, string categoryId) => $"{pref}/move/{moveId}/documents/uploadsync/{folderId}/{categoryId}";
	}
}
