// Replacement for MvvmCross (Plugin.WebBrowser, Plugin.Email, Plugin.PhoneCall): plain stand-ins that record each request in MvxLog instead of opening a browser, mail app or dialler.
using MvvmCross.Logging;

namespace MvvmCross.Plugin.WebBrowser
{
    public interface IMvxWebBrowserTask
    {
        void ShowWebPage(string url);
    }

    public class MvxWebBrowserTask : IMvxWebBrowserTask
    {
        public void ShowWebPage(string url)
        {
            // Only logs the URL, and the other two tasks likewise only log; the MvvmCross plugins
            // open a browser, mail app or dialler.
            MvxLog.Info("WebBrowser.ShowWebPage " + url);
        }
    }
}

namespace MvvmCross.Plugin.Email
{
    public interface IMvxComposeEmailTask
    {
        void ComposeEmail(string to, string cc = null, string subject = null, string body = null, bool isHtml = false, string dialogTitle = null);
    }

    public class MvxComposeEmailTask : IMvxComposeEmailTask
    {
        public void ComposeEmail(string to, string cc = null, string subject = null, string body = null, bool isHtml = false, string dialogTitle = null)
        {
            MvxLog.Info($"Email.ComposeEmail to={to} cc={cc} subject={subject} body={body}");
        }
    }
}

namespace MvvmCross.Plugin.PhoneCall
{
    public interface IMvxPhoneCallTask
    {
        void MakePhoneCall(string name, string number);
    }

    public class MvxPhoneCallTask : IMvxPhoneCallTask
    {
        public void MakePhoneCall(string name, string number)
        {
            MvxLog.Info($"PhoneCall.MakePhoneCall {name} {number}");
        }
    }
}
