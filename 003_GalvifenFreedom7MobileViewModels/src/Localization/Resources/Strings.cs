/*
 * Localized text for the view models, exposed as static read-only string properties that each map
 * one-to-one to a resource key. Each getter passes a string literal spelled exactly like its own
 * property name, together with resourceCulture, to ResourceManager.GetString and returns that
 * result directly. Lookup happens on every read, with no caching in these getters, so the text
 * follows whatever resourceCulture holds at that moment. The properties share only ResourceManager
 * and resourceCulture, hold no other state, and can be read in any order.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources
{
    internal partial class Strings {
        
        /// <summary>
        /// Every property below follows this pattern. The literal passed to GetString is the link
        /// to the stored entry, and it matches the property name character for character. A rename
        /// that changes the name but not the literal, or the other way round, breaks that
        /// one-to-one match.
        /// </summary>
        internal static string ADVANCES_DRAFTST {
            get {
                // resourceCulture is read at call time, not captured when the class loads. Two
                // reads separated by a culture change can therefore return different text. These
                // static getters raise no change notification of their own.
                return ResourceManager.GetString("ADVANCES_DRAFTST", resourceCulture);
            }
        }
        
        internal static string ADVANCES_DYNAMICFIELDSLOADING {
            get {
                return ResourceManager.GetString("ADVANCES_DYNAMICFIELDSLOADING", resourceCulture);
            }
        }
        
        internal static string ADVANCES_EDITBTN {
            get {
                return ResourceManager.GetString("ADVANCES_EDITBTN", resourceCulture);
            }
        }
        
        internal static string ADVANCES_EDITTITLE {
            get {
                return ResourceManager.GetString("ADVANCES_EDITTITLE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_FINANCETITLE {
            get {
                return ResourceManager.GetString("ADVANCES_FINANCETITLE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_MAXLENGTH255 {
            get {
                return ResourceManager.GetString("ADVANCES_MAXLENGTH255", resourceCulture);
            }
        }
        
        internal static string ADVANCES_OKBTN {
            get {
                return ResourceManager.GetString("ADVANCES_OKBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each validation or message string is a plain lookup. Any placeholder formatting inside
        /// the stored text is applied by whoever reads the property, not here.
        /// </summary>
        internal static string ADVANCES_POSITIVENUMBER {
            get {
                return ResourceManager.GetString("ADVANCES_POSITIVENUMBER", resourceCulture);
            }
        }
        
        internal static string ADVANCES_PROCESSDATE {
            get {
                return ResourceManager.GetString("ADVANCES_PROCESSDATE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REJECTEDST {
            get {
                return ResourceManager.GetString("ADVANCES_REJECTEDST", resourceCulture);
            }
        }
        
        internal static string ADVANCES_RELOCOLUMNCATEGORY {
            get {
                return ResourceManager.GetString("ADVANCES_RELOCOLUMNCATEGORY", resourceCulture);
            }
        }
        
        internal static string ADVANCES_RELOCOLUMNDATE {
            get {
                return ResourceManager.GetString("ADVANCES_RELOCOLUMNDATE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_RELOCOLUMNLOADED {
            get {
                return ResourceManager.GetString("ADVANCES_RELOCOLUMNLOADED", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REMAINESTIM {
            get {
                return ResourceManager.GetString("ADVANCES_REMAINESTIM", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REMAINESTIMTOOLTIP {
            get {
                return ResourceManager.GetString("ADVANCES_REMAINESTIMTOOLTIP", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REMOVEFILEDLG {
            get {
                return ResourceManager.GetString("ADVANCES_REMOVEFILEDLG", resourceCulture);
            }
        }
        
        /// <summary>
        /// Button labels such as this one and ADVANCES_SUBMITBTN are independent keys. Two buttons
        /// showing the same wording still need two entries unless callers share one property.
        /// </summary>
        internal static string ADVANCES_REQADVANCEBTN {
            get {
                return ResourceManager.GetString("ADVANCES_REQADVANCEBTN", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REQAMOUNTREQUIRED {
            get {
                return ResourceManager.GetString("ADVANCES_REQAMOUNTREQUIRED", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REQSUBMITDDLG {
            get {
                return ResourceManager.GetString("ADVANCES_REQSUBMITDDLG", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REQSUBMITMSG {
            get {
                return ResourceManager.GetString("ADVANCES_REQSUBMITMSG", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REQUESTEDAMOUNT {
            get {
                return ResourceManager.GetString("ADVANCES_REQUESTEDAMOUNT", resourceCulture);
            }
        }
        
        internal static string ADVANCES_REQUESTEDAMOUNTTOTAL {
            get {
                return ResourceManager.GetString("ADVANCES_REQUESTEDAMOUNTTOTAL", resourceCulture);
            }
        }
        
        internal static string ADVANCES_SAVEBTN {
            get {
                return ResourceManager.GetString("ADVANCES_SAVEBTN", resourceCulture);
            }
        }
        
        internal static string ADVANCES_SELECTBTN {
            get {
                return ResourceManager.GetString("ADVANCES_SELECTBTN", resourceCulture);
            }
        }
        
        internal static string ADVANCES_SELECTCATEGORYDLG {
            get {
                return ResourceManager.GetString("ADVANCES_SELECTCATEGORYDLG", resourceCulture);
            }
        }
        
        internal static string ADVANCES_SLCTDOCSDLG {
            get {
                return ResourceManager.GetString("ADVANCES_SLCTDOCSDLG", resourceCulture);
            }
        }
        
        internal static string ADVANCES_STATUS {
            get {
                return ResourceManager.GetString("ADVANCES_STATUS", resourceCulture);
            }
        }
        
        internal static string ADVANCES_SUBMITBTN {
            get {
                return ResourceManager.GetString("ADVANCES_SUBMITBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// ADVANCES_SUBMITDATE and ADVANCES_SUBMITDT below are separate keys with separate entries.
        /// Changing the text of one leaves the other as it was.
        /// </summary>
        internal static string ADVANCES_SUBMITDATE {
            get {
                return ResourceManager.GetString("ADVANCES_SUBMITDATE", resourceCulture);
            }
        }
        
        internal static string ADVANCES_SUBMITDT {
            get {
                return ResourceManager.GetString("ADVANCES_SUBMITDT", resourceCulture);
            }
        }
        
        internal static string ADVANCES_SUBMITTEDST {
            get {
                return ResourceManager.GetString("ADVANCES_SUBMITTEDST", resourceCulture);
            }
        }
        
        internal static string ADVANCES_TOTAL {
            get {
                return ResourceManager.GetString("ADVANCES_TOTAL", resourceCulture);
            }
        }
        
        internal static string ADVANCES_VIEWRELOCARD {
            get {
                return ResourceManager.GetString("ADVANCES_VIEWRELOCARD", resourceCulture);
            }
        }
        
        internal static string ADVANCES_VIEWTOTALESTIMATE {
            get {
                return ResourceManager.GetString("ADVANCES_VIEWTOTALESTIMATE", resourceCulture);
            }
        }
        
        internal static string ADVISOR_CHATWITH {
            get {
                return ResourceManager.GetString("ADVISOR_CHATWITH", resourceCulture);
            }
        }
        
        internal static string ADVISOR_GENERALCHAT {
            get {
                return ResourceManager.GetString("ADVISOR_GENERALCHAT", resourceCulture);
            }
        }
        
        internal static string ADVISOR_GENERALMAILBOX {
            get {
                return ResourceManager.GetString("ADVISOR_GENERALMAILBOX", resourceCulture);
            }
        }
        
        internal static string ADVISOR_JOINMEETINGBTN {
            get {
                return ResourceManager.GetString("ADVISOR_JOINMEETINGBTN", resourceCulture);
            }
        }
        
        internal static string ADVISOR_LIVEMEETINGTOOLTIP {
            get {
                return ResourceManager.GetString("ADVISOR_LIVEMEETINGTOOLTIP", resourceCulture);
            }
        }
        
        internal static string ADVISOR_TITLE {
            get {
                return ResourceManager.GetString("ADVISOR_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal matches the property name exactly, as in the rest of the file. The
        /// getter works like every other accessor here.
        /// </summary>
        internal static string AGVMNWAHYPDVXBSH {
            get {
                return ResourceManager.GetString("AGVMNWAHYPDVXBSH", resourceCulture);
            }
        }
        
        internal static string AIOXFJUUMTPQALTU {
            get {
                return ResourceManager.GetString("AIOXFJUUMTPQALTU", resourceCulture);
            }
        }
        
        internal static string AMENDMENT_DATE_OPTIONAL {
            get {
                return ResourceManager.GetString("AMENDMENT_DATE_OPTIONAL", resourceCulture);
            }
        }
        
        internal static string AMOUNT_SUBMITTED {
            get {
                return ResourceManager.GetString("AMOUNT_SUBMITTED", resourceCulture);
            }
        }
        
        internal static string ANHPURANOTUUHMOD {
            get {
                return ResourceManager.GetString("ANHPURANOTUUHMOD", resourceCulture);
            }
        }
        
        internal static string APP_FEEDBACK {
            get {
                return ResourceManager.GetString("APP_FEEDBACK", resourceCulture);
            }
        }
        
        internal static string APP_FEEDBACK_GIVE {
            get {
                return ResourceManager.GetString("APP_FEEDBACK_GIVE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Android and iOS variants of this message are two independent keys. Nothing in these
        /// getters checks the platform, so the caller decides which property to read.
        /// </summary>
        internal static string APP_FEEDBACK_MESSAGE_ANDROID {
            get {
                return ResourceManager.GetString("APP_FEEDBACK_MESSAGE_ANDROID", resourceCulture);
            }
        }
        
        internal static string APP_FEEDBACK_MESSAGE_IOS {
            get {
                return ResourceManager.GetString("APP_FEEDBACK_MESSAGE_IOS", resourceCulture);
            }
        }
        
        internal static string APP_UPDATE_MESSAGE {
            get {
                return ResourceManager.GetString("APP_UPDATE_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// APP_UPDATE_NOW, APP_UPDATE_MESSAGE and APP_UPDATE_REQUIRED are looked up one at a time.
        /// Text assembled from more than one of them can mix cultures if resourceCulture changes
        /// between the reads.
        /// </summary>
        internal static string APP_UPDATE_NOW {
            get {
                return ResourceManager.GetString("APP_UPDATE_NOW", resourceCulture);
            }
        }
        
        internal static string APP_UPDATE_REQUIRED {
            get {
                return ResourceManager.GetString("APP_UPDATE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string APPLY_FOR_SQ {
            get {
                return ResourceManager.GetString("APPLY_FOR_SQ", resourceCulture);
            }
        }
        
        internal static string APPRAISAL_DATE_REQUIRED {
            get {
                return ResourceManager.GetString("APPRAISAL_DATE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string APPRAISED_VALUE_REQUIRED {
            get {
                return ResourceManager.GetString("APPRAISED_VALUE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string APPROVAL_DATE {
            get {
                return ResourceManager.GetString("APPROVAL_DATE", resourceCulture);
            }
        }
        
        internal static string ARE_YOU_HOME_OWNER_RENTER {
            get {
                return ResourceManager.GetString("ARE_YOU_HOME_OWNER_RENTER", resourceCulture);
            }
        }
        
        internal static string ARRIVE_AT_DESTINATION {
            get {
                return ResourceManager.GetString("ARRIVE_AT_DESTINATION", resourceCulture);
            }
        }
        
        internal static string AT_LEAST_ONE_NIGHT {
            get {
                return ResourceManager.GetString("AT_LEAST_ONE_NIGHT", resourceCulture);
            }
        }
        
        internal static string ATLEAST_ONE_FORM_MUST_ATTACHED {
            get {
                return ResourceManager.GetString("ATLEAST_ONE_FORM_MUST_ATTACHED", resourceCulture);
            }
        }
        
        internal static string ATLEAST_ONE_RECEIPT_MUST_ATTACHED {
            get {
                return ResourceManager.GetString("ATLEAST_ONE_RECEIPT_MUST_ATTACHED", resourceCulture);
            }
        }
        
        internal static string ATTACH_BANK_STATEMENT {
            get {
                return ResourceManager.GetString("ATTACH_BANK_STATEMENT", resourceCulture);
            }
        }
        
        internal static string ATTACH_DESTINATION_LEASE_TEXT {
            get {
                return ResourceManager.GetString("ATTACH_DESTINATION_LEASE_TEXT", resourceCulture);
            }
        }
        
        internal static string ATTACH_LEASE_DESTINATION {
            get {
                return ResourceManager.GetString("ATTACH_LEASE_DESTINATION", resourceCulture);
            }
        }
        
        internal static string ATTACH_ORIGIN_LEASE_TEXT {
            get {
                return ResourceManager.GetString("ATTACH_ORIGIN_LEASE_TEXT", resourceCulture);
            }
        }
        
        internal static string ATTACHED_INVOICE_MESSAGE {
            get {
                return ResourceManager.GetString("ATTACHED_INVOICE_MESSAGE", resourceCulture);
            }
        }
        
        internal static string AUTOMATED_TELLER_MACHIN {
            get {
                return ResourceManager.GetString("AUTOMATED_TELLER_MACHIN", resourceCulture);
            }
        }
        
        internal static string BAGGAGE_ASK_VM_CC {
            get {
                return ResourceManager.GetString("BAGGAGE_ASK_VM_CC", resourceCulture);
            }
        }
        
        internal static string BAGGAGE_ASK_VM_INSTRUCTION {
            get {
                return ResourceManager.GetString("BAGGAGE_ASK_VM_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string BAGGAGE_ASK_VM_PS {
            get {
                return ResourceManager.GetString("BAGGAGE_ASK_VM_PS", resourceCulture);
            }
        }
        
        internal static string BAGGAGE_ASK_VM_TITLE {
            get {
                return ResourceManager.GetString("BAGGAGE_ASK_VM_TITLE", resourceCulture);
            }
        }
        
        internal static string BAGGAGE_CCS {
            get {
                return ResourceManager.GetString("BAGGAGE_CCS", resourceCulture);
            }
        }
        
        internal static string BAGGAGE_SS {
            get {
                return ResourceManager.GetString("BAGGAGE_SS", resourceCulture);
            }
        }
        
        internal static string BHESXVBAUADDFVMA {
            get {
                return ResourceManager.GetString("BHESXVBAUADDFVMA", resourceCulture);
            }
        }
        
        internal static string BIOMETRICS_AUTHENTICATION_REASON {
            get {
                return ResourceManager.GetString("BIOMETRICS_AUTHENTICATION_REASON", resourceCulture);
            }
        }
        
        internal static string BIOMETRICS_AUTHENTICATION_TITLE {
            get {
                return ResourceManager.GetString("BIOMETRICS_AUTHENTICATION_TITLE", resourceCulture);
            }
        }
        
        internal static string BISYNRVCBWFSNUYO {
            get {
                return ResourceManager.GetString("BISYNRVCBWFSNUYO", resourceCulture);
            }
        }
        
        internal static string BQRPXNQYYARUBSDA {
            get {
                return ResourceManager.GetString("BQRPXNQYYARUBSDA", resourceCulture);
            }
        }
        
        internal static string BRIDGE_FINANCING_INTEREST_RECEIPTS {
            get {
                return ResourceManager.GetString("BRIDGE_FINANCING_INTEREST_RECEIPTS", resourceCulture);
            }
        }
        
        internal static string BTYXNVUDWYNFGBDH {
            get {
                return ResourceManager.GetString("BTYXNVUDWYNFGBDH", resourceCulture);
            }
        }
        
        internal static string BY_SUBMITTING_CLAIM {
            get {
                return ResourceManager.GetString("BY_SUBMITTING_CLAIM", resourceCulture);
            }
        }
        
        internal static string CAMERA {
            get {
                return ResourceManager.GetString("CAMERA", resourceCulture);
            }
        }
        
        internal static string CAMERA_ACCESS {
            get {
                return ResourceManager.GetString("CAMERA_ACCESS", resourceCulture);
            }
        }
        
        internal static string CAMERA_ACCESS_INSTRUCTION {
            get {
                return ResourceManager.GetString("CAMERA_ACCESS_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string CANCELLED {
            get {
                return ResourceManager.GetString("CANCELLED", resourceCulture);
            }
        }
        
        internal static string CANCELLED_BY {
            get {
                return ResourceManager.GetString("CANCELLED_BY", resourceCulture);
            }
        }
        
        internal static string CARRIER_SHIPPING_VM_INSTRUCTION {
            get {
                return ResourceManager.GetString("CARRIER_SHIPPING_VM_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string CARRIER_SHIPPING_VM_TITLE {
            get {
                return ResourceManager.GetString("CARRIER_SHIPPING_VM_TITLE", resourceCulture);
            }
        }
        
        internal static string CEFEMRXTLIKFVGGH {
            get {
                return ResourceManager.GetString("CEFEMRXTLIKFVGGH", resourceCulture);
            }
        }
        
        internal static string CHANGES_ADDRESS {
            get {
                return ResourceManager.GetString("CHANGES_ADDRESS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_PHOTO {
            get {
                return ResourceManager.GetString("CHOOSE_PHOTO", resourceCulture);
            }
        }
        
        internal static string CINSJLJSEXUNAKQQ {
            get {
                return ResourceManager.GetString("CINSJLJSEXUNAKQQ", resourceCulture);
            }
        }
        
        /// <summary>
        /// These ClAIM_ keys start with an uppercase C followed by a lowercase l. Because the
        /// literal must match the stored key exactly, they are distinct from any key spelled with
        /// CLAIM_, and they sort ahead of the CLAIMDRAFT_ and CLAIMS_ groups.
        /// </summary>
        internal static string ClAIM_FERRY_TEXT {
            get {
                return ResourceManager.GetString("ClAIM_FERRY_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lowercase-l spelling as ClAIM_FERRY_TEXT. Keep the property name and the literal
        /// identical if either one is touched.
        /// </summary>
        internal static string ClAIM_GAS_TEXT {
            get {
                return ResourceManager.GetString("ClAIM_GAS_TEXT", resourceCulture);
            }
        }
        
        internal static string ClAIM_ITEM_TEXT {
            get {
                return ResourceManager.GetString("ClAIM_ITEM_TEXT", resourceCulture);
            }
        }
        
        internal static string ClAIM_RTFS_ATTACH_INSTRUCTION {
            get {
                return ResourceManager.GetString("ClAIM_RTFS_ATTACH_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string ClAIM_TOLLS_TEXT {
            get {
                return ResourceManager.GetString("ClAIM_TOLLS_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the first key in the all-uppercase CLAIMDRAFT_/CLAIMS_ group. Ordinal ordering
        /// puts it after the mixed-case ClAIM_ entries above.
        /// </summary>
        internal static string CLAIMDRAFT_ERROR {
            get {
                return ResourceManager.GetString("CLAIMDRAFT_ERROR", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ACKNOWLEDGEBTN {
            get {
                return ResourceManager.GetString("CLAIMS_ACKNOWLEDGEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// CLAIMS_ADDEXPENSE, CLAIMS_ADDEXPENSEBTN and CLAIMS_ADDEXPENSEBUTTON are three separate
        /// lookups. Editing the stored text of one of them does not affect the other two.
        /// </summary>
        internal static string CLAIMS_ADDEXPENSE {
            get {
                return ResourceManager.GetString("CLAIMS_ADDEXPENSE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ADDEXPENSEBTN {
            get {
                return ResourceManager.GetString("CLAIMS_ADDEXPENSEBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ADDEXPENSEBUTTON {
            get {
                return ResourceManager.GetString("CLAIMS_ADDEXPENSEBUTTON", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ADDVEHICLEBTN {
            get {
                return ResourceManager.GetString("CLAIMS_ADDVEHICLEBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ALL {
            get {
                return ResourceManager.GetString("CLAIMS_ALL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ALLOWANCE {
            get {
                return ResourceManager.GetString("CLAIMS_ALLOWANCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ALLOWANCESEXPENSES {
            get {
                return ResourceManager.GetString("CLAIMS_ALLOWANCESEXPENSES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ALLOWANCETOTAL {
            get {
                return ResourceManager.GetString("CLAIMS_ALLOWANCETOTAL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_AMOUNTAPPROVEDTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_AMOUNTAPPROVEDTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_AMOUNTREQUESTEDTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_AMOUNTREQUESTEDTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_AMOUNTTAXTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_AMOUNTTAXTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_APPROVEDLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_APPROVEDLABEL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three ATTACHHHTFORM keys (button, label and title) are fetched independently. A
        /// screen that shows all three calls GetString three times.
        /// </summary>
        internal static string CLAIMS_ATTACHHHTFORMBUTTON {
            get {
                return ResourceManager.GetString("CLAIMS_ATTACHHHTFORMBUTTON", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ATTACHHHTFORMLABEL {
            get {
                return ResourceManager.GetString("CLAIMS_ATTACHHHTFORMLABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_ATTACHHHTFORMTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_ATTACHHHTFORMTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_BFLOCATION {
            get {
                return ResourceManager.GetString("CLAIMS_BFLOCATION", resourceCulture);
            }
        }
        
        internal static string CLAIMS_BOTH_ORIGIN_DESTINATION_ADDRESS {
            get {
                return ResourceManager.GetString("CLAIMS_BOTH_ORIGIN_DESTINATION_ADDRESS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CANCELBTN {
            get {
                return ResourceManager.GetString("CLAIMS_CANCELBTN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CARRIERTRANTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CARRIERTRANTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CARRIERTYPETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CARRIERTYPETITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CATEGORY {
            get {
                return ResourceManager.GetString("CLAIMS_CATEGORY", resourceCulture);
            }
        }
        
        /// <summary>
        /// The CLAIMCAT… entries come in TITLE/SUBTITLE pairs with matching middle segments, for
        /// example DIT, HHT, HP, HS, MTD, RTDRA, SET, TDRA and UT. Each half of a pair is its own
        /// key, so adding a category means adding both properties and both entries.
        /// </summary>
        internal static string CLAIMS_CLAIMCATDITSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATDITSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATDITTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATDITTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATEGORY {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATEGORY", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATHHTSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATHHTSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATHHTTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATHHTTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATHPSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATHPSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATHPTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATHPTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATHSSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATHSSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATHSTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATHSTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATMTDSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATMTDSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATMTDTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATMTDTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATRTDRASUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATRTDRASUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATRTDRATITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATRTDRATITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATSETSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATSETSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATSETTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATSETTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATTDRASUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATTDRASUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATTDRATITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATTDRATITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATUTSUBTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATUTSUBTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMCATUTTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMCATUTTITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMDETAILS {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMDETAILS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMNAME {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMNAME", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMTITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMTITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The CLAIMTYPE… keys each resolve to one label. Nothing here links a label to a claim
        /// type value; that mapping, if any, is done by the callers.
        /// </summary>
        internal static string CLAIMS_CLAIMTYPEHOMEEXPENSES {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMTYPEHOMEEXPENSES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMTYPEMOVEMENTEXPENSES {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMTYPEMOVEMENTEXPENSES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMTYPEOTHEREXPENSES {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMTYPEOTHEREXPENSES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMTYPERENTALEXPENSES {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMTYPERENTALEXPENSES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMTYPERETURNTRIPS {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMTYPERETURNTRIPS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMTYPETITLE {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMTYPETITLE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAIMTYPETRAVEL {
            get {
                return ResourceManager.GetString("CLAIMS_CLAIMTYPETRAVEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CLAMEMILEAGEBTN {
            get {
                return ResourceManager.GetString("CLAIMS_CLAMEMILEAGEBTN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The CLAIMS_COL… properties form a set of column-caption lookups. Each one is independent
        /// of the others.
        /// </summary>
        internal static string CLAIMS_COLACTIONS {
            get {
                return ResourceManager.GetString("CLAIMS_COLACTIONS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLALLOWANCES {
            get {
                return ResourceManager.GetString("CLAIMS_COLALLOWANCES", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLAMOUNT {
            get {
                return ResourceManager.GetString("CLAIMS_COLAMOUNT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLCATEGORY {
            get {
                return ResourceManager.GetString("CLAIMS_COLCATEGORY", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLCOMMENT {
            get {
                return ResourceManager.GetString("CLAIMS_COLCOMMENT", resourceCulture);
            }
        }
        
        /// <summary>
        /// CLAIMS_COLCREATEDDATE, CLAIMS_CREATEDDATE and CLAIMS_CREATEDDATELABEL are three distinct
        /// keys. The stored texts can differ even though the names are close.
        /// </summary>
        internal static string CLAIMS_COLCREATEDDATE {
            get {
                return ResourceManager.GetString("CLAIMS_COLCREATEDDATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLELIGBLEAMOUNT {
            get {
                return ResourceManager.GetString("CLAIMS_COLELIGBLEAMOUNT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLFUNDING {
            get {
                return ResourceManager.GetString("CLAIMS_COLFUNDING", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLMERCHANT {
            get {
                return ResourceManager.GetString("CLAIMS_COLMERCHANT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLNAME {
            get {
                return ResourceManager.GetString("CLAIMS_COLNAME", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLREQAMOUNT {
            get {
                return ResourceManager.GetString("CLAIMS_COLREQAMOUNT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLSTATUS {
            get {
                return ResourceManager.GetString("CLAIMS_COLSTATUS", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLSUBMITDATE {
            get {
                return ResourceManager.GetString("CLAIMS_COLSUBMITDATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COLSUBTYPE {
            get {
                return ResourceManager.GetString("CLAIMS_COLSUBTYPE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COMCARRIERDISTANCE {
            get {
                return ResourceManager.GetString("CLAIMS_COMCARRIERDISTANCE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COMMENTS {
            get {
                return ResourceManager.GetString("CLAIMS_COMMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        /// CLAIMS_COMMENTS and CLAIMS_COMMENTSOPTIONAL are separate entries. Choosing between them
        /// depends on the caller, not on anything in this getter.
        /// </summary>
        internal static string CLAIMS_COMMENTSOPTIONAL {
            get {
                return ResourceManager.GetString("CLAIMS_COMMENTSOPTIONAL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COMMERCIALTRAN {
            get {
                return ResourceManager.GetString("CLAIMS_COMMERCIALTRAN", resourceCulture);
            }
        }
        
        internal static string CLAIMS_COMTRAVELERQ {
            get {
                return ResourceManager.GetString("CLAIMS_COMTRAVELERQ", resourceCulture);
            }
        }
        
        /// <summary>
        /// Confirmation text is returned unformatted. Any values merged into it are inserted by the
        /// reader after this lookup.
        /// </summary>
        internal static string CLAIMS_CONFIRMSUBMIT {
            get {
                return ResourceManager.GetString("CLAIMS_CONFIRMSUBMIT", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CREATECLAIM {
            get {
                return ResourceManager.GetString("CLAIMS_CREATECLAIM", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CREATEDDATE {
            get {
                return ResourceManager.GetString("CLAIMS_CREATEDDATE", resourceCulture);
            }
        }
        
        internal static string CLAIMS_CREATEDDATELABEL {
            get {
                return ResourceManager.GetString("CLAIMS_CREATEDDATELABEL", resourceCulture);
            }
        }
        
        internal static string CLAIMS_DATE_OF_PAYMENT_TITLE {
            get {
                return ResourceManager.GetString("CLAIMS_DATE_OF_PAYMENT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// To add a key, copy the same getter shape and make the literal equal to the new property
        /// name. A key that is missing from the resource data still compiles, because only the
        /// GetString call at run time finds out whether the entry exists.
        /// </summary>
        internal static string CLAIMS_DATEHINT {
            get {
                return ResourceManager.GetString("CLAIMS_DATEHINT", resourceCulture);
            }
        }
    }
}
