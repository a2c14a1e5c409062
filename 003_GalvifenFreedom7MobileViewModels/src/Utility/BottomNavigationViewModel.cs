using System;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Base of the step screens with a bottom bar of two buttons: the left one goes back, the
    /// right one goes on. Screens override the labels and commands they need.
    /// </summary>
    public abstract class BottomNavigationViewModel : BaseViewModel
    {
        private IMvxCommand _leftNavigationClickCommand;

        public virtual string LeftNavigationLabel => TextSource.GetText("REGISTRATION_BACKBTN");

        public virtual string RightNavigationLabel => TextSource.GetText("REGISTRATION_NEXTBTN");

        /// <summary>
        /// Closes this screen.
        /// </summary>
        public virtual IMvxCommand LeftNavigationClickCommand =>
            _leftNavigationClickCommand ?? (_leftNavigationClickCommand = new MvxAsyncCommand(() => Navigator.Close(this)));

        /// <summary>
        /// None unless the screen has a next step.
        /// </summary>
        public virtual IMvxCommand RightNavigationClickCommand => null;

        protected void SetLoading(bool isLoading)
        {
            IsBusy = isLoading;
        }

        /// <summary>
        /// Shows a failed step's error as LaunchServAction does: the exception's title and message.
        /// </summary>
        protected void OnError(object sender, ErrorEventArgs e)
        {
            ServiceSucceeded = false;
            ServiceError = new KeyValuePair<string, string>((e.Exception as TitledErrorException)?.Title ?? e.Exception.GetType().Name, e.Exception.Message);
        }

        protected class ErrorEventArgs : EventArgs
        {
            public Exception Exception { get; set; }
        }
    }
}
