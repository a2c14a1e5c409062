/*
 * Fetches knowledge center content from the server: a list of dashboard items and one fact-sheets
 * object. Each method builds its URL through UrlConstants and returns HttpService's GET task
 * directly, so deserialization results and errors surface to whoever awaits it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.KnowledgeCenter
{
    public class KnowledgeCenterService : BaseHttpService, IKnowledgeCenterService
    {
        public Task<List<DashboardItem>> GetDashboardItems()
        {
            var url = UrlConstants.GetKCItemsForDashboard();

            return HttpService.Get<List<DashboardItem>>(url);
        }

        public Task<FactSheetsInfo> GetFactSheetsInfo()
        {
            var url = UrlConstants.GetFactSheetsInfo();

            return HttpService.Get<FactSheetsInfo>(url);
        }
    }
}
