namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources
{
    internal partial class Strings_fr_CA {

        internal static string _MOBILE_MEMBERINFORMATION {
            get {
                return ResourceManager.GetString("_MOBILE_MEMBERINFORMATION", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MILEAGETOTAL {
            get {
                return ResourceManager.GetString("_MOBILE_MILEAGETOTAL", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MMDDYYYY {
            get {
                return ResourceManager.GetString("_MOBILE_MMDDYYYY", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MORE {
            get {
                return ResourceManager.GetString("_MOBILE_MORE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MOVECHOOSER {
            get {
                return ResourceManager.GetString("_MOBILE_MOVECHOOSER", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MOVENUMBER {
            get {
                return ResourceManager.GetString("_MOBILE_MOVENUMBER", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MOVENUMBERREQUIRED {
            get {
                return ResourceManager.GetString("_MOBILE_MOVENUMBERREQUIRED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MOVEPLANNER {
            get {
                return ResourceManager.GetString("_MOBILE_MOVEPLANNER", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MOVETO {
            get {
                return ResourceManager.GetString("_MOBILE_MOVETO", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MYBUDGET {
            get {
                return ResourceManager.GetString("_MOBILE_MYBUDGET", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MYBUDGETTOTALACTUAL {
            get {
                return ResourceManager.GetString("_MOBILE_MYBUDGETTOTALACTUAL", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MYRELOCATIONPOLICY {
            get {
                return ResourceManager.GetString("_MOBILE_MYRELOCATIONPOLICY", resourceCulture);
            }
        }
        
        internal static string _MOBILE_MYSUPPLIERS {
            get {
                return ResourceManager.GetString("_MOBILE_MYSUPPLIERS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NAME {
            get {
                return ResourceManager.GetString("_MOBILE_NAME", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NAMEOFREGISTEREDOWNERS {
            get {
                return ResourceManager.GetString("_MOBILE_NAMEOFREGISTEREDOWNERS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NAMEREQUIRED {
            get {
                return ResourceManager.GetString("_MOBILE_NAMEREQUIRED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NEEDHELP {
            get {
                return ResourceManager.GetString("_MOBILE_NEEDHELP", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NEXT {
            get {
                return ResourceManager.GetString("_MOBILE_NEXT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NO {
            get {
                return ResourceManager.GetString("_MOBILE_NO", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NONFUTUREDATE {
            get {
                return ResourceManager.GetString("_MOBILE_NONFUTUREDATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NOTIFICATIONLISTTITLE {
            get {
                return ResourceManager.GetString("_MOBILE_NOTIFICATIONLISTTITLE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NOTIFICATIONS {
            get {
                return ResourceManager.GetString("_MOBILE_NOTIFICATIONS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_NOTSELECTED {
            get {
                return ResourceManager.GetString("_MOBILE_NOTSELECTED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_OK {
            get {
                return ResourceManager.GetString("_MOBILE_OK", resourceCulture);
            }
        }
        
        internal static string _MOBILE_ORIGIN {
            get {
                return ResourceManager.GetString("_MOBILE_ORIGIN", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PARTICIPATEDSUPPLIERS {
            get {
                return ResourceManager.GetString("_MOBILE_PARTICIPATEDSUPPLIERS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PASSWORDNOTMATCHPOLICY {
            get {
                return ResourceManager.GetString("_MOBILE_PASSWORDNOTMATCHPOLICY", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PASSWORDRESETMESSAGEWASSENT {
            get {
                return ResourceManager.GetString("_MOBILE_PASSWORDRESETMESSAGEWASSENT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PASSWORDRULE {
            get {
                return ResourceManager.GetString("_MOBILE_PASSWORDRULE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PERSON {
            get {
                return ResourceManager.GetString("_MOBILE_PERSON", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PLEASEENTERNONNEGATIVENUMBER {
            get {
                return ResourceManager.GetString("_MOBILE_PLEASEENTERNONNEGATIVENUMBER", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PLEASEENTERPERCENTAGE {
            get {
                return ResourceManager.GetString("_MOBILE_PLEASEENTERPERCENTAGE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PLEASESELECTLANGUAGE {
            get {
                return ResourceManager.GetString("_MOBILE_PLEASESELECTLANGUAGE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_POSTALCODE {
            get {
                return ResourceManager.GetString("_MOBILE_POSTALCODE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_POSTALCODEZIPCODE {
            get {
                return ResourceManager.GetString("_MOBILE_POSTALCODEZIPCODE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PROCEED {
            get {
                return ResourceManager.GetString("_MOBILE_PROCEED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PROCESSDATE {
            get {
                return ResourceManager.GetString("_MOBILE_PROCESSDATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PROGRESSDIALOGTITLE {
            get {
                return ResourceManager.GetString("_MOBILE_PROGRESSDIALOGTITLE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PROVINCE {
            get {
                return ResourceManager.GetString("_MOBILE_PROVINCE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PROVINCEOTHER {
            get {
                return ResourceManager.GetString("_MOBILE_PROVINCEOTHER", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PROVINCESTATE {
            get {
                return ResourceManager.GetString("_MOBILE_PROVINCESTATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_PURCHASED {
            get {
                return ResourceManager.GetString("_MOBILE_PURCHASED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_QUICKTIPS {
            get {
                return ResourceManager.GetString("_MOBILE_QUICKTIPS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RATE {
            get {
                return ResourceManager.GetString("_MOBILE_RATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RATE_PERSON {
            get {
                return ResourceManager.GetString("_MOBILE_RATE_PERSON", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RE {
            get {
                return ResourceManager.GetString("_MOBILE_RE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RECEIPTS {
            get {
                return ResourceManager.GetString("_MOBILE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RECORDINGLISTTITLE {
            get {
                return ResourceManager.GetString("_MOBILE_RECORDINGLISTTITLE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RECORDINGS {
            get {
                return ResourceManager.GetString("_MOBILE_RECORDINGS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_REFERENCENUMBER {
            get {
                return ResourceManager.GetString("_MOBILE_REFERENCENUMBER", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RELOCATINGHG {
            get {
                return ResourceManager.GetString("_MOBILE_RELOCATINGHG", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RELOCATIONPOLICYKNOWLEDGECENTER {
            get {
                return ResourceManager.GetString("_MOBILE_RELOCATIONPOLICYKNOWLEDGECENTER", resourceCulture);
            }
        }
        
        internal static string _MOBILE_REMAININGESTIMATE {
            get {
                return ResourceManager.GetString("_MOBILE_REMAININGESTIMATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_REQUESTEDCOMMENT {
            get {
                return ResourceManager.GetString("_MOBILE_REQUESTEDCOMMENT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RESERVIST {
            get {
                return ResourceManager.GetString("_MOBILE_RESERVIST", resourceCulture);
            }
        }
        
        internal static string _MOBILE_RETURNDATEREQUIRED {
            get {
                return ResourceManager.GetString("_MOBILE_RETURNDATEREQUIRED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_ROOM {
            get {
                return ResourceManager.GetString("_MOBILE_ROOM", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SAMEASPRINCIPAL {
            get {
                return ResourceManager.GetString("_MOBILE_SAMEASPRINCIPAL", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SELECTANOPTION {
            get {
                return ResourceManager.GetString("_MOBILE_SELECTANOPTION", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SELECTCLAIM {
            get {
                return ResourceManager.GetString("_MOBILE_SELECTCLAIM", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SELECTED {
            get {
                return ResourceManager.GetString("_MOBILE_SELECTED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SELECTMOVE {
            get {
                return ResourceManager.GetString("_MOBILE_SELECTMOVE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SELECTRELATIONTOMEMBER {
            get {
                return ResourceManager.GetString("_MOBILE_SELECTRELATIONTOMEMBER", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SIGNIN {
            get {
                return ResourceManager.GetString("_MOBILE_SIGNIN", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SORT {
            get {
                return ResourceManager.GetString("_MOBILE_SORT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SPOUSEINFORMATION {
            get {
                return ResourceManager.GetString("_MOBILE_SPOUSEINFORMATION", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SUBMIT {
            get {
                return ResourceManager.GetString("_MOBILE_SUBMIT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SUBMITDATE {
            get {
                return ResourceManager.GetString("_MOBILE_SUBMITDATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SUBMITTEDDATE {
            get {
                return ResourceManager.GetString("_MOBILE_SUBMITTEDDATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SUBTOTALACTUAL {
            get {
                return ResourceManager.GetString("_MOBILE_SUBTOTALACTUAL", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SUBTOTALADVANCED {
            get {
                return ResourceManager.GetString("_MOBILE_SUBTOTALADVANCED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SUBTOTALESTIMATE {
            get {
                return ResourceManager.GetString("_MOBILE_SUBTOTALESTIMATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SUBTOTALREMAININGESTIMATE {
            get {
                return ResourceManager.GetString("_MOBILE_SUBTOTALREMAININGESTIMATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_SUPPLIERS {
            get {
                return ResourceManager.GetString("_MOBILE_SUPPLIERS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TASKDELETEDIALOGTITLE {
            get {
                return ResourceManager.GetString("_MOBILE_TASKDELETEDIALOGTITLE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TASKNAME {
            get {
                return ResourceManager.GetString("_MOBILE_TASKNAME", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TASKS {
            get {
                return ResourceManager.GetString("_MOBILE_TASKS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TAX1AMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TAX1AMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TAX2AMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TAX2AMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TIN {
            get {
                return ResourceManager.GetString("_MOBILE_TIN", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TINLABEL {
            get {
                return ResourceManager.GetString("_MOBILE_TINLABEL", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TO {
            get {
                return ResourceManager.GetString("_MOBILE_TO", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTAL_INCIDENTAL_AMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TOTAL_INCIDENTAL_AMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTAL_MEAL_AMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TOTAL_MEAL_AMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTAL_MISC_ALLOWANCE {
            get {
                return ResourceManager.GetString("_MOBILE_TOTAL_MISC_ALLOWANCE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALACTUAL {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALACTUAL", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALAMOUNTTOOLTIP {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALAMOUNTTOOLTIP", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALAPPROVEDAMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALAPPROVEDAMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALCUSTOM {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALCUSTOM", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALELIGIBLEAMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALELIGIBLEAMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALESTIMATE {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALESTIMATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALINCIDENTALAMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALINCIDENTALAMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALMEALAMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALMEALAMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALMILEAGE {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALMILEAGE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALMISCALLOWANCES {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALMISCALLOWANCES", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALPERSONALIZED {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALPERSONALIZED", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALREQUESTEDAMOUNT {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALREQUESTEDAMOUNT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TOTALTRAVELDISTANCE {
            get {
                return ResourceManager.GetString("_MOBILE_TOTALTRAVELDISTANCE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TRANSACTIONDATE {
            get {
                return ResourceManager.GetString("_MOBILE_TRANSACTIONDATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TRAVEL {
            get {
                return ResourceManager.GetString("_MOBILE_TRAVEL", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TRIPDEPARTUREDATETITLE {
            get {
                return ResourceManager.GetString("_MOBILE_TRIPDEPARTUREDATETITLE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TRIPS {
            get {
                return ResourceManager.GetString("_MOBILE_TRIPS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TRIPVALIDATIONMOVEPROFILEMESSAGE {
            get {
                return ResourceManager.GetString("_MOBILE_TRIPVALIDATIONMOVEPROFILEMESSAGE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TRUE {
            get {
                return ResourceManager.GetString("_MOBILE_TRUE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_TYPE {
            get {
                return ResourceManager.GetString("_MOBILE_TYPE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_UPLOAD_MULTIPAGE_RECEIPT {
            get {
                return ResourceManager.GetString("_MOBILE_UPLOAD_MULTIPAGE_RECEIPT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_UPLOAD_SINGLEPAGE_RECEIPTS {
            get {
                return ResourceManager.GetString("_MOBILE_UPLOAD_SINGLEPAGE_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_UPLOADDATE {
            get {
                return ResourceManager.GetString("_MOBILE_UPLOADDATE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_VALIDATECAPTCHA {
            get {
                return ResourceManager.GetString("_MOBILE_VALIDATECAPTCHA", resourceCulture);
            }
        }
        
        internal static string _MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE {
            get {
                return ResourceManager.GetString("_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE_MILEAGE {
            get {
                return ResourceManager.GetString("_MOBILE_VALIDATIONCLAIMMESSAGE_EXPENSE_MILEAGE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_VALIDATIONMESSAGE {
            get {
                return ResourceManager.GetString("_MOBILE_VALIDATIONMESSAGE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_VEHICLEINFORMATION {
            get {
                return ResourceManager.GetString("_MOBILE_VEHICLEINFORMATION", resourceCulture);
            }
        }
        
        internal static string _MOBILE_VIEWEXPENSE {
            get {
                return ResourceManager.GetString("_MOBILE_VIEWEXPENSE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_VIEWMOVEPROFILE {
            get {
                return ResourceManager.GetString("_MOBILE_VIEWMOVEPROFILE", resourceCulture);
            }
        }
        
        internal static string _MOBILE_VIPS {
            get {
                return ResourceManager.GetString("_MOBILE_VIPS", resourceCulture);
            }
        }
        
        internal static string _MOBILE_WARNING {
            get {
                return ResourceManager.GetString("_MOBILE_WARNING", resourceCulture);
            }
        }
        
        internal static string _MOBILE_WELCOMETOTSW {
            get {
                return ResourceManager.GetString("_MOBILE_WELCOMETOTSW", resourceCulture);
            }
        }
        
        internal static string _MOBILE_WRITEACOMMENT {
            get {
                return ResourceManager.GetString("_MOBILE_WRITEACOMMENT", resourceCulture);
            }
        }
        
        internal static string _MOBILE_YES {
            get {
                return ResourceManager.GetString("_MOBILE_YES", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_ACCEPTBTN {
            get {
                return ResourceManager.GetString("ACCOUNT_ACCEPTBTN", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_ANDROIDLINKTEXT {
            get {
                return ResourceManager.GetString("ACCOUNT_ANDROIDLINKTEXT", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_ANDROIDURL {
            get {
                return ResourceManager.GetString("ACCOUNT_ANDROIDURL", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_CONSENTHEADER {
            get {
                return ResourceManager.GetString("ACCOUNT_CONSENTHEADER", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_DECLINEBTN {
            get {
                return ResourceManager.GetString("ACCOUNT_DECLINEBTN", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_DECLINECONSENTDLG {
            get {
                return ResourceManager.GetString("ACCOUNT_DECLINECONSENTDLG", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_DISCLAIMER {
            get {
                return ResourceManager.GetString("ACCOUNT_DISCLAIMER", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_IOSLINKTEXT {
            get {
                return ResourceManager.GetString("ACCOUNT_IOSLINKTEXT", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_IOSURL {
            get {
                return ResourceManager.GetString("ACCOUNT_IOSURL", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_NEEDHELP {
            get {
                return ResourceManager.GetString("ACCOUNT_NEEDHELP", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_PRIVPOLICY {
            get {
                return ResourceManager.GetString("ACCOUNT_PRIVPOLICY", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_SERVERREQUESTERROR {
            get {
                return ResourceManager.GetString("ACCOUNT_SERVERREQUESTERROR", resourceCulture);
            }
        }
        
        internal static string ADD_NEW_PHONE_NUMBER {
            get {
                return ResourceManager.GetString("ADD_NEW_PHONE_NUMBER", resourceCulture);
            }
        }
        
        internal static string ADDRESS_LETTER_TERMISSION {
            get {
                return ResourceManager.GetString("ADDRESS_LETTER_TERMISSION", resourceCulture);
            }
        }
        
        internal static string ADMIN_ADDUSERBTN {
            get {
                return ResourceManager.GetString("ADMIN_ADDUSERBTN", resourceCulture);
            }
        }
        
        internal static string ADMIN_ALL {
            get {
                return ResourceManager.GetString("ADMIN_ALL", resourceCulture);
            }
        }
        
        internal static string ADMIN_DISABLED {
            get {
                return ResourceManager.GetString("ADMIN_DISABLED", resourceCulture);
            }
        }
        
        internal static string ADMIN_EMAILCOLUMN {
            get {
                return ResourceManager.GetString("ADMIN_EMAILCOLUMN", resourceCulture);
            }
        }
        
        internal static string ADMIN_ENABLED {
            get {
                return ResourceManager.GetString("ADMIN_ENABLED", resourceCulture);
            }
        }
        
        internal static string ADMIN_NAMECOLUMN {
            get {
                return ResourceManager.GetString("ADMIN_NAMECOLUMN", resourceCulture);
            }
        }
        
        internal static string ADMIN_ROLESCOLUMN {
            get {
                return ResourceManager.GetString("ADMIN_ROLESCOLUMN", resourceCulture);
            }
        }
        
        internal static string ADMIN_SEARCHBTN {
            get {
                return ResourceManager.GetString("ADMIN_SEARCHBTN", resourceCulture);
            }
        }
        
        internal static string ADMIN_STATUSCOLUMN {
            get {
                return ResourceManager.GetString("ADMIN_STATUSCOLUMN", resourceCulture);
            }
        }
        
        internal static string ADVANCE_BALANCE {
            get {
                return ResourceManager.GetString("ADVANCE_BALANCE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_ADDCATEGORYBTN {
            get {
                return ResourceManager.GetString("ADVANCES_ADDCATEGORYBTN", resourceCulture);
            }
        }
        
        internal static string ADVANCES_ADDDOCSBTN {
            get {
                return ResourceManager.GetString("ADVANCES_ADDDOCSBTN", resourceCulture);
            }
        }
        
        internal static string ADVANCES_ADVANCEDETAILS {
            get {
                return ResourceManager.GetString("ADVANCES_ADVANCEDETAILS", resourceCulture);
            }
        }
        
        internal static string ADVANCES_ADVSUBMITDLG {
            get {
                return ResourceManager.GetString("ADVANCES_ADVSUBMITDLG", resourceCulture);
            }
        }
        
        internal static string ADVANCES_ALLST {
            get {
                return ResourceManager.GetString("ADVANCES_ALLST", resourceCulture);
            }
        }
        
        internal static string ADVANCES_APPROVEDST {
            get {
                return ResourceManager.GetString("ADVANCES_APPROVEDST", resourceCulture);
            }
        }
        
        internal static string ADVANCES_BUDGETCOLUMNCATEGORY {
            get {
                return ResourceManager.GetString("ADVANCES_BUDGETCOLUMNCATEGORY", resourceCulture);
            }
        }
        
        internal static string ADVANCES_BUDGETCOLUMNESTIMATE {
            get {
                return ResourceManager.GetString("ADVANCES_BUDGETCOLUMNESTIMATE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_BUDGETCOLUMNFUNDING {
            get {
                return ResourceManager.GetString("ADVANCES_BUDGETCOLUMNFUNDING", resourceCulture);
            }
        }
        
        internal static string ADVANCES_CANCELBTN {
            get {
                return ResourceManager.GetString("ADVANCES_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLCATEGORY {
            get {
                return ResourceManager.GetString("ADVANCES_COLCATEGORY", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNACTIONS {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNACTIONS", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNAPPRAMOUNT {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNAPPRAMOUNT", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNAPPROVCOMMENT {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNAPPROVCOMMENT", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNCATEGORY {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNCATEGORY", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNCOMMENT {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNCOMMENT", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNCREATEDATE {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNCREATEDATE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNPROCDATE {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNPROCDATE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNREQAMOUNT {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNREQAMOUNT", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNSTATUS {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNSTATUS", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COLUMNSUBMITDATE {
            get {
                return ResourceManager.GetString("ADVANCES_COLUMNSUBMITDATE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COMMENTS {
            get {
                return ResourceManager.GetString("ADVANCES_COMMENTS", resourceCulture);
            }
        }
        
        internal static string ADVANCES_COMMENTSREQUIRED {
            get {
                return ResourceManager.GetString("ADVANCES_COMMENTSREQUIRED", resourceCulture);
            }
        }
        
        internal static string ADVANCES_CREATEDATE {
            get {
                return ResourceManager.GetString("ADVANCES_CREATEDATE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_CREATETITLE {
            get {
                return ResourceManager.GetString("ADVANCES_CREATETITLE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DATEFROM {
            get {
                return ResourceManager.GetString("ADVANCES_DATEFROM", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DATETO {
            get {
                return ResourceManager.GetString("ADVANCES_DATETO", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DELETEADVANCEDLG {
            get {
                return ResourceManager.GetString("ADVANCES_DELETEADVANCEDLG", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DELETEBTN {
            get {
                return ResourceManager.GetString("ADVANCES_DELETEBTN", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DOCCOLUMNCATEGORY {
            get {
                return ResourceManager.GetString("ADVANCES_DOCCOLUMNCATEGORY", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DOCCOLUMNNAME {
            get {
                return ResourceManager.GetString("ADVANCES_DOCCOLUMNNAME", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DOCSSELECTED {
            get {
                return ResourceManager.GetString("ADVANCES_DOCSSELECTED", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DOCSUPLOADDESC {
            get {
                return ResourceManager.GetString("ADVANCES_DOCSUPLOADDESC", resourceCulture);
            }
        }
    }
}
