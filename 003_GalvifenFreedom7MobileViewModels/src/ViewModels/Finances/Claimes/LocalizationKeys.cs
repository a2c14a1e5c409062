/*
 * String constants that claim screens pass to the text source as keys. Because each value comes
 * from nameof, renaming a constant also changes the key it looks up, so the resource entry has to
 * be renamed along with it. The keys are split between the detail-screen set and the
 * summary-screen set.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// Keys of the localized strings the claim screens name by constant; each key is its name.
    /// </summary>
    public static class LocalizationKeys
    {
        /// <summary>
        /// The value is the identifier exactly, with its case and underscores: AppraisalDateTitle
        /// looks up "AppraisalDateTitle".
        /// </summary>
        public const string AppraisalDateTitle = nameof(AppraisalDateTitle);
        public const string AppraisalValueTitle = nameof(AppraisalValueTitle);
        public const string AreYou_ConvertToDestination = nameof(AreYou_ConvertToDestination);
        public const string ASK_REQUEST_ADDITIONAL_PACK_LOAD_CLEAN_DATE = nameof(ASK_REQUEST_ADDITIONAL_PACK_LOAD_CLEAN_DATE);
        public const string ExpenseDetails = nameof(ExpenseDetails);
        public const string EXPENSES_TITLE = nameof(EXPENSES_TITLE);
        public const string MORTGAGE_FINANCING_DEFAULT_INSURANCE_TITLE = nameof(MORTGAGE_FINANCING_DEFAULT_INSURANCE_TITLE);
        public const string OtherExpensesTitle = nameof(OtherExpensesTitle);
        /// <summary>
        /// The key spelling follows the identifier as written, for example "RTDRA_R_CLEAN_DATE";
        /// nothing here maps it to another form.
        /// </summary>
        public const string RTDRA_R_CLEAN_DATE = nameof(RTDRA_R_CLEAN_DATE);
        public const string RTDRA_R_CLOSING_DATE = nameof(RTDRA_R_CLOSING_DATE);
        public const string RTDRA_R_LOAD_DATE = nameof(RTDRA_R_LOAD_DATE);
        public const string RTDRA_R_PACK_DATE = nameof(RTDRA_R_PACK_DATE);
        public const string RTDRA_R_PRIMARY_RESIDENCE = nameof(RTDRA_R_PRIMARY_RESIDENCE);
        public const string SUPPLIER_LIST_PICKERTITLE = nameof(SUPPLIER_LIST_PICKERTITLE);
        public const string WaiverSignDateTitle = nameof(WaiverSignDateTitle);
    }

    /// <summary>
    /// Keys of the localized strings the claim summary screens name by constant; each key is its name.
    /// </summary>
    public static class LocalizableStrings
    {
        /// <summary>
        /// These are const, so C# copies their values into every assembly that uses them, and a
        /// changed value only takes effect in a caller once that caller is recompiled.
        /// </summary>
        public const string ADD_COMMENTS_TITLE = nameof(ADD_COMMENTS_TITLE);
        public const string BACK_TO_CLAIMS = nameof(BACK_TO_CLAIMS);
        public const string DATE_FINAL_RESIDENCE = nameof(DATE_FINAL_RESIDENCE);
        public const string DATE_LOAD = nameof(DATE_LOAD);
        public const string DATE_OF_APPRAISAL = nameof(DATE_OF_APPRAISAL);
        public const string DATE_OFFICIAL_POS = nameof(DATE_OFFICIAL_POS);
        public const string EXPENSE_DETAILS_LIST_AGREEMENT = nameof(EXPENSE_DETAILS_LIST_AGREEMENT);
        /// <summary>
        /// Used as written: the key looked up is the string "OVERVIE_OVERVIEWTITLE".
        /// </summary>
        public const string OVERVIE_OVERVIEWTITLE = nameof(OVERVIE_OVERVIEWTITLE);
        public const string QUOTE_DATE_COMPLETE_OF_PACK = nameof(QUOTE_DATE_COMPLETE_OF_PACK);
        public const string VALUE_APPRAISAL = nameof(VALUE_APPRAISAL);
    }
}
