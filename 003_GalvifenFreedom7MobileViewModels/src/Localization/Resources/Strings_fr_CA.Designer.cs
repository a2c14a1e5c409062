namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings_fr_CA {
        
        internal static string CLAIMS_TO_DESTINATION {
            get {
                return ResourceManager.GetString("CLAIMS_TO_DESTINATION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TO_FROM_CARRIER {
            get {
                return ResourceManager.GetString("CLAIMS_TO_FROM_CARRIER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TOTAL {
            get {
                return ResourceManager.GetString("CLAIMS_TOTAL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TOTALALLOWANCE {
            get {
                return ResourceManager.GetString("CLAIMS_TOTALALLOWANCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TOTALLC {
            get {
                return ResourceManager.GetString("CLAIMS_TOTALLC", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TOTALTRAVELDISTANCE {
            get {
                return ResourceManager.GetString("CLAIMS_TOTALTRAVELDISTANCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRANSPORTATIONTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRANSPORTATIONTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVELDATES {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELDATES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVELDATESLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELDATESLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVELDOCSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELDOCSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVELENDLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELENDLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVELERS {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELERS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVELEXPENSETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELEXPENSETITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVELLERSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELLERSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVELSTARTLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELSTARTLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOAPPLY {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOAPPLY", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOCANCEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOCANCEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFODEPENDENTINFOTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFODEPENDENTINFOTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFODOB {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFODOB", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOFEMALE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOFEMALE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOFIRSTNAME {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOFIRSTNAME", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOGENDER {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOGENDER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOINFOTOSPOUSELABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOINFOTOSPOUSELABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOLASTNAME {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOLASTNAME", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOMALE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOMALE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOMEMBERINFOTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOMEMBERINFOTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOMIDDLENAME {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOMIDDLENAME", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFORELATIONCARE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFORELATIONCARE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFORELATIONCHILD {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFORELATIONCHILD", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFORELATIONLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFORELATIONLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFORELOCATEWITHSPOUSELABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFORELOCATEWITHSPOUSELABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOSERVICECOUPLELABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOSERVICECOUPLELABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOSPOUSEINFOTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOSPOUSEINFOTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRAVINFOTIN {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOTIN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRIPDETAILSPOSTINGLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPDETAILSPOSTINGLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRIPDETAILSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPDETAILSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRIPPEOPLEADDBUTTONTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPPEOPLEADDBUTTONTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRIPPEOPLESUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPPEOPLESUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRIPPEOPLETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPPEOPLETITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TRIPQUESTIONSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPQUESTIONSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_UAT_SUBMIT_UNACCOMPANIED_BAGGAGE {
            get {
                return ResourceManager.GetString("CLAIMS_UAT_SUBMIT_UNACCOMPANIED_BAGGAGE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_UNACCOMPANIED_BAGGAGE_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_UNACCOMPANIED_BAGGAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_VALID {
            get {
                return ResourceManager.GetString("CLAIMS_VALID", resourceCulture);
            }
        }
        
        internal static string CLAIMS_VEHICLE_PLACE_OF_REGISTRATION {
            get {
                return ResourceManager.GetString("CLAIMS_VEHICLE_PLACE_OF_REGISTRATION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_VEHICLEPROVINCE {
            get {
                return ResourceManager.GetString("CLAIMS_VEHICLEPROVINCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_VEHICLETYPE {
            get {
                return ResourceManager.GetString("CLAIMS_VEHICLETYPE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_YESBTN {
            get {
                return ResourceManager.GetString("CLAIMS_YESBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_YESBUTTON {
            get {
                return ResourceManager.GetString("CLAIMS_YESBUTTON", resourceCulture);
            }
        }
        
        internal static string CLEAN_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("CLEAN_DATE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_ADMIN {
            get {
                return ResourceManager.GetString("CLIENTMENU_ADMIN", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_AGREEMENTS {
            get {
                return ResourceManager.GetString("CLIENTMENU_AGREEMENTS", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_ANALYTICSREPORT {
            get {
                return ResourceManager.GetString("CLIENTMENU_ANALYTICSREPORT", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_CONTACTUS {
            get {
                return ResourceManager.GetString("CLIENTMENU_CONTACTUS", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_DOCUMENTS {
            get {
                return ResourceManager.GetString("CLIENTMENU_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_FACTSHEETS {
            get {
                return ResourceManager.GetString("CLIENTMENU_FACTSHEETS", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_FAQ {
            get {
                return ResourceManager.GetString("CLIENTMENU_FAQ", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_HELP {
            get {
                return ResourceManager.GetString("CLIENTMENU_HELP", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_HIDEPANEL {
            get {
                return ResourceManager.GetString("CLIENTMENU_HIDEPANEL", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_KNOWLEDGECENTRE {
            get {
                return ResourceManager.GetString("CLIENTMENU_KNOWLEDGECENTRE", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_PREDEFREPORT {
            get {
                return ResourceManager.GetString("CLIENTMENU_PREDEFREPORT", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_QUICKTIPS {
            get {
                return ResourceManager.GetString("CLIENTMENU_QUICKTIPS", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_RELOCATIONS {
            get {
                return ResourceManager.GetString("CLIENTMENU_RELOCATIONS", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_REPORTING {
            get {
                return ResourceManager.GetString("CLIENTMENU_REPORTING", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_USERGUIDE {
            get {
                return ResourceManager.GetString("CLIENTMENU_USERGUIDE", resourceCulture);
            }
        }
        
        internal static string CLIENTMENU_VIP {
            get {
                return ResourceManager.GetString("CLIENTMENU_VIP", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_CANCELBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_CANCELCREATEDLG {
            get {
                return ResourceManager.GetString("CLIENTUSER_CANCELCREATEDLG", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_CANCELEDITDLG {
            get {
                return ResourceManager.GetString("CLIENTUSER_CANCELEDITDLG", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_CREATEDATE {
            get {
                return ResourceManager.GetString("CLIENTUSER_CREATEDATE", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_CREATETITLE {
            get {
                return ResourceManager.GetString("CLIENTUSER_CREATETITLE", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_EDITTITLE {
            get {
                return ResourceManager.GetString("CLIENTUSER_EDITTITLE", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_EMAIL {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAIL", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_EMAILCONFIRM {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILCONFIRM", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_EMAILCONFIRMREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILCONFIRMREQUIRED", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_EMAILEXISTS {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILEXISTS", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_EMAILINVALID {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILINVALID", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_EMAILREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILREQUIRED", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_EMAILSNOTMATCH {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILSNOTMATCH", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_ENABLED {
            get {
                return ResourceManager.GetString("CLIENTUSER_ENABLED", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_FIRSTNAME {
            get {
                return ResourceManager.GetString("CLIENTUSER_FIRSTNAME", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_FIRSTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_FIRSTNAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_LANGPREF {
            get {
                return ResourceManager.GetString("CLIENTUSER_LANGPREF", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_LANGPREFPLACEHOLDER {
            get {
                return ResourceManager.GetString("CLIENTUSER_LANGPREFPLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_LANGPREFREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_LANGPREFREQUIRED", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_LASTNAME {
            get {
                return ResourceManager.GetString("CLIENTUSER_LASTNAME", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_LASTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_LASTNAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_MAXLENGTH30 {
            get {
                return ResourceManager.GetString("CLIENTUSER_MAXLENGTH30", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_MAXLENGTH300 {
            get {
                return ResourceManager.GetString("CLIENTUSER_MAXLENGTH300", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_MAXLENGTH50 {
            get {
                return ResourceManager.GetString("CLIENTUSER_MAXLENGTH50", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_NEWVERIFCODEBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_NEWVERIFCODEBTN", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_OKBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_OKBTN", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_PHONE {
            get {
                return ResourceManager.GetString("CLIENTUSER_PHONE", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_PHONEEXT {
            get {
                return ResourceManager.GetString("CLIENTUSER_PHONEEXT", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_PHONEREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_PHONEREQUIRED", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_RESENDTEMPPASSBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_RESENDTEMPPASSBTN", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_RESENDTEMPPASSDLG {
            get {
                return ResourceManager.GetString("CLIENTUSER_RESENDTEMPPASSDLG", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_ROLES {
            get {
                return ResourceManager.GetString("CLIENTUSER_ROLES", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_ROLESPLACEHOLDER {
            get {
                return ResourceManager.GetString("CLIENTUSER_ROLESPLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_ROLESREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_ROLESREQUIRED", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_SALUTATION {
            get {
                return ResourceManager.GetString("CLIENTUSER_SALUTATION", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_SALUTATIONPLACEHOLDER {
            get {
                return ResourceManager.GetString("CLIENTUSER_SALUTATIONPLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_SAVEBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_SAVEBTN", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_VERIFCODE {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODE", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_VERIFCODEDLG {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODEDLG", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_VERIFCODEEXPIRE {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODEEXPIRE", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_VERIFCODEEXPIREONEDIT {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODEEXPIREONEDIT", resourceCulture);
            }
        }
        
        internal static string CLIENTUSER_VERIFCODEINSTR {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODEINSTR", resourceCulture);
            }
        }
        
        internal static string CLOSED_BY_TPSP {
            get {
                return ResourceManager.GetString("CLOSED_BY_TPSP", resourceCulture);
            }
        }
        
        internal static string CLOSEING_DATE_ORIGIN {
            get {
                return ResourceManager.GetString("CLOSEING_DATE_ORIGIN", resourceCulture);
            }
        }
        
        internal static string CLOSING_DATE_DESTINATION {
            get {
                return ResourceManager.GetString("CLOSING_DATE_DESTINATION", resourceCulture);
            }
        }
        
        internal static string CLOSING_DATE_PURCHASE {
            get {
                return ResourceManager.GetString("CLOSING_DATE_PURCHASE", resourceCulture);
            }
        }
        
        internal static string CLOSING_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("CLOSING_DATE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string CLOSING_DATE_SALE {
            get {
                return ResourceManager.GetString("CLOSING_DATE_SALE", resourceCulture);
            }
        }
        
        internal static string COLLAPSE_ALL {
            get {
                return ResourceManager.GetString("COLLAPSE_ALL", resourceCulture);
            }
        }
        
        internal static string COLLECTION_ANTIC_APPRAISAL {
            get {
                return ResourceManager.GetString("COLLECTION_ANTIC_APPRAISAL", resourceCulture);
            }
        }
        
        internal static string COLLECTION_ANTIQUES_APPR {
            get {
                return ResourceManager.GetString("COLLECTION_ANTIQUES_APPR", resourceCulture);
            }
        }
        
        internal static string COMMENTS {
            get {
                return ResourceManager.GetString("COMMENTS", resourceCulture);
            }
        }
        
        internal static string COMMON_ALL {
            get {
                return ResourceManager.GetString("COMMON_ALL", resourceCulture);
            }
        }
        
        internal static string COMMON_DATEHINT {
            get {
                return ResourceManager.GetString("COMMON_DATEHINT", resourceCulture);
            }
        }
        
        internal static string COMMON_DROPDOWNFOLDERHINT {
            get {
                return ResourceManager.GetString("COMMON_DROPDOWNFOLDERHINT", resourceCulture);
            }
        }
        
        internal static string COMMON_DROPDOWNFUNDHINT {
            get {
                return ResourceManager.GetString("COMMON_DROPDOWNFUNDHINT", resourceCulture);
            }
        }
        
        internal static string COMMON_DROPDOWNHINT {
            get {
                return ResourceManager.GetString("COMMON_DROPDOWNHINT", resourceCulture);
            }
        }
        
        internal static string COMMON_LEAVEPAGEWARNING {
            get {
                return ResourceManager.GetString("COMMON_LEAVEPAGEWARNING", resourceCulture);
            }
        }
        
        internal static string COMMON_NEXTBTN {
            get {
                return ResourceManager.GetString("COMMON_NEXTBTN", resourceCulture);
            }
        }
        
        internal static string COMMON_PREVIOUSBTN {
            get {
                return ResourceManager.GetString("COMMON_PREVIOUSBTN", resourceCulture);
            }
        }
        
        internal static string COMMUNICATION_TYPE {
            get {
                return ResourceManager.GetString("COMMUNICATION_TYPE", resourceCulture);
            }
        }
        
        internal static string COMPLETED {
            get {
                return ResourceManager.GetString("COMPLETED", resourceCulture);
            }
        }
        
        internal static string CONFIRMED {
            get {
                return ResourceManager.GetString("CONFIRMED", resourceCulture);
            }
        }
        
        internal static string CONTACT_METHOD {
            get {
                return ResourceManager.GetString("CONTACT_METHOD", resourceCulture);
            }
        }
        
        internal static string CONTINUE {
            get {
                return ResourceManager.GetString("CONTINUE", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_ALL {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_ALL", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_AUDIO {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_AUDIO", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_CHAT {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_CHAT", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_CHATWITH {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_CHATWITH", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_EMAIL {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_EMAIL", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_FROM {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_FROM", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_PARTICIPANTS {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_PARTICIPANTS", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_SENTAT {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_SENTAT", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_STARTEDAT {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_STARTEDAT", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_STARTTIME {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_STARTTIME", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_TO {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_TO", resourceCulture);
            }
        }
        
        internal static string CORRESPONDENCE_VIDEO {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_VIDEO", resourceCulture);
            }
        }
        
        internal static string COS_RED_DATE {
            get {
                return ResourceManager.GetString("COS_RED_DATE", resourceCulture);
            }
        }
        
        internal static string COSRFD_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("COSRFD_DATE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string COST_OF_MARKETING {
            get {
                return ResourceManager.GetString("COST_OF_MARKETING", resourceCulture);
            }
        }
        
        internal static string COUNTRY_CANADA {
            get {
                return ResourceManager.GetString("COUNTRY_CANADA", resourceCulture);
            }
        }
        
        internal static string COUNTRY_CODE {
            get {
                return ResourceManager.GetString("COUNTRY_CODE", resourceCulture);
            }
        }
        
        internal static string CREATE_SESSION_DIALOG_MESSAGE {
            get {
                return ResourceManager.GetString("CREATE_SESSION_DIALOG_MESSAGE", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_ALLFINANCESBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_ALLFINANCESBTN", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_ALLKNOWLEDGECENTREBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_ALLKNOWLEDGECENTREBTN", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_ALLTASKSBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_ALLTASKSBTN", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_COBROWSING {
            get {
                return ResourceManager.GetString("DASHBOARD_COBROWSING", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_CUSTOMFUNDING {
            get {
                return ResourceManager.GetString("DASHBOARD_CUSTOMFUNDING", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_DESTINATIONGROUP {
            get {
                return ResourceManager.GetString("DASHBOARD_DESTINATIONGROUP", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_DISMISSBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_DISMISSBTN", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_FINANCESGROUP {
            get {
                return ResourceManager.GetString("DASHBOARD_FINANCESGROUP", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_KC_TOP_FIVE {
            get {
                return ResourceManager.GetString("DASHBOARD_KC_TOP_FIVE", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_KNOWLEDGECENTRENGROUP {
            get {
                return ResourceManager.GetString("DASHBOARD_KNOWLEDGECENTRENGROUP", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_MOREBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_MOREBTN", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_PERSONFUNDING {
            get {
                return ResourceManager.GetString("DASHBOARD_PERSONFUNDING", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_PLANNINGSESSIONBODY {
            get {
                return ResourceManager.GetString("DASHBOARD_PLANNINGSESSIONBODY", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_PLANNINGSESSIONTITLE {
            get {
                return ResourceManager.GetString("DASHBOARD_PLANNINGSESSIONTITLE", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_TASKSGROUP {
            get {
                return ResourceManager.GetString("DASHBOARD_TASKSGROUP", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_TOTALCLAIMED {
            get {
                return ResourceManager.GetString("DASHBOARD_TOTALCLAIMED", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_TOTALESTIMATE {
            get {
                return ResourceManager.GetString("DASHBOARD_TOTALESTIMATE", resourceCulture);
            }
        }
        
        internal static string DASHBOARD_TOTALLOADED {
            get {
                return ResourceManager.GetString("DASHBOARD_TOTALLOADED", resourceCulture);
            }
        }
        
        internal static string DATE_FIRM_SALE {
            get {
                return ResourceManager.GetString("DATE_FIRM_SALE", resourceCulture);
            }
        }
        
        internal static string DELETE_SESSION_DIALOG_MESSAGE {
            get {
                return ResourceManager.GetString("DELETE_SESSION_DIALOG_MESSAGE", resourceCulture);
            }
        }
        
        internal static string DEPENDANTS_SELECTED {
            get {
                return ResourceManager.GetString("DEPENDANTS_SELECTED", resourceCulture);
            }
        }
        
        internal static string DESTINATION_GOOGLEMAPDISCLAIMER {
            get {
                return ResourceManager.GetString("DESTINATION_GOOGLEMAPDISCLAIMER", resourceCulture);
            }
        }
        
        internal static string DESTINATION_HOSPITALS {
            get {
                return ResourceManager.GetString("DESTINATION_HOSPITALS", resourceCulture);
            }
        }
        
        internal static string DESTINATION_PHONE {
            get {
                return ResourceManager.GetString("DESTINATION_PHONE", resourceCulture);
            }
        }
        
        internal static string DESTINATION_RATING {
            get {
                return ResourceManager.GetString("DESTINATION_RATING", resourceCulture);
            }
        }
        
        internal static string DESTINATION_RESTAURANTS {
            get {
                return ResourceManager.GetString("DESTINATION_RESTAURANTS", resourceCulture);
            }
        }
        
        internal static string DESTINATION_SCHOOLS {
            get {
                return ResourceManager.GetString("DESTINATION_SCHOOLS", resourceCulture);
            }
        }
        
        internal static string DESTINATION_STORES {
            get {
                return ResourceManager.GetString("DESTINATION_STORES", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_ATTACHMENTS {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_ATTACHMENTS", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_ATTACHMENTS_TITLE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_ATTACHMENTS_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_DOCUMENT_AGREEMENT {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_DOCUMENT_AGREEMENT", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_DOCUMENT_MORTGAGE_APPRAISAL {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_DOCUMENT_MORTGAGE_APPRAISAL", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_DOCUMENT_SALE_AGREEMENT {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_DOCUMENT_SALE_AGREEMENT", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_EQUITY_ASSISTANCE_TITLE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_EQUITY_ASSISTANCE_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_EXPENSE_DETAILS {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_EXPENSE_DETAILS", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_EXPENSES_TITLE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_EXPENSES_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_GENERALINFO_DESTINATION_ADDRESS {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_GENERALINFO_DESTINATION_ADDRESS", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_GENERALINFO_DESTINATION_DETAILS", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_GENERALINFO_LOT_SIZE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_GENERALINFO_LOT_SIZE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_GENERALINFO_OCCUPIED_PRINCIPAL_RESIDENCE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_GENERALINFO_OCCUPIED_PRINCIPAL_RESIDENCE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_GENERALINFO_POSTAL_ZIP_CODE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_GENERALINFO_POSTAL_ZIP_CODE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_GENERALINFO_PROVINCE_STATE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_GENERALINFO_PROVINCE_STATE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_GENERALINFO_PURCHASER_NAMES {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_GENERALINFO_PURCHASER_NAMES", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_HOME_EQUITY_ELIGIBILITY {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_HOME_EQUITY_ELIGIBILITY", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_JUSTIFICATION_DETAILS_REQUIREMENT {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_JUSTIFICATION_DETAILS_REQUIREMENT", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_LEGALFEE_DISBURSEMENT_TITLE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_LEGALFEE_DISBURSEMENT_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_PERCENTAGE_ERROR_MESSAGE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_PERCENTAGE_ERROR_MESSAGE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_SUMMARY_SUBTITLE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_SUMMARY_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_SUMMARY_TITLE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_SUMMARY_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_SUPPORTING_DOCUMENTS_TEXT_1 {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TEXT_1", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_SUPPORTING_DOCUMENTS_TEXT_2 {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TEXT_2", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_SUPPORTING_DOCUMENTS_TITLE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_SUPPORTING_DOCUMENTS_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_PURCHASE_THIRD_PARTY_PROVIDER_TITLE {
            get {
                return ResourceManager.GetString("HOME_PURCHASE_THIRD_PARTY_PROVIDER_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_SALE_DOCUMENT_HOME_APPRAISAL {
            get {
                return ResourceManager.GetString("HOME_SALE_DOCUMENT_HOME_APPRAISAL", resourceCulture);
            }
        }
        
        internal static string HOME_SALE_ORIGIN_ADDRESS_TITLE {
            get {
                return ResourceManager.GetString("HOME_SALE_ORIGIN_ADDRESS_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_SALE_ORIGIN_DETAILS_TITLE {
            get {
                return ResourceManager.GetString("HOME_SALE_ORIGIN_DETAILS_TITLE", resourceCulture);
            }
        }
        
        internal static string HOME_SALE_SUMMARY_SUBTITLE {
            get {
                return ResourceManager.GetString("HOME_SALE_SUMMARY_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string HOME_SALE_SUMMARY_TITLE {
            get {
                return ResourceManager.GetString("HOME_SALE_SUMMARY_TITLE", resourceCulture);
            }
        }
        
        internal static string HOMEPURCHASE_FINANCIALINT {
            get {
                return ResourceManager.GetString("HOMEPURCHASE_FINANCIALINT", resourceCulture);
            }
        }
        
        internal static string HOW_DID_TRAVEL_DESTINATION {
            get {
                return ResourceManager.GetString("HOW_DID_TRAVEL_DESTINATION", resourceCulture);
            }
        }
        
        internal static string HOW_DID_YOU_TRAVEL_BACK {
            get {
                return ResourceManager.GetString("HOW_DID_YOU_TRAVEL_BACK", resourceCulture);
            }
        }
        
        internal static string HOW_DID_YOU_TRAVEL_P_R_A {
            get {
                return ResourceManager.GetString("HOW_DID_YOU_TRAVEL_P_R_A", resourceCulture);
            }
        }
        
        internal static string HS_HOME_EQUITY_ASSISTANCE_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_HOME_EQUITY_ASSISTANCE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_LAND_TITLES_CONVERSION_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_LAND_TITLES_CONVERSION_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_LEGAL_FEES_DISBURSEMENTS_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_LEGAL_FEES_DISBURSEMENTS_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_LEGAL_TAX_COURIER_SERVICE_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_LEGAL_TAX_COURIER_SERVICE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_MARKETING_INCENTIVE_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_MARKETING_INCENTIVE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_MORTGAGE_APPRAISAL_FEE_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_MORTGAGE_APPRAISAL_FEE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_MORTGAGE_EARLY_REPAYMENT_PENALTY_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_MORTGAGE_EARLY_REPAYMENT_PENALTY_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_POWER__ATTORNEY_FEES_DISBURSEMENT_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_POWER__ATTORNEY_FEES_DISBURSEMENT_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_PRIVATE_SELLING_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_PRIVATE_SELLING_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HS_REAL_ESTATE_COMMISSIONS_RECEIPTS {
            get {
                return ResourceManager.GetString("HS_REAL_ESTATE_COMMISSIONS_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string HWNENABSKEMTOUST {
            get {
                return ResourceManager.GetString("HWNENABSKEMTOUST", resourceCulture);
            }
        }
        
        internal static string I_DID_NOT_PETS_SERVICE {
            get {
                return ResourceManager.GetString("I_DID_NOT_PETS_SERVICE", resourceCulture);
            }
        }
        
        internal static string IAADJHOCQJIAULKV {
            get {
                return ResourceManager.GetString("IAADJHOCQJIAULKV", resourceCulture);
            }
        }
        
        internal static string IDGXIJBTXQYLLWNO {
            get {
                return ResourceManager.GetString("IDGXIJBTXQYLLWNO", resourceCulture);
            }
        }
        
        internal static string IF_YOU_HAVE_RECIVED_OFFER_PURCHASE {
            get {
                return ResourceManager.GetString("IF_YOU_HAVE_RECIVED_OFFER_PURCHASE", resourceCulture);
            }
        }
        
        internal static string IF_YOU_TRAVEL_DESTINATION_PRIOR_MOVE_DEPENDANTS {
            get {
                return ResourceManager.GetString("IF_YOU_TRAVEL_DESTINATION_PRIOR_MOVE_DEPENDANTS", resourceCulture);
            }
        }
        
        internal static string IF_YOU_TRAVEL_DESTINATION_PRIOR_SALE_ORIGIN_RESIDENCE {
            get {
                return ResourceManager.GetString("IF_YOU_TRAVEL_DESTINATION_PRIOR_SALE_ORIGIN_RESIDENCE", resourceCulture);
            }
        }
        
        internal static string IJXBKESGHHQWCBWD {
            get {
                return ResourceManager.GetString("IJXBKESGHHQWCBWD", resourceCulture);
            }
        }
        
        internal static string INCOMPLETE {
            get {
                return ResourceManager.GetString("INCOMPLETE", resourceCulture);
            }
        }
        
        internal static string INSPECTION_BUILDING_STRUCTURAL_RECEIPTS {
            get {
                return ResourceManager.GetString("INSPECTION_BUILDING_STRUCTURAL_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_HOME_BUILDING_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_HOME_BUILDING_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_HVAC_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_HVAC_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_PYRITE_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_PYRITE_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_RADON_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_RADON_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_SEPTIC_SYSTEM_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_SEPTIC_SYSTEM_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_SPECIALIZED_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_SPECIALIZED_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_SUBTITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_SURVEY_LOCATION_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_SURVEY_LOCATION_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_TERMITE_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_TERMITE_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_WATER_POTABILITY_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_WATER_POTABILITY_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_WOOD_BASEMENT_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_WOOD_BASEMENT_TITLE", resourceCulture);
            }
        }
        
        internal static string INSPECTIONS_WOOD_ENERGY_TITLE {
            get {
                return ResourceManager.GetString("INSPECTIONS_WOOD_ENERGY_TITLE", resourceCulture);
            }
        }
        
        internal static string INSTR_BUILD_MOVE_TIMELINE {
            get {
                return ResourceManager.GetString("INSTR_BUILD_MOVE_TIMELINE", resourceCulture);
            }
        }
        
        internal static string INSTR_INCURED_EXPENSE {
            get {
                return ResourceManager.GetString("INSTR_INCURED_EXPENSE", resourceCulture);
            }
        }
        
        internal static string INSTR_PAGE_ANY_ROOM_EXPENSES {
            get {
                return ResourceManager.GetString("INSTR_PAGE_ANY_ROOM_EXPENSES", resourceCulture);
            }
        }
        
        internal static string INSTR_PAGE_FOR_ROOM_COST {
            get {
                return ResourceManager.GetString("INSTR_PAGE_FOR_ROOM_COST", resourceCulture);
            }
        }
        
        internal static string INSTR_SELECT_ALL_APPLY {
            get {
                return ResourceManager.GetString("INSTR_SELECT_ALL_APPLY", resourceCulture);
            }
        }
        
        internal static string INSTR_SELECT_DATE_TRAVELLER {
            get {
                return ResourceManager.GetString("INSTR_SELECT_DATE_TRAVELLER", resourceCulture);
            }
        }
        
        internal static string INSTR_THIS_RTA_CLAIM {
            get {
                return ResourceManager.GetString("INSTR_THIS_RTA_CLAIM", resourceCulture);
            }
        }
        
        internal static string INSTR_TWO_PAGE_COMMING_UP {
            get {
                return ResourceManager.GetString("INSTR_TWO_PAGE_COMMING_UP", resourceCulture);
            }
        }
        
        internal static string INSTR_WE_UNABLE {
            get {
                return ResourceManager.GetString("INSTR_WE_UNABLE", resourceCulture);
            }
        }
        
        internal static string INTENTION_DESTINATION {
            get {
                return ResourceManager.GetString("INTENTION_DESTINATION", resourceCulture);
            }
        }
        
        internal static string INTEREST_RATE_DESTINATION {
            get {
                return ResourceManager.GetString("INTEREST_RATE_DESTINATION", resourceCulture);
            }
        }
        
        internal static string INTERIM_MEAL_LOGIN_MISCELLANEOUS {
            get {
                return ResourceManager.GetString("INTERIM_MEAL_LOGIN_MISCELLANEOUS", resourceCulture);
            }
        }
        
        internal static string IOS_LOGINDISCLAIMER {
            get {
                return ResourceManager.GetString("IOS_LOGINDISCLAIMER", resourceCulture);
            }
        }
        
        internal static string IS_THE_CROWN_CURRENTLY_PAYING {
            get {
                return ResourceManager.GetString("IS_THE_CROWN_CURRENTLY_PAYING", resourceCulture);
            }
        }
        
        internal static string IS_THIS_PROPERTY_COOWNED {
            get {
                return ResourceManager.GetString("IS_THIS_PROPERTY_COOWNED", resourceCulture);
            }
        }
        
        internal static string IS_YOUR_DESTINATION_HOME_FURNISHED {
            get {
                return ResourceManager.GetString("IS_YOUR_DESTINATION_HOME_FURNISHED", resourceCulture);
            }
        }
        
        internal static string IS_YOUR_ORIGIN_HOME_FURNISHED {
            get {
                return ResourceManager.GetString("IS_YOUR_ORIGIN_HOME_FURNISHED", resourceCulture);
            }
        }
        
        internal static string ISEFGEXSHFTYIOCW {
            get {
                return ResourceManager.GetString("ISEFGEXSHFTYIOCW", resourceCulture);
            }
        }
        
        internal static string ITEMIZE_INTREST_CHARGES {
            get {
                return ResourceManager.GetString("ITEMIZE_INTREST_CHARGES", resourceCulture);
            }
        }
        
        internal static string ITGLTOEKTSGUIYOB {
            get {
                return ResourceManager.GetString("ITGLTOEKTSGUIYOB", resourceCulture);
            }
        }
        
        internal static string IWROYEIUKXYYPYWA {
            get {
                return ResourceManager.GetString("IWROYEIUKXYYPYWA", resourceCulture);
            }
        }
        
        internal static string IWSNDGMFAIUKSXVC {
            get {
                return ResourceManager.GetString("IWSNDGMFAIUKSXVC", resourceCulture);
            }
        }
        
        internal static string JARXKRDGJNMFIQQG {
            get {
                return ResourceManager.GetString("JARXKRDGJNMFIQQG", resourceCulture);
            }
        }
        
        internal static string JBXBQLPHNUSVJOXG {
            get {
                return ResourceManager.GetString("JBXBQLPHNUSVJOXG", resourceCulture);
            }
        }
        
        internal static string JDMGMGKXOWVRADOH {
            get {
                return ResourceManager.GetString("JDMGMGKXOWVRADOH", resourceCulture);
            }
        }
        
        internal static string JKCSUOIRMTOFAJBD {
            get {
                return ResourceManager.GetString("JKCSUOIRMTOFAJBD", resourceCulture);
            }
        }
        
        internal static string JUSTIFICATION_DETAIL {
            get {
                return ResourceManager.GetString("JUSTIFICATION_DETAIL", resourceCulture);
            }
        }
        
        internal static string JXQJCGDQSMLPMLJY {
            get {
                return ResourceManager.GetString("JXQJCGDQSMLPMLJY", resourceCulture);
            }
        }
        
        internal static string JYIIEYCECBKVSELE {
            get {
                return ResourceManager.GetString("JYIIEYCECBKVSELE", resourceCulture);
            }
        }
        
        internal static string KC_AGREEMENTS {
            get {
                return ResourceManager.GetString("KC_AGREEMENTS", resourceCulture);
            }
        }
        
        internal static string KC_ARTICLEHELPFUL {
            get {
                return ResourceManager.GetString("KC_ARTICLEHELPFUL", resourceCulture);
            }
        }
        
        internal static string KC_CANCELBTN {
            get {
                return ResourceManager.GetString("KC_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string KC_CATEGORYLABEL {
            get {
                return ResourceManager.GetString("KC_CATEGORYLABEL", resourceCulture);
            }
        }
        
        internal static string KC_CONTACTUS {
            get {
                return ResourceManager.GetString("KC_CONTACTUS", resourceCulture);
            }
        }
        
        internal static string KC_DESCRIPTION {
            get {
                return ResourceManager.GetString("KC_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string KC_DOWNLOAD {
            get {
                return ResourceManager.GetString("KC_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string KC_FEEDBACKHEADER {
            get {
                return ResourceManager.GetString("KC_FEEDBACKHEADER", resourceCulture);
            }
        }
        
        internal static string KC_FEEDBACKTEXT {
            get {
                return ResourceManager.GetString("KC_FEEDBACKTEXT", resourceCulture);
            }
        }
        
        internal static string KC_FILENAME {
            get {
                return ResourceManager.GetString("KC_FILENAME", resourceCulture);
            }
        }
        
        internal static string KC_HELPFULNOOPTION1 {
            get {
                return ResourceManager.GetString("KC_HELPFULNOOPTION1", resourceCulture);
            }
        }
        
        internal static string KC_HELPFULNOOPTION2 {
            get {
                return ResourceManager.GetString("KC_HELPFULNOOPTION2", resourceCulture);
            }
        }
        
        internal static string KC_HELPFULNOOPTION3 {
            get {
                return ResourceManager.GetString("KC_HELPFULNOOPTION3", resourceCulture);
            }
        }
        
        internal static string KC_HELPFULNOOPTION4 {
            get {
                return ResourceManager.GetString("KC_HELPFULNOOPTION4", resourceCulture);
            }
        }
        
        internal static string KC_HELPFULNOOPTION5 {
            get {
                return ResourceManager.GetString("KC_HELPFULNOOPTION5", resourceCulture);
            }
        }
        
        internal static string KC_NOBTN {
            get {
                return ResourceManager.GetString("KC_NOBTN", resourceCulture);
            }
        }
        
        internal static string KC_OTHERLABEL {
            get {
                return ResourceManager.GetString("KC_OTHERLABEL", resourceCulture);
            }
        }
        
        internal static string KC_SEARCHLABEL {
            get {
                return ResourceManager.GetString("KC_SEARCHLABEL", resourceCulture);
            }
        }
        
        internal static string KC_SUBMITBTN {
            get {
                return ResourceManager.GetString("KC_SUBMITBTN", resourceCulture);
            }
        }
        
        internal static string KC_THANKSFEEDBACK {
            get {
                return ResourceManager.GetString("KC_THANKSFEEDBACK", resourceCulture);
            }
        }
        
        internal static string KC_YESBTN {
            get {
                return ResourceManager.GetString("KC_YESBTN", resourceCulture);
            }
        }
        
        internal static string KFAEYUKAQSXWNCXP {
            get {
                return ResourceManager.GetString("KFAEYUKAQSXWNCXP", resourceCulture);
            }
        }
        
        internal static string KJAASNBQNEKYBVQK {
            get {
                return ResourceManager.GetString("KJAASNBQNEKYBVQK", resourceCulture);
            }
        }
        
        internal static string KKLWOSOHDKUCODMK {
            get {
                return ResourceManager.GetString("KKLWOSOHDKUCODMK", resourceCulture);
            }
        }
        
        internal static string KLDRWRKWTJXYQVWM {
            get {
                return ResourceManager.GetString("KLDRWRKWTJXYQVWM", resourceCulture);
            }
        }
        
        internal static string KLQFCESXJEDCHRJY {
            get {
                return ResourceManager.GetString("KLQFCESXJEDCHRJY", resourceCulture);
            }
        }
        
        internal static string KPAKOWQGFKAVQLNW {
            get {
                return ResourceManager.GetString("KPAKOWQGFKAVQLNW", resourceCulture);
            }
        }
        
        internal static string KPPQHEUSDKCMCWBJ {
            get {
                return ResourceManager.GetString("KPPQHEUSDKCMCWBJ", resourceCulture);
            }
        }
        
        internal static string KVRRJWOVBYWQLUEY {
            get {
                return ResourceManager.GetString("KVRRJWOVBYWQLUEY", resourceCulture);
            }
        }
        
        internal static string LABEL_INTEREST_RATE {
            get {
                return ResourceManager.GetString("LABEL_INTEREST_RATE", resourceCulture);
            }
        }
        
        internal static string LABEL_INTEREST_RATE_EMPTY {
            get {
                return ResourceManager.GetString("LABEL_INTEREST_RATE_EMPTY", resourceCulture);
            }
        }
        
        internal static string LABEL_LOAN_PRINCIPAL {
            get {
                return ResourceManager.GetString("LABEL_LOAN_PRINCIPAL", resourceCulture);
            }
        }
        
        internal static string LABEL_POSTAL_ZIPCOE {
            get {
                return ResourceManager.GetString("LABEL_POSTAL_ZIPCOE", resourceCulture);
            }
        }
        
        internal static string LABOUR_ALTERING_LOCK {
            get {
                return ResourceManager.GetString("LABOUR_ALTERING_LOCK", resourceCulture);
            }
        }
        
        internal static string LABOUR_ALTERING_LOCKS_RECEIPTS {
            get {
                return ResourceManager.GetString("LABOUR_ALTERING_LOCKS_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string LAND_TRANSFER_RECEIPTS {
            get {
                return ResourceManager.GetString("LAND_TRANSFER_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string LANGUAGE_NAME {
            get {
                return ResourceManager.GetString("LANGUAGE_NAME", resourceCulture);
            }
        }
        
        internal static string LEASE_LIABILITY_NOT {
            get {
                return ResourceManager.GetString("LEASE_LIABILITY_NOT", resourceCulture);
            }
        }
        
        internal static string LEAVE_DATE_MUST_NOT_ARRIVE_DATE {
            get {
                return ResourceManager.GetString("LEAVE_DATE_MUST_NOT_ARRIVE_DATE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_ATTENDING_POWER_ATTORNEY_SUBTITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_ATTENDING_POWER_ATTORNEY_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_ATTENDING_POWER_ATTORNEY_TITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_ATTENDING_POWER_ATTORNEY_TITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_COURIER_SERVICE_SUBTITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_COURIER_SERVICE_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_COURIER_SERVICE_TITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_COURIER_SERVICE_TITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_DISBURSEMENT_RECEIPTS {
            get {
                return ResourceManager.GetString("LEGAL_FEES_DISBURSEMENT_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_DISBURSEMENTS_SUBTITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_DISBURSEMENTS_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_DISBURSEMENTS_TITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_DISBURSEMENTS_TITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_SUBTITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_TITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_DISCHARGE_LAND_TITLES_CONVERSION_TITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_LAND_TRANSFER_SUBTITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_LAND_TRANSFER_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_LAND_TRANSFER_TITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_LAND_TRANSFER_TITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_MUNICIPAL_LAND_TRANSFER_SUBTITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_MUNICIPAL_LAND_TRANSFER_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_MUNICIPAL_LAND_TRANSFER_TITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_MUNICIPAL_LAND_TRANSFER_TITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_TITLE_INSURANCE_SUBTITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_TITLE_INSURANCE_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_FEES_TITLE_INSURANCE_TITLE {
            get {
                return ResourceManager.GetString("LEGAL_FEES_TITLE_INSURANCE_TITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_TAX_SUBTITLE {
            get {
                return ResourceManager.GetString("LEGAL_TAX_SUBTITLE", resourceCulture);
            }
        }
        
        internal static string LEGAL_TAX_TITLE {
            get {
                return ResourceManager.GetString("LEGAL_TAX_TITLE", resourceCulture);
            }
        }
        
        internal static string LETTER_OF_COMPLAIENCE {
            get {
                return ResourceManager.GetString("LETTER_OF_COMPLAIENCE", resourceCulture);
            }
        }
        
        internal static string LIST_AGREEMENT_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("LIST_AGREEMENT_DATE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string LIST_AGREMENT_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("LIST_AGREMENT_DATE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string LIST_PRICE_REQUIRED {
            get {
                return ResourceManager.GetString("LIST_PRICE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string LISTING_AGREEMENT_DATE {
            get {
                return ResourceManager.GetString("LISTING_AGREEMENT_DATE", resourceCulture);
            }
        }
        
        internal static string LMVYSKQKADHRTFYP {
            get {
                return ResourceManager.GetString("LMVYSKQKADHRTFYP", resourceCulture);
            }
        }
        
        internal static string LMWPUJDONPYMHHPU {
            get {
                return ResourceManager.GetString("LMWPUJDONPYMHHPU", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Expense Location Details.
        ///</summary>
        internal static string RENTAL_EXPENSES_ORIGIN_DETAILS_TITLE {
            get {
                return ResourceManager.GetString("RENTAL_EXPENSES_ORIGIN_DETAILS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Select the proper relocation policy eligible address..
        ///</summary>
        internal static string RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE {
            get {
                return ResourceManager.GetString("RENTAL_EXPENSES_PRINCIPAL_ADDRESS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Principal Residence Address.
        ///</summary>
        internal static string RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE {
            get {
                return ResourceManager.GetString("RENTAL_EXPENSES_PRINCIPAL_DETAILS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to First Day of Occupancy.
        ///</summary>
        internal static string RENTAL_STARTDATE_LABEL {
            get {
                return ResourceManager.GetString("RENTAL_STARTDATE_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cancel.
        ///</summary>
        internal static string REPORT_CANCELBTN {
            get {
                return ResourceManager.GetString("REPORT_CANCELBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Are you sure you want to change the filters? Unsaved changes will be lost..
        ///</summary>
        internal static string REPORT_CHANGEDLG {
            get {
                return ResourceManager.GetString("REPORT_CHANGEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Clear Filters.
        ///</summary>
        internal static string REPORT_CLEARBTN {
            get {
                return ResourceManager.GetString("REPORT_CLEARBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Delete Query.
        ///</summary>
        internal static string REPORT_DELETEBTN {
            get {
                return ResourceManager.GetString("REPORT_DELETEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Are you sure you want to delete this query?.
        ///</summary>
        internal static string REPORT_DELETEDLG {
            get {
                return ResourceManager.GetString("REPORT_DELETEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Download.
        ///</summary>
        internal static string REPORT_DOWNLOADBTN {
            get {
                return ResourceManager.GetString("REPORT_DOWNLOADBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Filter.
        ///</summary>
        internal static string REPORT_FILTER {
            get {
                return ResourceManager.GetString("REPORT_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Query name cannot exceed 50 characters including all spaces..
        ///</summary>
        internal static string REPORT_MAXLENGTH50 {
            get {
                return ResourceManager.GetString("REPORT_MAXLENGTH50", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Query Name.
        ///</summary>
        internal static string REPORT_NAME {
            get {
                return ResourceManager.GetString("REPORT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to OK.
        ///</summary>
        internal static string REPORT_OKBTN {
            get {
                return ResourceManager.GetString("REPORT_OKBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Refresh.
        ///</summary>
        internal static string REPORT_REFRESHBTN {
            get {
                return ResourceManager.GetString("REPORT_REFRESHBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to A query with that name already exists for the transferee. Choose another name..
        ///</summary>
        internal static string REPORT_SAMENAMEDLG {
            get {
                return ResourceManager.GetString("REPORT_SAMENAMEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Save as New.
        ///</summary>
        internal static string REPORT_SAVEASNEWBTN {
            get {
                return ResourceManager.GetString("REPORT_SAVEASNEWBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to &lt;b&gt;Save.
        ///</summary>
        internal static string REPORT_SAVEBTN {
            get {
                return ResourceManager.GetString("REPORT_SAVEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Query successfully saved for transferee.
        ///</summary>
        internal static string REPORT_SAVESAUCCESS {
            get {
                return ResourceManager.GetString("REPORT_SAVESAUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to This field allows only decimal number..
        ///</summary>
        internal static string REPORT_VALUEDECIMAL {
            get {
                return ResourceManager.GetString("REPORT_VALUEDECIMAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to This field allows only integer number..
        ///</summary>
        internal static string REPORT_VALUEINTEGER {
            get {
                return ResourceManager.GetString("REPORT_VALUEINTEGER", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to This value cannot be empty..
        ///</summary>
        internal static string REPORT_VALUENOTEMPTY {
            get {
                return ResourceManager.GetString("REPORT_VALUENOTEMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to This field is required..
        ///</summary>
        internal static string REPORT_VALUEREQUIRED {
            get {
                return ResourceManager.GetString("REPORT_VALUEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to View.
        ///</summary>
        internal static string REPORT_VIEWBTN {
            get {
                return ResourceManager.GetString("REPORT_VIEWBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Requested Date.
        ///</summary>
        internal static string REQUESTED_DATE {
            get {
                return ResourceManager.GetString("REQUESTED_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please provide additional information for the date and time needed for the service..
        ///</summary>
        internal static string REQUESTED_SESSION_COMMENTS_NOTE {
            get {
                return ResourceManager.GetString("REQUESTED_SESSION_COMMENTS_NOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to The time you select should not exceed 30 days from today’s date..
        ///</summary>
        internal static string REQUESTED_SESSION_TIME_NOTE {
            get {
                return ResourceManager.GetString("REQUESTED_SESSION_TIME_NOTE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Sessions can only be booked during GALVIFEN Fair Practices Hours (9:00 AM – 4:00 PM EST).
        ///</summary>
        internal static string REQUESTED_SESSION_TIME_PRIVACY {
            get {
                return ResourceManager.GetString("REQUESTED_SESSION_TIME_PRIVACY", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Requested Time.
        ///</summary>
        internal static string REQUESTED_TIME {
            get {
                return ResourceManager.GetString("REQUESTED_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Password Reset Successful.
        ///</summary>
        internal static string RESETPASS_CONFIRMATIONPOPUPHEADER {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMATIONPOPUPHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Submit Code.
        ///</summary>
        internal static string RESETPASS_CONFIRMCODE {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMCODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to If   entered in your profile, a   has been sent to your email address provided..
        ///</summary>
        internal static string RESETPASS_CONFIRMCODEINSTRUCTION1 {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMCODEINSTRUCTION1", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Access your new   and return here to finish updating your password..
        ///</summary>
        internal static string RESETPASS_CONFIRMCODEINSTRUCTION2 {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMCODEINSTRUCTION2", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Confirmation Code Sent.
        ///</summary>
        internal static string RESETPASS_CONFIRMCODEINSTRUCTIONTITLE {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMCODEINSTRUCTIONTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Incorrect Confirmation Code..
        ///</summary>
        internal static string RESETPASS_CONFIRMCODEINVALID {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMCODEINVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Confirmation Code is Required..
        ///</summary>
        internal static string RESETPASS_CONFIRMCODEREQUIRED {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMCODEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Confirm New Password.
        ///</summary>
        internal static string RESETPASS_CONFIRMNEWPASS {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMNEWPASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Confirm Password is Requerided..
        ///</summary>
        internal static string RESETPASS_CONFIRMPASSREQUIRED {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMPASSREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Redirecting you to the Log On page now.
        ///</summary>
        internal static string RESETPASS_CONFIRMREDIRECTLOGON {
            get {
                return ResourceManager.GetString("RESETPASS_CONFIRMREDIRECTLOGON", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Confimation code.
        ///</summary>
        internal static string RESETPASS_DESCRIPTION {
            get {
                return ResourceManager.GetString("RESETPASS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Email.
        ///</summary>
        internal static string RESETPASS_EMAIL {
            get {
                return ResourceManager.GetString("RESETPASS_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to  is Invalid.
        ///</summary>
        internal static string RESETPASS_EMAILISINVALID {
            get {
                return ResourceManager.GetString("RESETPASS_EMAILISINVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to  is Required..
        ///</summary>
        internal static string RESETPASS_EMAILREQUIRED {
            get {
                return ResourceManager.GetString("RESETPASS_EMAILREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Forgot Your Password?.
        ///</summary>
        internal static string RESETPASS_FOGOTHEADER {
            get {
                return ResourceManager.GetString("RESETPASS_FOGOTHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Enter the email address provided on your profile and click  below. If the   provided on your profile matches what’s in our system, you’ll be sent a confirmation code..
        ///</summary>
        internal static string RESETPASS_FOGOTINSTRTXT {
            get {
                return ResourceManager.GetString("RESETPASS_FOGOTINSTRTXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Follow the instructions in the email and you will receive an email shortly..
        ///</summary>
        internal static string RESETPASS_FOLLOWEMAILINSTR {
            get {
                return ResourceManager.GetString("RESETPASS_FOLLOWEMAILINSTR", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Reset Password.
        ///</summary>
        internal static string RESETPASS_HEADER {
            get {
                return ResourceManager.GetString("RESETPASS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to New Password.
        ///</summary>
        internal static string RESETPASS_NEWPASS {
            get {
                return ResourceManager.GetString("RESETPASS_NEWPASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Password is Invalid.
        ///</summary>
        internal static string RESETPASS_NEWPASSINVALID {
            get {
                return ResourceManager.GetString("RESETPASS_NEWPASSINVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Password is Required..
        ///</summary>
        internal static string RESETPASS_NEWPASSREQUIRED {
            get {
                return ResourceManager.GetString("RESETPASS_NEWPASSREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Passwords do not match..
        ///</summary>
        internal static string RESETPASS_PASSNOTMATCH {
            get {
                return ResourceManager.GetString("RESETPASS_PASSNOTMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Reset Password.
        ///</summary>
        internal static string RESETPASS_POPUPHEADER {
            get {
                return ResourceManager.GetString("RESETPASS_POPUPHEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Update Password.
        ///</summary>
        internal static string RESETPASS_RESETPASSBTN {
            get {
                return ResourceManager.GetString("RESETPASS_RESETPASSBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to You’ve successfully reset your password..
        ///</summary>
        internal static string RESETPASS_RESETPASSWORDSUCCESS {
            get {
                return ResourceManager.GetString("RESETPASS_RESETPASSWORDSUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to In an effort to protect you, we have updated your password to something random..
        ///</summary>
        internal static string RESETPASS_RESETPOPUPTXT {
            get {
                return ResourceManager.GetString("RESETPASS_RESETPOPUPTXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Security Answer is Required..
        ///</summary>
        internal static string RESETPASS_SECURANSWERREQUIRED {
            get {
                return ResourceManager.GetString("RESETPASS_SECURANSWERREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Submit Code.
        ///</summary>
        internal static string RESETPASS_SUBMITCODEBTN {
            get {
                return ResourceManager.GetString("RESETPASS_SUBMITCODEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Update Password.
        ///</summary>
        internal static string RESETPASS_UPDPASSBTN {
            get {
                return ResourceManager.GetString("RESETPASS_UPDPASSBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Receipt Sent.
        ///</summary>
        internal static string RESULT_RECEIPT_UPLOAD_SUCCESS {
            get {
                return ResourceManager.GetString("RESULT_RECEIPT_UPLOAD_SUCCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Return Trip To Principle.
        ///</summary>
        internal static string RETURN_TO_OWNED_RESIDENCE {
            get {
                return ResourceManager.GetString("RETURN_TO_OWNED_RESIDENCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Return Trip For Finalizing.
        ///</summary>
        internal static string RETURN_TRIP_TO_FINALIZE {
            get {
                return ResourceManager.GetString("RETURN_TRIP_TO_FINALIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Return Trip To Long Term Storage.
        ///</summary>
        internal static string RETURN_TRIP_TO_LONG_TERM_STORAGE {
            get {
                return ResourceManager.GetString("RETURN_TRIP_TO_LONG_TERM_STORAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cancel.
        ///</summary>
        internal static string ROBUTFJSAWEFWTNK {
            get {
                return ResourceManager.GetString("ROBUTFJSAWEFWTNK", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Monthly Payment.
        ///</summary>
        internal static string RQMOJVPJVARUNYMK {
            get {
                return ResourceManager.GetString("RQMOJVPJVARUNYMK", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Relocating to a secondary or vacation residence.
        ///</summary>
        internal static string RTA_SHORT_NAME {
            get {
                return ResourceManager.GetString("RTA_SHORT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Relocating from, to and between seasonal or vacation residence (remote location).
        ///</summary>
        internal static string RTDRA_SHORT_NAME {
            get {
                return ResourceManager.GetString("RTDRA_SHORT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Holding Multiple Properties – Relocating from one residence to another where you hold a title on both.
        ///</summary>
        internal static string RTFS_SHORT_NAME {
            get {
                return ResourceManager.GetString("RTFS_SHORT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Confirm Password.
        ///</summary>
        internal static string RWHUWWMHKNCCUYXO {
            get {
                return ResourceManager.GetString("RWHUWWMHKNCCUYXO", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to $ {0} is less property value at origin.
        ///</summary>
        internal static string SALE_PRICE_AT_ORIGIN {
            get {
                return ResourceManager.GetString("SALE_PRICE_AT_ORIGIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to By Setting a Weekly Allowance, an agent will enter expenses and take the allowance amount due. The balance of the expenses will be payable by the transferee..
        ///</summary>
        internal static string SARBHIGXTQNRGSII {
            get {
                return ResourceManager.GetString("SARBHIGXTQNRGSII", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to By Setting a Mortgage Constant, mortgage origination and amortization fees will be level-paid over the life of the mortgage (method described above)..
        ///</summary>
        internal static string SBFUULHNRNIYWBPC {
            get {
                return ResourceManager.GetString("SBFUULHNRNIYWBPC", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to All.
        ///</summary>
        internal static string SEARCH_ALL {
            get {
                return ResourceManager.GetString("SEARCH_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Correspondence.
        ///</summary>
        internal static string SEARCH_CORRESPONDENCE {
            get {
                return ResourceManager.GetString("SEARCH_CORRESPONDENCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Documents.
        ///</summary>
        internal static string SEARCH_DOCUMENTS {
            get {
                return ResourceManager.GetString("SEARCH_DOCUMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Fact Sheets.
        ///</summary>
        internal static string SEARCH_FACTSHEETS {
            get {
                return ResourceManager.GetString("SEARCH_FACTSHEETS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to FAQ.
        ///</summary>
        internal static string SEARCH_FAQ {
            get {
                return ResourceManager.GetString("SEARCH_FAQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Items found..
        ///</summary>
        internal static string SEARCH_ITEMSFOUND {
            get {
                return ResourceManager.GetString("SEARCH_ITEMSFOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Quick Tips.
        ///</summary>
        internal static string SEARCH_QUICKTIPS {
            get {
                return ResourceManager.GetString("SEARCH_QUICKTIPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Recordings.
        ///</summary>
        internal static string SEARCH_RECORDINGS {
            get {
                return ResourceManager.GetString("SEARCH_RECORDINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Search.
        ///</summary>
        internal static string SEARCH_SEARCHBTN {
            get {
                return ResourceManager.GetString("SEARCH_SEARCHBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Type in at least 3 or more characters to search..
        ///</summary>
        internal static string SEARCH_SEARCHHINT {
            get {
                return ResourceManager.GetString("SEARCH_SEARCHHINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Selected Documents.
        ///</summary>
        internal static string SEARCH_SELECTED {
            get {
                return ResourceManager.GetString("SEARCH_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to User Guide.
        ///</summary>
        internal static string SEARCH_USERGUIDE {
            get {
                return ResourceManager.GetString("SEARCH_USERGUIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to VIP.
        ///</summary>
        internal static string SEARCH_VIP {
            get {
                return ResourceManager.GetString("SEARCH_VIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Second Mortgage on Unsold Residence.
        ///</summary>
        internal static string SECOND_MORTGAGE_UNSOLD_RESIDENCE_RECEIPTS {
            get {
                return ResourceManager.GetString("SECOND_MORTGAGE_UNSOLD_RESIDENCE_RECEIPTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please select the categories that apply.
        ///</summary>
        internal static string SELECT_CATEGORIES {
            get {
                return ResourceManager.GetString("SELECT_CATEGORIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please select the start and end dates for your assignment..
        ///</summary>
        internal static string SELECT_DATE_TEMPORARY_DUTY {
            get {
                return ResourceManager.GetString("SELECT_DATE_TEMPORARY_DUTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Select the date in which you moved from your wish claim address to your destination address..
        ///</summary>
        internal static string SELECT_DATE_WISH_CLAIM {
            get {
                return ResourceManager.GetString("SELECT_DATE_WISH_CLAIM", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please select the dates that you had both your principle residence and wish claim residence.
        ///</summary>
        internal static string SELECT_ENTER_CLOSING_DATE {
            get {
                return ResourceManager.GetString("SELECT_ENTER_CLOSING_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please select the dates that you resided at your principle residence and destination..
        ///</summary>
        internal static string SELECT_ENTER_DATE {
            get {
                return ResourceManager.GetString("SELECT_ENTER_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Enter the start and end date of your assignment(s)..
        ///</summary>
        internal static string SELECT_ONE_DAY {
            get {
                return ResourceManager.GetString("SELECT_ONE_DAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please upload a valid invoice or receipt as proof of your expense..
        ///</summary>
        internal static string SELECT_VALID_INVOICE_RECEIPT {
            get {
                return ResourceManager.GetString("SELECT_VALID_INVOICE_RECEIPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Selling Home Staging.
        ///</summary>
        internal static string SELLING_COSTS_HOME_STAGING_TITLE {
            get {
                return ResourceManager.GetString("SELLING_COSTS_HOME_STAGING_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Marketing Incentive | Closing Assistance.
        ///</summary>
        internal static string SELLING_COSTS_MARKETING_INCENTIVE_TITLE {
            get {
                return ResourceManager.GetString("SELLING_COSTS_MARKETING_INCENTIVE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Private Sale Expenses.
        ///</summary>
        internal static string SELLING_COSTS_PRIVATE_EXPENSES_TITLE {
            get {
                return ResourceManager.GetString("SELLING_COSTS_PRIVATE_EXPENSES_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Real Estate Commission(s).
        ///</summary>
        internal static string SELLING_COSTS_REAL_ESTATE_COMMISSIONS_TITLE {
            get {
                return ResourceManager.GetString("SELLING_COSTS_REAL_ESTATE_COMMISSIONS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Pricing information is defaulted to your specifics, however Acknowledged Expense amounts can be changed if you are in agreement..
        ///</summary>
        internal static string SELLING_COSTS_SUBTITLE {
            get {
                return ResourceManager.GetString("SELLING_COSTS_SUBTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Selling Costs.
        ///</summary>
        internal static string SELLING_COSTS_TITLE {
            get {
                return ResourceManager.GetString("SELLING_COSTS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Survey and Certificate of Location.
        ///</summary>
        internal static string SERVEY_CERTIFICATE_LOCATION_RECEIPTS {
            get {
                return ResourceManager.GetString("SERVEY_CERTIFICATE_LOCATION_RECEIPTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Settings.
        ///</summary>
        internal static string SETTINGS {
            get {
                return ResourceManager.GetString("SETTINGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to New Query.
        ///</summary>
        internal static string SGSIHOWBOARGQUCR {
            get {
                return ResourceManager.GetString("SGSIHOWBOARGQUCR", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Contact Name.
        ///</summary>
        internal static string SHIUAFKUELFYTJHE {
            get {
                return ResourceManager.GetString("SHIUAFKUELFYTJHE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cancel.
        ///</summary>
        internal static string SHORTDIALOG_CANCELBTN {
            get {
                return ResourceManager.GetString("SHORTDIALOG_CANCELBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Confirm?.
        ///</summary>
        internal static string SHORTDIALOG_TITLECONFIRM {
            get {
                return ResourceManager.GetString("SHORTDIALOG_TITLECONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Yes.
        ///</summary>
        internal static string SHORTDIALOG_YESBTN {
            get {
                return ResourceManager.GetString("SHORTDIALOG_YESBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Short Term Loan Interest.
        ///</summary>
        internal static string SHORTTERM_LOAN_INTEREST_RECEIPTS {
            get {
                return ResourceManager.GetString("SHORTTERM_LOAN_INTEREST_RECEIPTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Please upload a valid Asset Sale Pack ONLY..
        ///</summary>
        internal static string SINGLEPAGE_RECEIPT {
            get {
                return ResourceManager.GetString("SINGLEPAGE_RECEIPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Date when the other residences were closed on sale..
        ///</summary>
        internal static string SNVPXOSYTMJWYTWO {
            get {
                return ResourceManager.GetString("SNVPXOSYTMJWYTWO", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to House Hunting.
        ///</summary>
        internal static string SOEMJVSEVOCEMULR {
            get {
                return ResourceManager.GetString("SOEMJVSEVOCEMULR", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Settlement Costs and Payment in Lieu.
        ///</summary>
        internal static string SOMRJBRVAVGTYTFO {
            get {
                return ResourceManager.GetString("SOMRJBRVAVGTYTFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Start Date at Destination Location.
        ///</summary>
        internal static string START_DATE_DESTINATION {
            get {
                return ResourceManager.GetString("START_DATE_DESTINATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Start Date at New Location.
        ///</summary>
        internal static string START_DATE_DESTINATION_NL {
            get {
                return ResourceManager.GetString("START_DATE_DESTINATION_NL", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Core Services.
        ///</summary>
        internal static string STATEMENT_CORE {
            get {
                return ResourceManager.GetString("STATEMENT_CORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Custom Services.
        ///</summary>
        internal static string STATEMENT_CUSTOM {
            get {
                return ResourceManager.GetString("STATEMENT_CUSTOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Claimable.
        ///</summary>
        internal static string STATEMENT_EXPENSES_CLAIMED {
            get {
                return ResourceManager.GetString("STATEMENT_EXPENSES_CLAIMED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Expense Information.
        ///</summary>
        internal static string STATEMENT_INFORMATION_CORE {
            get {
                return ResourceManager.GetString("STATEMENT_INFORMATION_CORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to As approved by the employer and/or program detail..
        ///</summary>
        internal static string STATEMENT_PERSONALIZED {
            get {
                return ResourceManager.GetString("STATEMENT_PERSONALIZED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Total Expenses By Service.
        ///</summary>
        internal static string STATEMENT_TOTAL_FUNDING {
            get {
                return ResourceManager.GetString("STATEMENT_TOTAL_FUNDING", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Unknown.
        ///</summary>
        internal static string STATUS_UNKNOWN {
            get {
                return ResourceManager.GetString("STATUS_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Choose private lodging.
        ///</summary>
        internal static string STAY_PRIVATE_LODGING {
            get {
                return ResourceManager.GetString("STAY_PRIVATE_LODGING", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Check only one box - Origin or Destination..
        ///</summary>
        internal static string SUB_TITLE_IF_YOU_ARE_CROSS_POSTED {
            get {
                return ResourceManager.GetString("SUB_TITLE_IF_YOU_ARE_CROSS_POSTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Submitted Date.
        ///</summary>
        internal static string SUBMITTED_DATE {
            get {
                return ResourceManager.GetString("SUBMITTED_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to If Your Sale was Cross-Posted.
        ///</summary>
        internal static string SUBTITLE_CATEGORY_CLAIM_CONNECTION_DISCONNECTION_FEE {
            get {
                return ResourceManager.GetString("SUBTITLE_CATEGORY_CLAIM_CONNECTION_DISCONNECTION_FEE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Expenses in Connection With Your Sale of Your Former Primary Residence.
        ///</summary>
        internal static string SUBTITLE_CATEGORY_CLAIM_COSTS_ASSOCIATED {
            get {
                return ResourceManager.GetString("SUBTITLE_CATEGORY_CLAIM_COSTS_ASSOCIATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Miscellaneous Items.
        ///</summary>
        internal static string SUBTITLE_CATEGORY_CLAIM_MISCELLANEOUS {
            get {
                return ResourceManager.GetString("SUBTITLE_CATEGORY_CLAIM_MISCELLANEOUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Elected to Not Sell Your Former Residence.
        ///</summary>
        internal static string SUBTITLE_ELECTED_NOT_TO_SALE {
            get {
                return ResourceManager.GetString("SUBTITLE_ELECTED_NOT_TO_SALE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Advanced Real Estate Incentive.
        ///</summary>
        internal static string SUBTITLE_REAL_ESTATE_INCENTIVE {
            get {
                return ResourceManager.GetString("SUBTITLE_REAL_ESTATE_INCENTIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Spousal Income Reimbursement.
        ///</summary>
        internal static string SUBTITLE_SPOUCE_INCURED_COST {
            get {
                return ResourceManager.GetString("SUBTITLE_SPOUCE_INCURED_COST", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Use category name to claim miscellaneous items..
        ///</summary>
        internal static string SUBTITLE_USE_CATECORY_TO_CLAIM_COST {
            get {
                return ResourceManager.GetString("SUBTITLE_USE_CATECORY_TO_CLAIM_COST", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Address.
        ///</summary>
        internal static string SUPPLIER_ADDRESS {
            get {
                return ResourceManager.GetString("SUPPLIER_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Address 2.
        ///</summary>
        internal static string SUPPLIER_ADDRESS2 {
            get {
                return ResourceManager.GetString("SUPPLIER_ADDRESS2", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Address is Required..
        ///</summary>
        internal static string SUPPLIER_ADDRESSREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_ADDRESSREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Cancel.
        ///</summary>
        internal static string SUPPLIER_CANCELBTN {
            get {
                return ResourceManager.GetString("SUPPLIER_CANCELBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to City.
        ///</summary>
        internal static string SUPPLIER_CITY {
            get {
                return ResourceManager.GetString("SUPPLIER_CITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to City is Required..
        ///</summary>
        internal static string SUPPLIER_CITYREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_CITYREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Company Name.
        ///</summary>
        internal static string SUPPLIER_COMPANYNAME {
            get {
                return ResourceManager.GetString("SUPPLIER_COMPANYNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Company Name is Required..
        ///</summary>
        internal static string SUPPLIER_COMPANYNAMEREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_COMPANYNAMEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Country.
        ///</summary>
        internal static string SUPPLIER_COUNTRY {
            get {
                return ResourceManager.GetString("SUPPLIER_COUNTRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Country is Required..
        ///</summary>
        internal static string SUPPLIER_COUNTRYREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_COUNTRYREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Not found. Create.
        ///</summary>
        internal static string SUPPLIER_CREATE {
            get {
                return ResourceManager.GetString("SUPPLIER_CREATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Are you sure you want to remove this supplier?.
        ///</summary>
        internal static string SUPPLIER_DELETEDLG {
            get {
                return ResourceManager.GetString("SUPPLIER_DELETEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Address.
        ///</summary>
        internal static string SUPPLIER_DESTINATIONADDRESS {
            get {
                return ResourceManager.GetString("SUPPLIER_DESTINATIONADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to New Location.
        ///</summary>
        internal static string SUPPLIER_DESTINATIONTAB {
            get {
                return ResourceManager.GetString("SUPPLIER_DESTINATIONTAB", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Email.
        ///</summary>
        internal static string SUPPLIER_EMAIL {
            get {
                return ResourceManager.GetString("SUPPLIER_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Email is Invalid.
        ///</summary>
        internal static string SUPPLIER_EMAILINVALID {
            get {
                return ResourceManager.GetString("SUPPLIER_EMAILINVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Email is Required..
        ///</summary>
        internal static string SUPPLIER_EMAILREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_EMAILREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Enter Other Supplier Type.
        ///</summary>
        internal static string SUPPLIER_ENTERTYPE {
            get {
                return ResourceManager.GetString("SUPPLIER_ENTERTYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to First Name.
        ///</summary>
        internal static string SUPPLIER_FIRSTNAME {
            get {
                return ResourceManager.GetString("SUPPLIER_FIRSTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to First Name is Required..
        ///</summary>
        internal static string SUPPLIER_FIRSTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_FIRSTNAMEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Items found..
        ///</summary>
        internal static string SUPPLIER_ITEMSFOUND {
            get {
                return ResourceManager.GetString("SUPPLIER_ITEMSFOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Last Name.
        ///</summary>
        internal static string SUPPLIER_LASTNAME {
            get {
                return ResourceManager.GetString("SUPPLIER_LASTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Last Name is Required..
        ///</summary>
        internal static string SUPPLIER_LASTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_LASTNAMEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Address of Supplier.
        ///</summary>
        internal static string SUPPLIER_LEGENDADDRESS {
            get {
                return ResourceManager.GetString("SUPPLIER_LEGENDADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Contact information.
        ///</summary>
        internal static string SUPPLIER_LEGENDCONTACT {
            get {
                return ResourceManager.GetString("SUPPLIER_LEGENDCONTACT", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Address cannot exceed 100 characters including all spaces..
        ///</summary>
        internal static string SUPPLIER_MAXLENGTH10 {
            get {
                return ResourceManager.GetString("SUPPLIER_MAXLENGTH10", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Email cannot exceed 30 characters..
        ///</summary>
        internal static string SUPPLIER_MAXLENGTH30 {
            get {
                return ResourceManager.GetString("SUPPLIER_MAXLENGTH30", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to  cannot exceed 40 characters including all spaces..
        ///</summary>
        internal static string SUPPLIER_MAXLENGTH40 {
            get {
                return ResourceManager.GetString("SUPPLIER_MAXLENGTH40", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Company Name cannot exceed 50 characters including all spaces..
        ///</summary>
        internal static string SUPPLIER_MAXLENGTH50 {
            get {
                return ResourceManager.GetString("SUPPLIER_MAXLENGTH50", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to My Suppliers.
        ///</summary>
        internal static string SUPPLIER_MY {
            get {
                return ResourceManager.GetString("SUPPLIER_MY", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Not Found, Create a New Supplier.
        ///</summary>
        internal static string SUPPLIER_NOFOUND {
            get {
                return ResourceManager.GetString("SUPPLIER_NOFOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to No items found, change your search criteria.
        ///</summary>
        internal static string SUPPLIER_NOFOUNDNP {
            get {
                return ResourceManager.GetString("SUPPLIER_NOFOUNDNP", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to  OK.
        ///</summary>
        internal static string SUPPLIER_OKBTN {
            get {
                return ResourceManager.GetString("SUPPLIER_OKBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Address.
        ///</summary>
        internal static string SUPPLIER_ORIGINADDRESS {
            get {
                return ResourceManager.GetString("SUPPLIER_ORIGINADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Prior Location.
        ///</summary>
        internal static string SUPPLIER_ORIGINTAB {
            get {
                return ResourceManager.GetString("SUPPLIER_ORIGINTAB", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Participating.
        ///</summary>
        internal static string SUPPLIER_PARTICIPATING {
            get {
                return ResourceManager.GetString("SUPPLIER_PARTICIPATING", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Phone.
        ///</summary>
        internal static string SUPPLIER_PHONE {
            get {
                return ResourceManager.GetString("SUPPLIER_PHONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Phone is Required..
        ///</summary>
        internal static string SUPPLIER_PHONEREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_PHONEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Postal Code.
        ///</summary>
        internal static string SUPPLIER_POSTALCODE {
            get {
                return ResourceManager.GetString("SUPPLIER_POSTALCODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Postal Code is Required..
        ///</summary>
        internal static string SUPPLIER_POSTALCODEREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_POSTALCODEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to State/Province.
        ///</summary>
        internal static string SUPPLIER_PROVINCE {
            get {
                return ResourceManager.GetString("SUPPLIER_PROVINCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to State/Province is Required..
        ///</summary>
        internal static string SUPPLIER_PROVINCEREQUIRED {
            get {
                return ResourceManager.GetString("SUPPLIER_PROVINCEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Supplier successfully removed..
        ///</summary>
        internal static string SUPPLIER_REMOVEDLG {
            get {
                return ResourceManager.GetString("SUPPLIER_REMOVEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to  Save.
        ///</summary>
        internal static string SUPPLIER_SAVEBTN {
            get {
                return ResourceManager.GetString("SUPPLIER_SAVEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to   Search.
        ///</summary>
        internal static string SUPPLIER_SEARCHBTN {
            get {
                return ResourceManager.GetString("SUPPLIER_SEARCHBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to 3 or more characters are required..
        ///</summary>
        internal static string SUPPLIER_SEARCHPLACEHOLDER {
            get {
                return ResourceManager.GetString("SUPPLIER_SEARCHPLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Search Suppliers.
        ///</summary>
        internal static string SUPPLIER_SEARCHSUPPLIERSTITLE {
            get {
                return ResourceManager.GetString("SUPPLIER_SEARCHSUPPLIERSTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized string similar to Select.
        ///</summary>
        internal static string SUPPLIER_SELECT {
            get {
                return ResourceManager.GetString("SUPPLIER_SELECT", resourceCulture);
            }
        }
    }
}
