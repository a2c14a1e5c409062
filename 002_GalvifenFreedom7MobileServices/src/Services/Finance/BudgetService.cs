/*
 * Wraps a move's budget endpoints. Each method builds a URL from UrlConstants and returns the
 * inherited HttpService GET task for it. Three methods are explicit interface implementations,
 * while the others are public. GetTotal and GetFundingTotals reuse the total-details and
 * funding-details URLs and append a query string that narrows them to one expense category.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Budget;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Finance
{
    public class BudgetService : BaseHttpService, IBudgetService
    {
        /// <summary>
        /// This and the other two explicitly implemented members can be called only through an
        /// IBudgetService reference, not through a BudgetService variable.
        /// </summary>
        Task<List<MyBudgetModel>> IBudgetService.GetMyBudgets(int moveId)
        {
            string url = UrlConstants.GetMyBudgets(moveId);
            return HttpService.Get<List<MyBudgetModel>>(url);
        }

        Task<MyBudgetInfo> IBudgetService.GetMyBudgetInfo(int moveId)
        {
            string url = UrlConstants.GetMyBudgetInfo(moveId);
            return HttpService.Get<MyBudgetInfo>(url);
        }

        public Task<List<FundingDetailModel>> GetMyBudgetFundingDetails(int moveId, FundingEnvelopeType fundingType)
        {
            string url = UrlConstants.GetMyBudgetFundingDetails(moveId, fundingType);
            return HttpService.Get<List<FundingDetailModel>>(url);
        }

        Task<List<TotalDetailModel>> IBudgetService.GetMyBudgetTotalDetails(int moveId)
        {
            string url = UrlConstants.GetMyBudgetTotalDetails(moveId);
            return HttpService.Get<List<TotalDetailModel>>(url);
        }

        public async Task<List<ScreenTextModel>> GetMyBudgetPersonalizedSection(int moveId)
        {
            string url = UrlConstants.GetMyBudgetPersonalizedSection(moveId);
            return await HttpService.Get<List<ScreenTextModel>>(url);
        }

        public Task<List<TotalDetailModel>> GetTotal(int moveId, string expenseCategoryId, FundingEnvelopeType funding)
        {
            // The enum is interpolated through its default string form, usually the member name.
            // With expenseCategoryId "12", the suffix is "?expenseCategoryId=12&fundingType="
            // followed by that name. The category string is inserted exactly as given.
            string url = UrlConstants.GetMyBudgetTotalDetails(moveId) + $"?expenseCategoryId={expenseCategoryId}&fundingType={funding}";
            return HttpService.Get<List<TotalDetailModel>>(url);
        }

        public Task<List<FundingDetailModel>> GetFundingTotals(int moveId, string expenseCategoryId, FundingEnvelopeType funding)
        {
            // The funding type already goes into the base URL through UrlConstants, so only the
            // expense category is added as a query parameter.
            string url = UrlConstants.GetMyBudgetFundingDetails(moveId, funding) + $"?expenseCategoryId={expenseCategoryId}";
            return HttpService.Get<List<FundingDetailModel>>(url);
        }
    }
}
