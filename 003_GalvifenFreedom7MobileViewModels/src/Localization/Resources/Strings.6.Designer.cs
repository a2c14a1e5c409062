namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings {

        internal static string LMWPUJDONPYMHHPU {
            get {
                return ResourceManager.GetString("LMWPUJDONPYMHHPU", resourceCulture);
            }
        }
        
        internal static string LNRDANBSTQHHDORT {
            get {
                return ResourceManager.GetString("LNRDANBSTQHHDORT", resourceCulture);
            }
        }
        
        internal static string LOAD_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("LOAD_DATE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string LOAN_AMOUNR {
            get {
                return ResourceManager.GetString("LOAN_AMOUNR", resourceCulture);
            }
        }
        
        internal static string LOCATION_HINT {
            get {
                return ResourceManager.GetString("LOCATION_HINT", resourceCulture);
            }
        }
        
        internal static string LOCATION_IS_REQUIRED {
            get {
                return ResourceManager.GetString("LOCATION_IS_REQUIRED", resourceCulture);
            }
        }
        
        internal static string LOCATION_POSTING {
            get {
                return ResourceManager.GetString("LOCATION_POSTING", resourceCulture);
            }
        }
        
        internal static string LOCATION_SERVICE_PROVIDER {
            get {
                return ResourceManager.GetString("LOCATION_SERVICE_PROVIDER", resourceCulture);
            }
        }
        
        internal static string LOCATION_SERVICE_PROVIDER_REQUIRED {
            get {
                return ResourceManager.GetString("LOCATION_SERVICE_PROVIDER_REQUIRED", resourceCulture);
            }
        }
        
        internal static string LOGIN_BIOMETRICS {
            get {
                return ResourceManager.GetString("LOGIN_BIOMETRICS", resourceCulture);
            }
        }
        
        internal static string LOGIN_EMAIL {
            get {
                return ResourceManager.GetString("LOGIN_EMAIL", resourceCulture);
            }
        }
        
        internal static string LOGIN_EMAILISINVALID {
            get {
                return ResourceManager.GetString("LOGIN_EMAILISINVALID", resourceCulture);
            }
        }
        
        internal static string LOGIN_EMAILREQUIRED {
            get {
                return ResourceManager.GetString("LOGIN_EMAILREQUIRED", resourceCulture);
            }
        }
        
        internal static string LOGIN_FIRSTTIMHEADER {
            get {
                return ResourceManager.GetString("LOGIN_FIRSTTIMHEADER", resourceCulture);
            }
        }
        
        internal static string LOGIN_FIRSTTIMTXT {
            get {
                return ResourceManager.GetString("LOGIN_FIRSTTIMTXT", resourceCulture);
            }
        }
        
        internal static string LOGIN_FORGOTPASS {
            get {
                return ResourceManager.GetString("LOGIN_FORGOTPASS", resourceCulture);
            }
        }
        
        internal static string LOGIN_LOGIN {
            get {
                return ResourceManager.GetString("LOGIN_LOGIN", resourceCulture);
            }
        }
        
        internal static string LOGIN_PASSWORD {
            get {
                return ResourceManager.GetString("LOGIN_PASSWORD", resourceCulture);
            }
        }
        
        internal static string LOGIN_REGISTER {
            get {
                return ResourceManager.GetString("LOGIN_REGISTER", resourceCulture);
            }
        }
        
        internal static string LOGIN_REGISTEREDHEADER {
            get {
                return ResourceManager.GetString("LOGIN_REGISTEREDHEADER", resourceCulture);
            }
        }
        
        internal static string LOGIN_REGISTEREDTXT {
            get {
                return ResourceManager.GetString("LOGIN_REGISTEREDTXT", resourceCulture);
            }
        }
        
        internal static string LOGIN_REMEMEMAIL {
            get {
                return ResourceManager.GetString("LOGIN_REMEMEMAIL", resourceCulture);
            }
        }
        
        internal static string LOGIN_SIGNIN {
            get {
                return ResourceManager.GetString("LOGIN_SIGNIN", resourceCulture);
            }
        }
        
        internal static string LOGIN_WELCOME {
            get {
                return ResourceManager.GetString("LOGIN_WELCOME", resourceCulture);
            }
        }
        
        internal static string LSUVNWGRXVCKWVSO {
            get {
                return ResourceManager.GetString("LSUVNWGRXVCKWVSO", resourceCulture);
            }
        }
        
        internal static string LVLUFHIPJFEYDPFB {
            get {
                return ResourceManager.GetString("LVLUFHIPJFEYDPFB", resourceCulture);
            }
        }
        
        internal static string LVWGAQRUIRYEXAEW {
            get {
                return ResourceManager.GetString("LVWGAQRUIRYEXAEW", resourceCulture);
            }
        }
        
        internal static string MCDMJIIJQUTOCYKG {
            get {
                return ResourceManager.GetString("MCDMJIIJQUTOCYKG", resourceCulture);
            }
        }
        
        internal static string MDIWBVHPWKXIDNGX {
            get {
                return ResourceManager.GetString("MDIWBVHPWKXIDNGX", resourceCulture);
            }
        }
        
        internal static string MEMBER {
            get {
                return ResourceManager.GetString("MEMBER", resourceCulture);
            }
        }
        
        internal static string MEMBERFILE_CANCELBTN {
            get {
                return ResourceManager.GetString("MEMBERFILE_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string MEMBERFILE_CLOSEFILEBTN {
            get {
                return ResourceManager.GetString("MEMBERFILE_CLOSEFILEBTN", resourceCulture);
            }
        }
        
        internal static string MEMBERFILE_LEAVEBTN {
            get {
                return ResourceManager.GetString("MEMBERFILE_LEAVEBTN", resourceCulture);
            }
        }
        
        internal static string MEMBERFILE_LEAVEPAGEDLG {
            get {
                return ResourceManager.GetString("MEMBERFILE_LEAVEPAGEDLG", resourceCulture);
            }
        }
        
        internal static string MEMBERFILE_NOTES {
            get {
                return ResourceManager.GetString("MEMBERFILE_NOTES", resourceCulture);
            }
        }
        
        internal static string MEMBERFILE_OBSERVATIONS {
            get {
                return ResourceManager.GetString("MEMBERFILE_OBSERVATIONS", resourceCulture);
            }
        }
        
        internal static string MEMBERFILE_SAVEBTN {
            get {
                return ResourceManager.GetString("MEMBERFILE_SAVEBTN", resourceCulture);
            }
        }
        
        internal static string MEMBERFILE_TOPWARNING {
            get {
                return ResourceManager.GetString("MEMBERFILE_TOPWARNING", resourceCulture);
            }
        }
        
        internal static string MENU_AGREEMENTS {
            get {
                return ResourceManager.GetString("MENU_AGREEMENTS", resourceCulture);
            }
        }
        
        internal static string MENU_COMMUNICATIONS {
            get {
                return ResourceManager.GetString("MENU_COMMUNICATIONS", resourceCulture);
            }
        }
        
        internal static string MENU_CONTACTUS {
            get {
                return ResourceManager.GetString("MENU_CONTACTUS", resourceCulture);
            }
        }
        
        internal static string MENU_CORRESPONDENCE {
            get {
                return ResourceManager.GetString("MENU_CORRESPONDENCE", resourceCulture);
            }
        }
        
        internal static string MENU_DASHBOARD {
            get {
                return ResourceManager.GetString("MENU_DASHBOARD", resourceCulture);
            }
        }
        
        internal static string MENU_DESTINATION {
            get {
                return ResourceManager.GetString("MENU_DESTINATION", resourceCulture);
            }
        }
        
        internal static string MENU_DOCUMENTS {
            get {
                return ResourceManager.GetString("MENU_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string MENU_FACTSHEETS {
            get {
                return ResourceManager.GetString("MENU_FACTSHEETS", resourceCulture);
            }
        }
        
        internal static string MENU_FAQ {
            get {
                return ResourceManager.GetString("MENU_FAQ", resourceCulture);
            }
        }
        
        internal static string MENU_FINANCES {
            get {
                return ResourceManager.GetString("MENU_FINANCES", resourceCulture);
            }
        }
        
        internal static string MENU_HELP {
            get {
                return ResourceManager.GetString("MENU_HELP", resourceCulture);
            }
        }
        
        internal static string MENU_HIDEPANEL {
            get {
                return ResourceManager.GetString("MENU_HIDEPANEL", resourceCulture);
            }
        }
        
        internal static string MENU_KNOWLEDGECENTRE {
            get {
                return ResourceManager.GetString("MENU_KNOWLEDGECENTRE", resourceCulture);
            }
        }
        
        internal static string MENU_MOBILEAPP {
            get {
                return ResourceManager.GetString("MENU_MOBILEAPP", resourceCulture);
            }
        }
        
        internal static string MENU_MOVEPLANNER {
            get {
                return ResourceManager.GetString("MENU_MOVEPLANNER", resourceCulture);
            }
        }
        
        internal static string MENU_NOTIFICATIONS {
            get {
                return ResourceManager.GetString("MENU_NOTIFICATIONS", resourceCulture);
            }
        }
        
        internal static string MENU_QUICKTIPS {
            get {
                return ResourceManager.GetString("MENU_QUICKTIPS", resourceCulture);
            }
        }
        
        internal static string MENU_RECORDINGS {
            get {
                return ResourceManager.GetString("MENU_RECORDINGS", resourceCulture);
            }
        }
        
        internal static string MENU_RELOCATIONPOLICY {
            get {
                return ResourceManager.GetString("MENU_RELOCATIONPOLICY", resourceCulture);
            }
        }
        
        internal static string MENU_SUPPLIERS {
            get {
                return ResourceManager.GetString("MENU_SUPPLIERS", resourceCulture);
            }
        }
        
        internal static string MENU_TASKS {
            get {
                return ResourceManager.GetString("MENU_TASKS", resourceCulture);
            }
        }
        
        internal static string MENU_TRIPS {
            get {
                return ResourceManager.GetString("MENU_TRIPS", resourceCulture);
            }
        }
        
        internal static string MENU_USERGUIDE {
            get {
                return ResourceManager.GetString("MENU_USERGUIDE", resourceCulture);
            }
        }
        
        internal static string MENU_VIP {
            get {
                return ResourceManager.GetString("MENU_VIP", resourceCulture);
            }
        }
        
        internal static string MENUFOOTER_COPYRIGHT {
            get {
                return ResourceManager.GetString("MENUFOOTER_COPYRIGHT", resourceCulture);
            }
        }
        
        internal static string MENUFOOTER_PRIVACY {
            get {
                return ResourceManager.GetString("MENUFOOTER_PRIVACY", resourceCulture);
            }
        }
        
        internal static string MINIMUM_DISTANCE_MESSAGE {
            get {
                return ResourceManager.GetString("MINIMUM_DISTANCE_MESSAGE", resourceCulture);
            }
        }
        
        internal static string MISCELLANEOUS_EXPENSE_TITLE {
            get {
                return ResourceManager.GetString("MISCELLANEOUS_EXPENSE_TITLE", resourceCulture);
            }
        }
        
        internal static string MISSING_BANK_INFORMATION_MESSAGE {
            get {
                return ResourceManager.GetString("MISSING_BANK_INFORMATION_MESSAGE", resourceCulture);
            }
        }
        
        internal static string MOBILE_ABOUT_VERSION {
            get {
                return ResourceManager.GetString("MOBILE_ABOUT_VERSION", resourceCulture);
            }
        }
        
        internal static string MOBILE_ADVANCES_CREATEDATE {
            get {
                return ResourceManager.GetString("MOBILE_ADVANCES_CREATEDATE", resourceCulture);
            }
        }
        
        internal static string MOBILE_ADVANCES_RELOARDLOADHISTORY {
            get {
                return ResourceManager.GetString("MOBILE_ADVANCES_RELOARDLOADHISTORY", resourceCulture);
            }
        }
        
        internal static string MOBILE_ADVANCESCANNOTSUBMIT {
            get {
                return ResourceManager.GetString("MOBILE_ADVANCESCANNOTSUBMIT", resourceCulture);
            }
        }
        
        internal static string MOBILE_ADVANCESVALIDATIONERROR {
            get {
                return ResourceManager.GetString("MOBILE_ADVANCESVALIDATIONERROR", resourceCulture);
            }
        }
        
        internal static string MOBILE_ANDROID_DISCLAIMER {
            get {
                return ResourceManager.GetString("MOBILE_ANDROID_DISCLAIMER", resourceCulture);
            }
        }
        
        internal static string MOBILE_CLAIM_ALLOWANCE {
            get {
                return ResourceManager.GetString("MOBILE_CLAIM_ALLOWANCE", resourceCulture);
            }
        }
        
        internal static string MOBILE_CLAIMS_KILOMETRERATESLOOKUP {
            get {
                return ResourceManager.GetString("MOBILE_CLAIMS_KILOMETRERATESLOOKUP", resourceCulture);
            }
        }
        
        internal static string MOBILE_CLAIMS_MEALANDIMRATESLOOKUP {
            get {
                return ResourceManager.GetString("MOBILE_CLAIMS_MEALANDIMRATESLOOKUP", resourceCulture);
            }
        }
        
        internal static string MOBILE_CLAIMS_MILEAGE {
            get {
                return ResourceManager.GetString("MOBILE_CLAIMS_MILEAGE", resourceCulture);
            }
        }
        
        internal static string MOBILE_CLAIMS_SUBMITTEDDATE {
            get {
                return ResourceManager.GetString("MOBILE_CLAIMS_SUBMITTEDDATE", resourceCulture);
            }
        }
        
        internal static string MOBILE_COMMUNICATIONPARTISIPATIONS {
            get {
                return ResourceManager.GetString("MOBILE_COMMUNICATIONPARTISIPATIONS", resourceCulture);
            }
        }
        
        internal static string MOBILE_CUSTOMFUNDING {
            get {
                return ResourceManager.GetString("MOBILE_CUSTOMFUNDING", resourceCulture);
            }
        }
        
        internal static string MOBILE_DASHBOARD_KNOWLEDGECENTREGROUP {
            get {
                return ResourceManager.GetString("MOBILE_DASHBOARD_KNOWLEDGECENTREGROUP", resourceCulture);
            }
        }
        
        internal static string MOBILE_DASHBOARD_TASKGROUP {
            get {
                return ResourceManager.GetString("MOBILE_DASHBOARD_TASKGROUP", resourceCulture);
            }
        }
        
        internal static string MOBILE_DOCUMENT_UPLOADED {
            get {
                return ResourceManager.GetString("MOBILE_DOCUMENT_UPLOADED", resourceCulture);
            }
        }
        
        internal static string MOBILE_DOCUMENTS_TITLE {
            get {
                return ResourceManager.GetString("MOBILE_DOCUMENTS_TITLE", resourceCulture);
            }
        }
        
        internal static string MOBILE_DOWNLOADERROR {
            get {
                return ResourceManager.GetString("MOBILE_DOWNLOADERROR", resourceCulture);
            }
        }
        
        internal static string MOBILE_DOWNLOADSTARTED {
            get {
                return ResourceManager.GetString("MOBILE_DOWNLOADSTARTED", resourceCulture);
            }
        }
        
        internal static string MOBILE_ERROR {
            get {
                return ResourceManager.GetString("MOBILE_ERROR", resourceCulture);
            }
        }
        
        internal static string MOBILE_EXPENSES_NORECEIPTSFOUNDDLG {
            get {
                return ResourceManager.GetString("MOBILE_EXPENSES_NORECEIPTSFOUNDDLG", resourceCulture);
            }
        }
        
        internal static string MOBILE_EXPENSES_SELECTCLAIMREQUIRED {
            get {
                return ResourceManager.GetString("MOBILE_EXPENSES_SELECTCLAIMREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOBILE_FINANCES_SORT_A_Z {
            get {
                return ResourceManager.GetString("MOBILE_FINANCES_SORT_A_Z", resourceCulture);
            }
        }
        
        internal static string MOBILE_FINANCES_SORT_Z_A {
            get {
                return ResourceManager.GetString("MOBILE_FINANCES_SORT_Z_A", resourceCulture);
            }
        }
        
        internal static string MOBILE_FINANCESGROUP {
            get {
                return ResourceManager.GetString("MOBILE_FINANCESGROUP", resourceCulture);
            }
        }
        
        internal static string MOBILE_KCCANNOTDISPLAY {
            get {
                return ResourceManager.GetString("MOBILE_KCCANNOTDISPLAY", resourceCulture);
            }
        }
        
        internal static string MOBILE_LENGTHMORETHAN200 {
            get {
                return ResourceManager.GetString("MOBILE_LENGTHMORETHAN200", resourceCulture);
            }
        }
        
        internal static string MOBILE_LOGIN_CANCELANDSTARTFORGOTPASSWORD {
            get {
                return ResourceManager.GetString("MOBILE_LOGIN_CANCELANDSTARTFORGOTPASSWORD", resourceCulture);
            }
        }
        
        internal static string MOBILE_LOGIN_CHECKYOURSPAM {
            get {
                return ResourceManager.GetString("MOBILE_LOGIN_CHECKYOURSPAM", resourceCulture);
            }
        }
        
        internal static string MOBILE_LOGIN_CONFIRMATIONCODE {
            get {
                return ResourceManager.GetString("MOBILE_LOGIN_CONFIRMATIONCODE", resourceCulture);
            }
        }
        
        internal static string MOBILE_LOGIN_DIDNGETTHEEMAIL {
            get {
                return ResourceManager.GetString("MOBILE_LOGIN_DIDNGETTHEEMAIL", resourceCulture);
            }
        }
        
        internal static string MOBILE_LOGIN_EMAILADDRESS {
            get {
                return ResourceManager.GetString("MOBILE_LOGIN_EMAILADDRESS", resourceCulture);
            }
        }
        
        internal static string MOBILE_MOVEPROFILE_DEPENDANTS_INFO {
            get {
                return ResourceManager.GetString("MOBILE_MOVEPROFILE_DEPENDANTS_INFO", resourceCulture);
            }
        }
        
        internal static string MOBILE_MOVEPROFILE_VERBIAGE {
            get {
                return ResourceManager.GetString("MOBILE_MOVEPROFILE_VERBIAGE", resourceCulture);
            }
        }
        
        internal static string MOBILE_MYBUDGET_RELOCARDVERBIAGE {
            get {
                return ResourceManager.GetString("MOBILE_MYBUDGET_RELOCARDVERBIAGE", resourceCulture);
            }
        }
        
        internal static string MOBILE_MYBUDGET_TOTALLOADEDTO {
            get {
                return ResourceManager.GetString("MOBILE_MYBUDGET_TOTALLOADEDTO", resourceCulture);
            }
        }
        
        internal static string MOBILE_MYBUDGETTOTALLOADEDTORELOCARD {
            get {
                return ResourceManager.GetString("MOBILE_MYBUDGETTOTALLOADEDTORELOCARD", resourceCulture);
            }
        }
        
        internal static string MOBILE_PERSONFUNDING {
            get {
                return ResourceManager.GetString("MOBILE_PERSONFUNDING", resourceCulture);
            }
        }
        
        internal static string MOBILE_PRA_SAVEDRAFT {
            get {
                return ResourceManager.GetString("MOBILE_PRA_SAVEDRAFT", resourceCulture);
            }
        }
        
        internal static string MOBILE_PRASUBMITVIDEO_FILENAME {
            get {
                return ResourceManager.GetString("MOBILE_PRASUBMITVIDEO_FILENAME", resourceCulture);
            }
        }
        
        internal static string MOBILE_PRAVALIDATION_PERCENTLIMIT {
            get {
                return ResourceManager.GetString("MOBILE_PRAVALIDATION_PERCENTLIMIT", resourceCulture);
            }
        }
        
        internal static string MOBILE_PREFDEPTIME {
            get {
                return ResourceManager.GetString("MOBILE_PREFDEPTIME", resourceCulture);
            }
        }
        
        internal static string MOBILE_PREFERRED_LANGUAGE {
            get {
                return ResourceManager.GetString("MOBILE_PREFERRED_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string MOBILE_PREFRETURNTIME {
            get {
                return ResourceManager.GetString("MOBILE_PREFRETURNTIME", resourceCulture);
            }
        }
        
        internal static string MOBILE_RECEIPTS {
            get {
                return ResourceManager.GetString("MOBILE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string MOBILE_RECEIPTS_CANCEL {
            get {
                return ResourceManager.GetString("MOBILE_RECEIPTS_CANCEL", resourceCulture);
            }
        }
        
        internal static string MOBILE_RECEIPTS_SELECT {
            get {
                return ResourceManager.GetString("MOBILE_RECEIPTS_SELECT", resourceCulture);
            }
        }
        
        internal static string MOBILE_RECEIPTS_TITLE {
            get {
                return ResourceManager.GetString("MOBILE_RECEIPTS_TITLE", resourceCulture);
            }
        }
        
        internal static string MOBILE_RECOUNT {
            get {
                return ResourceManager.GetString("MOBILE_RECOUNT", resourceCulture);
            }
        }
        
        internal static string MOBILE_SEEALL {
            get {
                return ResourceManager.GetString("MOBILE_SEEALL", resourceCulture);
            }
        }
        
        internal static string MOBILE_SPECINSTRUCTIONS {
            get {
                return ResourceManager.GetString("MOBILE_SPECINSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string MOBILE_SUPPLIER_MY {
            get {
                return ResourceManager.GetString("MOBILE_SUPPLIER_MY", resourceCulture);
            }
        }
        
        internal static string MOBILE_SUPPLIER_PARTICIPATING {
            get {
                return ResourceManager.GetString("MOBILE_SUPPLIER_PARTICIPATING", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPDEPARTCITY {
            get {
                return ResourceManager.GetString("MOBILE_TRIPDEPARTCITY", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPDEPARTDATE {
            get {
                return ResourceManager.GetString("MOBILE_TRIPDEPARTDATE", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPDESIREDAIRPORT {
            get {
                return ResourceManager.GetString("MOBILE_TRIPDESIREDAIRPORT", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPDESIREDAIRPORT_DESTINATION {
            get {
                return ResourceManager.GetString("MOBILE_TRIPDESIREDAIRPORT_DESTINATION", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPDESIREDAIRPORTLENGTH {
            get {
                return ResourceManager.GetString("MOBILE_TRIPDESIREDAIRPORTLENGTH", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPDESTCITY {
            get {
                return ResourceManager.GetString("MOBILE_TRIPDESTCITY", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPMODEOFTRAVEL {
            get {
                return ResourceManager.GetString("MOBILE_TRIPMODEOFTRAVEL", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPPREFDEPARTTIME {
            get {
                return ResourceManager.GetString("MOBILE_TRIPPREFDEPARTTIME", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPPREFRETURNTIME {
            get {
                return ResourceManager.GetString("MOBILE_TRIPPREFRETURNTIME", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPRETURNDATE {
            get {
                return ResourceManager.GetString("MOBILE_TRIPRETURNDATE", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPSDEPENDANTSINFORMATION {
            get {
                return ResourceManager.GetString("MOBILE_TRIPSDEPENDANTSINFORMATION", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPSSELECTDEPENDANTS {
            get {
                return ResourceManager.GetString("MOBILE_TRIPSSELECTDEPENDANTS", resourceCulture);
            }
        }
        
        internal static string MOBILE_TRIPSUBMITDATE {
            get {
                return ResourceManager.GetString("MOBILE_TRIPSUBMITDATE", resourceCulture);
            }
        }
        
        internal static string MODE_OF_TRANS_OFFSITE {
            get {
                return ResourceManager.GetString("MODE_OF_TRANS_OFFSITE", resourceCulture);
            }
        }
        
        internal static string MONTHLY_RENT_INTERNATIONAL {
            get {
                return ResourceManager.GetString("MONTHLY_RENT_INTERNATIONAL", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_DEFAULT_INSUEANCE_RECEIPTS {
            get {
                return ResourceManager.GetString("MORTGAGE_DEFAULT_INSUEANCE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_APPRAISAL_FEE_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_APPRAISAL_FEE_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_APPRAISAL_FEE_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_APPRAISAL_FEE_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_BRIDGE_FINANCING_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_BRIDGE_FINANCING_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_BRIDGE_FINANCING_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_BRIDGE_FINANCING_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_DEFAULT_INSURANCE_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_DEFAULT_INSURANCE_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_DEFAULT_INSURANCE_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_DEFAULT_INSURANCE_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_DISCHARGE_FEES_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_DISCHARGE_FEES_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_DISCHARGE_FEES_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_DISCHARGE_FEES_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_EARLY_REPAYMENT_PENALTY_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_EQUITY_ASSISTANCE_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_EQUITY_ASSISTANCE_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_EQUITY_ASSISTANCE_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_EQUITY_ASSISTANCE_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_INTEREST_RATE_DIFFERENTIAL_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_INTEREST_RATE_DIFFERENTIAL_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_INTEREST_RATE_DIFFERENTIAL_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_INTEREST_RATE_DIFFERENTIAL_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_SECOND_UNSOLD_RESIDENCE_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_SECOND_UNSOLD_RESIDENCE_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_SECOND_UNSOLD_RESIDENCE_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_SECOND_UNSOLD_RESIDENCE_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_SHORT_TERM_LOAN_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_SHORT_TERM_LOAN_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_SHORT_TERM_LOAN_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_SHORT_TERM_LOAN_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_SUBTITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_FINANCING_TITLE {
            get {
                return ResourceManager.GetString("MORTGAGE_FINANCING_TITLE", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_INTEREST_RATE_DIFF_RECEIPTS {
            get {
                return ResourceManager.GetString("MORTGAGE_INTEREST_RATE_DIFF_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string MORTGAGE_PRINCIPAL {
            get {
                return ResourceManager.GetString("MORTGAGE_PRINCIPAL", resourceCulture);
            }
        }
        
        internal static string MOVE_REGISTRATION_REQUEST_ERROR_BODY {
            get {
                return ResourceManager.GetString("MOVE_REGISTRATION_REQUEST_ERROR_BODY", resourceCulture);
            }
        }
        
        internal static string MOVE_REGISTRATION_REQUEST_ERROR_TITLE {
            get {
                return ResourceManager.GetString("MOVE_REGISTRATION_REQUEST_ERROR_TITLE", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_ADDMOVE {
            get {
                return ResourceManager.GetString("MOVECHOOSER_ADDMOVE", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_ADDMOVEHEADER {
            get {
                return ResourceManager.GetString("MOVECHOOSER_ADDMOVEHEADER", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_CANCELBTN {
            get {
                return ResourceManager.GetString("MOVECHOOSER_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_COSDATE {
            get {
                return ResourceManager.GetString("MOVECHOOSER_COSDATE", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_COSDATEREQUIRED {
            get {
                return ResourceManager.GetString("MOVECHOOSER_COSDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_FIRSTNAME {
            get {
                return ResourceManager.GetString("MOVECHOOSER_FIRSTNAME", resourceCulture);
            }
        }
        
        internal static string MOVECHOOSER_FIRSTNAMELENGTH {
            get {
                return ResourceManager.GetString("MOVECHOOSER_FIRSTNAMELENGTH", resourceCulture);
            }
        }
    }
}
