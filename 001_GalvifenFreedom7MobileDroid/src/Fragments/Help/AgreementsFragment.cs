/*
 * Shows the agreement page of the knowledge-center fragment base inside the main content area,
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
    [Register("galvifen.freedom7.mobile.droid.fragments.help.AgreementsFragment")]
    public class AgreementsFragment : KCFragment<AgreementViewModel>
    {
        protected override int FragmentId => Resource.Layout.tab_agreement;

        protected override int WebViewId => Resource.Id.agreement_web_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<AgreementsFragment, AgreementViewModel>();
            // The binding set is created and applied with no bindings. The page content comes only
            // from the base class's load.
            set.Apply();

            return view;
        }
    }
}
