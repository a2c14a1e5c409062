/*
 * Shows the VIP page of the knowledge-center fragment base inside the main content area, with the
 * main Droid view model as host. It supplies the layout and WebView ids that the base uses to
 * inflate the view and load the page.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.KnowlegeCenter
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.main_content, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.knowlegecenter.VIPFragment")]
    public class VIPFragment : KCFragment<VIPViewModel>
    {
        protected override int FragmentId => Resource.Layout.tab_vip;

        protected override int WebViewId => Resource.Id.vip_web_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<VIPFragment, VIPViewModel>();
            // Applying the binding set adds no bindings, so the view returned is the one the base
            // class set up.
            set.Apply();

            return view;
        }
    }
}
