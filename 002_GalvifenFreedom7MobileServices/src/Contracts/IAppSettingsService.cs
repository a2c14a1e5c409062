using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// What the server says about the app itself.
    /// </summary>
    public interface IAppSettingsService
    {
        /// <summary>
        /// The latest published version of the app, for example "1.4.0".
        /// </summary>
        Task<string> GetLatestVersionAsync();
    }
}
