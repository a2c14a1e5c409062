namespace Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Receipt model
    /// </summary>
    public class ReceiptModel
    {
        /// <summary>
        /// Gets or sets receipt id
        /// </summary>
        public int ReceiptId { get; set; }

        /// <summary>
        /// Gets or sets expense id
        /// </summary>
        public int? ExpenseId { get; set; }

        /// <summary>
        /// Gets or sets status
        /// </summary>
        public ReceiptStatus Status { get; set; }

        /// <summary>
        /// Gets or sets upload date
        /// </summary>
        public DateTimeOffset UploadDate { get; set; }

        /// <summary>
        /// Gets or sets pages
        /// </summary>
        public IEnumerable<ReceiptPageModel> Pages { get; set; }

        /// <summary>
        /// Gets or sets move id
        /// </summary>
        public int MoveId { get; set; }

        /// <summary>
        /// Gets or sets the amount of the expense the receipt is attached to
        /// </summary>
        public decimal? Amount { get; set; }

        /// <summary>
        /// Gets or sets the dynamic field values kept with the receipt
        /// </summary>
        public List<Finance.Dynamic.DynamicFieldValue> DynamicFields { get; set; }
    }
}
