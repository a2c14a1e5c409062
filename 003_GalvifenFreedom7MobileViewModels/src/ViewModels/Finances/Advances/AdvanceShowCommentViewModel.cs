/*
 * Shows one advance comment read-only: Prepare copies the comment from its parameter and builds
 * the title and header, and the back command closes the view.
 */
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Commands;

namespace Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances
{
    public class AdvanceShowCommentViewModel : BaseViewModel<AdvanceCommentParameter>
    {
        public string Comment { get; set; }
        public string Title { get; set; }
        public string Header { get; set; }

        public override void Prepare(AdvanceCommentParameter parameter)
        {
            Comment = parameter.Comment;
            // With ShowHeader set, the localized comment column label is appended in parentheses
            // to the title; otherwise the title passes through unchanged.
            Title = parameter.ShowHeader ? $"{parameter.Title} ({ TextSource.GetText("ADVANCES_COLUMNCOMMENT") })" : parameter.Title;
            Header = parameter.ShowHeader ? TextSource.GetText("ADVANCES_COLUMNCOMMENT") : string.Empty;
        }

        public IMvxCommand BackBtnClickCommand => new MvxAsyncCommand(() => Navigator.Close(this));
    }
}
