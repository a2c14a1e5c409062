/*
 * Holds the display state for one pet-boarding expense in a claim summary, as bindable properties
 * that raise change notifications. It keeps both a raw Amount and a separate AmountFormatted
 * string, and nothing here derives one from the other. The constructor subscribes the instance to
 * its own PropertyChanged event so that DatesFormatted is rebuilt whenever StartDate or EndDate
 * changes. Dispose removes that subscription, after which DatesFormatted stays as it was.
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
    public class PetBoardingExpenseSummaryModel : MvxNotifyPropertyChanged, IDisposable, IExpenseSummary
    {
        private ExpenseType _expenseType;
        private string _header;
        private string _location;
        private string _petsFormatted;
        private decimal _amount;
        private string _amountFormatted;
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

        public string PetsFormatted
        {
            get => _petsFormatted;
            set => SetProperty(ref _petsFormatted, value);
        }

        public decimal Amount
        {
            get => _amount;
            set => SetProperty(ref _amount, value);
        }

        public string AmountFormatted
        {
            get => _amountFormatted;
            set => SetProperty(ref _amountFormatted, value);
        }

        public DateTimeOffset? StartDate
        {
            get => _startDate;
            set
            {
                // Only a different value is stored and announced, so assigning the same date again
                // does not rebuild DatesFormatted.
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

        public PetBoardingExpenseSummaryModel()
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
                // Both dates must be non-null and non-default to produce "start - end". Otherwise
                // the start text appears alone, or an empty string appears when StartDate is null.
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
