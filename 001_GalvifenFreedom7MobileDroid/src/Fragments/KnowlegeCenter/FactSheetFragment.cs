/*
 * Shows the knowledge-center fact sheet in the main activity's content frame. Like the FAQ screen,
 * it only supplies its own layout and web view ids to KCFragment through overrides, then applies
 * an empty binding set after the base view exists.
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
    /// The fragment is placed in content_frame of the MainDroidViewModel activity, and true adds it
    /// to the back stack so Back returns to the prior screen.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    public class FactSheetFragment : KCFragment<FactSheetViewModel>
    {
        protected override int FragmentId => Resource.Layout.kc_fact_sheet;
        protected override int WebViewId => Resource.Id.fact_sheet_webview;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            MvxFluentBindingDescriptionSet<FactSheetFragment, FactSheetViewModel> set = this.SetBinding<FactSheetFragment, FactSheetViewModel>();
            set.Apply();
            return view;
        }
    }
}
