/*
 * Final statement figures: the core claimed amount, custom and personalized envelope and claimed
 * amounts, RelocationAdvBal, and the flags isCore, isCustom and isPersonalized.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class FinalStatementModel
    {

        /// <summary>
        /// CoreClaimed is the only non-nullable amount, and the others may be null when unset.
        /// </summary>
        public decimal CoreClaimed { get; set; }

        public decimal? CustomFundingEnv { get; set; }

        public decimal? CustomClaimed { get; set; }


        public decimal? PersonalizedFundingEnv { get; set; }

        public decimal? PersonalizedClaimed { get; set; }

        public decimal? RelocationAdvBal { get; set; }


        public bool isCore { get; set; }

        public bool isCustom { get; set; }

        public bool isPersonalized { get; set; }
    }
}
