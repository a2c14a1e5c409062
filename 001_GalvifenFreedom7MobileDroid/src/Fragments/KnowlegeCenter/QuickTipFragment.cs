/*
 * Shows the quick tip page of the knowledge-center fragment base inside the main content area,
 * with the main Droid view model as host. It supplies only the layout and WebView ids that the
 * base class needs to inflate the view and load the page.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.KnowlegeCenter
{
        [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.main_content, true)]
        [Register("galvifen.freedom7.mobile.droid.fragments.knowlegecenter.QuickTipFragment")]
        public class QuickTipFragment : KCFragment<QuickTipViewModel>
        {
            protected override int FragmentId => Resource.Layout.tab_quick_tip;

            protected override int WebViewId => Resource.Id.quick_tip_web_view;

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                View view = base.OnCreateView(inflater, container, savedInstanceState);

                var set = this.SetBinding<QuickTipFragment, QuickTipViewModel>();
                // The binding set is applied with no bindings, so this fragment adds nothing to
                // the WebView setup done by the base class.
                set.Apply();

                return view;
            }
        }
 }
