namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.ReconRecovery
{
    using System;
    using MvvmCross.Localization;

    /// <summary>
    /// Final statement model
    /// </summary>
    public class FinalStatementModel
    {
        /// <summary>
        /// Gets text source
        /// </summary>
        public IMvxLanguageBinder TextSource
        {
            get
            {
                // A new binder is built on every access; the constructor reads it four times.
                return new MvvmCross.Localization.MvxLanguageBinder(null, null);
            }
        }

        /// <summary>
        /// Gets or sets title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets funding title
        /// </summary>
        public string FundingTitle { get; set; }

        /// <summary>
        /// Gets or sets funding value
        /// </summary>
        public string FundingValue { get; set; }

        /// <summary>
        /// Gets or sets expenses claimed title
        /// </summary>
        public string ExpensesClaimedTitle { get; set; }

        /// <summary>
        /// Gets or sets expenses claimed value
        /// </summary>
        public string ExpensesClaimedValue { get; set; }

        /// <summary>
        /// Gets or sets balance title
        /// </summary>
        public string BalanceTitle { get; set; }

        /// <summary>
        /// Gets or sets balance tvalue
        /// </summary>
        public string BalanceValue { get; set; }

        /// <summary>
        /// Gets or sets advance title
        /// </summary>
        public string AdvanceTitle { get; set; }

        /// <summary>
        /// Gets or sets advance value
        /// </summary>
        public string AdvanceValue { get; set; }


        /// <summary>
        /// Only the titles are set here; the value properties stay null until assigned.
        /// </summary>
        public FinalStatementModel()
        {
            // Each title is the localized text in upper case with a trailing colon.
            FundingTitle = (TextSource.GetText("STATEMENT_TOTAL_FUNDING")).ToUpper() + ":";
            ExpensesClaimedTitle = (TextSource.GetText("STATEMENT_EXPENSES_CLAIMED")).ToUpper() + ":";
            BalanceTitle = (TextSource.GetText("ADVANCE_BALANCE")).ToUpper() + ":";
            AdvanceTitle = (TextSource.GetText("_MOBILE_ADVANCES")).ToUpper() + ":";
        }
    }
}
