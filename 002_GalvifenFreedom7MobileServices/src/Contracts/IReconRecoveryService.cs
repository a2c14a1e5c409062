/*
 * Declares asynchronous calls on a move's reconciliation, covering consent and status reads,
 * consent submission and reports. Every member but GetFinalStatement answers with a plain string.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.ReconRecovery;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IReconRecoveryService
    {
        Task<string> GetFSAReconConsentStatus(int moveId);
        Task<string> GetReconConsentStatus(int moveId);
        Task<string> GetMemberReconStatus(int moveId);
        Task<string> GetTAApprovalDate(int moveId);
        Task<string> SubmitReconConsent(int moveId);
        Task<FinalStatementDTO> GetFinalStatement(int moveId);
        Task<string> GetFSAReport(int moveId);
    }
}
