/*
 * Holds a chat support page as HTML in string constants. The page loads a remote chat widget
 * snippet and jQuery, and shows a gray screen with a static offline notice. After document ready
 * plus a five-second delay, it sets the widget locale and the chat visitor's name, email and a
 * tag.
 */
namespace Galvifen.Freedom7.Mobile.Services.Constants
{
    public class HtmlConstants
    {
        /// <summary>
        /// Single-line form of the page. On jQuery's document ready, timeOut schedules Do after
        /// 5000 ms. Do logs the chat departments, sets the widget locale to English and fills in
        /// the visitor's name, email and tag. Do relies on the zE and $zopim globals that the
        /// remote snippet defines, so it throws if that script has not loaded when the timer fires.
        /// The offline notice is fixed text in a div placed 74px from the left and 300px from the
        /// top, and no script touches it.
        /// </summary>
        public const string SupportPage2 = "<!DOCTYPE html><html lang='en'><head>  <meta charset='UTF-8'>  <title>asfasf</title>  <script id='ze-snippet'    src='https://static.zdassets.com/ekr/snippet.js?key=YOUR_ZENDESK_KEY'> </script>  <script src='https://cdnjs.cloudflare.com/ajax/libs/jquery/3.4.1/jquery.min.js'></script></head><body class='screen'>  <style>    .screen {      background: #E5E5E5;      text-align: center;      vertical-align: middle;    }    .offlineMessage {      position: absolute;      width: 211px;      height: 40px;      left: 74px;      top: 300px;      font-family: Helvetica;      font-style: normal;      font-weight: normal;      font-size: 14px;      line-height: 20px;      /* or 143% */      display: flex;      align-items: center;      text-align: center;      letter-spacing: 0.16px;      font-feature-settings: 'pnum'on, 'lnum'on;      color: #979797;    }  </style>  <div class='offlineMessage'>All the departments are offline at this time</div>  <script>    function timeOut() {      setTimeout('Do()', 5000);    }    function Do() {      console.log('ready!');      console.log($zopim.livechat.departments.getAllDepartments());      // if all departments are offline      // zE('webWidget', 'hide');      //               zE('webWidget', 'close');      //                   zE('webWidget', 'show');      // zE('webWidget', 'setLocale', 'fr');      zE('webWidget', 'setLocale', 'en');      $zopim.livechat.setName('Feq');      $zopim.livechat.setEmail('user@mail.example');      $zopim.livechat.addTags('1235312123252');      // $zopim.livechat.departments.getAllDepartments(); check this    }    $(document).ready(function () {      timeOut();    });  </script></body></html>";
        /// <summary>
        /// Same page as SupportPage2, written as one source line per HTML line joined with \n. The
        /// visitor name passed to setName differs between the two constants.
        /// </summary>
        public const string SupportPage = "<!DOCTYPE html>\n" +
"<html lang='en'>\n" +
"\n" +
"<head>\n" +
"  <meta charset='UTF-8'>\n" +
"  <title>asfasf</title>\n" +
"  <script id='ze-snippet'\n" +
"    src='https://static.zdassets.com/ekr/snippet.js?key=YOUR_ZENDESK_KEY'> </script>\n" +
"  <script src='https://cdnjs.cloudflare.com/ajax/libs/jquery/3.4.1/jquery.min.js'></script>\n" +
"</head>\n" +
"\n" +
"<body class='screen'>\n" +
"\n" +
"  <style>\n" +
"    .screen {\n" +
"      background: #E5E5E5;\n" +
"      text-align: center;\n" +
"      vertical-align: middle;\n" +
"    }\n" +
"\n" +
"    .offlineMessage {\n" +
"      position: absolute;\n" +
"      width: 211px;\n" +
"      height: 40px;\n" +
"      left: 74px;\n" +
"      top: 300px;\n" +
"      font-family: Helvetica;\n" +
"      font-style: normal;\n" +
"      font-weight: normal;\n" +
"      font-size: 14px;\n" +
"      line-height: 20px;\n" +
"      /* or 143% */\n" +
"      display: flex;\n" +
"      align-items: center;\n" +
"      text-align: center;\n" +
"      letter-spacing: 0.16px;\n" +
"      font-feature-settings: 'pnum'on, 'lnum'on;\n" +
"      color: #979797;\n" +
"    }\n" +
"  </style>\n" +
"  <div class='offlineMessage'>All the departments are offline at this time</div>\n" +
"  <script>\n" +
"    function timeOut() {\n" +
"      setTimeout('Do()', 5000);\n" +
"    }\n" +
"    function Do() {\n" +
"      console.log('ready!');\n" +
"      console.log($zopim.livechat.departments.getAllDepartments());\n" +
"      // if all departments are offline\n" +
"      // zE('webWidget', 'hide');\n" +
"      //                zE('webWidget', 'close');\n" +
"      //                    zE('webWidget', 'show');\n" +
"      // zE('webWidget', 'setLocale', 'fr');\n" +
"      zE('webWidget', 'setLocale', 'en');\n" +
"      $zopim.livechat.setName('Fsa');\n" +
"      $zopim.livechat.setEmail('user@mail.example');\n" +
"      $zopim.livechat.addTags('1235312123252');\n" +
"      // $zopim.livechat.departments.getAllDepartments(); check this\n" +
"    }\n" +
"    $(document).ready(function () {\n" +
"      timeOut();\n" +
"    });\n" +
"  </script>\n" +
"</body>\n" +
"\n" +
"</html>";
    }

}
