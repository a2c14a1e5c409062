namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings {
        
        internal static string CLAIMS_DATEOFBIRTH {
            get {
                return ResourceManager.GetString("CLAIMS_DATEOFBIRTH", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DATEOFEXPENSE {
            get {
                return ResourceManager.GetString("CLAIMS_DATEOFEXPENSE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DATEOFSERVICE {
            get {
                return ResourceManager.GetString("CLAIMS_DATEOFSERVICE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DATEOFSERVICETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_DATEOFSERVICETITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DATES_OF_SERVICE {
            get {
                return ResourceManager.GetString("CLAIMS_DATES_OF_SERVICE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DATESOFPAYMENTS {
            get {
                return ResourceManager.GetString("CLAIMS_DATESOFPAYMENTS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DELETEBTN {
            get {
                return ResourceManager.GetString("CLAIMS_DELETEBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DELETECLAIMDLG {
            get {
                return ResourceManager.GetString("CLAIMS_DELETECLAIMDLG", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DEPARTUREGREATERRETURN {
            get {
                return ResourceManager.GetString("CLAIMS_DEPARTUREGREATERRETURN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DEPENDANT_INSTRUCTION {
            get {
                return ResourceManager.GetString("CLAIMS_DEPENDANT_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DEPENDANTS {
            get {
                return ResourceManager.GetString("CLAIMS_DEPENDANTS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DEPENDANTS_SELECTED {
            get {
                return ResourceManager.GetString("CLAIMS_DEPENDANTS_SELECTED", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DEPENDANTSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_DEPENDANTSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DEPENDANTSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_DEPENDANTSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DESTINATIONLOCATIONLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_DESTINATIONLOCATIONLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DINNERLOCATION {
            get {
                return ResourceManager.GetString("CLAIMS_DINNERLOCATION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DRAFTSLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_DRAFTSLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DRAFTST {
            get {
                return ResourceManager.GetString("CLAIMS_DRAFTST", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DYNAMICFIELDSLOADING {
            get {
                return ResourceManager.GetString("CLAIMS_DYNAMICFIELDSLOADING", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EDITBTN {
            get {
                return ResourceManager.GetString("CLAIMS_EDITBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EDITCLAIM {
            get {
                return ResourceManager.GetString("CLAIMS_EDITCLAIM", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EDITPROFILE {
            get {
                return ResourceManager.GetString("CLAIMS_EDITPROFILE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ENTERNAME {
            get {
                return ResourceManager.GetString("CLAIMS_ENTERNAME", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ERROR_MESSAGE_FIELD_REQUIRED {
            get {
                return ResourceManager.GetString("CLAIMS_ERROR_MESSAGE_FIELD_REQUIRED", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EXPENSEDETAILSARRIVAL {
            get {
                return ResourceManager.GetString("CLAIMS_EXPENSEDETAILSARRIVAL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EXPENSEDETAILSDEPARTURE {
            get {
                return ResourceManager.GetString("CLAIMS_EXPENSEDETAILSDEPARTURE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EXPENSEDETAILSSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_EXPENSEDETAILSSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EXPENSEDETAILSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_EXPENSEDETAILSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EXPENSES {
            get {
                return ResourceManager.GetString("CLAIMS_EXPENSES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EXPENSESHEADER {
            get {
                return ResourceManager.GetString("CLAIMS_EXPENSESHEADER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EXPENSETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_EXPENSETITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_EXTENDEDHHTLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_EXTENDEDHHTLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_FOREXFEESTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_FOREXFEESTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_FROM {
            get {
                return ResourceManager.GetString("CLAIMS_FROM", resourceCulture);
            }
        }
        
        internal static string CLAIMS_GENERALCOMMENTSLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_GENERALCOMMENTSLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_GOONHHT {
            get {
                return ResourceManager.GetString("CLAIMS_GOONHHT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HAVINGQUESTIONS {
            get {
                return ResourceManager.GetString("CLAIMS_HAVINGQUESTIONS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HGEREPORTINFO {
            get {
                return ResourceManager.GetString("CLAIMS_HGEREPORTINFO", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HHTAFTERCOSLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_HHTAFTERCOSLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HHTOVERVIEWINFO {
            get {
                return ResourceManager.GetString("CLAIMS_HHTOVERVIEWINFO", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HHTOVERVIEWTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_HHTOVERVIEWTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HOME_EQUITY_BENEFIT_NOT_ZERO {
            get {
                return ResourceManager.GetString("CLAIMS_HOME_EQUITY_BENEFIT_NOT_ZERO", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HOME_EQUITY_CHECKBOX_LABEL {
            get {
                return ResourceManager.GetString("CLAIMS_HOME_EQUITY_CHECKBOX_LABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HOME_EQUITY_ENTITLED {
            get {
                return ResourceManager.GetString("CLAIMS_HOME_EQUITY_ENTITLED", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HOME_EQUITY_MAX_BENEFIT_VALIDATION {
            get {
                return ResourceManager.GetString("CLAIMS_HOME_EQUITY_MAX_BENEFIT_VALIDATION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HOWTRAVELLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_HOWTRAVELLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HP_PURCHASER {
            get {
                return ResourceManager.GetString("CLAIMS_HP_PURCHASER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HVAC_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_HVAC_TITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_HYDROTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_HYDROTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_IFTOWTRAILERTOOLTIP {
            get {
                return ResourceManager.GetString("CLAIMS_IFTOWTRAILERTOOLTIP", resourceCulture);
            }
        }
        
        internal static string CLAIMS_INCIDENTALAMOUNT {
            get {
                return ResourceManager.GetString("CLAIMS_INCIDENTALAMOUNT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_INCIDENTALS {
            get {
                return ResourceManager.GetString("CLAIMS_INCIDENTALS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_INVALID {
            get {
                return ResourceManager.GetString("CLAIMS_INVALID", resourceCulture);
            }
        }
        
        internal static string CLAIMS_INVALIDEXPENSES {
            get {
                return ResourceManager.GetString("CLAIMS_INVALIDEXPENSES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_KNOWLEDGECENTER {
            get {
                return ResourceManager.GetString("CLAIMS_KNOWLEDGECENTER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_LAUNCHLOCATION {
            get {
                return ResourceManager.GetString("CLAIMS_LAUNCHLOCATION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_LEAVEHHTLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_LEAVEHHTLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_LOCATIONOFSERVICETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_LOCATIONOFSERVICETITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_LOCATIONTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_LOCATIONTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_LODGINGSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_LODGINGSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_LODGINGTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_LODGINGTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_LOSTRECEIPT {
            get {
                return ResourceManager.GetString("CLAIMS_LOSTRECEIPT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MAXDEPENDANTS {
            get {
                return ResourceManager.GetString("CLAIMS_MAXDEPENDANTS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MAXLENGTH255 {
            get {
                return ResourceManager.GetString("CLAIMS_MAXLENGTH255", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEAL_ALLOWANCES {
            get {
                return ResourceManager.GetString("CLAIMS_MEAL_ALLOWANCES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALAMOUNT {
            get {
                return ResourceManager.GetString("CLAIMS_MEALAMOUNT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALRATE {
            get {
                return ResourceManager.GetString("CLAIMS_MEALRATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALSALLOWANCE {
            get {
                return ResourceManager.GetString("CLAIMS_MEALSALLOWANCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALSALLOWANCESINSTR {
            get {
                return ResourceManager.GetString("CLAIMS_MEALSALLOWANCESINSTR", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALSALLOWANCESSECTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_MEALSALLOWANCESSECTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALSNORTHAMERICAINFOA {
            get {
                return ResourceManager.GetString("CLAIMS_MEALSNORTHAMERICAINFOA", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALSNORTHAMERICAINFOB {
            get {
                return ResourceManager.GetString("CLAIMS_MEALSNORTHAMERICAINFOB", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_MEALSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEALSYESNOLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_MEALSYESNOLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEDICALTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_MEDICALTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MEMBER {
            get {
                return ResourceManager.GetString("CLAIMS_MEMBER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MILEAGE {
            get {
                return ResourceManager.GetString("CLAIMS_MILEAGE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MILEAGERATE {
            get {
                return ResourceManager.GetString("CLAIMS_MILEAGERATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MIS_TEXT {
            get {
                return ResourceManager.GetString("CLAIMS_MIS_TEXT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MISCALLOWANCE {
            get {
                return ResourceManager.GetString("CLAIMS_MISCALLOWANCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MODETRAVELLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_MODETRAVELLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_MYRELOPOLICY {
            get {
                return ResourceManager.GetString("CLAIMS_MYRELOPOLICY", resourceCulture);
            }
        }
        
        internal static string CLAIMS_NEW_PROVINCE {
            get {
                return ResourceManager.GetString("CLAIMS_NEW_PROVINCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_NEW_TICKET {
            get {
                return ResourceManager.GetString("CLAIMS_NEW_TICKET", resourceCulture);
            }
        }
        
        internal static string CLAIMS_NO_INTERNATION_SUPPORT {
            get {
                return ResourceManager.GetString("CLAIMS_NO_INTERNATION_SUPPORT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_NOBUTTON {
            get {
                return ResourceManager.GetString("CLAIMS_NOBUTTON", resourceCulture);
            }
        }
        
        internal static string CLAIMS_NONE {
            get {
                return ResourceManager.GetString("CLAIMS_NONE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_NOTAPPROVEDLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_NOTAPPROVEDLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OF {
            get {
                return ResourceManager.GetString("CLAIMS_OF", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ON_SITE {
            get {
                return ResourceManager.GetString("CLAIMS_ON_SITE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ONSITEDISTANCE {
            get {
                return ResourceManager.GetString("CLAIMS_ONSITEDISTANCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ORIGINLOCATIONLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_ORIGINLOCATIONLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHER {
            get {
                return ResourceManager.GetString("CLAIMS_OTHER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHER_TO_FROM_CARRIER {
            get {
                return ResourceManager.GetString("CLAIMS_OTHER_TO_FROM_CARRIER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHER_TRAN_ON_SITE {
            get {
                return ResourceManager.GetString("CLAIMS_OTHER_TRAN_ON_SITE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHER_TRANSPORTATION {
            get {
                return ResourceManager.GetString("CLAIMS_OTHER_TRANSPORTATION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHEREXPENSESLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_OTHEREXPENSESLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHEREXPENSESSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_OTHEREXPENSESSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHEREXPENSESTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_OTHEREXPENSESTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHERSSUBTITLEA {
            get {
                return ResourceManager.GetString("CLAIMS_OTHERSSUBTITLEA", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHERSSUBTITLEB {
            get {
                return ResourceManager.GetString("CLAIMS_OTHERSSUBTITLEB", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHERSSUBTITLEC {
            get {
                return ResourceManager.GetString("CLAIMS_OTHERSSUBTITLEC", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHERSSUBTITLED {
            get {
                return ResourceManager.GetString("CLAIMS_OTHERSSUBTITLED", resourceCulture);
            }
        }
        
        internal static string CLAIMS_OTHERSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_OTHERSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PARTIALLY_APPROVED_FORMATTED {
            get {
                return ResourceManager.GetString("CLAIMS_PARTIALLY_APPROVED_FORMATTED", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PERSON {
            get {
                return ResourceManager.GetString("CLAIMS_PERSON", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PERSONAL_MOTOR_VEHICLE_PASSENGER {
            get {
                return ResourceManager.GetString("CLAIMS_PERSONAL_MOTOR_VEHICLE_PASSENGER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PET_SHIPPING_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_PET_SHIPPING_TITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PHONETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_PHONETITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PMV {
            get {
                return ResourceManager.GetString("CLAIMS_PMV", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PMV_PROMILESTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_PMV_PROMILESTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PMVP_ON_SITE {
            get {
                return ResourceManager.GetString("CLAIMS_PMVP_ON_SITE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PMVPASSENGER {
            get {
                return ResourceManager.GetString("CLAIMS_PMVPASSENGER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PRIVATELODGING {
            get {
                return ResourceManager.GetString("CLAIMS_PRIVATELODGING", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PUBLIC_TRANS_ON_SITE {
            get {
                return ResourceManager.GetString("CLAIMS_PUBLIC_TRANS_ON_SITE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_PUBLICTRANSPORTATION {
            get {
                return ResourceManager.GetString("CLAIMS_PUBLICTRANSPORTATION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RECEIPTSAPPRAISAL {
            get {
                return ResourceManager.GetString("CLAIMS_RECEIPTSAPPRAISAL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RECEIPTSSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_RECEIPTSSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RECEIPTSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_RECEIPTSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RECENTTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_RECENTTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RECONCILEDST {
            get {
                return ResourceManager.GetString("CLAIMS_RECONCILEDST", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REI_CONFIRMATION_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_REI_CONFIRMATION_TITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RELATIONSHIP {
            get {
                return ResourceManager.GetString("CLAIMS_RELATIONSHIP", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RELATIONSHIP_DEPENDANT {
            get {
                return ResourceManager.GetString("CLAIMS_RELATIONSHIP_DEPENDANT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RELATIONSHIP_SPOUSE {
            get {
                return ResourceManager.GetString("CLAIMS_RELATIONSHIP_SPOUSE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RELOCATING_FORMATTED {
            get {
                return ResourceManager.GetString("CLAIMS_RELOCATING_FORMATTED", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RENTAL_CAR_ON_SITE {
            get {
                return ResourceManager.GetString("CLAIMS_RENTAL_CAR_ON_SITE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RENTALCAR {
            get {
                return ResourceManager.GetString("CLAIMS_RENTALCAR", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RENTALTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_RENTALTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REPORTDOWNLOADERRORBODY {
            get {
                return ResourceManager.GetString("CLAIMS_REPORTDOWNLOADERRORBODY", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REPORTDOWNLOADERRORTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_REPORTDOWNLOADERRORTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REPORTNOTIFICATIONBODY {
            get {
                return ResourceManager.GetString("CLAIMS_REPORTNOTIFICATIONBODY", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REPORTNOTIFICATIONTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_REPORTNOTIFICATIONTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REQSUBMITMSG {
            get {
                return ResourceManager.GetString("CLAIMS_REQSUBMITMSG", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REQUESTEDLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_REQUESTEDLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RETURN_EARLY_FROM_TRIP {
            get {
                return ResourceManager.GetString("CLAIMS_RETURN_EARLY_FROM_TRIP", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RETURNEDST {
            get {
                return ResourceManager.GetString("CLAIMS_RETURNEDST", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REVIEWEDDATE {
            get {
                return ResourceManager.GetString("CLAIMS_REVIEWEDDATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_REVIEWEDST {
            get {
                return ResourceManager.GetString("CLAIMS_REVIEWEDST", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RTLTS_FORM_INSTRUCTION {
            get {
                return ResourceManager.GetString("CLAIMS_RTLTS_FORM_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_RV_LODGING_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_RV_LODGING_TITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SAVEBTN {
            get {
                return ResourceManager.GetString("CLAIMS_SAVEBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SELECTBTN {
            get {
                return ResourceManager.GetString("CLAIMS_SELECTBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SELECTCATEGORY {
            get {
                return ResourceManager.GetString("CLAIMS_SELECTCATEGORY", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SELECTCLAIMSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_SELECTCLAIMSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SELECTCLAIMTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_SELECTCLAIMTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SELECTEXPENSE {
            get {
                return ResourceManager.GetString("CLAIMS_SELECTEXPENSE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SELECTEXPENSEORMEALS {
            get {
                return ResourceManager.GetString("CLAIMS_SELECTEXPENSEORMEALS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SELECTVEHICLE {
            get {
                return ResourceManager.GetString("CLAIMS_SELECTVEHICLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SKIPMILEAGEBTN {
            get {
                return ResourceManager.GetString("CLAIMS_SKIPMILEAGEBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SPOUSE {
            get {
                return ResourceManager.GetString("CLAIMS_SPOUSE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_START_DATE_LESS_THAN_END_DATE {
            get {
                return ResourceManager.GetString("CLAIMS_START_DATE_LESS_THAN_END_DATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_STATUS {
            get {
                return ResourceManager.GetString("CLAIMS_STATUS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMIT_SUCCESS_MESSAGE {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMIT_SUCCESS_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMIT_SUCCESS_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMIT_SUCCESS_TITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMITBTN {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMITBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMITDATE {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMITDATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMITEDDATE {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMITEDDATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMITTEDLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMITTEDLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMITTEDON_FORMATTED {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMITTEDON_FORMATTED", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMITTEDON_TIME_FORMATTED {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMITTEDON_TIME_FORMATTED", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMITTEDONLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMITTEDONLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUBMITTEDST {
            get {
                return ResourceManager.GetString("CLAIMS_SUBMITTEDST", resourceCulture);
            }
        }
        
        internal static string CLAIMS_SUMMARYTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_SUMMARYTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TAXI_ON_SITE {
            get {
                return ResourceManager.GetString("CLAIMS_TAXI_ON_SITE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TAXI_TO_FROM_CARRIER {
            get {
                return ResourceManager.GetString("CLAIMS_TAXI_TO_FROM_CARRIER", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TAXISERVICE {
            get {
                return ResourceManager.GetString("CLAIMS_TAXISERVICE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TAXITITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TAXITITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TDRA_SUBMIT_DETAILS_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_TDRA_SUBMIT_DETAILS_TITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TEMPDUTYLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_TEMPDUTYLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_TO {
            get {
                return ResourceManager.GetString("CLAIMS_TO", resourceCulture);
            }
        }
    }
}
