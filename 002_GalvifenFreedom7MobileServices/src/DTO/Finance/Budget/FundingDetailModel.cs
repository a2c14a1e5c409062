/*
 * A named funding line with the amount spent against it.
 */
namespace Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget
{
    public class FundingDetailModel
    {
        public string Name { get; set; }
        public decimal Spent { get; set; }
    }
}
