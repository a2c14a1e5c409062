/*
 * Exposes two methods to JavaScript running in a WebView page, so the page can hand a reCAPTCHA
 * response to the app or clear it. Send stores the token in app settings and notifies subscribers
 * through the MvvmCross messenger, and Clear removes the stored token.
 */
using System;
using Android.Content;
using Android.Webkit;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Java.Interop;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Galvifen.Freedom7.Mobile.ViewModels;
namespace Galvifen.Freedom7.Mobile.Droid.Helpers
{
    public class RecaptchaService : Java.Lang.Object
    {
        protected static readonly IMvxMessenger Messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        private readonly Context context;
        public RecaptchaService(Context context)
        {
            this.context = context;
        }

        [Export]
        [JavascriptInterface]
        public void Send(string response)
        {
            // A null or empty response leaves the stored token as it is, but the message below is
            // still published in every case.
            if (!string.IsNullOrEmpty(response)) { AppSettings.RecaptchaToken = response; }           
            Messenger.Publish(new RecaptchaChangedMessage(this));
        }

        [Export]
        [JavascriptInterface]
        public void Clear()
        {
            AppSettings.Remove(nameof(AppSettings.RecaptchaToken));
        }
    }
}
