/*
 * Builds an editable expense from an existing ExpenseModel by copying its values one member at a
 * time, and lets the dynamic field values be swapped afterwards. The parameterless constructor
 * adds no setup of its own. The amount is kept in AmountNullable, which sits beside the members
 * inherited from the base type.
 */
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Dynamic;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses
{
    public class ExpenseEditModel : ExpenseModel
    {
        public ExpenseEditModel()
        {
        }

        public ExpenseEditModel(ExpenseModel dto)
        {
            this.ExpenseId = dto.ExpenseId;

            this.Name = dto.Name;

            this.TransactionDate = dto.TransactionDate;

            this.ReceiptIsLost = dto.ReceiptIsLost;

            this.ReceiptId = dto.ReceiptId;

            this.ExpenseCategoryId = dto.ExpenseCategoryId;

            this.ExpenseSubTypeId = dto.ExpenseSubTypeId;

            this.ExpenseCategoryName = dto.ExpenseCategoryName;

            this.ExpenseSubTypeName = dto.ExpenseSubTypeName;

            // The source Amount goes into AmountNullable rather than into this object's own
            // Amount, so the amount can later be left without a value.
            this.AmountNullable = dto.Amount;

            this.Status = dto.Status;

            this.MerchantName = dto.MerchantName;

            this.Tax1 = dto.Tax1;

            this.Tax1Amount = dto.Tax1Amount;

            this.Tax2 = dto.Tax2;

            this.Tax2Amount = dto.Tax2Amount;

            this.Description = dto.Description;

            this.ClaimId = dto.ClaimId;

            this.IsValid = dto.IsValid;

            this.DynamicFields = dto.DynamicFields;
        }

        public decimal? AmountNullable { get; set; }

        /// <summary>
        /// Takes the dynamic field values given (those kept with a receipt).
        /// </summary>
        public void SetFromDynamic(List<DynamicFieldValue> values)
        {
            // Any earlier DynamicFields value, including one copied in by the constructor, is
            // overwritten by the given list.
            DynamicFields = values;
        }
    }
}
