namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    /// <summary>
    /// Dynamic field validation info
    /// </summary>
    public class DynamicFieldValidationInfo
    {
        /// <summary>
        /// Gets or sets validation type
        /// </summary>
        public DynamicFieldValidationType ValidationType { get; set; }

        /// <summary>
        /// Gets or sets validation value
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets default error message
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
