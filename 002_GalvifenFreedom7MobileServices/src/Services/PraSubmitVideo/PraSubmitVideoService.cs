/*
 * Downloads a PRA submit video by file name as raw bytes, using HttpService's untyped Get instead
 * of deserializing a JSON body.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.PraSubmitVideo
{
    public class PraSubmitVideoService : BaseHttpService, IPraSubmitVideoService
    {
        public Task<byte[]> DownloadVideo(string filename)
        {
            var url = UrlConstants.PraSubmitVideo(filename);

            return HttpService.Get(url);
        }
    }
}
