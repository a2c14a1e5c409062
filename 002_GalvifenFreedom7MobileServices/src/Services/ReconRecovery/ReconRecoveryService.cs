using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.ReconRecovery;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using Galvifen.Freedom7.Web.FinanceModels;

namespace Galvifen.Freedom7.Mobile.Services.Services.ReconRecovery
{
    /// <summary>
    /// Thin wrapper over the recon and final-statement endpoints; each call returns the server
    /// payload as is, with no parsing or caching.
    /// </summary>
    public class ReconRecoveryService : BaseHttpService, IReconRecoveryService
    {
        public async Task<string> GetMemberReconStatus(int moveId)
        {
            var url = UrlConstants.GetMemberReconStatus(moveId);
            string result = await HttpService.Get<string>(url);
            return result;
        }

        public async Task<string> GetTAApprovalDate(int moveId)
        {
            var url = UrlConstants.GetTAApprovalDate(moveId);
            string result = await HttpService.Get<string>(url);
            return result;
        }


        /// <summary>
        /// Builds its URL with GetReconStatus, not GetMemberReconStatus, so the two status calls
        /// hit different endpoints.
        /// </summary>
        public async Task<string> GetReconConsentStatus(int moveId)
        {
            var url = UrlConstants.GetReconStatus(moveId);
            string result = await HttpService.Get<string>(url);
            return result;
        }

        public async Task<string> SubmitReconConsent(int moveId)
        {
            var url = UrlConstants.SubmitReconConsent(moveId);
            // Consent is recorded by the move in the URL alone, so the PUT body is null.
            string result = await HttpService.Put<string>(url, null);
            return result;
        }

        public async Task<FinalStatementDTO> GetFinalStatement(int moveId)
        {
            var url = UrlConstants.FinalStatement(moveId);
            var result = await HttpService.Get<FinalStatementDTO>(url);
            return result;
        }

        /// <summary>
        /// The FSA consent status has its own endpoint beside the plain recon consent one.
        /// </summary>
        public async Task<string> GetFSAReconConsentStatus(int moveId)
        {
            var url = UrlConstants.GetFSAReconStatus(moveId);
            string result = await HttpService.Get<string>(url);
            return result;
        }

        public async Task<string> GetFSAReport(int moveId)
        {
            var url = UrlConstants.GetFSAReport(moveId);
            string result = await HttpService.Get<string>(url);
            return result;
        }

    }
}
