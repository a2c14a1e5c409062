/*
 * Shows a single comment for reading or editing, taking its text, read-only flag and title from
 * the navigation parameter. Save first runs the validator, which accepts an empty comment and
 * otherwise caps it at 255 characters. If validation passes, save publishes the text in a
 * ClaimCommentsMessage and closes. Back closes without publishing anything.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;
using MvvmValidation;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes
{
    public class ClaimCommentsViewModel : BaseViewModel<ClaimCommentsParameter>
    {
        public override void Prepare(ClaimCommentsParameter parameter)
        {
            // The parameter is dereferenced without a null check, so a caller must always pass
            // one.
            IsReadOnly = parameter.IsReadOnly;

            NewComment = parameter.Comment;

            if (string.IsNullOrEmpty(parameter.Title))
            {
                // With no title given, a read-only screen shows the comment-column text and an
                // editable one shows the add-comment text.
                Title = IsReadOnly ? TextSource.GetText("CLAIMS_COLCOMMENT") : TextSource.GetText("_MOBILE_ADDCOMMENT");
            }
            else
            {
                Title = parameter.Title;
            }
        }

        /// <summary>
        /// Set only in Prepare and raises no change notification.
        /// </summary>
        public string Title { get; set; }

        string _newComment;

        public string NewComment
        {
            get => _newComment;
            set
            {
                _newComment = value;
                RaisePropertyChanged(() => NewComment);
            }
        }

        public bool IsReadOnly { get; set; }

        IMvxCommand _saveCommand;
        public IMvxCommand SaveCommand
        {
            get => _saveCommand ?? (_saveCommand = new MvxCommand(async () =>
                  {
                      // On failure the screen stays open and nothing is published;
                      // PopupValidationError exposes the first error.
                      if (!Validate())
                          return;

                      var message = new ClaimCommentsMessage(this)
                      {
                          NewComment = NewComment
                      };
                      Messenger.Publish(message);

                      await Navigator.Close(this);
                  }));
        }

        public override void AddValidationRules()
        {
            Validator.AddRule(() => NewComment, () =>
            {
                // A null or empty comment is valid. Otherwise the length must be at most 255, so
                // 255 characters pass and 256 fail.
                return string.IsNullOrEmpty(NewComment)
                       ? RuleResult.Valid()
                       : RuleResult.Assert(NewComment?.Length <= 255, TextSource.GetText("CLAIMS_MAXLENGTH255"));
            });
        }

        /// <summary>
        /// Returns the first error, or a pair with null key and value when there are none.
        /// </summary>
        public override KeyValuePair<string, string> PopupValidationError => ValidationErrors.FirstOrDefault();

        /// <summary>
        /// A new command is created on every read.
        /// </summary>
        public IMvxCommand BackCommand => new MvxAsyncCommand(() => Navigator.Close(this));
    }
}
