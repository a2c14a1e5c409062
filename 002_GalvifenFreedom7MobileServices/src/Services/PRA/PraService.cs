/*
 * Loads, checks and stores a move's PRA, whose Value property carries its pages as a JSON string.
 * ExtractPages parses that string into PraPages. SendDraft and Submit go the other way through
 * Send, which serializes the pages into a fresh Pra and then either posts a draft or puts a
 * submission, each to its own URL.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using Newtonsoft.Json;

namespace Galvifen.Freedom7.Mobile.Services.Services.PRA
{
    public class PraService : BaseHttpService, IPraService
    {
        public Task<Pra> GetPra(int moveId)
        {
            var url = UrlConstants.Pra(moveId);

            return HttpService.Get<Pra>(url);
        }

        public async Task<PraPages> ExtractPages(Pra pra)
        {
            return JsonConvert.DeserializeObject<PraPages>(pra.Value);
        }

        public Task SendDraft(Pra pra, PraPages praPages)
        {
            var url = UrlConstants.Pra(pra.MoveId);

            // Draft saves POST to the PRA URL, while Submit below PUTs to a separate submit URL.
            return Send(HttpService.Post, url, pra, praPages);
        }

        public Task Submit(Pra pra, PraPages praPages)
        {
            var url = UrlConstants.SubmitPra(pra.MoveId);

            return Send(HttpService.Put, url, pra, praPages);
        }

        public Task<bool> CheckSPdata(PraPages praPages)
        {
            // Takes the move id from AppSettings.CurrentMove, so a current move has to be set
            // before this call.
            return HttpService.Post<bool>(UrlConstants.CheckPra(AppSettings.CurrentMove.MoveId), praPages);
        }

        /// <summary>
        /// Serialize Pra and Send to server.
        /// </summary>
        private Task Send(Func<string, object, Task> method, string url, Pra pra, PraPages praPages)
        {

            // Serialized with HttpService's own settings. The caller's pra is not changed; only
            // its id, type and submitted flag are copied.
            var value = JsonConvert.SerializeObject(praPages, HttpService.SerializerSettings);
            var sendPra = new Pra()
            {
                MoveId = pra.MoveId,
                MoveType = pra.MoveType,
                Submited = pra.Submited,
                Value = value
            };

            return method(url, sendPra);
        }

        /// <summary>
        /// Get PRA Consent page details
        /// </summary>
        public Task<MediaPresentationPageModel> GetConsentInfo()
        {
            var url = UrlConstants.GetConsentInfo();
            return HttpService.Get<MediaPresentationPageModel>(url);
        }
    }
}
