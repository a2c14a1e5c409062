/*
 * Fetches knowledge-center dashboard items and fact-sheet info, with no move id.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.KnowledgeCenter;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IKnowledgeCenterService
    {
        Task<List<DashboardItem>> GetDashboardItems();
        Task<FactSheetsInfo> GetFactSheetsInfo();
    }
}
