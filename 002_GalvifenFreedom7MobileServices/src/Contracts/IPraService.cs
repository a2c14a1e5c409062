using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// Loads and saves the pre-relocation questionnaire for one move.
    /// </summary>
    public interface IPraService
    {
        Task<Pra> GetPra(int moveId);
        Task<PraPages> ExtractPages(Pra pra);
        /// <summary>
        /// SendDraft keeps answers editable, while Submit hands them in; both take the pages from
        /// ExtractPages.
        /// </summary>
        Task SendDraft(Pra pra, PraPages praPages);
        Task Submit(Pra pra, PraPages praPages);
        /// <summary>
        /// The server's check of the pages before they are submitted, for the current move: false
        /// when it would refuse them.
        /// </summary>
        Task<bool> CheckSPdata(PraPages praPages);
        Task<MediaPresentationPageModel> GetConsentInfo();
    }
}
