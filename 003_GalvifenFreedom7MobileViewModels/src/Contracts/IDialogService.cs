using System;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;

namespace Galvifen.Freedom7.Mobile.ViewModels.Contracts
{
    /// <summary>
    /// Dialogs and pickers that the platform shows for a view model.
    /// </summary>
    public interface IDialogService
    {
        void ShowInformationDialog(string message, string positiveButton);

        /// <summary>
        /// Without a negative button text the dialog has only the positive button.
        /// </summary>
        void ShowConfirmationDialog(string title, string message, string positiveButton, string negativeButton = null, Action positiveHandler = null, Action negativeHandler = null);

        /// <summary>
        /// Completes when a button is pressed: true for the positive one.
        /// </summary>
        Task<bool> ShowConfirmationDialogAsync(string title, string message, string positiveButton, string negativeButton = null, Action positiveHandler = null);

        void ShowDatePicker(DateTimeOffset? date, DateTimeOffset? minDate, DateTimeOffset? maxDate, Action<DateTimeOffset> setUpDateAction, Action clearDateAction);

        void ShowTimePicker(DateTime? date, Action<DateTime> setUpDateAction, Action clearDateAction);

        void ShowNumberPicker(string label, int current, int max, Action<int> action);

        void ShowEditTextDialog<T>(string title, string positiveButton, string negativeButton, Action<T> positiveHandler, DialogValueViewModel<T> viewModel);

        /// <summary>
        /// Asks for a store review on some of the calls, counting them in AppSettings.
        /// </summary>
        Task AppRaterAsync();

        /// <summary>
        /// The token of the reCAPTCHA check of the page at url; empty when it was not solved.
        /// </summary>
        Task<string> ShowRecaptcha(string url);

        /// <summary>
        /// Asks for a line of text; null when cancelled.
        /// </summary>
        Task<string> InputDialog(string title, string message);
    }
}
