/*
 * Holds one ReceiptPageModel for display and raises change notification whenever Page is replaced.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts
{
    public class ReceiptImageViewModel : BaseViewModel
    {
        private ReceiptPageModel _page;
        public ReceiptPageModel Page
        {
            get => _page;
            set
            {
                _page = value;
                RaisePropertyChanged(() => Page);
            }
        }
    }
}
