namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings {
        internal static string SUPPLIER_SELECTBTN {
            get {
                return ResourceManager.GetString("SUPPLIER_SELECTBTN", resourceCulture);
            }
        }
        
        internal static string SUPPLIER_SELECTED {
            get {
                return ResourceManager.GetString("SUPPLIER_SELECTED", resourceCulture);
            }
        }
        
        internal static string SUPPLIER_SELECTEXISTING {
            get {
                return ResourceManager.GetString("SUPPLIER_SELECTEXISTING", resourceCulture);
            }
        }
        
        internal static string SUPPLIER_SERVICEAREA {
            get {
                return ResourceManager.GetString("SUPPLIER_SERVICEAREA", resourceCulture);
            }
        }
        
        internal static string SUPPLIER_SUPPLIERSTITLE {
            get {
                return ResourceManager.GetString("SUPPLIER_SUPPLIERSTITLE", resourceCulture);
            }
        }
        
        internal static string SUPPLIER_WEBSITE {
            get {
                return ResourceManager.GetString("SUPPLIER_WEBSITE", resourceCulture);
            }
        }
        
        internal static string SUPPORT {
            get {
                return ResourceManager.GetString("SUPPORT", resourceCulture);
            }
        }
        
        internal static string SUPPORT_WEB_VIEW_ERROR {
            get {
                return ResourceManager.GetString("SUPPORT_WEB_VIEW_ERROR", resourceCulture);
            }
        }
        
        internal static string SWXTCVVYLOIDUWWL {
            get {
                return ResourceManager.GetString("SWXTCVVYLOIDUWWL", resourceCulture);
            }
        }
        
        internal static string SXAEOUFKBDNGKGIL {
            get {
                return ResourceManager.GetString("SXAEOUFKBDNGKGIL", resourceCulture);
            }
        }
        
        internal static string SXRJLTIKGBVSCRON {
            get {
                return ResourceManager.GetString("SXRJLTIKGBVSCRON", resourceCulture);
            }
        }
        
        internal static string TAKE_PHOTO {
            get {
                return ResourceManager.GetString("TAKE_PHOTO", resourceCulture);
            }
        }
        
        internal static string TASK_ADDTASKBTN {
            get {
                return ResourceManager.GetString("TASK_ADDTASKBTN", resourceCulture);
            }
        }
        
        internal static string TASK_CALENDARTAB {
            get {
                return ResourceManager.GetString("TASK_CALENDARTAB", resourceCulture);
            }
        }
        
        internal static string TASK_CANCEL_BTN_NO {
            get {
                return ResourceManager.GetString("TASK_CANCEL_BTN_NO", resourceCulture);
            }
        }
        
        internal static string TASK_CANCEL_BTN_YES {
            get {
                return ResourceManager.GetString("TASK_CANCEL_BTN_YES", resourceCulture);
            }
        }
        
        internal static string TASK_CANCELBTN {
            get {
                return ResourceManager.GetString("TASK_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string TASK_CATEGORY {
            get {
                return ResourceManager.GetString("TASK_CATEGORY", resourceCulture);
            }
        }
        
        internal static string TASK_CATEGORYREQUIRED {
            get {
                return ResourceManager.GetString("TASK_CATEGORYREQUIRED", resourceCulture);
            }
        }
        
        internal static string TASK_CHECKLISTTAB {
            get {
                return ResourceManager.GetString("TASK_CHECKLISTTAB", resourceCulture);
            }
        }
        
        internal static string TASK_COLUMNCATEGORY {
            get {
                return ResourceManager.GetString("TASK_COLUMNCATEGORY", resourceCulture);
            }
        }
        
        internal static string TASK_COLUMNCREATEDATE {
            get {
                return ResourceManager.GetString("TASK_COLUMNCREATEDATE", resourceCulture);
            }
        }
        
        internal static string TASK_COLUMNDUEDATE {
            get {
                return ResourceManager.GetString("TASK_COLUMNDUEDATE", resourceCulture);
            }
        }
        
        internal static string TASK_COLUMNNAME {
            get {
                return ResourceManager.GetString("TASK_COLUMNNAME", resourceCulture);
            }
        }
        
        internal static string TASK_COLUMNSTATUS {
            get {
                return ResourceManager.GetString("TASK_COLUMNSTATUS", resourceCulture);
            }
        }
        
        internal static string TASK_COMMENTS {
            get {
                return ResourceManager.GetString("TASK_COMMENTS", resourceCulture);
            }
        }
        
        internal static string TASK_COMPLETED {
            get {
                return ResourceManager.GetString("TASK_COMPLETED", resourceCulture);
            }
        }
        
        internal static string TASK_COMPLETEDCKB {
            get {
                return ResourceManager.GetString("TASK_COMPLETEDCKB", resourceCulture);
            }
        }
        
        internal static string TASK_COPMLETEDDATE {
            get {
                return ResourceManager.GetString("TASK_COPMLETEDDATE", resourceCulture);
            }
        }
        
        internal static string TASK_COPMLETEDDATEREQUIRED {
            get {
                return ResourceManager.GetString("TASK_COPMLETEDDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string TASK_CREATEDATE {
            get {
                return ResourceManager.GetString("TASK_CREATEDATE", resourceCulture);
            }
        }
        
        internal static string TASK_CREATETITLE {
            get {
                return ResourceManager.GetString("TASK_CREATETITLE", resourceCulture);
            }
        }
        
        internal static string TASK_DELETEBTN {
            get {
                return ResourceManager.GetString("TASK_DELETEBTN", resourceCulture);
            }
        }
        
        internal static string TASK_DELETEDLG {
            get {
                return ResourceManager.GetString("TASK_DELETEDLG", resourceCulture);
            }
        }
        
        internal static string TASK_DESCRIPTION {
            get {
                return ResourceManager.GetString("TASK_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string TASK_DESCRIPTIONREQUIRED {
            get {
                return ResourceManager.GetString("TASK_DESCRIPTIONREQUIRED", resourceCulture);
            }
        }
        
        internal static string TASK_DETAILSTITLE {
            get {
                return ResourceManager.GetString("TASK_DETAILSTITLE", resourceCulture);
            }
        }
        
        internal static string TASK_DUE {
            get {
                return ResourceManager.GetString("TASK_DUE", resourceCulture);
            }
        }
        
        internal static string TASK_DUEDATE {
            get {
                return ResourceManager.GetString("TASK_DUEDATE", resourceCulture);
            }
        }
        
        internal static string TASK_DUEDATEREQUIRED {
            get {
                return ResourceManager.GetString("TASK_DUEDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string TASK_EDITBTN {
            get {
                return ResourceManager.GetString("TASK_EDITBTN", resourceCulture);
            }
        }
        
        internal static string TASK_EDITTITLE {
            get {
                return ResourceManager.GetString("TASK_EDITTITLE", resourceCulture);
            }
        }
        
        internal static string TASK_EXPIREDST {
            get {
                return ResourceManager.GetString("TASK_EXPIREDST", resourceCulture);
            }
        }
        
        internal static string TASK_FROM {
            get {
                return ResourceManager.GetString("TASK_FROM", resourceCulture);
            }
        }
        
        internal static string TASK_LISTTAB {
            get {
                return ResourceManager.GetString("TASK_LISTTAB", resourceCulture);
            }
        }
        
        internal static string TASK_MAXLENGTH150 {
            get {
                return ResourceManager.GetString("TASK_MAXLENGTH150", resourceCulture);
            }
        }
        
        internal static string TASK_MAXLENGTH200 {
            get {
                return ResourceManager.GetString("TASK_MAXLENGTH200", resourceCulture);
            }
        }
        
        internal static string TASK_MAXLENGTH50 {
            get {
                return ResourceManager.GetString("TASK_MAXLENGTH50", resourceCulture);
            }
        }
        
        internal static string TASK_MAXLENGTH6500 {
            get {
                return ResourceManager.GetString("TASK_MAXLENGTH6500", resourceCulture);
            }
        }
        
        internal static string TASK_NAME {
            get {
                return ResourceManager.GetString("TASK_NAME", resourceCulture);
            }
        }
        
        internal static string TASK_NAMEREQUIRED {
            get {
                return ResourceManager.GetString("TASK_NAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string TASK_NEWST {
            get {
                return ResourceManager.GetString("TASK_NEWST", resourceCulture);
            }
        }
        
        internal static string TASK_NONFUTUREDATE {
            get {
                return ResourceManager.GetString("TASK_NONFUTUREDATE", resourceCulture);
            }
        }
        
        internal static string TASK_OKBTN {
            get {
                return ResourceManager.GetString("TASK_OKBTN", resourceCulture);
            }
        }
        
        internal static string TASK_SAVEBTN {
            get {
                return ResourceManager.GetString("TASK_SAVEBTN", resourceCulture);
            }
        }
        
        internal static string TASK_STATUS {
            get {
                return ResourceManager.GetString("TASK_STATUS", resourceCulture);
            }
        }
        
        internal static string TASK_STATUSCOMPLETED {
            get {
                return ResourceManager.GetString("TASK_STATUSCOMPLETED", resourceCulture);
            }
        }
        
        internal static string TASK_STATUSINCOMPLETE {
            get {
                return ResourceManager.GetString("TASK_STATUSINCOMPLETE", resourceCulture);
            }
        }
        
        internal static string TASK_TASKBTN {
            get {
                return ResourceManager.GetString("TASK_TASKBTN", resourceCulture);
            }
        }
        
        internal static string TASK_TASKSTAB {
            get {
                return ResourceManager.GetString("TASK_TASKSTAB", resourceCulture);
            }
        }
        
        internal static string TASK_TIMELINETAB {
            get {
                return ResourceManager.GetString("TASK_TIMELINETAB", resourceCulture);
            }
        }
        
        internal static string TASK_TO {
            get {
                return ResourceManager.GetString("TASK_TO", resourceCulture);
            }
        }
        
        internal static string TASK_WEEKOF {
            get {
                return ResourceManager.GetString("TASK_WEEKOF", resourceCulture);
            }
        }
        
        internal static string TDRA_SHORT_NAME {
            get {
                return ResourceManager.GetString("TDRA_SHORT_NAME", resourceCulture);
            }
        }
        
        internal static string TEBKGOARPTGDAREX {
            get {
                return ResourceManager.GetString("TEBKGOARPTGDAREX", resourceCulture);
            }
        }
        
        internal static string TEXT_BASIC_ILM {
            get {
                return ResourceManager.GetString("TEXT_BASIC_ILM", resourceCulture);
            }
        }
        
        internal static string TEXT_BOARDING {
            get {
                return ResourceManager.GetString("TEXT_BOARDING", resourceCulture);
            }
        }
        
        internal static string TEXT_CLEAN {
            get {
                return ResourceManager.GetString("TEXT_CLEAN", resourceCulture);
            }
        }
        
        internal static string TEXT_COMMERCIAL {
            get {
                return ResourceManager.GetString("TEXT_COMMERCIAL", resourceCulture);
            }
        }
        
        internal static string TEXT_DATES {
            get {
                return ResourceManager.GetString("TEXT_DATES", resourceCulture);
            }
        }
        
        internal static string TEXT_HGE_REPORT {
            get {
                return ResourceManager.GetString("TEXT_HGE_REPORT", resourceCulture);
            }
        }
        
        internal static string TEXT_INTERIM_MEAL_LOGGING {
            get {
                return ResourceManager.GetString("TEXT_INTERIM_MEAL_LOGGING", resourceCulture);
            }
        }
        
        internal static string TEXT_LEAVE_FOR_DESTINATION {
            get {
                return ResourceManager.GetString("TEXT_LEAVE_FOR_DESTINATION", resourceCulture);
            }
        }
        
        internal static string TEXT_LOAD {
            get {
                return ResourceManager.GetString("TEXT_LOAD", resourceCulture);
            }
        }
        
        internal static string TEXT_LOT_SIZE {
            get {
                return ResourceManager.GetString("TEXT_LOT_SIZE", resourceCulture);
            }
        }
        
        internal static string TEXT_MOVE_TIMELINE {
            get {
                return ResourceManager.GetString("TEXT_MOVE_TIMELINE", resourceCulture);
            }
        }
        
        internal static string TEXT_PACK {
            get {
                return ResourceManager.GetString("TEXT_PACK", resourceCulture);
            }
        }
        
        internal static string TEXT_PLEASE_ATTACHE_HGE_REPORT {
            get {
                return ResourceManager.GetString("TEXT_PLEASE_ATTACHE_HGE_REPORT", resourceCulture);
            }
        }
        
        internal static string TEXT_PRIVATE {
            get {
                return ResourceManager.GetString("TEXT_PRIVATE", resourceCulture);
            }
        }
        
        internal static string TEXT_RENT {
            get {
                return ResourceManager.GetString("TEXT_RENT", resourceCulture);
            }
        }
        
        internal static string TEXT_REQUIRED {
            get {
                return ResourceManager.GetString("TEXT_REQUIRED", resourceCulture);
            }
        }
        
        internal static string TEXT_SHIPMENT {
            get {
                return ResourceManager.GetString("TEXT_SHIPMENT", resourceCulture);
            }
        }
        
        internal static string TEXT_START_DATE {
            get {
                return ResourceManager.GetString("TEXT_START_DATE", resourceCulture);
            }
        }
        
        internal static string TEXT_SUMMARY {
            get {
                return ResourceManager.GetString("TEXT_SUMMARY", resourceCulture);
            }
        }
        
        internal static string TEXT_TRAVEL_NEW_LOCATION {
            get {
                return ResourceManager.GetString("TEXT_TRAVEL_NEW_LOCATION", resourceCulture);
            }
        }
        
        internal static string TEXT_UNDECIDED {
            get {
                return ResourceManager.GetString("TEXT_UNDECIDED", resourceCulture);
            }
        }
        
        internal static string TEXT_UNLOAD {
            get {
                return ResourceManager.GetString("TEXT_UNLOAD", resourceCulture);
            }
        }
        
        internal static string TEXT_UNPACK {
            get {
                return ResourceManager.GetString("TEXT_UNPACK", resourceCulture);
            }
        }
        
        internal static string TEXT_YOU_SELECTED_NO {
            get {
                return ResourceManager.GetString("TEXT_YOU_SELECTED_NO", resourceCulture);
            }
        }
        
        internal static string TEXT_YOU_SELECTED_TRANSPORTATION {
            get {
                return ResourceManager.GetString("TEXT_YOU_SELECTED_TRANSPORTATION", resourceCulture);
            }
        }
        
        internal static string TEXT_YOU_SELECTED_YES_ADDITIONAL_DAY {
            get {
                return ResourceManager.GetString("TEXT_YOU_SELECTED_YES_ADDITIONAL_DAY", resourceCulture);
            }
        }
        
        internal static string TEXT_YOU_SELECTED_YES_PROVIDE_LTS {
            get {
                return ResourceManager.GetString("TEXT_YOU_SELECTED_YES_PROVIDE_LTS", resourceCulture);
            }
        }
        
        internal static string THIS_CLAIM_OVER_EXPENSE {
            get {
                return ResourceManager.GetString("THIS_CLAIM_OVER_EXPENSE", resourceCulture);
            }
        }
        
        internal static string THRJEGCTPEJIYYPC {
            get {
                return ResourceManager.GetString("THRJEGCTPEJIYYPC", resourceCulture);
            }
        }
        
        internal static string TITLE_AGREE_TRANSPORTATOIN {
            get {
                return ResourceManager.GetString("TITLE_AGREE_TRANSPORTATOIN", resourceCulture);
            }
        }
        
        internal static string TITLE_AIRLINE {
            get {
                return ResourceManager.GetString("TITLE_AIRLINE", resourceCulture);
            }
        }
        
        internal static string TITLE_ALLERM {
            get {
                return ResourceManager.GetString("TITLE_ALLERM", resourceCulture);
            }
        }
        
        internal static string TITLE_CABLE_SETEILLITE {
            get {
                return ResourceManager.GetString("TITLE_CABLE_SETEILLITE", resourceCulture);
            }
        }
        
        internal static string TITLE_CHANGE_ADDRESS {
            get {
                return ResourceManager.GetString("TITLE_CHANGE_ADDRESS", resourceCulture);
            }
        }
        
        internal static string TITLE_CHECK_IN {
            get {
                return ResourceManager.GetString("TITLE_CHECK_IN", resourceCulture);
            }
        }
        
        internal static string TITLE_CHECK_OUT {
            get {
                return ResourceManager.GetString("TITLE_CHECK_OUT", resourceCulture);
            }
        }
        
        internal static string TITLE_COMMERCIAL_DEPENDANT_CARE {
            get {
                return ResourceManager.GetString("TITLE_COMMERCIAL_DEPENDANT_CARE", resourceCulture);
            }
        }
        
        internal static string TITLE_CRATING_CHARGES {
            get {
                return ResourceManager.GetString("TITLE_CRATING_CHARGES", resourceCulture);
            }
        }
        
        internal static string TITLE_CREDIT_VERIFICATION {
            get {
                return ResourceManager.GetString("TITLE_CREDIT_VERIFICATION", resourceCulture);
            }
        }
        
        internal static string TITLE_CURRENCY_EXCHANGE_FEE {
            get {
                return ResourceManager.GetString("TITLE_CURRENCY_EXCHANGE_FEE", resourceCulture);
            }
        }
        
        internal static string TITLE_CV_RESUME {
            get {
                return ResourceManager.GetString("TITLE_CV_RESUME", resourceCulture);
            }
        }
        
        internal static string TITLE_DEPENTANT_SEPARATE_ROOM {
            get {
                return ResourceManager.GetString("TITLE_DEPENTANT_SEPARATE_ROOM", resourceCulture);
            }
        }
        
        internal static string TITLE_DEST_LEASE_START_DATE {
            get {
                return ResourceManager.GetString("TITLE_DEST_LEASE_START_DATE", resourceCulture);
            }
        }
        
        internal static string TITLE_DRIVER_LICENSE {
            get {
                return ResourceManager.GetString("TITLE_DRIVER_LICENSE", resourceCulture);
            }
        }
        
        internal static string TITLE_DRIVING_RECORD {
            get {
                return ResourceManager.GetString("TITLE_DRIVING_RECORD", resourceCulture);
            }
        }
        
        internal static string TITLE_ELECTRICAL_CONNECT {
            get {
                return ResourceManager.GetString("TITLE_ELECTRICAL_CONNECT", resourceCulture);
            }
        }
        
        internal static string TITLE_FOREIGN_COST {
            get {
                return ResourceManager.GetString("TITLE_FOREIGN_COST", resourceCulture);
            }
        }
        
        internal static string TITLE_GAS_CONNECT {
            get {
                return ResourceManager.GetString("TITLE_GAS_CONNECT", resourceCulture);
            }
        }
        
        internal static string TITLE_HOME_INSP_BUIL_STRUC {
            get {
                return ResourceManager.GetString("TITLE_HOME_INSP_BUIL_STRUC", resourceCulture);
            }
        }
        
        internal static string TITLE_HOME_SALE_CLAIM_SUMMARY {
            get {
                return ResourceManager.GetString("TITLE_HOME_SALE_CLAIM_SUMMARY", resourceCulture);
            }
        }
        
        internal static string TITLE_HOT_TUBE {
            get {
                return ResourceManager.GetString("TITLE_HOT_TUBE", resourceCulture);
            }
        }
        
        internal static string TITLE_HYDRO_CONENCT {
            get {
                return ResourceManager.GetString("TITLE_HYDRO_CONENCT", resourceCulture);
            }
        }
        
        internal static string TITLE_I_DID_NOT_USE {
            get {
                return ResourceManager.GetString("TITLE_I_DID_NOT_USE", resourceCulture);
            }
        }
        
        internal static string TITLE_INSURANCE_RECEIPTS {
            get {
                return ResourceManager.GetString("TITLE_INSURANCE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string TITLE_INTERNATIONAL_DRIVING_LICENSE {
            get {
                return ResourceManager.GetString("TITLE_INTERNATIONAL_DRIVING_LICENSE", resourceCulture);
            }
        }
        
        internal static string TITLE_INTERNET_CONNECT {
            get {
                return ResourceManager.GetString("TITLE_INTERNET_CONNECT", resourceCulture);
            }
        }
        
        internal static string TITLE_LEASE_LIABILITY {
            get {
                return ResourceManager.GetString("TITLE_LEASE_LIABILITY", resourceCulture);
            }
        }
        
        internal static string TITLE_LETTER_COMPLIANCE {
            get {
                return ResourceManager.GetString("TITLE_LETTER_COMPLIANCE", resourceCulture);
            }
        }
        
        internal static string TITLE_LOGGIN_NUMBER {
            get {
                return ResourceManager.GetString("TITLE_LOGGIN_NUMBER", resourceCulture);
            }
        }
        
        internal static string TITLE_LOGGING_DEPENDANT {
            get {
                return ResourceManager.GetString("TITLE_LOGGING_DEPENDANT", resourceCulture);
            }
        }
        
        internal static string TITLE_LOSS_EXCHANGE {
            get {
                return ResourceManager.GetString("TITLE_LOSS_EXCHANGE", resourceCulture);
            }
        }
        
        internal static string TITLE_LOSS_ON_EXCHANGE {
            get {
                return ResourceManager.GetString("TITLE_LOSS_ON_EXCHANGE", resourceCulture);
            }
        }
        
        internal static string TITLE_MEALS_INCIDENTS {
            get {
                return ResourceManager.GetString("TITLE_MEALS_INCIDENTS", resourceCulture);
            }
        }
        
        internal static string TITLE_MEDICAL_EXAM {
            get {
                return ResourceManager.GetString("TITLE_MEDICAL_EXAM", resourceCulture);
            }
        }
        
        internal static string TITLE_MIBILE_PAD {
            get {
                return ResourceManager.GetString("TITLE_MIBILE_PAD", resourceCulture);
            }
        }
        
        internal static string TITLE_MORTGAGE_DISCHARGE {
            get {
                return ResourceManager.GetString("TITLE_MORTGAGE_DISCHARGE", resourceCulture);
            }
        }
        
        internal static string TITLE_MORTGAGE_INTEREST {
            get {
                return ResourceManager.GetString("TITLE_MORTGAGE_INTEREST", resourceCulture);
            }
        }
        
        internal static string TITLE_NON_COMMERCIAL {
            get {
                return ResourceManager.GetString("TITLE_NON_COMMERCIAL", resourceCulture);
            }
        }
        
        internal static string TITLE_OTHER_HOME_PURCHASE {
            get {
                return ResourceManager.GetString("TITLE_OTHER_HOME_PURCHASE", resourceCulture);
            }
        }
        
        internal static string TITLE_OTHER_INFORMATION {
            get {
                return ResourceManager.GetString("TITLE_OTHER_INFORMATION", resourceCulture);
            }
        }
        
        internal static string TITLE_OTHER_TRANSPORTATION {
            get {
                return ResourceManager.GetString("TITLE_OTHER_TRANSPORTATION", resourceCulture);
            }
        }
        
        internal static string TITLE_PASSPORT_PHOTO {
            get {
                return ResourceManager.GetString("TITLE_PASSPORT_PHOTO", resourceCulture);
            }
        }
        
        internal static string TITLE_PERSONAL_MOTOR {
            get {
                return ResourceManager.GetString("TITLE_PERSONAL_MOTOR", resourceCulture);
            }
        }
        
        internal static string TITLE_PERSONAL_MOTOR_ACR {
            get {
                return ResourceManager.GetString("TITLE_PERSONAL_MOTOR_ACR", resourceCulture);
            }
        }
        
        internal static string TITLE_PMV_COMERCIAL {
            get {
                return ResourceManager.GetString("TITLE_PMV_COMERCIAL", resourceCulture);
            }
        }
        
        internal static string TITLE_PMV_MODIFICATION {
            get {
                return ResourceManager.GetString("TITLE_PMV_MODIFICATION", resourceCulture);
            }
        }
        
        internal static string TITLE_PMV_PREPARATION {
            get {
                return ResourceManager.GetString("TITLE_PMV_PREPARATION", resourceCulture);
            }
        }
        
        internal static string TITLE_PROPERTY_INSURANCE {
            get {
                return ResourceManager.GetString("TITLE_PROPERTY_INSURANCE", resourceCulture);
            }
        }
        
        internal static string TITLE_PROPERTY_MAINTANANCE {
            get {
                return ResourceManager.GetString("TITLE_PROPERTY_MAINTANANCE", resourceCulture);
            }
        }
        
        internal static string TITLE_PUBLIC_TRANSPORT {
            get {
                return ResourceManager.GetString("TITLE_PUBLIC_TRANSPORT", resourceCulture);
            }
        }
        
        internal static string TITLE_RENT_IN_ADVANCE {
            get {
                return ResourceManager.GetString("TITLE_RENT_IN_ADVANCE", resourceCulture);
            }
        }
        
        internal static string TITLE_RENTAL_INSPECTOIN {
            get {
                return ResourceManager.GetString("TITLE_RENTAL_INSPECTOIN", resourceCulture);
            }
        }
        
        internal static string TITLE_RETURN_TRIP_ASSIST {
            get {
                return ResourceManager.GetString("TITLE_RETURN_TRIP_ASSIST", resourceCulture);
            }
        }
        
        internal static string TITLE_RODON {
            get {
                return ResourceManager.GetString("TITLE_RODON", resourceCulture);
            }
        }
        
        internal static string TITLE_SELECT_ADDITIONAL_TRANSPORTATION_FEE {
            get {
                return ResourceManager.GetString("TITLE_SELECT_ADDITIONAL_TRANSPORTATION_FEE", resourceCulture);
            }
        }
        
        internal static string TITLE_SHIPMENT_PETS {
            get {
                return ResourceManager.GetString("TITLE_SHIPMENT_PETS", resourceCulture);
            }
        }
        
        internal static string TITLE_SHIPMENT_VEHICLE {
            get {
                return ResourceManager.GetString("TITLE_SHIPMENT_VEHICLE", resourceCulture);
            }
        }
        
        internal static string TITLE_SHIPMNT_VEHICLE {
            get {
                return ResourceManager.GetString("TITLE_SHIPMNT_VEHICLE", resourceCulture);
            }
        }
        
        internal static string TITLE_SIT_COST {
            get {
                return ResourceManager.GetString("TITLE_SIT_COST", resourceCulture);
            }
        }
        
        internal static string TITLE_SOMETHIG_WRONG {
            get {
                return ResourceManager.GetString("TITLE_SOMETHIG_WRONG", resourceCulture);
            }
        }
        
        internal static string TITLE_SPOUSAL_EMPLOYMNT {
            get {
                return ResourceManager.GetString("TITLE_SPOUSAL_EMPLOYMNT", resourceCulture);
            }
        }
        
        internal static string TITLE_SPOUSE_DETAILS {
            get {
                return ResourceManager.GetString("TITLE_SPOUSE_DETAILS", resourceCulture);
            }
        }
        
        internal static string TITLE_SUNDRY_SPECIALIZED {
            get {
                return ResourceManager.GetString("TITLE_SUNDRY_SPECIALIZED", resourceCulture);
            }
        }
        
        internal static string TITLE_TAXES_PROPERTY {
            get {
                return ResourceManager.GetString("TITLE_TAXES_PROPERTY", resourceCulture);
            }
        }
        
        internal static string TITLE_TELE_CONNECT {
            get {
                return ResourceManager.GetString("TITLE_TELE_CONNECT", resourceCulture);
            }
        }
        
        internal static string TITLE_THIRD_PARTY {
            get {
                return ResourceManager.GetString("TITLE_THIRD_PARTY", resourceCulture);
            }
        }
        
        internal static string TITLE_TRANSMITTAL_FILES {
            get {
                return ResourceManager.GetString("TITLE_TRANSMITTAL_FILES", resourceCulture);
            }
        }
        
        internal static string TITLE_TRAVEL_DEPOT {
            get {
                return ResourceManager.GetString("TITLE_TRAVEL_DEPOT", resourceCulture);
            }
        }
        
        internal static string TITLE_TRAVEL_EXPENSES {
            get {
                return ResourceManager.GetString("TITLE_TRAVEL_EXPENSES", resourceCulture);
            }
        }
        
        internal static string TITLE_TRAVEL_OBTAINING {
            get {
                return ResourceManager.GetString("TITLE_TRAVEL_OBTAINING", resourceCulture);
            }
        }
        
        internal static string TITLE_US_FEDERAL {
            get {
                return ResourceManager.GetString("TITLE_US_FEDERAL", resourceCulture);
            }
        }
        
        internal static string TITLE_UTILITIES {
            get {
                return ResourceManager.GetString("TITLE_UTILITIES", resourceCulture);
            }
        }
        
        internal static string TITLE_VEHICLE_REGISTRATION {
            get {
                return ResourceManager.GetString("TITLE_VEHICLE_REGISTRATION", resourceCulture);
            }
        }
        
        internal static string TITLE_VISA_EXPENSE {
            get {
                return ResourceManager.GetString("TITLE_VISA_EXPENSE", resourceCulture);
            }
        }
        
        internal static string TITLE_WATTER_CONNECT {
            get {
                return ResourceManager.GetString("TITLE_WATTER_CONNECT", resourceCulture);
            }
        }
        
        internal static string TITLE_WHAT_TYPE_COMMERCIAL_CARRIER {
            get {
                return ResourceManager.GetString("TITLE_WHAT_TYPE_COMMERCIAL_CARRIER", resourceCulture);
            }
        }
        
        internal static string TITLE_WHAT_TYPE_DEPEND {
            get {
                return ResourceManager.GetString("TITLE_WHAT_TYPE_DEPEND", resourceCulture);
            }
        }
        
        internal static string TITLE_WOOD_BASEMENT {
            get {
                return ResourceManager.GetString("TITLE_WOOD_BASEMENT", resourceCulture);
            }
        }
        
        internal static string TIYMRHCDCXCRMYGR {
            get {
                return ResourceManager.GetString("TIYMRHCDCXCRMYGR", resourceCulture);
            }
        }
        
        internal static string TMEKAPISCAOAXCKT {
            get {
                return ResourceManager.GetString("TMEKAPISCAOAXCKT", resourceCulture);
            }
        }
        
        internal static string TO {
            get {
                return ResourceManager.GetString("TO", resourceCulture);
            }
        }
        
        internal static string TOPNOTIFICATIONS_NOTIFICATIONS {
            get {
                return ResourceManager.GetString("TOPNOTIFICATIONS_NOTIFICATIONS", resourceCulture);
            }
        }
        
        internal static string TOPNOTIFICATIONS_TASKS {
            get {
                return ResourceManager.GetString("TOPNOTIFICATIONS_TASKS", resourceCulture);
            }
        }
        
        internal static string TOTAL_INTEREST_OCCURED {
            get {
                return ResourceManager.GetString("TOTAL_INTEREST_OCCURED", resourceCulture);
            }
        }
        
        internal static string TOTAL_PAYABLE_AMOUNT {
            get {
                return ResourceManager.GetString("TOTAL_PAYABLE_AMOUNT", resourceCulture);
            }
        }
        
        internal static string TPSP_TEXT {
            get {
                return ResourceManager.GetString("TPSP_TEXT", resourceCulture);
            }
        }
        
        internal static string TQMWGJSXNKWCXGVU {
            get {
                return ResourceManager.GetString("TQMWGJSXNKWCXGVU", resourceCulture);
            }
        }
        
        internal static string TRANSACTION_TYPE {
            get {
                return ResourceManager.GetString("TRANSACTION_TYPE", resourceCulture);
            }
        }
        
        internal static string TRANSFER_MED {
            get {
                return ResourceManager.GetString("TRANSFER_MED", resourceCulture);
            }
        }
        
        internal static string TRANSFER_MEDICAL_DENTAL {
            get {
                return ResourceManager.GetString("TRANSFER_MEDICAL_DENTAL", resourceCulture);
            }
        }
        
        internal static string TRAVEL_MEDICAL_DENTAL {
            get {
                return ResourceManager.GetString("TRAVEL_MEDICAL_DENTAL", resourceCulture);
            }
        }
        
        internal static string TRAVEL_START_DATE_3_DAYS_LESS {
            get {
                return ResourceManager.GetString("TRAVEL_START_DATE_3_DAYS_LESS", resourceCulture);
            }
        }
        
        internal static string TRAVEL_TIN_TOOLTIP {
            get {
                return ResourceManager.GetString("TRAVEL_TIN_TOOLTIP", resourceCulture);
            }
        }
    }
}
