/*
 * Holds the keys of move profile texts as constants, used to look up texts and validation messages
 * through the text provider.
 */
namespace Galvifen.Freedom7.Web.Additional.Finance.ResourcesModels
{
    /// <summary>
    /// Keys of the move profile texts that the finance pages share; each text is read by its key through the text provider.
    /// </summary>
    public static class MoveProfilePage
    {
        /// <summary>
        /// Each value comes from nameof and is therefore equal to the constant's own name. Renaming
        /// a constant changes the key it looks up, so the text store must use the same name.
        /// </summary>
        public const string ATLEAST_ONE_FORM_MUST_ATTACHED = nameof(ATLEAST_ONE_FORM_MUST_ATTACHED);
        public const string CLEAN_DATE_REQUIRED = nameof(CLEAN_DATE_REQUIRED);
        public const string CLOSING_DATE_REQUIRED = nameof(CLOSING_DATE_REQUIRED);
        public const string COSRFD_DATE_REQUIRED = nameof(COSRFD_DATE_REQUIRED);
        public const string LOAD_DATE_REQUIRED = nameof(LOAD_DATE_REQUIRED);
        public const string MOVEPROFILE_ADDRESSREQUIRED = nameof(MOVEPROFILE_ADDRESSREQUIRED);
        public const string MOVEPROFILE_DESTADDRESS = nameof(MOVEPROFILE_DESTADDRESS);
        public const string PACK_DATE_REQUIRED = nameof(PACK_DATE_REQUIRED);
        public const string PLEASE_SELECT_COUNTRY = nameof(PLEASE_SELECT_COUNTRY);
        public const string PLEASE_SELECT_PROVINCE_STATE = nameof(PLEASE_SELECT_PROVINCE_STATE);
        public const string POSSESSION_DATE_REQUIRED = nameof(POSSESSION_DATE_REQUIRED);
        public const string PRAVALIDATION_POSTALCODEREQUIRED = nameof(PRAVALIDATION_POSTALCODEREQUIRED);
        public const string _MOBILE_ENTERCITY = nameof(_MOBILE_ENTERCITY);
    }
}
