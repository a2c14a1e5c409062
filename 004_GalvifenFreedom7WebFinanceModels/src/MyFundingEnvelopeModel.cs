/*
 * A funding envelope as a pair of a string Id and a string Value.
 */
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class MyFundingEnvelopeModel
    {
        public string Id { get; set; }

        public string Value { get; set; }
    }
}
