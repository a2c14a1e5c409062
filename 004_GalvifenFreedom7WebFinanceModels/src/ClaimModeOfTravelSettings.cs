/*
 * Flags that choose whether commercial or PMV travel allowances show, plus a validation result.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class ClaimModeOfTravelSettings
    {
        public bool ShowCommercialTravelAllowances { get; set; }
        public bool ShowPMVTravelAllowances { get; set; }

        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; } = null;
    }
}
