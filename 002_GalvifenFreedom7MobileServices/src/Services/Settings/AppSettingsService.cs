using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;

namespace Galvifen.Freedom7.Mobile.Services.Services.Settings
{
    public class AppSettingsService : BaseHttpService, IAppSettingsService
    {
        /// <summary>
        /// The version check's address answers the version as a JSON string.
        /// </summary>
        public Task<string> GetLatestVersionAsync()
        {
            return HttpService.Get<string>(UrlConstants.mobileVersionUri);
        }
    }
}
