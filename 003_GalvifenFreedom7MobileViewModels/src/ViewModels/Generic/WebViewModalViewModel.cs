/*
 * Holds an HTML string passed in at navigation so a view can bind and display it, and closes the
 * modal through a command that is built once and cached. Prepare stores the string unchanged on
 * Android and wraps it in a font tag on other platforms.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Generic
{
    public class WebViewModalViewModel : BaseViewModel<string>
    {
        public string _htmlString;
        public string HtmlString
        {
            get { return _htmlString; }
            set
            {
                _htmlString = value;
                RaisePropertyChanged(() => HtmlString);
            }
        }

        public WebViewModalViewModel()
        {

        }
        public override void Prepare(string parameter)
        {
            if (DeviceHelper.IsAndroid)
            {
                HtmlString = parameter;
            }
            else
            {
                // Example: "<p>Hi</p>" becomes "<font size ='8'><p>Hi</p></font>"; a null
                // parameter concatenates as empty text, leaving only the font tags.
                HtmlString = "<font size ='8'>" + parameter + "</font>";
            }
        }

        #region Commands

        private IMvxCommand _cancelButtonCommand;

        public IMvxCommand CancelButtonCommand => _cancelButtonCommand
                                                  ?? (_cancelButtonCommand = new MvxCommand(async () =>
                                                  {
                                                      await Navigator.Close(this);
                                                  }));
        #endregion
    }
}
