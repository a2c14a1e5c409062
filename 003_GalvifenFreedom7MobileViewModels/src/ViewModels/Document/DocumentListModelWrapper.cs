/*
 * Adapts one document DTO for list display and sends its item actions back to the owning
 * DocumentListViewModel. The display strings join localized labels from the owner's TextSource
 * with fields of the DTO. The commands pass the wrapped DTO to the owner's remove, download and
 * open methods, and each command is created on first read and then reused. IsSelected is per-item
 * UI state and is not written back to the DTO.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document
{
    public class DocumentListModelWrapper : MvxNotifyPropertyChanged
    {
        private DocumentListModel _dtoModel;
        private DocumentListViewModel _viewModel;

        public DocumentListModelWrapper(DocumentListModel dtoModel, DocumentListViewModel viewModel)
        {
            _dtoModel = dtoModel;
            _viewModel = viewModel;
        }

        /// <summary>
        /// Reads the owner's TextSource on each access, so the labels always use the owner's text
        /// source.
        /// </summary>
        public IMvxLanguageBinder TextSource => _viewModel.TextSource;

        public bool IsUserFile => _dtoModel.DocumentType == DocumentType.User;

        /// <summary>
        /// Any type other than User counts as a system file, so exactly one of IsUserFile and
        /// IsSystemFile is true.
        /// </summary>
        public bool IsSystemFile => _dtoModel.DocumentType != DocumentType.User;

        public DocumentListModel Item => _dtoModel;

        public string CategoryTitle => TextSource.GetText("DOCUMENTS_CATEGORY") + ": ";

        public string UploadDateTitle => TextSource.GetText("DOCUMENTS_UPLOADDATE") + ": ";

        /// <summary>
        /// The DTO's Category already holds the name that DocumentListViewModel.DoRefreshData
        /// mapped from the id. When no category matched, that name is null, and the text is just
        /// the label followed by ": ".
        /// </summary>
        public string Category => TextSource.GetText("DOCUMENTS_CATEGORY") + ": " + _dtoModel.Category;

        /// <summary>
        /// The stored time is converted to the device's local zone before formatting. The month
        /// name follows the current culture, giving a two-digit day, the month name, a comma and
        /// the four-digit year.
        /// </summary>
        public string UploadDate => TextSource.GetText("DOCUMENTS_UPLOADDATE") + ": " + _dtoModel.UploadDate.ToLocalTime().ToString("dd MMMM, yyyy");

        private IMvxCommand _removeDocumentCommand;

        public IMvxCommand RemoveDocumentCommand =>
            _removeDocumentCommand ?? (_removeDocumentCommand = new MvxCommand(() =>
            {
                // Confirmation goes through the owner's dialog service, and the deletion runs only
                // from the confirm callback. RemoveDocumentWithConfirmCommand reaches the same
                // deletion through the owner's ShowConfirmDialog instead.
                _viewModel._dialogService.ShowConfirmationDialog(TextSource.GetText("SHORTDIALOG_TITLECONFIRM"),
                    TextSource.GetText("DOCUMENTS_REMOVEDLG"),
                    TextSource.GetText("TASK_OKBTN"),
                    TextSource.GetText("DOCUMENTUPLOAD_CANCELBTN"),
                    async () => { await _viewModel.RemoveDocument(_dtoModel); });
            }));

        private IMvxCommand _removeDocumentWithConfirmCommand;

        public IMvxCommand RemoveDocumentWithConfirmCommand =>
            _removeDocumentWithConfirmCommand ?? (_removeDocumentWithConfirmCommand = new MvxCommand(() => { _viewModel.RemoveDocumentWithConfirm(_dtoModel); }));

        private IMvxAsyncCommand _downloadDocumentCommand;

        public IMvxAsyncCommand DownloadDocumentCommand =>
            _downloadDocumentCommand ?? (_downloadDocumentCommand = new MvxAsyncCommand(async () => { await _viewModel.DownloadDocument(_dtoModel); }));

        private IMvxAsyncCommand _downloadAndShowDocumentCommand;

        public IMvxAsyncCommand DownloadAndShowDocumentCommand => _downloadAndShowDocumentCommand ??
                                                                  (_downloadAndShowDocumentCommand =
                                                                      new MvxAsyncCommand(
                                                                          () => _viewModel.DownloadAndShowDocument(
                                                                              _dtoModel)));

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }
    }
}
