/*
 * Supplies the localized texts and video addresses for a modal screen, plus two commands that open
 * either the dashboard or the iOS main screen. The header, message, button text and video file
 * name are read from TextSource on every access. The two URLs are built from UrlConstants at each
 * read, so they follow the current language and texts without change notifications. Its only state
 * is the two commands, which are created on first access and cached.
 */
using MvvmCross.Plugin.Messenger;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Ios;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PraSubmitVideo
{
    public class PraSubmitVideoViewModel : BaseViewModel
    {
        /// <summary>
        /// Despite its name, this field backs GoToDashboardCommand.
        /// </summary>
        MvvmCross.Commands.IMvxAsyncCommand _goForwardCommand;
        MvvmCross.Commands.IMvxAsyncCommand _goToMainIosCommand;

        public string Header
        {
            get
            {
                return TextSource.GetText("PRA_SUBMITMODALHEADER");
            }
        }

        public string Message
        {
            get
            {
                return TextSource.GetText("PRA_SUBMITMODALMESSAGE");
            }
        }

        public string ButtonText
        {
            get
            {
                return TextSource.GetText("PRA_SUBMITMODALGOBTN");
            }
        }

        public string VideoFileName
        {
            get
            {
                return TextSource.GetText("MOBILE_PRASUBMITVIDEO_FILENAME");
            }
        }

        public string VideoUrl
        {
            get
            {
                // The video is selected through the localized file name, so each language's text
                // entry determines which file the URL points to.
                return UrlConstants.PraSubmitVideo(VideoFileName);
            }
        }

        public string PraVideoUrl
        {
            get
            {
                // The lower-cased enum name of the current language is appended with "?", so this
                // assumes PraSubmitVideoUrl carries no query string of its own. The value is not
                // URL-encoded.
                return UrlConstants.PraSubmitVideoUrl + "?language=" + AppSettings.CurrentLanguage.ToString().ToLower(); 
            }
        }

        public IMvxAsyncCommand GoToDashboardCommand
        {
            get
            {
                return _goForwardCommand ?? (_goForwardCommand = new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<DashboardViewModel>();
                }));
            }
        }

        public IMvxAsyncCommand GoToMainIosCommand
        {
            get
            {
                // This class does no platform check; the choice between this command and
                // GoToDashboardCommand lies with whoever binds them.
                return _goToMainIosCommand ?? (_goToMainIosCommand = new MvxAsyncCommand(async () =>
                {
                    await Navigator.Navigate<MainIosViewModel>();
                }));
            }
        }
    }
}
