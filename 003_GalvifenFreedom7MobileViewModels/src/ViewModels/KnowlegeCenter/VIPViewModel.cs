/*
 * Shows the VIP page, optionally for one item. Prepare, called before Initialize, stores the
 * content id; Initialize awaits RefreshData, which refreshes app settings, then publishes the
 * access token through AuthToken and builds URL with UrlConstants.VipUrl. Commands close the page
 * or open move info.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter
{
    public class VIPViewModel : KCViewModel<KCParameter>
    {
        #region Constructor
        private string VipId = "";
        public VIPViewModel()
        {
        }

        public override void Prepare(KCParameter id = null)
        {
            base.Prepare();
            // Null leaves the id at its empty default.
            VipId = id == null ? "" : id.ContentId;
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }

        public async Task RefreshData()
        {
            await MonitorAppSettings(true);
            // Set after the awaited refresh, so it reflects the settings that call loaded.
            AuthToken = AppSettings.AccessToken;
            URL = UrlConstants.VipUrl(VipId);
        }
        #endregion
        #region Variables

        private string _authToken;

        #endregion Variables
        public string AuthToken
        {
            get { return _authToken; }
            set { SetProperty(ref _authToken, value); }
        }
        /// <summary>
        /// Both titles read the same VIP_PAGE_TITLE text, so iOS and other platforms show the same
        /// heading.
        /// </summary>
        public string TitleiOS
        {
            get { return TextSource.GetText("VIP_PAGE_TITLE"); }
        }
        public override string Title
        {
            get { return TextSource.GetText("VIP_PAGE_TITLE"); }
        }
        #region Commands

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));
        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>());

        #endregion  
    }
}
