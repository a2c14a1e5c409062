/*
 * Holds the data for one alert: its title, its message, the label of its confirm button and an
 * optional callback for that button. All values are set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    public class AlertContainer
    {
        public string Title { get; }
        public string Message { get; }
        public string OkActionTitle { get; }
        public Action OkAction { get; }


        /// <summary>
        /// okAction defaults to null, so OkAction may be null when an alert has nothing to run on
        /// confirm.
        /// </summary>
        public AlertContainer(string title, string message, string okActionTitle, Action okAction = null)
        {
            Title = title;
            Message = message;
            OkActionTitle = okActionTitle;
            OkAction = okAction;
        }

    }
}
