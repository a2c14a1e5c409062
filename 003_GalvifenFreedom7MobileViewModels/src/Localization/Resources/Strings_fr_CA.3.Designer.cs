namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings_fr_CA {
        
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
