/*
 * Wraps one document queued for upload so the upload list can show it, check it and remove it.
 * Each wrapper has its own validator with one rule on file name length. Its remove command passes
 * the wrapper back to the owning DocumentUploadViewModel, which calls Validate on every wrapper
 * during its own validation.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmValidation;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Documents;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Document
{
    public class DocumentForUploadListModelWrapper: ValidatedItemModel
    {
        protected DocumentForUploadListModel _dtoModel;
        protected DocumentUploadViewModel _viewModel;

        public DocumentForUploadListModel Item => _dtoModel;

        public DocumentForUploadListModelWrapper(DocumentForUploadListModel dtoModel, DocumentUploadViewModel viewModel): base(new ValidatorOwner(), "Name", false)
        {
            _dtoModel = dtoModel;
            _viewModel = viewModel;

            // The rule reads FileName when validation runs, not at construction. A name longer
            // than DocumentUploadNameLength fails under this wrapper's Key.
            ValidatorOwner.Validator.AddRule(Key, () => RuleResult.Assert(_dtoModel.FileName.Length <= AppSettings.DocumentUploadNameLength, TextSource.GetText("DOCUMENTUPLOAD_DOCUMENTENAMEMAX50")));
        }

        private IMvxCommand _removeDocumentCommand;

        public IMvxCommand RemoveDocumentCommand => _removeDocumentCommand ??
               (_removeDocumentCommand = new MvxCommand(() =>
               {
                   _viewModel.RemoveDocument(this);
               }));

        public bool Validate()
        {
            return ValidatorOwner.Validate();
        }
    }
}
