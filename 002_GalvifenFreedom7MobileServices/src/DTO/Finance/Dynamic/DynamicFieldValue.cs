namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    /// <summary>
    /// Dynamic Field Value
    /// </summary>
    public class DynamicFieldValue
    {
        /// <summary>
        /// Gets or sets field value id
        /// </summary>
        public int FieldValueId { get; set; }

        /// <summary>
        /// Gets or sets field id
        /// </summary>
        public int FieldId { get; set; }

        /// <summary>
        /// Gets or sets field value
        /// </summary>
        public string FieldValue { get; set; }
    }
}
