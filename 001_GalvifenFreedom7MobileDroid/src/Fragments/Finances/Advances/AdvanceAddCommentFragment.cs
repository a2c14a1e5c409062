using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    /// <summary>
    /// The comment of an advance or of one of its categories, written and saved or cancelled.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class AdvanceAddCommentFragment : BaseFragment<AdvanceAddCommentViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_advance_add_comment;
    }
}
