namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    /// <summary>
    /// Dynamic field type info
    /// </summary>
    public class DynamicFieldTypeInfo
    {
        /// <summary>
        /// Gets or sets field type
        /// </summary>
        public DynamicFieldType FieldType { get; set; }

        /// <summary>
        /// Gets or sets additional information has different meanings for different types:
        /// TextArea - max length
        /// DropDownList - list of values , delimited by ";"
        /// MultiSelect - list of values , delimited by ";"
        /// MultiLine - max number of lines;
        /// </summary>
        public string AdditionalInfo { get; set; }

        /// <summary>
        /// Gets or sets validation error message
        /// </summary>
        public string ValidationErrorMessage { get; set; }
    }
}
