namespace Galvifen.Freedom7.Mobile.ViewModels.Localization.Resources {
    internal partial class Strings_fr_CA {
        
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
    }
}
