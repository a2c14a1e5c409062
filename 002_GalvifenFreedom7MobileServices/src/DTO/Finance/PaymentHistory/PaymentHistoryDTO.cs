namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory
{
    using System;

    /// <summary>
    /// Payment History Dto
    /// </summary>
    public class PaymentHistoryDTO
    {
        /// <summary>
        /// Gets or sets approval date
        /// </summary>
        public DateTime ApprovalDate { get; set; }

        /// <summary>
        /// Gets or sets transaction type
        /// </summary>
        public string TransactiontType { get; set; }

        /// <summary>
        /// Gets or sets expense claim name
        /// </summary>
        public string ExpenseClaimName { get; set; }

        /// <summary>
        /// Gets or sets claim category
        /// </summary>
        public string ClaimCategory { get; set; }

        /// <summary>
        /// Gets or sets submit date
        /// </summary>
        public DateTime SubmittedDate { get; set; }

        /// <summary>
        /// Gets or sets submitter amount
        /// </summary>
        public double SubmittedAmount { get; set; }

        /// <summary>
        /// Gets or sets total amount
        /// </summary>
        public double TotalAmount { get; set; }

        /// <summary>
        /// Gets or sets paid 
        /// </summary>
        public double Paid { get; set; }

        /// <summary>
        /// Gets or sets outstanding amount
        /// </summary>
        public double OutstandingAmount { get; set; }

      

    }
}
