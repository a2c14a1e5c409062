namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory
{
    using System;
    using System.Globalization;
    using MvvmCross.Localization;

    /// <summary>
    /// Payment History 
    /// </summary>
    public class PaymentHistoryModel
    {
        /// <summary>
        /// Gets or sets approval date title
        /// </summary>
        public string ApprovalDateTitle { get; set; }

        /// <summary>
        /// Gets or sets approval date value
        /// </summary>
        public string ApprovalDateValue { get; set; }

        /// <summary>
        /// Gets or sets transaction type title
        /// </summary>
        public string TransactionTypeTitle { get; set; }

        /// <summary>
        /// Gets or sets expense claim name title
        /// </summary>
        public string ExpenseClaimNameTitle { get; set; }

        /// <summary>
        /// Gets or sets expense claim name value
        /// </summary>
        public string ExpenseClaimNameValue { get; set; }

        /// <summary>
        /// Gets or sets claim category title
        /// </summary>
        public string ClaimCategoryTitle { get; set; }

        /// <summary>
        /// Gets or sets claim category value
        /// </summary>
        public string ClaimCategoryValue { get; set; }

        /// <summary>
        /// Gets or sets submitted date title
        /// </summary>
        public string SubmittedDateTitle { get; set; }

        /// <summary>
        /// Gets or sets submitted date value
        /// </summary>
        public string SubmittedDateValue { get; set; }

        /// <summary>
        /// Gets or sets submitted amount title
        /// </summary>
        public string SubmittedAmountTitle { get; set; }

        /// <summary>
        /// Gets or sets submitted amount value
        /// </summary>
        public string SubmittedAmountValue { get; set; }

        /// <summary>
        /// Gets or sets total amount title
        /// </summary>
        public string TotalAmountTitle { get; set; }

        /// <summary>
        /// Gets or sets total amount value
        /// </summary>
        public string TotalAmountValue { get; set; }

        /// <summary>
        /// Gets or sets paid title
        /// </summary>
        public string PaidTitle { get; set; }

        /// <summary>
        /// Gets or sets paid value
        /// </summary>
        public string PaidValue { get; set; }

        /// <summary>
        /// Gets or sets outstanding amount title
        /// </summary>
        public string OutstandingAmountTitle { get; set; }

        /// <summary>
        /// Gets or sets outstanding amount value
        /// </summary>
        public string OutstandingAmountValue { get; set; }

        public IMvxLanguageBinder TextSource
        {
            get
            {
                return new MvvmCross.Localization.MvxLanguageBinder(null, null);
            }
        }
        public PaymentHistoryModel()
        {
            
        }

        /// <summary>
        /// Turns one payment record into display strings. A null dto throws on the first date read.
        /// </summary>
        public PaymentHistoryModel(PaymentHistoryDTO dto)
        {

            // French is assumed when the localized word for "ENGLISH" comes back as "Anglais",
            // which happens only when French text is active.
            string language = "en-CA";
            if (TextSource.GetText("ENGLISH") == "Anglais")
            {
                language = "fr-CA";
            }

                
            ApprovalDateTitle = TextSource.GetText("APPROVAL_DATE") + ":";
            // The day has two digits and the month name is spelled in the chosen culture, for
            // example "05 March, ..." or "05 mars, ...".
            ApprovalDateValue = dto.ApprovalDate.ToString("dd MMMM, yyyy", new CultureInfo(language));
            SubmittedDateTitle = TextSource.GetText("SUBMITTED_DATE")+ ":";
            SubmittedDateValue = dto.SubmittedDate.ToString("dd MMMM, yyyy", new CultureInfo(language));
            // The title and the transaction type are joined into one line and upper-cased
            // together; there is no separate value property.
            TransactionTypeTitle = (TextSource.GetText("TRANSACTION_TYPE") + ": " + dto.TransactiontType).ToUpper();
            ClaimCategoryTitle = TextSource.GetText("ADVANCES_COLUMNCATEGORY") + ":";
            ClaimCategoryValue = dto.ClaimCategory;
            ExpenseClaimNameTitle = TextSource.GetText("CLAIMS_CLAIMNAME") + ":";
            ExpenseClaimNameValue = dto.ExpenseClaimName;
            // Amount titles are upper-cased and have no colon, unlike the date and category
            // titles.
            SubmittedAmountTitle = (TextSource.GetText("AMOUNT_SUBMITTED")).ToUpper();
            // Literal dollar sign, two decimals, no thousands grouping: 1234.5 becomes "$1234.50"
            // and -5 becomes "-$5.00". The decimal separator follows the current culture.
            SubmittedAmountValue = dto.SubmittedAmount.ToString("$0.00");
            TotalAmountTitle = (TextSource.GetText("ADVANCES_COLUMNAPPRAMOUNT")).ToUpper();
            TotalAmountValue = dto.TotalAmount.ToString("$0.00");
            PaidTitle = (TextSource.GetText("PAID")).ToUpper();
            PaidValue = dto.Paid.ToString("$0.00");
            OutstandingAmountTitle= (TextSource.GetText("ADVANCE_BALANCE")).ToUpper();
            OutstandingAmountValue = dto.OutstandingAmount.ToString("$0.00");
        }
    }
}
