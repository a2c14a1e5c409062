namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings {
        
        internal static string TRIP_BOOKEDSTATUS {
            get {
                return ResourceManager.GetString("TRIP_BOOKEDSTATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_CANCEL_REQUEST_SENT_STATUS {
            get {
                return ResourceManager.GetString("TRIP_CANCEL_REQUEST_SENT_STATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_CANCELBTN {
            get {
                return ResourceManager.GetString("TRIP_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string TRIP_CANCELDLG {
            get {
                return ResourceManager.GetString("TRIP_CANCELDLG", resourceCulture);
            }
        }
        
        internal static string TRIP_CANCELLED_STATUS {
            get {
                return ResourceManager.GetString("TRIP_CANCELLED_STATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_CANNOTCHANGEDLG {
            get {
                return ResourceManager.GetString("TRIP_CANNOTCHANGEDLG", resourceCulture);
            }
        }
        
        internal static string TRIP_CARRENTALDEST {
            get {
                return ResourceManager.GetString("TRIP_CARRENTALDEST", resourceCulture);
            }
        }
        
        internal static string TRIP_CARRENTALSIZE {
            get {
                return ResourceManager.GetString("TRIP_CARRENTALSIZE", resourceCulture);
            }
        }
        
        internal static string TRIP_CHILD_TITLE {
            get {
                return ResourceManager.GetString("TRIP_CHILD_TITLE", resourceCulture);
            }
        }
        
        internal static string TRIP_COLUMNACTIONS {
            get {
                return ResourceManager.GetString("TRIP_COLUMNACTIONS", resourceCulture);
            }
        }
        
        internal static string TRIP_COLUMNBOOKING {
            get {
                return ResourceManager.GetString("TRIP_COLUMNBOOKING", resourceCulture);
            }
        }
        
        internal static string TRIP_COLUMNDEPARTURE {
            get {
                return ResourceManager.GetString("TRIP_COLUMNDEPARTURE", resourceCulture);
            }
        }
        
        internal static string TRIP_COLUMNRETURN {
            get {
                return ResourceManager.GetString("TRIP_COLUMNRETURN", resourceCulture);
            }
        }
        
        internal static string TRIP_COLUMNSTATUS {
            get {
                return ResourceManager.GetString("TRIP_COLUMNSTATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_COLUMNTRIPTYPE {
            get {
                return ResourceManager.GetString("TRIP_COLUMNTRIPTYPE", resourceCulture);
            }
        }
        
        internal static string TRIP_CREATETITLE {
            get {
                return ResourceManager.GetString("TRIP_CREATETITLE", resourceCulture);
            }
        }
        
        internal static string TRIP_CURRENT_STATUS_ACTIVE {
            get {
                return ResourceManager.GetString("TRIP_CURRENT_STATUS_ACTIVE", resourceCulture);
            }
        }
        
        internal static string TRIP_CURRENT_STATUS_EDITED {
            get {
                return ResourceManager.GetString("TRIP_CURRENT_STATUS_EDITED", resourceCulture);
            }
        }
        
        internal static string TRIP_CURRENT_STATUS_LATEST {
            get {
                return ResourceManager.GetString("TRIP_CURRENT_STATUS_LATEST", resourceCulture);
            }
        }
        
        internal static string TRIP_CURRENT_STATUS_ORIGINAL {
            get {
                return ResourceManager.GetString("TRIP_CURRENT_STATUS_ORIGINAL", resourceCulture);
            }
        }
        
        internal static string TRIP_DELETEBTN {
            get {
                return ResourceManager.GetString("TRIP_DELETEBTN", resourceCulture);
            }
        }
        
        internal static string TRIP_DELETEDLG {
            get {
                return ResourceManager.GetString("TRIP_DELETEDLG", resourceCulture);
            }
        }
        
        internal static string TRIP_DEPARTCITY {
            get {
                return ResourceManager.GetString("TRIP_DEPARTCITY", resourceCulture);
            }
        }
        
        internal static string TRIP_DEPARTCITYREQUIRED {
            get {
                return ResourceManager.GetString("TRIP_DEPARTCITYREQUIRED", resourceCulture);
            }
        }
        
        internal static string TRIP_DEPARTDATE {
            get {
                return ResourceManager.GetString("TRIP_DEPARTDATE", resourceCulture);
            }
        }
        
        internal static string TRIP_DEPARTDATEGREATER {
            get {
                return ResourceManager.GetString("TRIP_DEPARTDATEGREATER", resourceCulture);
            }
        }
        
        internal static string TRIP_DEPARTDATEREQUIRED {
            get {
                return ResourceManager.GetString("TRIP_DEPARTDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string TRIP_DESIREDAIRPORT {
            get {
                return ResourceManager.GetString("TRIP_DESIREDAIRPORT", resourceCulture);
            }
        }
        
        internal static string TRIP_DESIREDAIRPORT_DESTINATION {
            get {
                return ResourceManager.GetString("TRIP_DESIREDAIRPORT_DESTINATION", resourceCulture);
            }
        }
        
        internal static string TRIP_DESIREDAIRPORTTOOLTIP {
            get {
                return ResourceManager.GetString("TRIP_DESIREDAIRPORTTOOLTIP", resourceCulture);
            }
        }
        
        internal static string TRIP_DESTCITY {
            get {
                return ResourceManager.GetString("TRIP_DESTCITY", resourceCulture);
            }
        }
        
        internal static string TRIP_DESTCITYREQUIRED {
            get {
                return ResourceManager.GetString("TRIP_DESTCITYREQUIRED", resourceCulture);
            }
        }
        
        internal static string TRIP_DETAILSTITLE {
            get {
                return ResourceManager.GetString("TRIP_DETAILSTITLE", resourceCulture);
            }
        }
        
        internal static string TRIP_DRAFTSTATUS {
            get {
                return ResourceManager.GetString("TRIP_DRAFTSTATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_DYNAMICFIEDSLOAD {
            get {
                return ResourceManager.GetString("TRIP_DYNAMICFIEDSLOAD", resourceCulture);
            }
        }
        
        internal static string TRIP_EDIT_INFO_DIALOG {
            get {
                return ResourceManager.GetString("TRIP_EDIT_INFO_DIALOG", resourceCulture);
            }
        }
        
        internal static string TRIP_EDIT_INFO_DIALOG_POLICY_V2 {
            get {
                return ResourceManager.GetString("TRIP_EDIT_INFO_DIALOG_POLICY_V2", resourceCulture);
            }
        }
        
        internal static string TRIP_EDITBTN {
            get {
                return ResourceManager.GetString("TRIP_EDITBTN", resourceCulture);
            }
        }
        
        internal static string TRIP_EDITTITLE {
            get {
                return ResourceManager.GetString("TRIP_EDITTITLE", resourceCulture);
            }
        }
        
        internal static string TRIP_GENERALTITLE {
            get {
                return ResourceManager.GetString("TRIP_GENERALTITLE", resourceCulture);
            }
        }
        
        internal static string TRIP_INSTRUCTIONS {
            get {
                return ResourceManager.GetString("TRIP_INSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string TRIP_MAXLENGTH1000 {
            get {
                return ResourceManager.GetString("TRIP_MAXLENGTH1000", resourceCulture);
            }
        }
        
        internal static string TRIP_MAXLENGTH255 {
            get {
                return ResourceManager.GetString("TRIP_MAXLENGTH255", resourceCulture);
            }
        }
        
        internal static string TRIP_MODEOFTRAVEL {
            get {
                return ResourceManager.GetString("TRIP_MODEOFTRAVEL", resourceCulture);
            }
        }
        
        internal static string TRIP_MODEOFTRAVELREQUIRED {
            get {
                return ResourceManager.GetString("TRIP_MODEOFTRAVELREQUIRED", resourceCulture);
            }
        }
        
        internal static string TRIP_MODEOFTRAVELTOOLTIP {
            get {
                return ResourceManager.GetString("TRIP_MODEOFTRAVELTOOLTIP", resourceCulture);
            }
        }
        
        internal static string TRIP_PREFDEPARTTIME {
            get {
                return ResourceManager.GetString("TRIP_PREFDEPARTTIME", resourceCulture);
            }
        }
        
        internal static string TRIP_PREFDEPARTTIMETOOLTIP {
            get {
                return ResourceManager.GetString("TRIP_PREFDEPARTTIMETOOLTIP", resourceCulture);
            }
        }
        
        internal static string TRIP_PREFRETURNTIME {
            get {
                return ResourceManager.GetString("TRIP_PREFRETURNTIME", resourceCulture);
            }
        }
        
        internal static string TRIP_PREFRETURNTIMETOOLTIP {
            get {
                return ResourceManager.GetString("TRIP_PREFRETURNTIMETOOLTIP", resourceCulture);
            }
        }
        
        internal static string TRIP_PROCESSING_STATUS {
            get {
                return ResourceManager.GetString("TRIP_PROCESSING_STATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_RETURNDATE {
            get {
                return ResourceManager.GetString("TRIP_RETURNDATE", resourceCulture);
            }
        }
        
        internal static string TRIP_RETURNDATEREQUIRED {
            get {
                return ResourceManager.GetString("TRIP_RETURNDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string TRIP_RETURNEDSTATUS {
            get {
                return ResourceManager.GetString("TRIP_RETURNEDSTATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_SAVEBTN {
            get {
                return ResourceManager.GetString("TRIP_SAVEBTN", resourceCulture);
            }
        }
        
        internal static string TRIP_SELECTLEASTONETRAVELLER {
            get {
                return ResourceManager.GetString("TRIP_SELECTLEASTONETRAVELLER", resourceCulture);
            }
        }
        
        internal static string TRIP_STATUS {
            get {
                return ResourceManager.GetString("TRIP_STATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_SUBMITBTN {
            get {
                return ResourceManager.GetString("TRIP_SUBMITBTN", resourceCulture);
            }
        }
        
        internal static string TRIP_SUBMITDATE {
            get {
                return ResourceManager.GetString("TRIP_SUBMITDATE", resourceCulture);
            }
        }
        
        internal static string TRIP_SUBMITTED_CANEDIT_FALSE {
            get {
                return ResourceManager.GetString("TRIP_SUBMITTED_CANEDIT_FALSE", resourceCulture);
            }
        }
        
        internal static string TRIP_SUBMITTED_DATE_PAST {
            get {
                return ResourceManager.GetString("TRIP_SUBMITTED_DATE_PAST", resourceCulture);
            }
        }
        
        internal static string TRIP_SUBMITTEDHRGSTATUS {
            get {
                return ResourceManager.GetString("TRIP_SUBMITTEDHRGSTATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_SUBMITTEDSTATUS {
            get {
                return ResourceManager.GetString("TRIP_SUBMITTEDSTATUS", resourceCulture);
            }
        }
        
        internal static string TRIP_TIMEINVALID {
            get {
                return ResourceManager.GetString("TRIP_TIMEINVALID", resourceCulture);
            }
        }
        
        internal static string TRIP_TITLE {
            get {
                return ResourceManager.GetString("TRIP_TITLE", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPMODEOFTRAVELAIR {
            get {
                return ResourceManager.GetString("TRIP_TRIPMODEOFTRAVELAIR", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPMODEOFTRAVELCARRENTAL {
            get {
                return ResourceManager.GetString("TRIP_TRIPMODEOFTRAVELCARRENTAL", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPMODEOFTRAVELMARY {
            get {
                return ResourceManager.GetString("TRIP_TRIPMODEOFTRAVELMARY", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPMODEOFTRAVELTRAIN {
            get {
                return ResourceManager.GetString("TRIP_TRIPMODEOFTRAVELTRAIN", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPS_INFO_DIALOG {
            get {
                return ResourceManager.GetString("TRIP_TRIPS_INFO_DIALOG", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPS_INFO_DIALOG_POLICY_V2 {
            get {
                return ResourceManager.GetString("TRIP_TRIPS_INFO_DIALOG_POLICY_V2", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPSTITLE {
            get {
                return ResourceManager.GetString("TRIP_TRIPSTITLE", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPSVERBIAGE {
            get {
                return ResourceManager.GetString("TRIP_TRIPSVERBIAGE", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPTYPE {
            get {
                return ResourceManager.GetString("TRIP_TRIPTYPE", resourceCulture);
            }
        }
        
        internal static string TRIP_TRIPTYPEREQUIRED {
            get {
                return ResourceManager.GetString("TRIP_TRIPTYPEREQUIRED", resourceCulture);
            }
        }
        
        internal static string TRIP_UNCHECKED {
            get {
                return ResourceManager.GetString("TRIP_UNCHECKED", resourceCulture);
            }
        }
        
        internal static string TRIPS_PREFERRED_TIMES_AFTERNOON {
            get {
                return ResourceManager.GetString("TRIPS_PREFERRED_TIMES_AFTERNOON", resourceCulture);
            }
        }
        
        internal static string TRIPS_PREFERRED_TIMES_EVENING {
            get {
                return ResourceManager.GetString("TRIPS_PREFERRED_TIMES_EVENING", resourceCulture);
            }
        }
        
        internal static string TRIPS_PREFERRED_TIMES_MORNING {
            get {
                return ResourceManager.GetString("TRIPS_PREFERRED_TIMES_MORNING", resourceCulture);
            }
        }
        
        internal static string TWVQDSJXKCBGSEFS {
            get {
                return ResourceManager.GetString("TWVQDSJXKCBGSEFS", resourceCulture);
            }
        }
        
        internal static string ULYFHITMDXXDWJFI {
            get {
                return ResourceManager.GetString("ULYFHITMDXXDWJFI", resourceCulture);
            }
        }
        
        internal static string UOLBGIQLCXEJPIXH {
            get {
                return ResourceManager.GetString("UOLBGIQLCXEJPIXH", resourceCulture);
            }
        }
        
        internal static string UPLOAD_RECEIPT {
            get {
                return ResourceManager.GetString("UPLOAD_RECEIPT", resourceCulture);
            }
        }
        
        internal static string VALID_AMOUNT_REQUIRED {
            get {
                return ResourceManager.GetString("VALID_AMOUNT_REQUIRED", resourceCulture);
            }
        }
        
        internal static string VALID_CITY_REQUIRED {
            get {
                return ResourceManager.GetString("VALID_CITY_REQUIRED", resourceCulture);
            }
        }
        
        internal static string VALID_COUNTRY_REQUIRED {
            get {
                return ResourceManager.GetString("VALID_COUNTRY_REQUIRED", resourceCulture);
            }
        }
        
        internal static string VALID_SERVICE_PROVIDER_REQUIRED {
            get {
                return ResourceManager.GetString("VALID_SERVICE_PROVIDER_REQUIRED", resourceCulture);
            }
        }
        
        internal static string VALIDATION_ERROR {
            get {
                return ResourceManager.GetString("VALIDATION_ERROR", resourceCulture);
            }
        }
        
        internal static string VALUE_BETWEEN_0_100 {
            get {
                return ResourceManager.GetString("VALUE_BETWEEN_0_100", resourceCulture);
            }
        }
        
        internal static string VALUE_IS_REQUIRED {
            get {
                return ResourceManager.GetString("VALUE_IS_REQUIRED", resourceCulture);
            }
        }
        
        internal static string VALUE_MUSTBE_GREATER_THAN0 {
            get {
                return ResourceManager.GetString("VALUE_MUSTBE_GREATER_THAN0", resourceCulture);
            }
        }
        
        internal static string VALUE_REQUIRED_FIELD {
            get {
                return ResourceManager.GetString("VALUE_REQUIRED_FIELD", resourceCulture);
            }
        }
        
        internal static string VBNTELKDSIWPXXVG {
            get {
                return ResourceManager.GetString("VBNTELKDSIWPXXVG", resourceCulture);
            }
        }
        
        internal static string VCJWTMMLRDCKYDQI {
            get {
                return ResourceManager.GetString("VCJWTMMLRDCKYDQI", resourceCulture);
            }
        }
        
        internal static string VEHICLE_DOCUMENT_REGISTRATION {
            get {
                return ResourceManager.GetString("VEHICLE_DOCUMENT_REGISTRATION", resourceCulture);
            }
        }
        
        internal static string VEHICLE_PMV_SHIPPING {
            get {
                return ResourceManager.GetString("VEHICLE_PMV_SHIPPING", resourceCulture);
            }
        }
        
        internal static string VEHICLE_SAFETY_CERTIFICATE {
            get {
                return ResourceManager.GetString("VEHICLE_SAFETY_CERTIFICATE", resourceCulture);
            }
        }
        
        internal static string VGJGTXUTVXBCIHQY {
            get {
                return ResourceManager.GetString("VGJGTXUTVXBCIHQY", resourceCulture);
            }
        }
        
        internal static string VIP_PAGE_TITLE {
            get {
                return ResourceManager.GetString("VIP_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string VIVKHPXLEJVUPIIA {
            get {
                return ResourceManager.GetString("VIVKHPXLEJVUPIIA", resourceCulture);
            }
        }
        
        internal static string VJUMTNXFBQYUTQDU {
            get {
                return ResourceManager.GetString("VJUMTNXFBQYUTQDU", resourceCulture);
            }
        }
        
        internal static string VKLDYUGEGOOODSPD {
            get {
                return ResourceManager.GetString("VKLDYUGEGOOODSPD", resourceCulture);
            }
        }
        
        internal static string VPETLBREYRSYEUHN {
            get {
                return ResourceManager.GetString("VPETLBREYRSYEUHN", resourceCulture);
            }
        }
        
        internal static string VXTMSMOFMVWPEGSF {
            get {
                return ResourceManager.GetString("VXTMSMOFMVWPEGSF", resourceCulture);
            }
        }
        
        internal static string WE_ARE_EXPERINCING_TECHNICAL_ISSUE {
            get {
                return ResourceManager.GetString("WE_ARE_EXPERINCING_TECHNICAL_ISSUE", resourceCulture);
            }
        }
        
        internal static string WHAT_LOCAL_TRANSPORT_USE {
            get {
                return ResourceManager.GetString("WHAT_LOCAL_TRANSPORT_USE", resourceCulture);
            }
        }
        
        internal static string WHAT_MODE_DID_ONSITE {
            get {
                return ResourceManager.GetString("WHAT_MODE_DID_ONSITE", resourceCulture);
            }
        }
        
        internal static string WHAT_MODE_TRAN_EMPLOYMENT {
            get {
                return ResourceManager.GetString("WHAT_MODE_TRAN_EMPLOYMENT", resourceCulture);
            }
        }
        
        internal static string WHAT_MODE_TRANSPORTATION {
            get {
                return ResourceManager.GetString("WHAT_MODE_TRANSPORTATION", resourceCulture);
            }
        }
        
        internal static string WHAT_SERTIVE_DID_USE {
            get {
                return ResourceManager.GetString("WHAT_SERTIVE_DID_USE", resourceCulture);
            }
        }
        
        internal static string WHAT_SERVICES_DID_YOU_SEE {
            get {
                return ResourceManager.GetString("WHAT_SERVICES_DID_YOU_SEE", resourceCulture);
            }
        }
        
        internal static string WHEN_YOU_GOTO_SECTION {
            get {
                return ResourceManager.GetString("WHEN_YOU_GOTO_SECTION", resourceCulture);
            }
        }
        
        internal static string WHO_ATTENDS_CALL {
            get {
                return ResourceManager.GetString("WHO_ATTENDS_CALL", resourceCulture);
            }
        }
        
        internal static string WILL_THIRD_PARTY_TPSP {
            get {
                return ResourceManager.GetString("WILL_THIRD_PARTY_TPSP", resourceCulture);
            }
        }
        
        internal static string WMEQGOVVOPCYGUXJ {
            get {
                return ResourceManager.GetString("WMEQGOVVOPCYGUXJ", resourceCulture);
            }
        }
        
        internal static string WNIMQPVHLEDLRSKE {
            get {
                return ResourceManager.GetString("WNIMQPVHLEDLRSKE", resourceCulture);
            }
        }
        
        internal static string WRITVJMGIKEQLNAW {
            get {
                return ResourceManager.GetString("WRITVJMGIKEQLNAW", resourceCulture);
            }
        }
        
        internal static string XECCWUOKCDHBQRYV {
            get {
                return ResourceManager.GetString("XECCWUOKCDHBQRYV", resourceCulture);
            }
        }
        
        internal static string YDQFOWISNUQPXBSD {
            get {
                return ResourceManager.GetString("YDQFOWISNUQPXBSD", resourceCulture);
            }
        }
        
        internal static string YES_I_CONFIRM_OCCUPIED {
            get {
                return ResourceManager.GetString("YES_I_CONFIRM_OCCUPIED", resourceCulture);
            }
        }
        
        internal static string YNXGBSFYXXCEENNX {
            get {
                return ResourceManager.GetString("YNXGBSFYXXCEENNX", resourceCulture);
            }
        }
        
        internal static string YONSUDXAYQWMHTFQ {
            get {
                return ResourceManager.GetString("YONSUDXAYQWMHTFQ", resourceCulture);
            }
        }
        
        internal static string YOU_ARE_NOT_ELLIGIBLE_CROWN_CLAIM {
            get {
                return ResourceManager.GetString("YOU_ARE_NOT_ELLIGIBLE_CROWN_CLAIM", resourceCulture);
            }
        }
        
        internal static string YOU_SELECTES_UNACCOMPANIED_TRAVEL {
            get {
                return ResourceManager.GetString("YOU_SELECTES_UNACCOMPANIED_TRAVEL", resourceCulture);
            }
        }
        
        internal static string YOUR_CLAIM_NOT_SUBMITTED {
            get {
                return ResourceManager.GetString("YOUR_CLAIM_NOT_SUBMITTED", resourceCulture);
            }
        }
        
        internal static string YOUR_KILOMETER_ALLOWENCE {
            get {
                return ResourceManager.GetString("YOUR_KILOMETER_ALLOWENCE", resourceCulture);
            }
        }
        
        internal static string YOUR_MOVE_PROFILE_PURRES {
            get {
                return ResourceManager.GetString("YOUR_MOVE_PROFILE_PURRES", resourceCulture);
            }
        }
        
        internal static string YOUR_MOVE_PROFILE_RENT {
            get {
                return ResourceManager.GetString("YOUR_MOVE_PROFILE_RENT", resourceCulture);
            }
        }
    }
}
