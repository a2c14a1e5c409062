/*
 * Base class for MvvmCross dialog fragments whose view models report busy state and server errors.
 * Subclasses call SetBinding, which binds a new progress indicator to IsBusy and binds both error
 * pairs to this fragment's PopupValidationError and ServiceError properties. It returns the set so
 * the caller can add its own bindings and then Apply it. Those property setters store the pair and
 * open an alert with its text, so each error the view model publishes becomes a popup.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Base
{
    public abstract class BaseDialogFragment<TViewModel> : MvxDialogFragment<TViewModel>
        where TViewModel : class, IMvxViewModel, IServerErrorModel, IMvxNotifyPropertyChanged
    {
        /// <summary>
        /// Null until SetBinding runs; each call creates a new indicator bound to IsBusy.
        /// </summary>
        protected BindableProgress _bindableProgress;

        public BaseDialogFragment()
        {
            // Keeps the fragment instance, and with it these fields, when the activity is
            // recreated, for example on rotation.
            RetainInstance = true;
        }

        private KeyValuePair<string, string> _validationError;
        private KeyValuePair<string, string> _serviceError;

        /// <summary>
        /// Only the pair's value is checked, so ("", "Invalid date") still opens a popup. The
        /// setter does not compare values, so setting the same pair again shows it again.
        /// </summary>
        public KeyValuePair<string, string> PopupValidationError
        {
            get {  return _validationError; }
            set
            {
                _validationError = value;
                ShowError(value.Value);
            }
        }

        /// <summary>
        /// Null or empty text shows nothing.
        /// </summary>
        public void ShowError(string errorText)
        {
            if (!string.IsNullOrEmpty(errorText))
            {
                var builder = new AlertDialog.Builder(Activity);
                builder.SetMessage(errorText);
                // The button only dismisses the dialog.
                builder.SetNegativeButton("Ok", (s, a) =>
                {
                    // nothing to do
                });

                builder.Create().Show();
            }
        }

        public KeyValuePair<string, string> ServiceError
        {
            get { return _serviceError; }
            set
            {
                _serviceError = value;

                // Both parts must be non-empty: ("", "Timeout") is stored but not shown.
                if (!string.IsNullOrEmpty(_serviceError.Key) && !string.IsNullOrEmpty(_serviceError.Value))
                {
                    ShowError(_serviceError.Value);
                }
            }
        }

        /// <summary>
        /// TTarget is meant to be the calling subclass, as in
        /// SetBinding&lt;CorrespondenceChatFragment, CorrespondenceChatViewModel&gt;(). The
        /// returned set is not applied here, so the caller must call Apply.
        /// </summary>
        protected MvxFluentBindingDescriptionSet<TTarget, TSource> SetBinding<TTarget, TSource>()
            where TTarget : BaseDialogFragment<TViewModel>
            where TSource : BaseViewModel
        {
            _bindableProgress = new BindableProgress(this.Activity, null, false);
            var set = (this as TTarget).CreateBindingSet<TTarget, TSource>();
            set.Bind(_bindableProgress).For(p => p.Visible).To(vm => vm.IsBusy);
            set.Bind(this).For(p => p.PopupValidationError).To(vm => vm.PopupValidationError);
            set.Bind(this).For(p => p.ServiceError).To(vm => vm.ServiceError);
            return set;
        }
    }
}
