/*
 * Fetches the payment history for a move and exposes it to the view as an observable collection of
 * models. Initialize marks the view model as initialized, starts monitoring app settings and loads
 * the data, while ViewAppearing does the same work only when Initialize has not run first.
 * RefreshData maps each returned DTO to one model and replaces the whole collection at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.PaymentHistory;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.PaymentHistory
{
  public class PaymentHistoryViewModel : BaseViewModel
  {
    private bool _isInitialized;
    private readonly IPaymentHistoryService _dataService = Mvx.IoCProvider.Resolve<IPaymentHistoryService>();
    private ObservableCollection<PaymentHistoryModel> _paymentHistory;

    public string Title => TextSource.GetText("PAYMENT_HISTORY");

        public PaymentHistoryViewModel() : base()
        {
        }
        public ObservableCollection<PaymentHistoryModel> PaymentHistory
        {
            get { return _paymentHistory; }
            set
            {
                _paymentHistory = value; 
                RaisePropertyChanged(() => PaymentHistory);
            }
        }

        public override async Task Initialize()
        {
            _isInitialized = true;
            await MonitorAppSettings(true);          
            await RefreshData();
        }

        public override async void ViewAppearing()
        {
            // The flag set in Initialize stops ViewAppearing from loading a second time, so
            // without Initialize this path is the one that loads the list.
            if (_isInitialized)
            {
                return;
            }               
            await MonitorAppSettings(true);
            await RefreshData();
        }

        public async Task RefreshData()
        {
        var paymentHistoryResponse = await _dataService.GetPaymentHistory(cpk.MoveId);
        
        // Assigning a new collection, not filling the old one, raises a single PaymentHistory
        // change for the binding instead of one per item.
        PaymentHistory = GetPaymentHistoryModel(paymentHistoryResponse);

        }
        private ObservableCollection<PaymentHistoryModel> GetPaymentHistoryModel(List<PaymentHistoryDTO> list)
        {
            var result = new ObservableCollection<PaymentHistoryModel>();
            // Order is kept: the models appear in the same order as the list the service returned,
            // and an empty list gives an empty collection.
            foreach (var dto in list)
            {
                result.Add(new PaymentHistoryModel(dto));
            }

            return result;
        }
    }
}
