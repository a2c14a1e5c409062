/*
 * An advance request for one category, carrying dynamic field values, attached documents, a
 * requested amount, comments and validation state, plus a wrapper that passes such a model with a
 * mandatory-field flag and an optional saved flag.
 */
using System.Collections.Generic;

using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances
{
    public class AdvanceExpenseCategoryModel
    {
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public List<DynamicFieldValue> DynamicFields { get; set; }
        public List<AdvanceDocumentModel> Documents { get; set; }
        public decimal? RequestedAmount { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// The three validation members are virtual, so a subclass can compute them instead of
        /// storing them.
        /// </summary>
        public virtual bool IsValid { get; set; }
        public virtual bool IsMandatoryFieldValid { get; set; }
        public virtual string ValidationMessage { get; set; }

        /// <summary>
        /// IsMandatoryFieldValid starts true and IsValid starts false; no other member is
        /// initialised, so DynamicFields and Documents are null.
        /// </summary>
        public AdvanceExpenseCategoryModel()
        {
            IsMandatoryFieldValid = true;
        }
    }

    public class AdvanceExpenseCategoryParemeter
    {
        public AdvanceExpenseCategoryModel AdvanceExpenseCategoryModel { get; set; }
        public bool IsMandatoryFieldValid { get; set; }
        /// <summary>
        /// Nullable, so it has three states: unset, true and false.
        /// </summary>
        public bool? IsSaved { get; set; }
    }
}
