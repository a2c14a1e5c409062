/*
 * Shows the knowledge centre list in the main activity's mainContainer view without adding it to
 * the back stack. OnCreateView sets the activity title from the view model first, then inflates
 * through the base class and applies the fragment's binding set. Register fixes the Java class
 * name.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.KnowlegeCenter;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.KnowlegeCenter
{
    /// <summary>
    /// The knowledge centre's list of pages (fact sheets, quick tips, VIPs, FAQs), as the
    /// communications screen lists its sections.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer)]
    [Register("galvifen.freedom7.mobile.droid.fragments.knowlegecenter.KnowledgeCenterFragment")]
    public class KnowledgeCenterFragment : BaseFragment<KnowledgeCenterViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_knowledge_center;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            // The binding set below is applied only after this call has built the view.
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            this.SetBinding<KnowledgeCenterFragment, KnowledgeCenterViewModel>().Apply();
            return view;
        }
    }
}
