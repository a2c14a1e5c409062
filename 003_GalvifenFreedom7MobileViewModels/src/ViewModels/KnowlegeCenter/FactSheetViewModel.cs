/*
 * Shows a fact sheet, optionally one chosen by content id. Prepare, which MvvmCross runs before
 * Initialize, stores the id; Initialize awaits RefreshData, which refreshes app settings, exposes
 * the access token through AuthToken and sets URL from UrlConstants.FactSheetUrl. Back closes the
 * page and the profile command opens move info.
 */
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveInfo;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter
{
    public class FactSheetViewModel : KCViewModel<KCParameter>
    {

        #region Constructor
        private string FactSheetId = "";
        public FactSheetViewModel()
        {
        }
        public override async Task Initialize()
        {
            await RefreshData();
        }

        public async Task RefreshData()
        {
            // The token and URL are set only after this await returns, so the view gets them
            // together with the refreshed settings.
            await MonitorAppSettings(true);
            AuthToken = AppSettings.AccessToken;
            URL = UrlConstants.FactSheetUrl(FactSheetId);
        }

        public override void Prepare(KCParameter id = null)
        {
            base.Prepare();
            // Without a parameter the field keeps its empty default.
            FactSheetId = id == null ? "" : id.ContentId;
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
        /// Heading for the iOS view; it uses the knowledge-center text, not the fact-sheet text.
        /// </summary>
        public string TitleiOS
        {
            get { return TextSource.GetText("_MOBILE_KNOWLEDGECENTER"); }
        }
        public override string Title
        {
            get { return TextSource.GetText("MENU_FACTSHEETS"); }
        }
        #region Commands

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));
        public IMvxCommand MoveProfileCommand => new MvxAsyncCommand(() => Navigator.Navigate<MoveInfoViewModel>());
        #endregion  
    }
}
