/*
 * Shows an advance's comment in the main content frame and adds it to the back stack. The base
 * fragment inflates the layout given by FragmentId, and the activity title is then set from the
 * view model once the view exists.
 */
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Presenters;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Android.App;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class AdvanceShowCommentFragment : BaseFragment<AdvanceShowCommentViewModel>
    {
        public override View OnCreateView(
           LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            Activity.Title = this.ViewModel.Title;
            return view;
        }
        protected override int FragmentId => Resource.Layout.fragment_advance_show_comment;
    }
}
