/*
 * Holds one editable expense category inside an advance: the requested amount, comments, dynamic
 * field values, documents and a validation result.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class AdvanceExpenseCategoryModel
    {
        public int ExpenseCategoryId { get; set; }
        public string ExpenseCategoryName { get; set; }
        public List<DynamicFieldValue> DynamicFields { get; set; }
        public List<AdvanceDocumentModel> Documents { get; set; }
        public decimal? RequestedAmount { get; set; }

        /// <summary>
        /// Data annotations validation rejects comments longer than 500 characters with this
        /// message, while a null value passes because StringLength does not flag null.
        /// </summary>
        [StringLength(500, ErrorMessage = "A maximum of 500 characters is allowed.")]
        public string Comments { get; set; }


        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }
    }
}
