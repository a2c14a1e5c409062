/*
 * Shows the FAQ page, optionally for a single entry. MvvmCross calls Prepare before Initialize, so
 * the entry id is recorded first; Initialize then runs RefreshData, which awaits an app-settings
 * refresh, copies the access token into AuthToken and builds URL from the id. The view binds to
 * both. Commands close the page or open move info.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter
{
    public class FAQViewModel : KCViewModel<KCParameter>
    {

        #region Constructor
        private string FaqID = "";
        public FAQViewModel()
        {
        }

        public override void Prepare(KCParameter id = null)
        {
            base.Prepare();
            // A null parameter leaves the id empty instead of failing on ContentId.
            FaqID = id == null ? "" : id.ContentId;
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }

        public async Task RefreshData()
        {
            await MonitorAppSettings(true);
            // Read only after MonitorAppSettings(true) has been awaited.
            AuthToken = AppSettings.AccessToken;
            URL = UrlConstants.FaqUrl(FaqID);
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
        /// Title for the iOS view, which shows the knowledge-center heading rather than the FAQ
        /// one.
        /// </summary>
        public string TitleiOS
        {
            get { return TextSource.GetText("_MOBILE_KNOWLEDGECENTER"); }
        }
        public override string Title
        {
            get { return TextSource.GetText("MENU_FAQ"); }
        }
        #region Commands

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));
        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>());

        #endregion  
    }
}
