/*
 * Lets the user edit a comment text passed in through Prepare and hands the result back through
 * the messenger. Prepare seeds Comment from the parameter's Text. SaveCommand publishes an
 * ExpenseCommentMessage carrying the current Comment and then closes the page. CancelCommand
 * closes without publishing, so listeners only see a change on save.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Messages;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Expenses;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Comment
{
    public class ExpenseCommentViewModel : BaseViewModel<PageInfoParameter>
    {
        public string Title => TextSource.GetText("_MOBILE_ADDCOMMENT");

        /// <summary>
        /// The getter builds a new command on every read, whereas SaveCommand caches its instance.
        /// </summary>
        public IMvxCommand CancelCommand => new MvxAsyncCommand(() => Navigator.Close(this));

        private string _comment;
        public string Comment
        {
            get => _comment;
            set
            {
                _comment = value;
                RaisePropertyChanged(() => Comment);
            }
        }

        private IMvxCommand _saveCommand;
        /// <summary>
        /// An async lambda inside a plain MvxCommand runs as fire-and-forget, so the caller does
        /// not wait for the publish and close.
        /// </summary>
        public IMvxCommand SaveCommand =>
            _saveCommand ?? (_saveCommand = new MvxCommand(async () =>
            {
                var message = new ExpenseCommentMessage(this) { Comment = Comment };
                Messenger.Publish(message);
                await Navigator.Close(this);
            }));

        public override void Prepare(PageInfoParameter parameter)
        {
            Comment = parameter.Text;
        }
    }
}
