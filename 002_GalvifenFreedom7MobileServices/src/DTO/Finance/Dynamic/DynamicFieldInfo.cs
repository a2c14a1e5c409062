namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic
{
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;

    /// <summary>
    /// Dynamic field info
    /// </summary>
    public class DynamicFieldInfo
    {
        /// <summary>
        /// Gets or sets field Id
        /// </summary>
        public int FieldId { get; set; }

        /// <summary>
        /// Gets or sets field name
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets field caption
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets hint message
        /// </summary>
        public string Tooltip { get; set; }

        /// <summary>
        /// Gets or sets default value
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether amount should be generated automatically.
        /// In this case AmountMultiplier should contains positive value to calculate expense amount.
        /// </summary>
        public bool AutoGenerateAmount { get; set; }

        /// <summary>
        /// Gets or sets amount multiplier.
        /// Amount = this value * constant.
        /// </summary>
        public decimal? AmountMultiplier { get; set; }

        /// <summary>
        /// Gets or sets type info
        /// </summary>
        public DynamicFieldTypeInfo TypeInfo { get; set; }

        /// <summary>
        /// Gets or sets a validations info
        /// </summary>
        public List<DynamicFieldValidationInfo> ValidationsInfo { get; set; }

        /// <summary>
        /// Gets a value indicating whether the field must have a value (a Required validation)
        /// </summary>
        [JsonIgnore]
        public bool Required => ValidationsInfo?.Any(v => v.ValidationType == DynamicFieldValidationType.Required) == true;

        /// <summary>
        /// Gets or sets information items
        /// </summary>
        public List<StaticInstructionItem> StaticInstructionItems { get; set; }

        /// <summary>
        /// Gets or sets how the field is laid out in its form
        /// </summary>
        public DynamicFieldFormInfo FormInfo { get; set; }
    }

    public class DynamicFieldFormInfo
    {
        /// <summary>
        /// Where the field's instructions show: before or after the field
        /// </summary>
        public PreferredPosition InstructionsPosition { get; set; }
    }

    public enum PreferredPosition
    {
        Before,
        After
    }
}
