/*
 * Edits one comment for an advance. Prepare fills the text and the advance-comment flag from the
 * navigation parameter, and validation caps the text at 255 characters. Saving publishes the
 * result as a message and then closes, so the caller gets the comment through the messenger rather
 * than a return value. Cancel closes without publishing anything.
 */
namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Galvifen.Freedom7.Mobile.ViewModels.Messages;
    using Galvifen.Freedom7.Mobile.ViewModels.Utility;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using MvvmValidation;

    public class AdvanceAddCommentViewModel : BaseViewModel<AdvanceCommentParameter>
    {
        public string Title => TextSource.GetText("_MOBILE_ADVANCEADDCOMMENT");
        public string NewComment { get; set; }

        public bool IsAdvanceComment { get; set; }
        public IMvxCommand _saveCommand;
        public IMvxCommand _cancelCommand;

        public override void Prepare(AdvanceCommentParameter parameter)
        {
            this.NewComment = parameter.Comment;
            this.IsAdvanceComment = parameter.IsAdvanceComment;
        }

        public override void AddValidationRules()
        {
            this.Validator.AddRule(nameof(this.NewComment), this.ValidateComment);
        }

        /// <summary>
        /// Yields the first entry in ValidationErrors, or a default pair with a null key and value
        /// when there are no errors.
        /// </summary>
        public override KeyValuePair<string, string> PopupValidationError => this.ValidationErrors.FirstOrDefault();

        public IMvxCommand SaveCommand => this._saveCommand ?? (this._saveCommand = new MvxCommand(async () =>
        {
            // A failed rule stops here, so no message is published and the view stays open.
            if (!this.Validate())
            {
                return;
            }

            var saveMessage = new AdvancesAddCommentMessage(this)
            {
                Comment = this.NewComment, IsAdvanceComment = this.IsAdvanceComment
            };
            BaseViewModel.Messenger.Publish(saveMessage);
            await BaseViewModel.Navigator.Close(this);
        }));

        public IMvxCommand CancelCommand => this._cancelCommand ?? (this._cancelCommand = new MvxCommand(
            async () => { await BaseViewModel.Navigator.Close(this); }));

        /// <summary>
        /// Empty or null text passes. Otherwise 255 characters pass, while 256 fail with the
        /// localized length message.
        /// </summary>
        private RuleResult ValidateComment()
        {
            //if entry is empty, validation will be satisfied
            if (String.IsNullOrEmpty(this.NewComment))
            {
                return RuleResult.Valid();
            }

            var ruleValid = this.NewComment?.Length <= 255;
            var maxLengthErrorMessage = this.TextSource.GetText("ADVANCES_MAXLENGTH255");
            return RuleResult.Assert(ruleValid, maxLengthErrorMessage);
        }
    }
}
