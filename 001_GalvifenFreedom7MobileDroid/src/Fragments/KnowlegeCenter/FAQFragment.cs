/*
 * Shows the knowledge-center FAQ page in the main activity's content frame. It passes its layout
 * and web view ids to the generic KCFragment base through overrides, then applies an empty binding
 * set after the base view is built.
 */
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.KnowlegeCenter
{
    /// <summary>
    /// The host is the activity for MainDroidViewModel, the fragment goes into content_frame, and
    /// the final true puts each showing on the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class FAQFragment : KCFragment<FAQViewModel>
    {
        /// <summary>
        /// Together with WebViewId, this tells the base class which layout and which web view to
        /// use for the FAQ page.
        /// </summary>
        protected override int FragmentId => Resource.Layout.kc_faq;
        protected override int WebViewId => Resource.Id.faq_webview;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            MvxFluentBindingDescriptionSet<FAQFragment, FAQViewModel> set = this.SetBinding<FAQFragment, FAQViewModel>();
            set.Apply();
            return view;
        }
    }
}
