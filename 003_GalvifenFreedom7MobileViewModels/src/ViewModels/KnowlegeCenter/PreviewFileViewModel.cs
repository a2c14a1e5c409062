/*
 * Previews a knowledge-center file. Prepare turns the passed location into a full URL and keeps
 * the file name; Initialize, through RefreshData, awaits an app-settings refresh and then exposes
 * the access token for the view to use with that URL.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter
{
    public class PreviewFileViewModel : KCViewModel<KCParameter>
    {  
        #region Constructor
        public PreviewFileViewModel()
        {
        }

        public override void Prepare(KCParameter param)
        {
            base.Prepare();
            // A value containing "http" anywhere is used as given; any other, such as a bare file
            // path, is passed to GetKCDownloadLink to form the full link.
            URL = param.URL.Contains("http") ? param.URL : UrlConstants.GetKCDownloadLink(param.URL);
            FileName = param.FileName;           
        }

        public override async Task Initialize()
        {
            await RefreshData();
        }

        public async Task RefreshData()
        {
            await MonitorAppSettings(true);
            // Unlike the sibling pages, URL is not rebuilt here, so it stays as Prepare set it.
            AuthToken = AppSettings.AccessToken;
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
        public string FileName
        {
            get { return _fileName; }
            set { SetProperty(ref _fileName, value); }
        }
        private string _fileName;
        #region Commands

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        #endregion
    }
}
