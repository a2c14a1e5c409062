/*
 * Holds a start and end date pair for a form and opens date pickers through the dialog service to
 * set them. It tracks two error messages that together decide IsValid. Each accepted date write
 * raises its own event and then the shared DateChanged, so listeners can react after either date
 * moves. Picker bounds come from DateValues, chosen by IgnoreTravelDates, and UnlimitedEndDate
 * replaces the end picker's upper bound.
 */
using System;
using System.Linq.Expressions;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models
{
    public class StartEndDateModel : MvxNotifyPropertyChanged
    {
        private IDialogService _dialogService;

        public StartEndDateModel(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public event EventHandler StartDateChanged, EndDateChanged, DateChanged;

        private string _startTitle;
        public string StartTitle
        {
            get
            {
                return _startTitle;
            }
            set
            {
                SetProperty(ref _startTitle, value);
            }
        }
        private string _endTitle;
        public string EndTitle
        {
            get
            {
                return _endTitle;
            }
            set
            {
                SetProperty(ref _endTitle, value);
            }
        }
        public bool IgnoreTravelDates { get; set; } = true;

        public bool UnlimitedEndDate { get; set; } = false;

        /// <summary>
        /// This is a public field, not a property, so replacing it raises no change notification.
        /// </summary>
        public IMvxLanguageBinder TextSource = new MvxLanguageBinder(null, null);

        /// <summary>
        /// The text is looked up again on every read.
        /// </summary>
        public string CommonDateHint
        {
            get
            {
                return TextSource.GetText("COMMON_DATEHINT");
            }
        }

        private DateTimeOffset? _startDate;
        public DateTimeOffset? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A nullable value is compared with default(DateTimeOffset), so only that exact
                // value is dropped, while null passes and clears the date. Both events fire on
                // every accepted write, even when the value did not change.
                if (value != default(DateTimeOffset))
                {
                    SetProperty(ref _startDate, value);
                    StartDateChanged?.Invoke(this, EventArgs.Empty);
                    DateChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        private DateTimeOffset? _endDate;
        public DateTimeOffset? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Same rule as StartDate: the default value is dropped, null clears the date, and
                // the events fire on every accepted write.
                if (value != default(DateTimeOffset))
                {
                    SetProperty(ref _endDate, value);

                    EndDateChanged?.Invoke(this, EventArgs.Empty);
                    DateChanged?.Invoke(this, EventArgs.Empty);
                }
            }

        }

        private bool _isValid = true;
        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                SetProperty(ref _isValid, value);
            }
        }

        private string _dateErrorMessage;
        public string DateErrorMessage
        {
            get
            {
                return _dateErrorMessage;
            }
            set
            {
                SetProperty(ref _dateErrorMessage, value);
                // IsValid is true only when both this message and DateRangeErrorMessage are empty.
                IsValid = string.IsNullOrEmpty(value) && string.IsNullOrEmpty(DateRangeErrorMessage);
            }
        }

        private string _dateRangeErrorMessage;
        public string DateRangeErrorMessage
        {
            get
            {
                return _dateRangeErrorMessage;
            }
            set
            {
                SetProperty(ref _dateRangeErrorMessage, value);
                // When the range error repeats the date error's text, the date error is cleared.
                // For example, date "X" followed by range "X" leaves only the range error. The
                // clearing write recomputes IsValid, and the next line recomputes it again with
                // the final state.
                if (DateErrorMessage == value)
                    DateErrorMessage = null;
                IsValid = string.IsNullOrEmpty(value) && string.IsNullOrEmpty(DateErrorMessage);
            }
        }
        private IMvxCommand _setStartDateCommand;
        public IMvxCommand SetStartDateCommand
        {
            get
            {
                // The command is built once and then cached.
                return _setStartDateCommand ??
                    (_setStartDateCommand = new MvxCommand(() =>
                   {
                       var maxStartDate = DateValues.GetMaxDateTimeOffset(IgnoreTravelDates);
                       // The start picker is bounded only by DateValues, not by EndDate.
                       // Confirming sets StartDate, and the other callback sets it to null.
                       _dialogService.ShowDatePicker(StartDate, DateValues.GetMinDateTimeOffset(IgnoreTravelDates), maxStartDate, date =>
                         {
                             StartDate = date;
                         }, () =>
                         {
                             StartDate = null;
                         });
                   }));
            }
        }

        private IMvxCommand _setEndDateCommand;
        public IMvxCommand SetEndDateCommand
        {
            get
            {
                return _setEndDateCommand ??
                    (_setEndDateCommand = new MvxCommand(() =>
                   {
                       var minEndDate = DateValues.GetMinDateTimeOffset(IgnoreTravelDates);
                       // The lower bound comes from the same DateValues call as the start picker,
                       // not from StartDate. With UnlimitedEndDate, the upper bound becomes today
                       // plus 100 years.
                       _dialogService.ShowDatePicker(EndDate, minEndDate,
                            UnlimitedEndDate ? (DateTimeOffset?)new DateTimeOffset(DateTime.Today.AddYears(100)) : DateValues.GetMaxDateTimeOffset(IgnoreTravelDates), date =>
                            {
                                EndDate = date;
                            }, () =>
                            {
                                EndDate = null;
                            });
                   }));
            }
        }
    }
}
