/*
 * FundingDetailModelList holds one funding envelope type with a list of FundingDetailModel pairs,
 * each a name and a Spent amount.
 */
using System.Collections.Generic;
namespace Galvifen.Freedom7.Web.FinanceModels
{
    public class FundingDetailModelList

    {

	    public FundingEnvelopeType FundingType { get; set; }

	    public List<FundingDetailModel> FundingDetail { get; set; }

    }



    public class FundingDetailModel

    {

	    public string Name { get; set; }


	    public decimal Spent { get; set; }


    }


}
