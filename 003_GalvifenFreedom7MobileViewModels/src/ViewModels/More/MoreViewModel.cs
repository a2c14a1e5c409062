/*
 * Backs a menu screen with six localized entries (relocation policy, documents, knowledge center,
 * help, support and sign out) and acts on the selected entry according to its TypeOfCell. Most
 * entries navigate to another view model. The relocation-policy entry opens a web page whose
 * language depends on the current text source, and sign-out clears the stored access tokens and
 * returns to login. Initialize starts app-settings monitoring through the base class. Items and
 * the text properties are rebuilt from TextSource on every read, while both commands are created
 * once and cached.
 */
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Support;
using Microsoft.AppCenter.Analytics;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.WebBrowser;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.More
{
    public class MoreViewModel : BaseViewModel
    {
        /// <summary>
        /// Created on the first read of SelectCommand and reused afterwards.
        /// </summary>
        private IMvxCommand<Item> _selectCommand;
        private readonly IMvxWebBrowserTask _webBrowser;
        private IMvxCommand _myRelocationPolicyCommand;

        public string Title => TextSource.GetText("_MOBILE_MORE");

		public string LoginDisclaimer=>string.Empty;

        public override async Task Initialize()
        {
            await MonitorAppSettings(true);
        }



        /// <summary>
        /// The interpolation only joins the two localized texts with a space. string.Format then
        /// uses that joined text as its format string and replaces any {0} with the current year,
        /// so braces in the texts are read by Format and not by the interpolation.
        /// </summary>
        public string CopyRightAndVersion =>
            string.Format($"{TextSource.GetText("MENUFOOTER_COPYRIGHT")} {TextSource.GetText("MOBILE_ABOUT_VERSION")}", DateTime.Now.Year.ToString());

        /// <summary>
        /// A new array with freshly localized titles is built on every read, so the titles follow
        /// the language in use when the view binds. Each entry's Type is the value SelectCommand
        /// switches on.
        /// </summary>
        public Item[] Items => new[]
        {
            new Item
            {
                Title = TextSource.GetText("CLAIMS_MYRELOPOLICY"),
                Image = "choose_supplier",
                Type = TypeOfCell.MyRelocationPolicy
            },
            new Item
            {
                Title = TextSource.GetText("_MOBILE_DOCUMENTS"),
                Image = "documents",
                Type = TypeOfCell.Documents
            },
            new Item
            {
                Title = TextSource.GetText("_MOBILE_KNOWLEDGECENTER"),
                Image = "knowlege_center",
                Type = TypeOfCell.KnowledgeCenter
            },
            new Item
            {
                Title = TextSource.GetText("_MOBILE_HELP"),
                Image = "help",
                Type = TypeOfCell.Help
            },
            new Item
            {
                Title = TextSource.GetText("SUPPORT"),
                Image = "support_chat",
                Type = TypeOfCell.Support
            },
            new Item
            {
                Title = TextSource.GetText("PROFILE_SIGNOUTBTN"),
                Image = "logout",
                Type = TypeOfCell.SignOut
            }
        };

        public MoreViewModel(IMvxWebBrowserTask webBrowser)
        {
            _webBrowser = webBrowser;
        }

        /// <summary>
        /// The handler is an async lambda, so Execute returns as soon as the first await yields and
        /// navigation finishes afterwards. Types not listed fall to default and do nothing.
        /// </summary>
        public IMvxCommand<Item> SelectCommand =>
            _selectCommand ?? (_selectCommand = new MvxCommand<Item>(async item =>
            {
                switch (item.Type)
                {
                    case TypeOfCell.MyRelocationPolicy:
                        // Runs the relocation-policy command directly instead of navigating to a
                        // view model.
                        MyRelocationPolicyCommand.Execute();
                        break;
                    case TypeOfCell.Documents:
                        await Navigator.Navigate<DocumentListViewModel>();
                        break;
                    case TypeOfCell.Help:
                        await Navigator.Navigate<HelpViewModel>();
                        break;
                    case TypeOfCell.KnowledgeCenter:
                        await Navigator.Navigate<KnowledgeCenterViewModel>();
                        break;
                    case TypeOfCell.Support:
                        await Navigator.Navigate<SupportViewModel>();
                        break;
                    case TypeOfCell.SignOut:
                        await SignOut();
                        break;
                    default:
                        break;
                }
            }));

        /// <summary>
        /// The event is tracked first. The stored access tokens are then removed and the recon
        /// popup flag is reset, and only after that is the login screen shown. The event name
        /// includes the localized button text, so it differs by language.
        /// </summary>
        private async Task SignOut()
        {
            Analytics.TrackEvent("SelectAction: " + TextSource.GetText("PROFILE_SIGNOUTBTN"));
            Mvx.IoCProvider.Resolve<IAuthTokenStorageService>().RemoveAccessTokens();
            AppSettings.HasShownReconPopup = false;
            await Navigator.Navigate<LoginViewModel>();
        }

        public IMvxCommand MyRelocationPolicyCommand
        {
            get
            {
                // Creates the command on first access and returns the same cached instance after
                // that.
                return (_myRelocationPolicyCommand = _myRelocationPolicyCommand ?? new MvxCommand(OpenRelocationPolicy));
            }
        }

        /// <summary>
        /// Row data for the menu. Image holds a plain name such as "logout", and Type selects the
        /// action in SelectCommand.
        /// </summary>
        public class Item : MvxNotifyPropertyChanged
        {
            public string Title { get; set; }
            public string Image { get; set; }
            public TypeOfCell Type { get; set; }
        }

        /// <summary>
        /// Picks the page by comparing the localized text for the ENGLISH key with "Anglais". When
        /// they match, the French page opens; any other value opens the English page.
        /// </summary>
        private void OpenRelocationPolicy()
        {
            if (TextSource.GetText("ENGLISH") != "Anglais")
            {
                _webBrowser.ShowWebPage("https://policy.example/en/relocation-directive.html");
            }
            else
            {
                _webBrowser.ShowWebPage("https://policy.example/fr/directives-reinstallation.html");
            }
        }

    }
}
