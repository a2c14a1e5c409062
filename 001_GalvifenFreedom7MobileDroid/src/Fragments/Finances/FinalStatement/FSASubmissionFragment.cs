/*
 * Hosts the final statement submission screen in the main activity's content_frame and adds it to
 * the back stack. On creating its view it inflates through the base class, copies the view model's
 * title to the activity, and then applies the fragment's binding set.
 */
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.FinalStatement;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.FinalStatement
{
    /// <summary>
    /// The final statement's submission: its layout shows the server's answer and the report.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class FSASubmissionFragment : BaseFragment<FSASubmissionViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_fsa_submission;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Read once, when the view is created; this assignment does not follow later changes
            // to the view model's Title.
            Activity.Title = ViewModel.Title;
            SetBinding<FSASubmissionFragment, FSASubmissionViewModel>().Apply();
            return view;
        }
    }
}
