namespace Galvifen.Freedom7.Web.Additional.Finance.ResourcesModels
{
    /// <summary>
    /// Keys of the finance texts; each text is read by its key through the text provider.
    /// </summary>
    public static class FinanceResource
    {
        public const string FOR_RTDRA_UPLOAD_HOME_PURCHASE_AGREMENT_POLICY_MATRIX_1 = nameof(FOR_RTDRA_UPLOAD_HOME_PURCHASE_AGREMENT_POLICY_MATRIX_1);
        public const string FOR_RTDRA_UPLOAD_HOME_PURCHASE_AGREMENT_POLICY_MATRIX_2 = nameof(FOR_RTDRA_UPLOAD_HOME_PURCHASE_AGREMENT_POLICY_MATRIX_2);
        public const string HOME_PURCHASE_SUPPORTING_DOCUMENTS_TITLE = nameof(HOME_PURCHASE_SUPPORTING_DOCUMENTS_TITLE);
    }
}
