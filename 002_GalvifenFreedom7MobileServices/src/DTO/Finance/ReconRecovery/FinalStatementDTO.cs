namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.ReconRecovery
{
    /// <summary>
    /// Final statement model
    /// </summary>
    public class FinalStatementDTO
    {
        /// <summary>
        /// Gets or sets core claimed
        /// </summary>
        public double CoreClaimed { get; set; }

        /// <summary>
        /// Gets or sets core funding env
        /// </summary>
        public double CoreFundingEnv { get; set; }

        /// <summary>
        /// Gets or sets custom funding env
        /// </summary>
        public double CustomFundingEnv { get; set; }

        /// <summary>
        /// Gets or sets custom claimed 
        /// </summary>
        public double CustomClaimed { get; set; }

        /// <summary>
        /// Gets or sets personalized funding env
        /// </summary>
        public double PersonalizedFundingEnv { get; set; }

        /// <summary>
        /// Gets or sets personalized claimed
        /// </summary>
        public double PersonalizedClaimed { get; set; }

        /// <summary>
        /// Gets or sets relocation advance bal
        /// </summary>
        public double RelocationAdvBal { get; set; }

        /// <summary>
        /// Gets or sets is core
        /// </summary>
        public bool isCore { get; set; }

        /// <summary>
        /// Gets or sets is custom
        /// </summary>
        public bool isCustom { get; set; }

        /// <summary>
        /// Gets or sets is personalized
        /// </summary>
        public bool isPersonalized { get; set; }

        /// <summary>
        /// Gets or sets claimed by member
        /// </summary>
        public double ClaimedByMember { get; set; }

        /// <summary>
        /// Gets or sets claimed by tpsp
        /// </summary>
        public double ClaimedByTPSP { get; set; }

        /// <summary>
        /// Gets or sets the answer code
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// Gets or sets the answer message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the balance owed on the relocation advances
        /// </summary>
        public decimal BalanceOwned { get; set; }

        /// <summary>
        /// Gets or sets the amount reconciled: the member's claims and what the office paid
        /// third-party service providers
        /// </summary>
        public decimal ReconAmount { get; set; }

        /// <summary>
        /// Gets or sets the amount of the member's claims
        /// </summary>
        public decimal EmployeeClaims { get; set; }

        /// <summary>
        /// Gets or sets the amount of the claims the member entered
        /// </summary>
        public decimal EmployeeManual { get; set; }

        /// <summary>
        /// Gets or sets what the office paid third-party service providers
        /// </summary>
        public decimal TPSP { get; set; }

        /// <summary>
        /// Gets or sets whether the statement can be certified
        /// </summary>
        public bool isEligible { get; set; }
    }
}
