/*
 * Answers budget queries from fields the constructor creates empty; nothing in the class adds to
 * the three lists, so the list methods return empty results. GetMyBudgetInfo writes fixed spent
 * and total figures into the shared info object on each call. GetTotal and GetFundingTotals
 * forward to the detail methods and drop the category id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;

namespace Galvifen.Freedom7.Mobile.Services.Mock.Finance
{
    public class BudgetServiceMock : IBudgetService
    {
        /// <summary>
        /// Returned to callers as the same instances, so caller changes persist between calls.
        /// </summary>
        List<MyBudgetModel> models;
        MyBudgetInfo info;
        List<FundingDetailModel> detailModels;
        List<TotalDetailModel> totalDetailsModel;

        public BudgetServiceMock()
        {
            models = new List<MyBudgetModel>();
            info = new MyBudgetInfo();
            detailModels = new List<FundingDetailModel>();
            totalDetailsModel = new List<TotalDetailModel>();
        }

        public async Task<List<MyBudgetModel>> GetMyBudgets(int moveId)
        {
            await Task.Delay(250);
            return models;
        }

        public async Task<MyBudgetInfo> GetMyBudgetInfo(int moveId)
        {
            // Overwrites both items on each call: custom funding shows 12000 spent of 15000,
            // personalized 6000 of 9000; Task.FromResult completes at once, so there is no pause
            // here.
            decimal CustomSpent = 12000m;
            decimal PersonalizedSpent = 6000m;
            info.CustomFunding = new MyBudgetInfoItem
            {
                Spent = CustomSpent,
                Total = 15000m
            };
            info.PersonalisedFunding = new MyBudgetInfoItem
            {
                Spent = PersonalizedSpent,
                Total = 9000m
            };
            return await Task.FromResult(info);
        }

        public async Task<List<FundingDetailModel>> GetMyBudgetFundingDetails(int moveId, FundingEnvelopeType fundingType)
        {
            await Task.Delay(250);
            // Take(4) caps the result at four entries, and fundingType does not filter anything.
            return detailModels.Take(4).ToList();
        }

        public async Task<List<TotalDetailModel>> GetMyBudgetTotalDetails(int moveId)
        {
            await Task.Delay(250);
            return totalDetailsModel;
        }

        /// <summary>
        /// Ignores expenseCategoryId and funding and returns the same list as
        /// GetMyBudgetTotalDetails.
        /// </summary>
        public Task<List<TotalDetailModel>> GetTotal(int moveId, string expenseCategoryId, FundingEnvelopeType funding) => GetMyBudgetTotalDetails(moveId);

        /// <summary>
        /// Passes funding through but drops expenseCategoryId.
        /// </summary>
        public Task<List<FundingDetailModel>> GetFundingTotals(int moveId, string expenseCategoryId, FundingEnvelopeType funding) => GetMyBudgetFundingDetails(moveId, funding);

        public Task<List<DTO.ScreenTextModel>> GetMyBudgetPersonalizedSection(int moveId)
        {
            throw new NotImplementedException();
        }
    }
}
