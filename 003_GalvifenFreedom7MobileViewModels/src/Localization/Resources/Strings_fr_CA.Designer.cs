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
    }
}
