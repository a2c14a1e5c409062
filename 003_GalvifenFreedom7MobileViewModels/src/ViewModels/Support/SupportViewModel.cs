/*
 * Builds the address that a support web page loads for the selected move, passing the user's name,
 * language, move reference number and email in the query string. OnCurrentMoveSettingInit, an
 * override of the base hook, copies the current move from AppSettings into CurrentMove.
 * ViewCreated then calls RefreshData, which reads that move and AppSettings.Email and assigns URL
 * through SetProperty, so the bound view is told of the change.
 */
using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;
using MvvmCross.ViewModels;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.Services;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Support
{
    public class SupportViewModel : BaseViewModel
    {
        private readonly IUserProfileService _userProfileService;
        private IUserProfileService _dataService;

        private string _url;

        public string Title => TextSource.GetText("SUPPORT");

        public string Html =>
              @"<!DOCTYPE html><html lang='en'><head>  <meta charset='UTF-8'>  <title>asfasf</title>  <script id='ze-snippet'    src='https://static.zdassets.com/ekr/snippet.js?key=YOUR_ZENDESK_WIDGET_KEY'> </script>  <script src='https://cdnjs.cloudflare.com/ajax/libs/jquery/3.4.1/jquery.min.js'></script></head><body class='screen'>  <style>    .screen {      background: #E5E5E5;      text-align: center;      vertical-align: middle;    }    .offlineMessage {      position: absolute;      width: 211px;      height: 40px;      left: 74px;      top: 300px;      font-family: Helvetica;      font-style: normal;      font-weight: normal;      font-size: 14px;      line-height: 20px;      /* or 143% */      display: flex;      align-items: center;      text-align: center;      letter-spacing: 0.16px;      font-feature-settings: 'pnum'on, 'lnum'on;      color: #979797;    }  </style>  <div class='offlineMessage'>All the departments are offline at this time</div>  <script>    function timeOut() {      setTimeout('Do()', 5000);    }    function Do() {      console.log('ready!');      console.log($zopim.livechat.departments.getAllDepartments());      // if all departments are offline      // zE('webWidget', 'hide');      //               zE('webWidget', 'close');      //                   zE('webWidget', 'show');      // zE('webWidget', 'setLocale', 'fr');      zE('webWidget', 'setLocale', 'en');      $zopim.livechat.setName('Feq');      $zopim.livechat.setEmail('user@mail.example');      $zopim.livechat.addTags('1235312123252');      // $zopim.livechat.departments.getAllDepartments(); check this    }    $(document).ready(function () {      timeOut();    });  </script></body></html>";

        public IUserProfileService DataService
        {
            // Resolved from the MvvmCross IoC container on the first read and stored in
            // _dataService, so later reads return that stored instance.
            get => _dataService ?? (_dataService = Mvx.IoCProvider.Resolve<IUserProfileService>());
        }

        public string URL
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }
        public MoveChooserItem CurrentMove
        {
            get => _currentMove;
            set => SetProperty(ref _currentMove, value);
        }

        public override async Task Initialize()
        {
            // Settings monitoring starts before the base initialization runs.
            await MonitorAppSettings(true);
            await base.Initialize();
        }
        public override async void  ViewCreated()
        {
            // The URL is built before base.ViewCreated runs; ViewCreated is async void, so its
            // caller does not wait for the URL to be set.
            await RefreshData();
            base.ViewCreated();
        }

        public async Task RefreshData()
        {
            var email = AppSettings.Email ?? "";
            // First and last name are joined by an encoded space, "%20": "Ann" and "Lee" give
            // name=Ann%20Lee. With no current move the name is just "%20" and refnumber is empty.
            var nameArg = (CurrentMove?.FirstName ?? string.Empty) + "%20" + (CurrentMove?.LastName ?? string.Empty);
            var refArg = CurrentMove?.GalvifenRefNumber ?? string.Empty;
            var url = "https://helpdesk.example/mobileSupport/index.html";
            // When the localized text for the ENGLISH key reads "Anglais", the French word, the
            // page gets lang=fr; any other text gives lang=en.
            var lang = TextSource.GetText("ENGLISH") == "Anglais" ? "fr" : "en";
            // Parameters are appended in the order name, lang, refnumber, email, with values added
            // as they are; a null email gives an empty email parameter.
            URL = url + "?name=" + nameArg + "&lang=" + lang + "&refnumber=" + refArg + "&email=" + email;
        }

        protected override async Task OnCurrentMoveSettingInit()
        {
            await base.OnCurrentMoveSettingInit();
            // The base hook runs first; then CurrentMove takes the move from AppSettings that
            // RefreshData reads.
            CurrentMove = AppSettings.CurrentMove;
        }
    }
}
