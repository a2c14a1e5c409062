/*
 * Shows the help screen in the main activity's mainContainer view. Unlike the content_frame
 * screens, its attribute does not ask for a back stack entry. OnCreateView sets the activity
 * title, inflates through the base class and applies the fragment's binding set.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Help;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Help
{
    /// <summary>
    /// The help screen's list (search, agreements), as the communications screen lists its
    /// sections.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.mainContainer)]
    [Register("galvifen.freedom7.mobile.droid.fragments.help.HelpFragment")]
    public class HelpFragment : BaseFragment<HelpViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_help;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // ViewModel.Title is read before base.OnCreateView, so the view model must already be
            // attached when this method starts.
            Activity.Title = ViewModel.Title;
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            this.SetBinding<HelpFragment, HelpViewModel>().Apply();
            return view;
        }
    }
}
