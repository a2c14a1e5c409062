/*
 * Shows the user guide page of the knowledge-center fragment base inside the main content area,
 * with the main Droid view model as host. It supplies the layout and WebView ids that the base
 * class uses to inflate the view and load the page.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Help
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.main_content, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.help.UserGuideFragment")]
    public class UserGuideFragment : KCFragment<UserGuideViewModel>
    {
        protected override int FragmentId => Resource.Layout.tab_user_guide;

        protected override int WebViewId => Resource.Id.user_guide_web_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<UserGuideFragment, UserGuideViewModel>();
            // The binding set is applied empty. The base OnCreateView has already started the page
            // load by the time this runs.
            set.Apply();

            return view;
        }
    }
}
