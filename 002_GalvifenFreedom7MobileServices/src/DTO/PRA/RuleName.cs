/*
 * Validation rules for PRA questions, numbered 1 to 7, so zero names no rule.
 */
using System.Runtime.Serialization;

namespace Galvifen.Freedom7.Mobile.Services.DTO.PRA
{
    public enum RuleName
    {
        /// <summary>
        /// A serializer that honors EnumMember writes and reads this lowercase text in place of the
        /// member name, for example "maxlength" for MaxLength.
        /// </summary>
        [EnumMember(Value = "required")]
        Required = 1,
        [EnumMember(Value = "nonnegative")]
        NonNegative = 2,
        [EnumMember(Value = "maxlength")]
        MaxLength = 3,
        [EnumMember(Value = "nonfuture")]
        NonFuture = 4,
        [EnumMember(Value = "percentage")]
        Percentage = 5,
        [EnumMember(Value = "maxvalue")]
        MaxValue = 6,
        [EnumMember(Value = "minvalue")]
        MinValue = 7
    }
}
