/*
 * Shows the app's dialogs on Android, building each one against the activity that
 * CrossCurrentActivity reports as current. Callers pass either callbacks, which the button
 * handlers run, or await a Task that those handlers complete through a TaskCompletionSource.
 * Button and prompt texts are fetched by key from TextSource. The rating prompt reads a call
 * counter from AppSettings, shows a confirmation on chosen counts and routes a positive answer to
 * HandlePositiveAction, which asks the store review plugin for a review.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Fragments;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Common;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Dialogs;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Shared;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using MvvmCross.Localization;
using MvvmCross.Platforms.Android.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Service
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// ShowTimePicker sets this to true when the SDK level is above 25, and only then does the
        /// time-set callback forward a selection. No shown code sets it back to false.
        /// </summary>
        private bool ok;
        /// <summary>
        /// This is a working copy of AppSettings.RateTheAppCounter. AppRater and AppRaterAsync each
        /// reload it from settings before changing it.
        /// </summary>
        private int _counter;

        /// <summary>
        /// A new binder is built on every access, and texts are fetched from it by key through
        /// GetText.
        /// </summary>
        public IMvxLanguageBinder TextSource => new MvvmCross.Localization.MvxLanguageBinder(null, null);

        [Obsolete("Referenced only in ChangeEmail ViewModel which is not used anymore, and probably wont work because NumberPickerDialogFragment inherits from DialogFragment instead of MvxDialog.", false)]
        public void ShowChangeEmailDialog(ChangeEmailViewModel viewModel)
        {
            // Clears any earlier confirmation code before the dialog binds to the view model.
            viewModel.ConfirmationCode = null;
            var confirmEmailFrag = new ConfirmEmailDialogFragment(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext)
            {
                ViewModel = viewModel
            };
            // Requires the current activity to be a MainActivity; otherwise the cast gives null
            // and this line throws.
            confirmEmailFrag.Show((Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as MainActivity).SupportFragmentManager, null);
        }

        public void ShowInformationDialog(string message, string positiveButton)
        {
            // An empty title leaves the dialog untitled, and a null negative label is passed on
            // with no handlers.
            ShowConfirmationDialog("", message, positiveButton, null);
        }

        /// <summary>
        /// Title and message are set only when non-empty. The negative button dismisses the dialog
        /// and runs negativeHandler; either handler may be null.
        /// </summary>
        public void ShowConfirmationDialog(string? title, string? message, string positiveButton, string? negativeButton = null, Action? positiveHandler = null, Action? negativeHandler = null)
        {
            var dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            if (!string.IsNullOrEmpty(title))
            {
                dialog.SetTitle(title);
            }
            if (!string.IsNullOrEmpty(message))
            {
                dialog.SetMessage(message);
            }

            // An AlertDialog dismisses itself after either button is clicked, so these handlers
            // only forward to the caller's actions.
            dialog.SetNegativeButton(negativeButton, delegate { negativeHandler?.Invoke(); });
            dialog.SetPositiveButton(positiveButton, (s, a) =>
            {
                positiveHandler?.Invoke();
            });

            // Show must come before GetButton, because the buttons are looked up on the shown
            // dialog. The null checks cover a button that GetButton does not return.
            var alert = dialog.Create();
            alert.Show();
            var buttonPositive = alert.GetButton((int)DialogButtonType.Positive);
            if (buttonPositive != null)
            {
                // Both buttons are sized to 16 dip.
                buttonPositive.SetTextSize(ComplexUnitType.Dip, 16);

            }
            var buttonNegative = alert.GetButton((int)DialogButtonType.Negative);
            if (buttonNegative != null)
            {
                buttonNegative.SetTextSize(ComplexUnitType.Dip, 16);

            }
        }

        public void ShowDatePicker(DateTimeOffset? date, DateTimeOffset? minDate, DateTimeOffset? maxDate, Action<DateTimeOffset> setUpDateAction, Action clearDateAction)
        {
            // A missing date, or DateTimeOffset.MinValue, opens the picker on the current date and
            // time.
            if (!date.HasValue || date.Value == DateTimeOffset.MinValue)
            {
                date = DateTimeOffset.Now;
            }

            // Only the DateTime part is passed, so the picker sees the clock time in the value's
            // own offset. The chosen date and the clear action are forwarded to the caller, and
            // minDate and maxDate are handed on unchanged.
            var frag = new DatePickerDialogFragment(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, date.HasValue ? date.Value.DateTime : DateTime.Now, TextSource.GetText("REGISTRATION_OKBTN"), TextSource.GetText("REGISTRATION_CANCELBTN"), TextSource.GetText("REPORT_CLEARBTN"), (selected) =>
            {
                setUpDateAction(selected);
            }, () =>
            {
                clearDateAction();
            }, minDate, maxDate);

            // Requires an MvxActivity as the current activity; otherwise the cast gives null and
            // reading SupportFragmentManager throws.
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as MvxActivity;
            var manager = activity.SupportFragmentManager;
            frag.Show(manager, "datePicker");
        }

        [Obsolete("Not used anymore, referenced in one place which can be removed, and probably wont work because NumberPickerDialogFragment inherits from DialogFragment instead of MvxDialog.", false)]
        public void ShowTimePicker(DateTime? date, Action<DateTime> setUpDateAction, Action clearDateAction)
        {

            // SDK levels above 25 turn on forwarding from the time-set callback through the shared
            // ok field.
            if ((int)Build.VERSION.SdkInt > 25)
                ok = true;

            var timePicker = new CusomTimePickerDialog(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, (o, e) =>
            {
                if (!ok)
                    return;

                // Only the hour and minute carry the selection; the date part is constant and the
                // seconds are 0.
                var timeSelected = new DateTime(2000, 1, 1, e.HourOfDay, e.Minute, 0);
                setUpDateAction(timeSelected);

            }, !date.HasValue ? 0 : date.Value.Hour, !date.HasValue ? 0 : date.Value.Minute, true);

            timePicker.SetButton((int)DialogButtonType.Negative, TextSource.GetText("REGISTRATION_OKBTN"), (s, e) =>
            {
                setUpDateAction(new DateTime(2000, 1, 1, timePicker.Hour, timePicker.Minute, 0));
            });

            timePicker.SetButton((int)DialogButtonType.Positive, TextSource.GetText("REGISTRATION_CANCELBTN"), (s, e) =>
            {
                Logs();
            });

            timePicker.SetButton((int)DialogButtonType.Neutral, TextSource.GetText("REPORT_CLEARBTN"), (s, e) =>
            {
                // The neutral button clears the value through the caller's clearDateAction.
                clearDateAction();
            });

            timePicker.Show();
        }

        void Logs()
        {

        }


        public void ShowNumberPicker(string label, int current, int max, Action<int> action)
        {
            // The picker's range is 0 to max and it starts at current. The fragment is built with
            // the application context, while the fragment manager comes from the current
            // MvxActivity.
            var frag = new NumberPickerDialogFragment(Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext, label, TextSource.GetText("REGISTRATION_OKBTN"), TextSource.GetText("REGISTRATION_CANCELBTN"), 0, max, current, action);
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as MvxActivity;
            var manager = activity.SupportFragmentManager;
            frag.Show(manager, "number");
        }

        public void ShowEditTextDialog<T>(string title, string positiveButton, string negativeButton, Action<T> positiveHandler, DialogValueViewModel<T> viewModel)
        {
            var frag = new EditTextDialogFragment<T>(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, title, positiveButton, negativeButton, positiveHandler)
            {
                ViewModel = viewModel
            };
            // Requires the current activity to be a MainActivity for the fragment manager lookup,
            // as in ShowChangeEmailDialog.
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as MainActivity;
            var manager = activity.SupportFragmentManager;
            frag.Show(manager, "editTextDialog");
        }

        public void AppRater()
        {
            // The count is reloaded from settings, so it is not kept only on this instance.
            _counter = AppSettings.RateTheAppCounter;
            _counter++;
            // The prompt appears on the 1st, 5th, 20th, 50th and 100th call. A stored 4 becomes 5
            // and shows it, while a stored 5 becomes 6 and does not. Past 100 the count keeps
            // rising with no further prompts.
            if (_counter == 1 || _counter == 5 || _counter == 20 || _counter == 50 || _counter == 100)
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("PageView: UsefulAppModal");
                var title = TextSource.GetText("APP_FEEDBACK");
                var message = TextSource.GetText("APP_FEEDBACK_MESSAGE_ANDROID");
                var positiveResponse = TextSource.GetText("APP_FEEDBACK_GIVE");
                var negativeResponse = TextSource.GetText("KC_NOBTN");
                // This does not block, so the counter below is saved while the dialog is still
                // open.
                ShowConfirmationDialog(title, message, positiveResponse, negativeResponse, HandlePositiveAction);
            }

            // The counter is saved on every call, whether or not the prompt was shown.
            AppSettings.RateTheAppCounter = _counter;
        }

        /// <summary>
        /// Uses the same schedule as AppRater, but when the prompt is shown the counter is saved
        /// only after the awaited dialog task completes.
        /// </summary>
        public async Task AppRaterAsync()
        {
            _counter = AppSettings.RateTheAppCounter;
            _counter++;
            if (_counter == 1 || _counter == 5 || _counter == 20 || _counter == 50 || _counter == 100)
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent("PageView: UsefulAppModal");
                var title = TextSource.GetText("APP_FEEDBACK");
                var message = TextSource.GetText("APP_FEEDBACK_MESSAGE_ANDROID");
                var positiveResponse = TextSource.GetText("APP_FEEDBACK_GIVE");
                var negativeResponse = TextSource.GetText("KC_NOBTN");
                await ShowConfirmationDialogAsync(title, message, positiveResponse, negativeResponse, HandlePositiveAction);
            }

            AppSettings.RateTheAppCounter = _counter;
        }

        /// <summary>
        /// The returned task gives false from the negative button and true from the positive
        /// button, after positiveHandler has run. Title and message are set only when they are
        /// non-empty.
        /// </summary>
        public Task<bool> ShowConfirmationDialogAsync(string? title, string? message, string positiveButton, string? negativeButton = null, Action? positiveHandler = null)
        {
            var tcs = new TaskCompletionSource<bool>();
            using (var dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity))
            {
                if (!string.IsNullOrEmpty(title))
                {
                    dialog.SetTitle(title);
                }
                if (!string.IsNullOrEmpty(message))
                {
                    dialog.SetMessage(message);
                }

                dialog.SetNegativeButton(negativeButton, (s, a) =>
                {
                    // TrySetResult rather than SetResult, so a second completion does not throw.
                    tcs.TrySetResult(false);
                });
                dialog.SetPositiveButton(positiveButton, (s, a) =>
                {
                    positiveHandler?.Invoke();
                    tcs.TrySetResult(true);
                });
                dialog.Show();
            }
            return tcs.Task;
        }

        /// <summary>
        /// On Android the check is on the screen itself: its page hands the token to
        /// RecaptchaService, which stores it, so this returns the stored token.
        /// </summary>
        public Task<string> ShowRecaptcha(string url)
        {
            return Task.FromResult(AppSettings.RecaptchaToken);
        }

        public Task<string> InputDialog(string title, string message)
        {
            var tcs = new TaskCompletionSource<string>();
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            // The text box is created outside the builder so the positive handler can still read
            // its text when OK is pressed.
            var input = new EditText(activity);
            using (var dialog = new AndroidX.AppCompat.App.AlertDialog.Builder(activity))
            {
                dialog.SetTitle(title);
                dialog.SetMessage(message);
                dialog.SetView(input);
                // Cancel completes with null, and OK completes with the current text, which may be
                // empty.
                dialog.SetNegativeButton(TextSource.GetText("REGISTRATION_CANCELBTN"), (s, a) => tcs.TrySetResult(null));
                dialog.SetPositiveButton(TextSource.GetText("REGISTRATION_OKBTN"), (s, a) => tcs.TrySetResult(input.Text));
                dialog.Show();
            }
            return tcs.Task;
        }

        /// <summary>
        /// This is the positive handler of the rating prompt. As an async void method it returns to
        /// the click handler at the first await, and no caller can await the review request.
        /// </summary>
        public async void HandlePositiveAction()
        {
            // The positive answer is recorded before the review is requested.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("SelectAction: UsefulAppPositiveResponse");
            await Plugin.StoreReview.CrossStoreReview.Current.RequestReview(false);
        }
    }
}
