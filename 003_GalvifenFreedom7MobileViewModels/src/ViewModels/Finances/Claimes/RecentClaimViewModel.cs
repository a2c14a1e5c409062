using System;
using MvvmCross.Commands;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross.Localization;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    /// <summary>
    /// One row in the recent claims list; wraps a ClaimListModel and only offers deletion while the
    /// claim is still a draft.
    /// </summary>
    public class RecentClaimViewModel : MvxViewModel
    {
        #region Private members
        private DateTimeOffset? _createdOrSubmittedOn;
        private IMvxCommand<ClaimListModel> _deleteCommand;
        #endregion
          
        #region Properties
        /// <summary>
        /// Gets the text source.
        /// </summary>
        /// <value>The text source.</value>
        public IMvxLanguageBinder TextSource => new MvxLanguageBinder(null, null);

        /// <summary>
        /// Gets the PAYEE header.
        /// </summary>
        /// <value>The PAYEE header.</value>
        public string PayeeHeader => TextSource.GetText("PAYEEHEADER_PAYEE");
        
        /// <summary>
        /// Gets the created or submitted on.
        /// </summary>
        /// <value>The created on.</value>
        public DateTimeOffset? CreatedOrSubmittedOn
        {
            get { return _createdOrSubmittedOn; }
            set { SetProperty(ref _createdOrSubmittedOn, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.RecentClaimViewModel"/> show delete button.
        /// </summary>
        /// <value><c>true</c> if show delete button; otherwise, <c>false</c>.</value>
        public bool ShowDeleteButton { get; set; }
        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public ClaimListModel Model { get; private set; }

        /// <summary>
        /// Gets the action command.
        /// </summary>
        /// <value>The action command.</value>
        public IMvxCommand ActionCommand { get; private set; }
        #endregion
        #region Constructors

        public RecentClaimViewModel(ClaimListModel model, IMvxCommand<ClaimListModel> deleteCommand)
        {
            Model = model;
            // The submitted date wins when present, so a draft shows its created date and a
            // submitted claim shows when it was sent.
            CreatedOrSubmittedOn = Model.SubmittedDate ?? Model.CreatedDate;
            // Set once here and not raised as a change, so a status change on Model later will not
            // update the button.
            ShowDeleteButton = model.Status == ClaimStatus.Draft;
            _deleteCommand = deleteCommand;
            // Status is checked again at tap time, so the command does nothing if the claim has
            // left draft since the row was built.
            ActionCommand = new MvxCommand(() =>
 {
     if (Model.Status == ClaimStatus.Draft)
     {
         DeleteAction();
     }
 });
        }

        private void DeleteAction()
        {
            // Does nothing once ViewDisappearing has cleared the command.
            _deleteCommand?.Execute(Model);
        }
        #endregion
        #region Overrides

        /// <summary>
        /// Drops the command references when the view goes away; ActionCommand is then null, so any
        /// binding using it after this gets nothing to run.
        /// </summary>
        public override void ViewDisappearing()
        {
            ActionCommand = null;
            _deleteCommand = null;
            base.ViewDisappearing();
        }
        #endregion
    }
}
