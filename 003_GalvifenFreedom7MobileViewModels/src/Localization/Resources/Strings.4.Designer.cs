namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings {
        
        /// <summary>
        ///   Looks up a localized string similar to To the destination.
        /// </summary>
        internal static string CLAIMS_TO_DESTINATION {
            get {
                return ResourceManager.GetString("CLAIMS_TO_DESTINATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To/from carrier.
        /// </summary>
        internal static string CLAIMS_TO_FROM_CARRIER {
            get {
                return ResourceManager.GetString("CLAIMS_TO_FROM_CARRIER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        internal static string CLAIMS_TOTAL {
            get {
                return ResourceManager.GetString("CLAIMS_TOTAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total allowance.
        /// </summary>
        internal static string CLAIMS_TOTALALLOWANCE {
            get {
                return ResourceManager.GetString("CLAIMS_TOTALALLOWANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        internal static string CLAIMS_TOTALLC {
            get {
                return ResourceManager.GetString("CLAIMS_TOTALLC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total travel distance.
        /// </summary>
        internal static string CLAIMS_TOTALTRAVELDISTANCE {
            get {
                return ResourceManager.GetString("CLAIMS_TOTALTRAVELDISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transportation.
        /// </summary>
        internal static string CLAIMS_TRANSPORTATIONTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRANSPORTATIONTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travel dates.
        /// </summary>
        internal static string CLAIMS_TRAVELDATES {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELDATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travel dates.
        /// </summary>
        internal static string CLAIMS_TRAVELDATESLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELDATESLABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travel documents.
        /// </summary>
        internal static string CLAIMS_TRAVELDOCSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELDOCSTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to End date.
        /// </summary>
        internal static string CLAIMS_TRAVELENDLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELENDLABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travelers.
        /// </summary>
        internal static string CLAIMS_TRAVELERS {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travel expense.
        /// </summary>
        internal static string CLAIMS_TRAVELEXPENSETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELEXPENSETITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travellers.
        /// </summary>
        internal static string CLAIMS_TRAVELLERSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELLERSTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start date.
        /// </summary>
        internal static string CLAIMS_TRAVELSTARTLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVELSTARTLABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        internal static string CLAIMS_TRAVINFOAPPLY {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOAPPLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string CLAIMS_TRAVINFOCANCEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOCANCEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent info.
        /// </summary>
        internal static string CLAIMS_TRAVINFODEPENDENTINFOTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFODEPENDENTINFOTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date of birth.
        /// </summary>
        internal static string CLAIMS_TRAVINFODOB {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFODOB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Female.
        /// </summary>
        internal static string CLAIMS_TRAVINFOFEMALE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOFEMALE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First name.
        /// </summary>
        internal static string CLAIMS_TRAVINFOFIRSTNAME {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOFIRSTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gender.
        /// </summary>
        internal static string CLAIMS_TRAVINFOGENDER {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOGENDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info to spouse.
        /// </summary>
        internal static string CLAIMS_TRAVINFOINFOTOSPOUSELABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOINFOTOSPOUSELABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last name.
        /// </summary>
        internal static string CLAIMS_TRAVINFOLASTNAME {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOLASTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Male.
        /// </summary>
        internal static string CLAIMS_TRAVINFOMALE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOMALE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member info.
        /// </summary>
        internal static string CLAIMS_TRAVINFOMEMBERINFOTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOMEMBERINFOTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Middle name.
        /// </summary>
        internal static string CLAIMS_TRAVINFOMIDDLENAME {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOMIDDLENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Care.
        /// </summary>
        internal static string CLAIMS_TRAVINFORELATIONCARE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFORELATIONCARE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Child.
        /// </summary>
        internal static string CLAIMS_TRAVINFORELATIONCHILD {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFORELATIONCHILD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relation.
        /// </summary>
        internal static string CLAIMS_TRAVINFORELATIONLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFORELATIONLABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relocate with spouse.
        /// </summary>
        internal static string CLAIMS_TRAVINFORELOCATEWITHSPOUSELABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFORELOCATEWITHSPOUSELABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service couple.
        /// </summary>
        internal static string CLAIMS_TRAVINFOSERVICECOUPLELABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOSERVICECOUPLELABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spouse info.
        /// </summary>
        internal static string CLAIMS_TRAVINFOSPOUSEINFOTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOSPOUSEINFOTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Travel identification number.
        /// </summary>
        internal static string CLAIMS_TRAVINFOTIN {
            get {
                return ResourceManager.GetString("CLAIMS_TRAVINFOTIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posting.
        /// </summary>
        internal static string CLAIMS_TRIPDETAILSPOSTINGLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPDETAILSPOSTINGLABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trip details.
        /// </summary>
        internal static string CLAIMS_TRIPDETAILSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPDETAILSTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add person.
        /// </summary>
        internal static string CLAIMS_TRIPPEOPLEADDBUTTONTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPPEOPLEADDBUTTONTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to People subtitle.
        /// </summary>
        internal static string CLAIMS_TRIPPEOPLESUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPPEOPLESUBTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to People.
        /// </summary>
        internal static string CLAIMS_TRIPPEOPLETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPPEOPLETITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Questions.
        /// </summary>
        internal static string CLAIMS_TRIPQUESTIONSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TRIPQUESTIONSTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submit.
        /// </summary>
        internal static string CLAIMS_UAT_SUBMIT_UNACCOMPANIED_BAGGAGE {
            get {
                return ResourceManager.GetString("CLAIMS_UAT_SUBMIT_UNACCOMPANIED_BAGGAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Uanccompanied baggage.
        /// </summary>
        internal static string CLAIMS_UNACCOMPANIED_BAGGAGE_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_UNACCOMPANIED_BAGGAGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid.
        /// </summary>
        internal static string CLAIMS_VALID {
            get {
                return ResourceManager.GetString("CLAIMS_VALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place of registration.
        /// </summary>
        internal static string CLAIMS_VEHICLE_PLACE_OF_REGISTRATION {
            get {
                return ResourceManager.GetString("CLAIMS_VEHICLE_PLACE_OF_REGISTRATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Province.
        /// </summary>
        internal static string CLAIMS_VEHICLEPROVINCE {
            get {
                return ResourceManager.GetString("CLAIMS_VEHICLEPROVINCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle type.
        /// </summary>
        internal static string CLAIMS_VEHICLETYPE {
            get {
                return ResourceManager.GetString("CLAIMS_VEHICLETYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to YES.
        /// </summary>
        internal static string CLAIMS_YESBTN {
            get {
                return ResourceManager.GetString("CLAIMS_YESBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        internal static string CLAIMS_YESBUTTON {
            get {
                return ResourceManager.GetString("CLAIMS_YESBUTTON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clean date is required.
        /// </summary>
        internal static string CLEAN_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("CLEAN_DATE_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin.
        /// </summary>
        internal static string CLIENTMENU_ADMIN {
            get {
                return ResourceManager.GetString("CLIENTMENU_ADMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Agreements.
        /// </summary>
        internal static string CLIENTMENU_AGREEMENTS {
            get {
                return ResourceManager.GetString("CLIENTMENU_AGREEMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analytics report.
        /// </summary>
        internal static string CLIENTMENU_ANALYTICSREPORT {
            get {
                return ResourceManager.GetString("CLIENTMENU_ANALYTICSREPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact us.
        /// </summary>
        internal static string CLIENTMENU_CONTACTUS {
            get {
                return ResourceManager.GetString("CLIENTMENU_CONTACTUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents / Downloads.
        /// </summary>
        internal static string CLIENTMENU_DOCUMENTS {
            get {
                return ResourceManager.GetString("CLIENTMENU_DOCUMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fact sheets.
        /// </summary>
        internal static string CLIENTMENU_FACTSHEETS {
            get {
                return ResourceManager.GetString("CLIENTMENU_FACTSHEETS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FAQ.
        /// </summary>
        internal static string CLIENTMENU_FAQ {
            get {
                return ResourceManager.GetString("CLIENTMENU_FAQ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        internal static string CLIENTMENU_HELP {
            get {
                return ResourceManager.GetString("CLIENTMENU_HELP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide panel.
        /// </summary>
        internal static string CLIENTMENU_HIDEPANEL {
            get {
                return ResourceManager.GetString("CLIENTMENU_HIDEPANEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge centre.
        /// </summary>
        internal static string CLIENTMENU_KNOWLEDGECENTRE {
            get {
                return ResourceManager.GetString("CLIENTMENU_KNOWLEDGECENTRE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predefined report.
        /// </summary>
        internal static string CLIENTMENU_PREDEFREPORT {
            get {
                return ResourceManager.GetString("CLIENTMENU_PREDEFREPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quick tips.
        /// </summary>
        internal static string CLIENTMENU_QUICKTIPS {
            get {
                return ResourceManager.GetString("CLIENTMENU_QUICKTIPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relocations.
        /// </summary>
        internal static string CLIENTMENU_RELOCATIONS {
            get {
                return ResourceManager.GetString("CLIENTMENU_RELOCATIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reporting.
        /// </summary>
        internal static string CLIENTMENU_REPORTING {
            get {
                return ResourceManager.GetString("CLIENTMENU_REPORTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User guide.
        /// </summary>
        internal static string CLIENTMENU_USERGUIDE {
            get {
                return ResourceManager.GetString("CLIENTMENU_USERGUIDE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VIP.
        /// </summary>
        internal static string CLIENTMENU_VIP {
            get {
                return ResourceManager.GetString("CLIENTMENU_VIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string CLIENTUSER_CANCELBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_CANCELBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to exit the create dialog?.
        /// </summary>
        internal static string CLIENTUSER_CANCELCREATEDLG {
            get {
                return ResourceManager.GetString("CLIENTUSER_CANCELCREATEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to exit the edit page?.
        /// </summary>
        internal static string CLIENTUSER_CANCELEDITDLG {
            get {
                return ResourceManager.GetString("CLIENTUSER_CANCELEDITDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Create date.
        /// </summary>
        internal static string CLIENTUSER_CREATEDATE {
            get {
                return ResourceManager.GetString("CLIENTUSER_CREATEDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create client user.
        /// </summary>
        internal static string CLIENTUSER_CREATETITLE {
            get {
                return ResourceManager.GetString("CLIENTUSER_CREATETITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update client user.
        /// </summary>
        internal static string CLIENTUSER_EDITTITLE {
            get {
                return ResourceManager.GetString("CLIENTUSER_EDITTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        internal static string CLIENTUSER_EMAIL {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm email.
        /// </summary>
        internal static string CLIENTUSER_EMAILCONFIRM {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILCONFIRM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is required.
        /// </summary>
        internal static string CLIENTUSER_EMAILCONFIRMREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILCONFIRMREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email already exists.
        /// </summary>
        internal static string CLIENTUSER_EMAILEXISTS {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILEXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email format is invalid.
        /// </summary>
        internal static string CLIENTUSER_EMAILINVALID {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILINVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is required.
        /// </summary>
        internal static string CLIENTUSER_EMAILREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The email address and confirmation email address do not match..
        /// </summary>
        internal static string CLIENTUSER_EMAILSNOTMATCH {
            get {
                return ResourceManager.GetString("CLIENTUSER_EMAILSNOTMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        internal static string CLIENTUSER_ENABLED {
            get {
                return ResourceManager.GetString("CLIENTUSER_ENABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First name.
        /// </summary>
        internal static string CLIENTUSER_FIRSTNAME {
            get {
                return ResourceManager.GetString("CLIENTUSER_FIRSTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is required.
        /// </summary>
        internal static string CLIENTUSER_FIRSTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_FIRSTNAMEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language preference.
        /// </summary>
        internal static string CLIENTUSER_LANGPREF {
            get {
                return ResourceManager.GetString("CLIENTUSER_LANGPREF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a language preference.
        /// </summary>
        internal static string CLIENTUSER_LANGPREFPLACEHOLDER {
            get {
                return ResourceManager.GetString("CLIENTUSER_LANGPREFPLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is required.
        /// </summary>
        internal static string CLIENTUSER_LANGPREFREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_LANGPREFREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last name.
        /// </summary>
        internal static string CLIENTUSER_LASTNAME {
            get {
                return ResourceManager.GetString("CLIENTUSER_LASTNAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is required.
        /// </summary>
        internal static string CLIENTUSER_LASTNAMEREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_LASTNAMEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 30 characters maxlength.
        /// </summary>
        internal static string CLIENTUSER_MAXLENGTH30 {
            get {
                return ResourceManager.GetString("CLIENTUSER_MAXLENGTH30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 300 characters maxlength.
        /// </summary>
        internal static string CLIENTUSER_MAXLENGTH300 {
            get {
                return ResourceManager.GetString("CLIENTUSER_MAXLENGTH300", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 50 characters maxlength.
        /// </summary>
        internal static string CLIENTUSER_MAXLENGTH50 {
            get {
                return ResourceManager.GetString("CLIENTUSER_MAXLENGTH50", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Request new verification code.
        /// </summary>
        internal static string CLIENTUSER_NEWVERIFCODEBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_NEWVERIFCODEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string CLIENTUSER_OKBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_OKBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone number.
        /// </summary>
        internal static string CLIENTUSER_PHONE {
            get {
                return ResourceManager.GetString("CLIENTUSER_PHONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extension.
        /// </summary>
        internal static string CLIENTUSER_PHONEEXT {
            get {
                return ResourceManager.GetString("CLIENTUSER_PHONEEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value is required.
        /// </summary>
        internal static string CLIENTUSER_PHONEREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_PHONEREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resend temp password.
        /// </summary>
        internal static string CLIENTUSER_RESENDTEMPPASSBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_RESENDTEMPPASSBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to resend the temp password?.
        /// </summary>
        internal static string CLIENTUSER_RESENDTEMPPASSDLG {
            get {
                return ResourceManager.GetString("CLIENTUSER_RESENDTEMPPASSDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roles.
        /// </summary>
        internal static string CLIENTUSER_ROLES {
            get {
                return ResourceManager.GetString("CLIENTUSER_ROLES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose roles.
        /// </summary>
        internal static string CLIENTUSER_ROLESPLACEHOLDER {
            get {
                return ResourceManager.GetString("CLIENTUSER_ROLESPLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select role(s).
        /// </summary>
        internal static string CLIENTUSER_ROLESREQUIRED {
            get {
                return ResourceManager.GetString("CLIENTUSER_ROLESREQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Salutation.
        /// </summary>
        internal static string CLIENTUSER_SALUTATION {
            get {
                return ResourceManager.GetString("CLIENTUSER_SALUTATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose a salutation.
        /// </summary>
        internal static string CLIENTUSER_SALUTATIONPLACEHOLDER {
            get {
                return ResourceManager.GetString("CLIENTUSER_SALUTATIONPLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save.
        /// </summary>
        internal static string CLIENTUSER_SAVEBTN {
            get {
                return ResourceManager.GetString("CLIENTUSER_SAVEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verification code.
        /// </summary>
        internal static string CLIENTUSER_VERIFCODE {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to exit the create page, Verification code link will expire once the you exit..
        /// </summary>
        internal static string CLIENTUSER_VERIFCODEDLG {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the last used link will expire.
        /// </summary>
        internal static string CLIENTUSER_VERIFCODEEXPIRE {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODEEXPIRE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to exit the edit page, Verification code link will expire once the you exit..
        /// </summary>
        internal static string CLIENTUSER_VERIFCODEEXPIREONEDIT {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODEEXPIREONEDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the button to generate the client user&apos;s password verification code.
        ///.
        /// </summary>
        internal static string CLIENTUSER_VERIFCODEINSTR {
            get {
                return ResourceManager.GetString("CLIENTUSER_VERIFCODEINSTR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closed by TPSP.
        /// </summary>
        internal static string CLOSED_BY_TPSP {
            get {
                return ResourceManager.GetString("CLOSED_BY_TPSP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing date origin.
        /// </summary>
        internal static string CLOSEING_DATE_ORIGIN {
            get {
                return ResourceManager.GetString("CLOSEING_DATE_ORIGIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing date destination.
        /// </summary>
        internal static string CLOSING_DATE_DESTINATION {
            get {
                return ResourceManager.GetString("CLOSING_DATE_DESTINATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing date purchase.
        /// </summary>
        internal static string CLOSING_DATE_PURCHASE {
            get {
                return ResourceManager.GetString("CLOSING_DATE_PURCHASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing date is required.
        /// </summary>
        internal static string CLOSING_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("CLOSING_DATE_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing date sale.
        /// </summary>
        internal static string CLOSING_DATE_SALE {
            get {
                return ResourceManager.GetString("CLOSING_DATE_SALE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collapse all.
        /// </summary>
        internal static string COLLAPSE_ALL {
            get {
                return ResourceManager.GetString("COLLAPSE_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collection antic appraisal.
        /// </summary>
        internal static string COLLECTION_ANTIC_APPRAISAL {
            get {
                return ResourceManager.GetString("COLLECTION_ANTIC_APPRAISAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Collection antiques appraisal.
        /// </summary>
        internal static string COLLECTION_ANTIQUES_APPR {
            get {
                return ResourceManager.GetString("COLLECTION_ANTIQUES_APPR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comments.
        /// </summary>
        internal static string COMMENTS {
            get {
                return ResourceManager.GetString("COMMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string COMMON_ALL {
            get {
                return ResourceManager.GetString("COMMON_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by date range.
        /// </summary>
        internal static string COMMON_DATEHINT {
            get {
                return ResourceManager.GetString("COMMON_DATEHINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by subject or participant.
        /// </summary>
        internal static string COMMON_DROPDOWNFOLDERHINT {
            get {
                return ResourceManager.GetString("COMMON_DROPDOWNFOLDERHINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by fund name or symbol.
        /// </summary>
        internal static string COMMON_DROPDOWNFUNDHINT {
            get {
                return ResourceManager.GetString("COMMON_DROPDOWNFUNDHINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by keyword or phrase.
        /// </summary>
        internal static string COMMON_DROPDOWNHINT {
            get {
                return ResourceManager.GetString("COMMON_DROPDOWNHINT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to exit this information?  Select Cancel to go back and save your information..
        /// </summary>
        internal static string COMMON_LEAVEPAGEWARNING {
            get {
                return ResourceManager.GetString("COMMON_LEAVEPAGEWARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        internal static string COMMON_NEXTBTN {
            get {
                return ResourceManager.GetString("COMMON_NEXTBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous.
        /// </summary>
        internal static string COMMON_PREVIOUSBTN {
            get {
                return ResourceManager.GetString("COMMON_PREVIOUSBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Communication type.
        /// </summary>
        internal static string COMMUNICATION_TYPE {
            get {
                return ResourceManager.GetString("COMMUNICATION_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Completed.
        /// </summary>
        internal static string COMPLETED {
            get {
                return ResourceManager.GetString("COMPLETED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmed.
        /// </summary>
        internal static string CONFIRMED {
            get {
                return ResourceManager.GetString("CONFIRMED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact method.
        /// </summary>
        internal static string CONTACT_METHOD {
            get {
                return ResourceManager.GetString("CONTACT_METHOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        internal static string CONTINUE {
            get {
                return ResourceManager.GetString("CONTINUE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        internal static string CORRESPONDENCE_ALL {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Audio.
        /// </summary>
        internal static string CORRESPONDENCE_AUDIO {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_AUDIO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chat.
        /// </summary>
        internal static string CORRESPONDENCE_CHAT {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_CHAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chat with.
        /// </summary>
        internal static string CORRESPONDENCE_CHATWITH {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_CHATWITH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        internal static string CORRESPONDENCE_EMAIL {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From: {0}.
        /// </summary>
        internal static string CORRESPONDENCE_FROM {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_FROM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Participants.
        /// </summary>
        internal static string CORRESPONDENCE_PARTICIPANTS {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_PARTICIPANTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sent at.
        /// </summary>
        internal static string CORRESPONDENCE_SENTAT {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_SENTAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Started at.
        /// </summary>
        internal static string CORRESPONDENCE_STARTEDAT {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_STARTEDAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start time.
        /// </summary>
        internal static string CORRESPONDENCE_STARTTIME {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_STARTTIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To: {0}.
        /// </summary>
        internal static string CORRESPONDENCE_TO {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_TO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video.
        /// </summary>
        internal static string CORRESPONDENCE_VIDEO {
            get {
                return ResourceManager.GetString("CORRESPONDENCE_VIDEO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cos red date.
        /// </summary>
        internal static string COS_RED_DATE {
            get {
                return ResourceManager.GetString("COS_RED_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cosrfd date is required.
        /// </summary>
        internal static string COSRFD_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("COSRFD_DATE_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cost of marketing.
        /// </summary>
        internal static string COST_OF_MARKETING {
            get {
                return ResourceManager.GetString("COST_OF_MARKETING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canada.
        /// </summary>
        internal static string COUNTRY_CANADA {
            get {
                return ResourceManager.GetString("COUNTRY_CANADA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Country code.
        /// </summary>
        internal static string COUNTRY_CODE {
            get {
                return ResourceManager.GetString("COUNTRY_CODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to create a new planning session to save the updates to the case file?.
        /// </summary>
        internal static string CREATE_SESSION_DIALOG_MESSAGE {
            get {
                return ResourceManager.GetString("CREATE_SESSION_DIALOG_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All finances.
        /// </summary>
        internal static string DASHBOARD_ALLFINANCESBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_ALLFINANCESBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All knowledge centre.
        /// </summary>
        internal static string DASHBOARD_ALLKNOWLEDGECENTREBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_ALLKNOWLEDGECENTREBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All tasks.
        /// </summary>
        internal static string DASHBOARD_ALLTASKSBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_ALLTASKSBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Co-browsing.
        /// </summary>
        internal static string DASHBOARD_COBROWSING {
            get {
                return ResourceManager.GetString("DASHBOARD_COBROWSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom funding.
        /// </summary>
        internal static string DASHBOARD_CUSTOMFUNDING {
            get {
                return ResourceManager.GetString("DASHBOARD_CUSTOMFUNDING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination.
        /// </summary>
        internal static string DASHBOARD_DESTINATIONGROUP {
            get {
                return ResourceManager.GetString("DASHBOARD_DESTINATIONGROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dismiss.
        /// </summary>
        internal static string DASHBOARD_DISMISSBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_DISMISSBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finances.
        /// </summary>
        internal static string DASHBOARD_FINANCESGROUP {
            get {
                return ResourceManager.GetString("DASHBOARD_FINANCESGROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top 5.
        /// </summary>
        internal static string DASHBOARD_KC_TOP_FIVE {
            get {
                return ResourceManager.GetString("DASHBOARD_KC_TOP_FIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge centre.
        /// </summary>
        internal static string DASHBOARD_KNOWLEDGECENTRENGROUP {
            get {
                return ResourceManager.GetString("DASHBOARD_KNOWLEDGECENTRENGROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More.
        /// </summary>
        internal static string DASHBOARD_MOREBTN {
            get {
                return ResourceManager.GetString("DASHBOARD_MOREBTN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person funding.
        /// </summary>
        internal static string DASHBOARD_PERSONFUNDING {
            get {
                return ResourceManager.GetString("DASHBOARD_PERSONFUNDING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What would you really like to do?.
        /// </summary>
        internal static string DASHBOARD_PLANNINGSESSIONBODY {
            get {
                return ResourceManager.GetString("DASHBOARD_PLANNINGSESSIONBODY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Welcome back!.
        /// </summary>
        internal static string DASHBOARD_PLANNINGSESSIONTITLE {
            get {
                return ResourceManager.GetString("DASHBOARD_PLANNINGSESSIONTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tasks.
        /// </summary>
        internal static string DASHBOARD_TASKSGROUP {
            get {
                return ResourceManager.GetString("DASHBOARD_TASKSGROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total claimed.
        /// </summary>
        internal static string DASHBOARD_TOTALCLAIMED {
            get {
                return ResourceManager.GetString("DASHBOARD_TOTALCLAIMED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total estimate.
        /// </summary>
        internal static string DASHBOARD_TOTALESTIMATE {
            get {
                return ResourceManager.GetString("DASHBOARD_TOTALESTIMATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total loaded.
        /// </summary>
        internal static string DASHBOARD_TOTALLOADED {
            get {
                return ResourceManager.GetString("DASHBOARD_TOTALLOADED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date for firm sale.
        /// </summary>
        internal static string DATE_FIRM_SALE {
            get {
                return ResourceManager.GetString("DATE_FIRM_SALE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Case File.
        /// </summary>
        internal static string DEFAULT_SESSION_CATEGORY {
            get {
                return ResourceManager.GetString("DEFAULT_SESSION_CATEGORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Would you like to save the updates to the case file or create a new planning session?.
        /// </summary>
        internal static string DELETE_SESSION_DIALOG_MESSAGE {
            get {
                return ResourceManager.GetString("DELETE_SESSION_DIALOG_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dependent employees selected.
        /// </summary>
        internal static string DEPENDANTS_SELECTED {
            get {
                return ResourceManager.GetString("DEPENDANTS_SELECTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Google Maps Platform rendered by the Android SDK.
        /// </summary>
        internal static string DESTINATION_GOOGLEMAPDISCLAIMER {
            get {
                return ResourceManager.GetString("DESTINATION_GOOGLEMAPDISCLAIMER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hospitals.
        /// </summary>
        internal static string DESTINATION_HOSPITALS {
            get {
                return ResourceManager.GetString("DESTINATION_HOSPITALS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Number.
        /// </summary>
        internal static string DESTINATION_PHONE {
            get {
                return ResourceManager.GetString("DESTINATION_PHONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rating.
        /// </summary>
        internal static string DESTINATION_RATING {
            get {
                return ResourceManager.GetString("DESTINATION_RATING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restaurants.
        /// </summary>
        internal static string DESTINATION_RESTAURANTS {
            get {
                return ResourceManager.GetString("DESTINATION_RESTAURANTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schools.
        /// </summary>
        internal static string DESTINATION_SCHOOLS {
            get {
                return ResourceManager.GetString("DESTINATION_SCHOOLS", resourceCulture);
            }
        }
    }
}
