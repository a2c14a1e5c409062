/*
 * Shows a receipt list for picking one receipt and returns the chosen ReceiptModel to the caller
 * as its MvvmCross navigation result. ItemClickCommand keeps at most one wrapper marked selected.
 * SelectReceiptCommand closes with the selected item, and BackBtnClickCommand closes with no item.
 * Both also close MainDroidViewModel.Instance, but SelectReceiptCommand does so only when
 * DeviceHelper.IsAndroid is true.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts
{
    public class MobileReceiptsViewModel : ReceiptListViewModel, IMvxViewModelResult<ReceiptModel>
    {
        private ReceiptItemWrapper _selectedReceiptItemWrapper;
        public ReceiptItemWrapper SelectedReceiptItemWrapper
        {
            get => _selectedReceiptItemWrapper;
            set
            {
                _selectedReceiptItemWrapper = value;
                RaisePropertyChanged(() => SelectedReceiptItemWrapper);
            }
        }

        public MobileReceiptsViewModel()
        {
            ItemClickCommand = new MvxCommand<ReceiptItemWrapper>(item =>
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                }

                // Clearing the old wrapper's flag first keeps only one row highlighted; a null
                // item throws on the next assignment.
                if (SelectedReceiptItemWrapper != null)
                {
                    SelectedReceiptItemWrapper.IsSelected = false;
                }
                SelectedReceiptItemWrapper = item;
                SelectedReceiptItemWrapper.IsSelected = true;
                
                if (IsBusy)
                {
                    IsBusy = false;
                }
            });
        }
        
        public IMvxCommand SelectReceiptCommand => new MvxAsyncCommand(async () =>
        {
            // With nothing tapped the null-conditional sends a null result to the caller.
            await Navigator.Close(this, SelectedReceiptItemWrapper?.Item);
            if (DeviceHelper.IsAndroid)
            {
                await Navigator.Close(MainDroidViewModel.Instance);    
            }
          
        });

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(async () =>
        {
            await Navigator.Close(this);
            await Navigator.Close(MainDroidViewModel.Instance);
        });
        
        /// <summary>
        /// Part of the IMvxViewModelResult contract, which MvvmCross sets to deliver the close
        /// result.
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }
}
