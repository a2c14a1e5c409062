/*
 * Backs a date field: a title, a nullable date, an error message, and enabled, read-only and
 * visible flags. SetDateCommand opens the platform date picker through the injected dialog
 * service. Both the pick and the clear paths write through the Date setter, so DateChanged fires
 * in either case. Setting DateErrorMessage also updates IsValid, so a view can bind to either one.
 */
using System;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class DateModel : MvxNotifyPropertyChanged
    {
        #region Private Fields
        private IDialogService _dialogService;
        private string _title;
        private DateTimeOffset? _date;
        private string _dateErrorMessage;
        private bool _isEnabled;
        private bool _isReadOnly;
        private bool _isVisible;
        /// <summary>
        /// Starts as true, so a new field counts as valid until an error message is set.
        /// </summary>
        private bool _isValid = true;
        private IMvxCommand _setDateCommand;
        /// <summary>
        /// Public, mutable field rather than a property, so replacing it does not notify bindings.
        /// </summary>
        public IMvxLanguageBinder TextSource = new MvxLanguageBinder(null, null);
        #endregion

        public event EventHandler DateChanged;

        public string Title
        {
            set
            {
                SetProperty(ref _title, value);
            }
            get { return _title; }
        }


        /// <summary>
        /// Computed on every read and never raised as changed, so a bound hint will not refresh by
        /// itself.
        /// </summary>
        public string CommonDateHint
        {
            get{ return TextSource.GetText("COMMON_DATEHINT");}
        }

        public DateTimeOffset? Date
        {
            set
            {
                // DateTimeOffset.MinValue is dropped silently and the old date is kept. Null
                // passes the check, because comparing null with a non-null value reports them
                // unequal, so clearing still works.
                if(value != DateTimeOffset.MinValue)
                {
                    SetProperty(ref _date, value);
                    // Raised for every accepted assignment, even when SetProperty found the value
                    // unchanged, because its result is ignored.
                    DateChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            get
            {
                return _date;
            }
        }

        public bool IsValid {
            set
            {
                SetProperty(ref _isValid, value);
            }
            get { return _isValid; }
        }

        public string DateErrorMessage
        {
            get
            {
                return _dateErrorMessage;

            }
            set
            {
                SetProperty(ref _dateErrorMessage, value);
                // Any non-empty message marks the field invalid. Null or "" makes it valid again.
                // Example: "" gives IsValid true.
                IsValid = String.IsNullOrEmpty(value);
            }
        }

        public bool IsEnabled
        {
            set
            {
                SetProperty(ref _isEnabled, value);
            }
            get { return _isEnabled; }
        }

        public bool IsReadOnly
        {
            set
            {
                SetProperty(ref _isReadOnly, value);
            }
            get { return _isReadOnly; }
        }

        public bool IsVisible
        {
            set
            {
                SetProperty(ref _isVisible, value);
            }
            get { return _isVisible; }
        }

        public IMvxCommand SetDateCommand
        {
            get
            {
                // Created on first read and cached, so each later read returns the same command
                // instance.
                return _setDateCommand ?? (_setDateCommand = new MvxCommand(() =>
                {
                    // Both bounds come from DateValues with the same true argument, and the picker
                    // opens on the current Date.
                    var maxDate = DateValues.GetMaxDateTimeOffset(true);
                    _dialogService.ShowDatePicker(
                        date: Date,
                        minDate: DateValues.GetMinDateTimeOffset(true),
                        maxDate: maxDate, setUpDateAction: date =>
                        {
                            // Goes through the setter, so a picked MinValue would be ignored,
                            // while any other date raises DateChanged.
                            Date = date;
                        },
                        clearDateAction: () => { Date = null; });
                }));
            }
        }

        /// <summary>
        /// The dialog service is needed only when SetDateCommand runs.
        /// </summary>
        public DateModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }
    }
}
