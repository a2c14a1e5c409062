/*
 * Wraps one advance document for binding and sends its row actions back to the owning
 * AdvanceCategoryViewModel. Remove passes this wrapper to RemoveDocument. Download passes the
 * current move id and the document's file id and name to the view model's DownloadFile delegate.
 */
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    public class AdvanceDocumentModelWrapper : MvxNotifyPropertyChanged
    {
        public AdvanceDocumentModelWrapper(AdvanceDocumentModel baseItem, AdvanceCategoryViewModel viewModel)
        {
            _dto = baseItem;
            _viewModel = viewModel;
        }

        private AdvanceCategoryViewModel _viewModel;

        private AdvanceDocumentModel _dto;
        public AdvanceDocumentModel Item
        {
            get
            {
                return _dto;
            }
        }

        public IMvxCommand RemoveDocumentCommand
        {
            get
            {
                // A new command is built on each read; the view model does the removal.
                return new MvxCommand(() =>
                {
                    _viewModel.RemoveDocument(this);
                });
            }
        }

        private IMvxCommand _donwnloadDocumentCommand;
        public IMvxCommand DownloadDocumentCommand => _donwnloadDocumentCommand ?? (_donwnloadDocumentCommand = new MvxCommand(() =>
        {
            // The null-conditional call does nothing when the view model has no DownloadFile
            // handler; this command is created once and cached.
            _viewModel.DownloadFile?.Invoke(AppSettings.CurrentMove.MoveId, Item.FileId, Item.FileName);
        }));

    }
}
