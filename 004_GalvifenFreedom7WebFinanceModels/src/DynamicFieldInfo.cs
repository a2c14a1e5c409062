/*
 * Describes a configurable form field: its id, name, title, tooltip and default value, the values
 * that decide when it shows, an optional amount multiplier, its type, its validations and static
 * instruction items. StaticInstructionItem, DynamicFieldTypeInfo and DynamicFieldValidationInfo
 * are the parts it refers to.
 */
using System.Collections.Generic;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class DynamicFieldInfo
    {
        public int FieldId { get; set; }
        public string FieldName { get; set; }
        public string Title { get; set; }
        public string Tooltip { get; set; }
        public string DefaultValue { get; set; }
        public bool AutoGenerateAmount { get; set; }

        public List<DynamicFieldValue> ShowIfAny { get; set; }

        /// <summary>
        /// Nullable, so null means no multiplier is set, which differs from a multiplier of zero.
        /// </summary>
        public decimal? AmountMultiplier { get; set; }

        public DynamicFieldTypeInfo TypeInfo { get; set; }

        public List<DynamicFieldValidationInfo> ValidationsInfo { get; set; }

        public List<StaticInstructionItem> StaticInstructionItems { get; set; }
    }

    public class StaticInstructionItem
    {
        public StaticInstructionType Type { get; set; }
        public string Value { get; set; }
        public LinkType? LinkType { get; set; }
        public string Parameter { get; set; }
    }

    public class DynamicFieldTypeInfo
    {
        public DynamicFieldType FieldType { get; set; }
        public string AdditionalInfo { get; set; }

        public string ValidationErrorMessage { get; set; }
    }

    public class DynamicFieldValidationInfo
    {
        public DynamicFieldValidationType ValidationType { get; set; }
        /// <summary>
        /// Value is a string, so any limit for a validation type is carried as text and read by the
        /// code that applies it.
        /// </summary>
        public string Value { get; set; }
        public string ErrorMessage { get; set; }
    }
}
