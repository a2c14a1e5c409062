using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IBudgetService
    {
        Task<List<MyBudgetModel>> GetMyBudgets(int moveId);
        Task<MyBudgetInfo> GetMyBudgetInfo(int moveId);
        /// <summary>
        /// The envelope type picks which funding breakdown the server returns.
        /// </summary>
        Task<List<FundingDetailModel>> GetMyBudgetFundingDetails(int moveId, FundingEnvelopeType fundingType);
        Task<List<TotalDetailModel>> GetMyBudgetTotalDetails(int moveId);
        Task<List<ScreenTextModel>> GetMyBudgetPersonalizedSection(int moveId);
        /// <summary>
        /// The totals claimed in that category (every category for none) from that funding envelope.
        /// </summary>
        Task<List<TotalDetailModel>> GetTotal(int moveId, string expenseCategoryId, FundingEnvelopeType funding);
        /// <summary>
        /// What that category (every category for none) has spent from that funding envelope.
        /// </summary>
        Task<List<FundingDetailModel>> GetFundingTotals(int moveId, string expenseCategoryId, FundingEnvelopeType funding);

    }
}
