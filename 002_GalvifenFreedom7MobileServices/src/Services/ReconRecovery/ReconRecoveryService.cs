/*
 * Reads a move's reconciliation data from the server: member status, approval date, consent
 * status, and the FSA consent status and report, each as a string, plus the final statement as a
 * FinalStatementDTO. Only SubmitReconConsent writes, through a PUT. Every other method awaits a
 * GET on the URL that UrlConstants builds from the move id.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.ReconRecovery;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using Galvifen.Freedom7.Web.FinanceModels;

namespace Galvifen.Freedom7.Mobile.Services.Services.ReconRecovery
{
    public class ReconRecoveryService : BaseHttpService, IReconRecoveryService
    {
        public async Task<string> GetMemberReconStatus(int moveId)
        {
            var url = UrlConstants.GetMemberReconStatus(moveId);
            return await HttpService.Get<string>(url);
        }

        public async Task<string> GetTAApprovalDate(int moveId)
        {
            var url = UrlConstants.GetTAApprovalDate(moveId);
            return await HttpService.Get<string>(url);
        }


        /// <summary>
        /// Named for consent, but it reads the URL from UrlConstants.GetReconStatus.
        /// </summary>
        public async Task<string> GetReconConsentStatus(int moveId)
        {
            var url = UrlConstants.GetReconStatus(moveId);
            return await HttpService.Get<string>(url);
        }

        public async Task<string> SubmitReconConsent(int moveId)
        {
            var url = UrlConstants.SubmitReconConsent(moveId);
            // Sends a PUT with a null body, so the move id in the URL is all the request carries;
            // the server's reply comes back as a string.
            return await HttpService.Put<string>(url, null);
        }

        public async Task<FinalStatementDTO> GetFinalStatement(int moveId)
        {
            var url = UrlConstants.FinalStatement(moveId);
            return await HttpService.Get<FinalStatementDTO>(url);
        }

        public async Task<string> GetFSAReconConsentStatus(int moveId)
        {
            var url = UrlConstants.GetFSAReconStatus(moveId);
            return await HttpService.Get<string>(url);
        }

        public async Task<string> GetFSAReport(int moveId)
        {
            var url = UrlConstants.GetFSAReport(moveId);
            return await HttpService.Get<string>(url);
        }

    }
}
