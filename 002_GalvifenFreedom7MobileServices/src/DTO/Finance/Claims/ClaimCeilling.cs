namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims
{
    /// <summary>
    /// Input for looking up a claim ceiling rate. Both dates are nullable, so an omitted date is
    /// sent as null and is not defaulted.
    /// </summary>
    public class ClaimCeillingRateInput
    {
        public string ExpenseCategory { get; set; }
        public string SubType { get; set; }
        public string Province { get; set; }
        public System.DateTimeOffset? ServiceDate { get; set; }
        public System.DateTimeOffset? ClosingDate { get; set; }
        public decimal SalePrice { get; set; }
    }

    /// <summary>
    /// Rate ceiling returned for a claim. The pay fields split the amount between the organisation
    /// and the member, and IsGALVIFENPay arrives as a string, not a bool.
    /// </summary>
    public class ClaimCeilling
    {
        public decimal CeilingRate { get; set; }
        public decimal CeilingRateWithTax { get; set; }
        public decimal Rate1 { get; set; }
        public decimal Benefits { get; set; }
        public decimal GALVIFENPay { get; set; }
        public decimal MemberPay { get; set; }
        public string IsGALVIFENPay { get; set; }
    }
}
