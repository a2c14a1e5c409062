/*
 * Wraps one read-only advance category row with the advance's status, so that a list view can bind
 * to it. The status decides which comment applies: NotAcknowledged and Rejected use the approver's
 * comment, and every other status uses the requester's. HasComment and ShowCommentCommand make
 * that same choice, so they must change together. Text comes from a language binder created on
 * first use, and the commands get the dialog and navigation services from the IoC container only
 * when they run.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Advances;
    using Galvifen.Freedom7.Mobile.ViewModels.Contracts;
    using Galvifen.Freedom7.Mobile.ViewModels.Messages;
    using Galvifen.Freedom7.Mobile.ViewModels.Utility;
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.Localization;
    using MvvmCross.ViewModels;

    public class AdvanceCategoryReadonlyModelWrapper : MvxNotifyPropertyChanged
    {
        private AdvanceCategoryReadonlyModel _item;
        private AdvanceStatus _status;
        private bool _noValidationErrors;
        private IMvxLanguageBinder _textSource;

        public AdvanceCategoryReadonlyModelWrapper(AdvanceCategoryReadonlyModel item, AdvanceStatus status)
        {
            this._item = item;
            this._status = status;
            // Rows start with no validation errors. The setter raises a change notification on
            // every assignment, even when the value is unchanged.
            this.NoValidationErrors = true;
        }

        public bool IsInvalid => !this.Item.IsValid;

        public bool NoValidationErrors
        {
            get => this._noValidationErrors;
            set
            {
                this._noValidationErrors = value;
                this.RaisePropertyChanged(() => this.NoValidationErrors);
            }
        }

        public string RequestedAmountTitle => this.TextSource.GetText("ADVANCES_REQUESTEDAMOUNT") + ": ";

        /// <summary>
        /// NotAcknowledged and Rejected rows show the approver's comment; every other status
        /// shows the requester's comment.
        /// </summary>
        public bool HasComment => this._status == AdvanceStatus.NotAcknowledged ||
                                  this._status == AdvanceStatus.Rejected ?
            !string.IsNullOrEmpty(Item.ApprovedComments) :
            !string.IsNullOrEmpty(Item.RequestedComments);

        /// <summary>
        /// Each read of this property builds a new command. Running it shows the row's validation
        /// message in a dialog with an OK button and an empty text for the second button.
        /// </summary>
        public IMvxCommand ShowWarningCommand => new MvxCommand(() =>
        {
            Mvx.IoCProvider.Resolve<IDialogService>().ShowConfirmationDialog(this.TextSource.GetText("_MOBILE_WARNING"), this.Item.ValidationMessage,
                this.TextSource.GetText("_MOBILE_OK"), "", null);
        });

        /// <summary>
        /// Created on first use and reused after that.
        /// </summary>
        public IMvxLanguageBinder TextSource => this._textSource ?? (this._textSource = new MvxLanguageBinder(null, null));

        public AdvanceCategoryReadonlyModel Item => this._item;

        public IMvxCommand ShowCommentCommand => new MvxCommand(() =>
        {
            var parameter = new AdvanceCommentParameter();
            parameter.Title = Item.ExpenseCategoryName;
            if (this._status == AdvanceStatus.NotAcknowledged ||
                this._status == AdvanceStatus.Rejected)
            {
                parameter.Comment = Item.ApprovedComments;
            }
            else
            {
                parameter.Comment = Item.RequestedComments;
            }
            
            Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<AdvanceShowCommentViewModel, AdvanceCommentParameter>(parameter);
        });
    }
}
