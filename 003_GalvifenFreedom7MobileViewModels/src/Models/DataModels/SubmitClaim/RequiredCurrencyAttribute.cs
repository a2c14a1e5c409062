using System;
using System.ComponentModel.DataAnnotations;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.SubmitClaim
{
    /// <summary>
    /// A currency amount that must be entered: zero counts as missing. The field is named by its
    /// text key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredCurrencyAttribute : RequiredAttribute
    {
        public RequiredCurrencyAttribute(string fieldNameKey)
        {
            FieldNameKey = fieldNameKey;
        }

        public string FieldNameKey { get; }

        public override bool IsValid(object value)
        {
            return base.IsValid(value) && !(value is decimal amount && amount == 0);
        }
    }
}
