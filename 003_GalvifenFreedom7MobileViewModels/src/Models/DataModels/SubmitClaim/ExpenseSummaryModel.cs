/*
 * Holds the display state for one expense row in a claim summary, as bindable properties that
 * raise change notifications: title, subheaders, location, a preformatted amount, a date range and
 * a list of attributes. Two properties are derived rather than set directly. ShowExpenseTitle
 * follows ExpenseTitle. DatesFormatted is rebuilt by a handler that the constructor attaches to
 * the instance's own PropertyChanged event, and it runs whenever StartDate or EndDate changes.
 * Dispose detaches that handler, and after that the date text no longer follows the dates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Web.Finance1Models;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Models.DataModels.SubmitClaim
{
    public class ExpenseSummaryModel : MvxNotifyPropertyChanged, IDisposable, IExpenseSummary
    {
        private string _expenseTitle;
        private bool _showExpenseTitle;
        private bool _hideSeparatorLine;
        private bool _hideTitle;
        private ExpenseType _expenseType;
        private string _subHeader;
        private string _travelTypeSubheader;
        private string _location;
        private string _amountFormatted;
        /// <summary>
        /// Starts true, while every other flag here starts false.
        /// </summary>
        private bool _attributesBelow = true;
        private DateTimeOffset? _startDate;
        private DateTimeOffset? _endDate;
        private string _datesFormatted;

        public string ExpenseTitle
        {
            get => _expenseTitle;
            set
            {
                // ShowExpenseTitle is set after the title, so listeners see the new title before
                // the visibility flag changes. Null or "" hides the title, while whitespace such
                // as " " still counts as a title because IsNullOrEmpty is used.
                SetProperty(ref _expenseTitle, value);
                ShowExpenseTitle = !string.IsNullOrEmpty(value);
            }
        }

        public bool ShowExpenseTitle
        {
            get => _showExpenseTitle;
            // Private setter, so the only way to change this flag is through ExpenseTitle.
            private set => SetProperty(ref _showExpenseTitle, value);
        }

        public bool HideSeparatorLine
        {
            get => _hideSeparatorLine;
            set => SetProperty(ref _hideSeparatorLine, value);
        }

        public bool HideTitle
        {
            get => _hideTitle;
            set => SetProperty(ref _hideTitle, value);
        }

        public ExpenseType ExpenseType
        {
            get => _expenseType;
            set => SetProperty(ref _expenseType, value);
        }

        public bool AttributesBelow
        {
            get => _attributesBelow;
            set => SetProperty(ref _attributesBelow, value);
        }

        public string Subheader
        {
            get => _subHeader;
            set => SetProperty(ref _subHeader, value);
        }

        public string TravelTypeSubheader
        {
            get => _travelTypeSubheader;
            set => SetProperty(ref _travelTypeSubheader, value);
        }

        public string Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }

        public string AmountFormatted
        {
            get => _amountFormatted;
            set => SetProperty(ref _amountFormatted, value);
        }

        public DateTimeOffset? StartDate
        {
            get => _startDate;
            // Only a different value is stored and announced, so assigning the same date again
            // does not rebuild DatesFormatted.
            set
            {
                if (_startDate != value)
                {
                    _startDate = value;
                    RaisePropertyChanged(() => StartDate);
                }
            }
        }

        public DateTimeOffset? EndDate
        {
            get => _endDate;
            set => SetProperty(ref _endDate, value);
        }

        public string DatesFormatted
        {
            get => _datesFormatted;
            set => SetProperty(ref _datesFormatted, value);
        }

        /// <summary>
        /// Evaluated on each read against whichever collection Attributes currently holds.
        /// </summary>
        public bool IsAttributesEmpty => !Attributes.Any();

        public IList<AttributeModel> Attributes { get; set; } = new MvxObservableCollection<AttributeModel>();

        public ExpenseSummaryModel()
        {
            PropertyChanged += TravelAndExpenseModel_PropertyChanged;
        }

        private void TravelAndExpenseModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Setting DatesFormatted below raises its own event, but that name matches neither
            // check, so the handler does not run again for it.
            if (e.PropertyName.Equals(nameof(StartDate)) || e.PropertyName.Equals(nameof(EndDate)))
            {
                var startDateFormatted = StartDate?.ToLocalizedDateFormat();
                // A range such as "start - end" is shown only when both dates are non-null and not
                // default(DateTimeOffset). A start with a null end yields just the start text, and
                // a null start yields an empty string.
                if (StartDate != null && EndDate != null && StartDate != default(DateTimeOffset) && EndDate != default(DateTimeOffset))
                {
                    var endDateFormatted = EndDate.Value.ToLocalizedDateFormat();
                    DatesFormatted = $"{startDateFormatted} - {endDateFormatted}";
                }
                else
                {
                    DatesFormatted = startDateFormatted ?? "";
                }
            }
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Only the managed path detaches the handler; a false argument does nothing here.
            if (isDisposing)
            {
                PropertyChanged -= TravelAndExpenseModel_PropertyChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector to skip finalization for this instance once the handler
            // is detached.
            GC.SuppressFinalize(this);
        }
    }
}
