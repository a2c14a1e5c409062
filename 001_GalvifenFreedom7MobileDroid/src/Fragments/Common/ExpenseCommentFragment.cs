using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Comment;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Common
{
    /// <summary>
    /// Writes the comment of an expense or a task; saving hands it back to the screen that opened it.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class ExpenseCommentFragment : BaseFragment<ExpenseCommentViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            Activity.Title = ViewModel.Title;
            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_expense_comment;
    }
}
