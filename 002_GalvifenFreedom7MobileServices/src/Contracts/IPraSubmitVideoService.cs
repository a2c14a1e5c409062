/*
 * Fetches a video's raw bytes by file name, asynchronously.
 */
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public interface IPraSubmitVideoService
    {
        Task<byte[]> DownloadVideo(string filename);
    }
}
