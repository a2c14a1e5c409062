using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Base of the screens that let the user pick files to upload: PickDocumentCommand runs
    /// PickDocumentAction, and a screen that leaves the picking to its view raises
    /// PickingInteraction, on which the view opens its picker.
    /// </summary>
    public abstract class DocumentPickerViewModel : BaseViewModel
    {
        private readonly MvxInteraction _pickingInteraction = new MvxInteraction();
        private IMvxCommand _pickDocumentCommand;

        public IMvxInteraction PickingInteraction => _pickingInteraction;

        public IMvxCommand PickDocumentCommand => _pickDocumentCommand ?? (_pickDocumentCommand = new MvxCommand(PickDocumentAction));

        protected virtual void PickDocumentAction()
        {
        }

        protected void RaisePickingInteraction()
        {
            _pickingInteraction.Raise();
        }
    }
}
