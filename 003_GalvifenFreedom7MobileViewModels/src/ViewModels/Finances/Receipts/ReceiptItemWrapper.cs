/*
 * Wraps one ReceiptModel as a bindable row of the receipt list. Display values such as the
 * thumbnail URL, status label and file name are derived from the model, and localized text comes
 * from the owning ReceiptListViewModel. Viewing an expense, deleting and opening details are all
 * passed back to that owner.
 */
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.DTO.Finances.Receipts;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Linq;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Receipts
{
    public class ReceiptItemWrapper : MvxNotifyPropertyChanged
    {
        private ReceiptListViewModel _viewModel;
        private ReceiptModel _dto;
        private bool _isSelected;
        private string _thumbnailUrl;

        private MvvmCross.Localization.IMvxLanguageBinder TextSource => _viewModel.TextSource;

        public ReceiptItemWrapper(ReceiptModel dto, ReceiptListViewModel viewModel, MoveChooserItem currentMove)
        {
            _dto = dto;
            _viewModel = viewModel;

            // A null or zero ExpenseId means the receipt has no expense, which gives 0. Otherwise
            // the shared static ViewExpenseDrawableId is used, so that value must be set before
            // wrappers are built.
            DrawableId = _dto.ExpenseId == null || _dto.ExpenseId == 0 ? 0 : ViewExpenseDrawableId;

            foreach (var page in _dto.Pages)
            {
                if (FileType.IsImageOrPDF(page.FileName))
                {
                    // Only the first page whose file is an image or PDF becomes the thumbnail, and
                    // break stops the search there. If no page qualifies, ThumbnailUrl stays null.
                    ThumbnailUrl = UrlConstants.DownloadDocument(currentMove.MoveId, page.ReceiptPageId, true);
                    break;
                }
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }

        public string ThumbnailUrl
        {
            get => _thumbnailUrl;
            set
            {
                _thumbnailUrl = value;
                RaisePropertyChanged(() => ThumbnailUrl);
            }
        }

        /// <summary>
        /// Only submitted receipts are blocked from deletion. Any other status, including values
        /// outside the enum's names, allows it.
        /// </summary>
        public bool CanBeDeleted => _dto.Status != ReceiptStatus.Submitted;

        public static int ViewExpenseDrawableId { get; set; }

        public int DrawableId { get; set; }

        public ReceiptModel Item => _dto;

        public bool HasExpense => _dto.ExpenseId != null && _dto.ExpenseId != 0;

        public string ViewOrCreateExpenseLabel => HasExpense ? TextSource.GetText("RECEIPTS_VIEWEXPENSEBTN") : string.Empty;

        /// <summary>
        /// A null Pages makes the null-conditional yield null, and ?? turns that into true, so the
        /// result is null. An empty list also gives null; otherwise the first page's name is
        /// returned.
        /// </summary>
        public string FileName => !_dto.Pages?.Any() ?? true ? null : _dto.Pages.FirstOrDefault().FileName;

        public bool IsImage => FileType.IsImage(_dto.Pages?.FirstOrDefault().FileName);

        private byte[] _image;
        public byte[] Image
        {
            get
            {
                // A value assigned through the setter takes precedence. Otherwise the first page's
                // raw data is returned, or null when Pages is null or empty.
                if (_image != null)
                    return _image;
                return !_dto.Pages?.Any() ?? true ? null : _dto.Pages.FirstOrDefault().RawData;
            }
            set
            {
                _image = value;
            }
        }

        public string StatusLabel
        {
            get
            {
                switch (_dto.Status)
                {
                    case ReceiptStatus.Available:
                        return TextSource.GetText("RECEIPTS_AVAILABLEST");
                    case ReceiptStatus.Submitted:
                        return TextSource.GetText("RECEIPTS_SUBMITTEDST");
                    case ReceiptStatus.Assigned:
                        return TextSource.GetText("RECEIPTS_ASSIGNEDST");
                    default:
                        // Any status not matched above is labelled as available.
                        return TextSource.GetText("RECEIPTS_AVAILABLEST");
                }
            }
        }

        private IMvxAsyncCommand _viewOrCreateExpenseCommand;
        public IMvxAsyncCommand ViewOrCreateExpenseCommand =>
            _viewOrCreateExpenseCommand ?? (_viewOrCreateExpenseCommand = new MvxAsyncCommand(
                async () =>
                {
                    try
                    {
                        await _viewModel.ViewExpense(_dto);
                    }
                    catch (Exception)
                    {
                    }
                }
                ));

        private IMvxCommand _deleteReceiptCommand;
        public IMvxCommand DeleteReceiptCommand =>
            _deleteReceiptCommand ?? (_deleteReceiptCommand = new MvxCommand(
                () =>
                {
                    // Only the receipt id is handed to the owner, which handles confirmation and
                    // removal.
                    _viewModel.ConfirmDelete(_dto.ReceiptId);
                }
                ));


        /// <summary>
        /// A new command is created on each read rather than cached. It passes this wrapper to the
        /// owner's ItemClickCommand.
        /// </summary>
        public IMvxCommand OpenDetailsCommand => new MvxCommand(() =>
           {
               _viewModel.ItemClickCommand.Execute(this);
           });
    }
}
