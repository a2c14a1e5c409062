/*
 * Holds the display state for one change-fee expense in a claim summary, as bindable properties
 * that raise change notifications through MvvmCross SetProperty. The instance listens to its own
 * PropertyChanged event so that any change to StartDate or EndDate rebuilds the DatesFormatted
 * text. The constructor makes that subscription and Dispose removes it. After Dispose, date
 * changes no longer update DatesFormatted.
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
    public class ChangeFeeExpenseSummaryModel : MvxNotifyPropertyChanged, IDisposable, IExpenseSummary
    {
        private ExpenseType _expenseType;
        private string _header;
        private string _location;
        private string _reasonForReturningEarly;
        private decimal _changeFee;
        private decimal _amount;
        private DateTimeOffset? _startDate;
        private DateTimeOffset? _endDate;
        private string _datesFormatted;

        public ExpenseType ExpenseType
        {
            get => _expenseType;
            set => SetProperty(ref _expenseType, value);
        }

        public string Header
        {
            get => _header;
            set => SetProperty(ref _header, value);
        }

        public string Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }

        public string ReasonForReturningEarly
        {
            get => _reasonForReturningEarly;
            set => SetProperty(ref _reasonForReturningEarly, value);
        }

        /// <summary>
        /// Recomputed on each read, so a reason that is null, empty or only whitespace, such as "
        /// ", reports false.
        /// </summary>
        public bool IsReasonVisible => !string.IsNullOrWhiteSpace(ReasonForReturningEarly);

        public decimal ChangeFee
        {
            get => _changeFee;
            set => SetProperty(ref _changeFee, value);
        }

        public decimal Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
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

        public bool IsAttributesEmpty => !Attributes.Any();

        public IList<AttributeModel> Attributes { get; set; } = new MvxObservableCollection<AttributeModel>();

        public ChangeFeeExpenseSummaryModel()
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
                // A range is shown only when both dates are non-null and not
                // default(DateTimeOffset). For example, a start date with a null end yields just
                // the start text, and a null start yields an empty string.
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
