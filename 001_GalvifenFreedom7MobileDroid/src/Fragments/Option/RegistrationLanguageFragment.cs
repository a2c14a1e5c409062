/*
 * Presents RegistrationLanguageViewModel in the content frame of the activity that hosts
 * MainRegistrationViewModel, and adds it to the back stack. It copies the view model's title into
 * the activity title, then defers to the base fragment. The base fragment builds the view from the
 * shared language preferences layout.
 */
using Android.Runtime;
using Android.Views;
using Android.OS;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using MvvmCross.Binding.BindingContext;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Option
{
    [MvxFragmentPresentation(typeof(MainRegistrationViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.option.RegistrationLanguageFragment")]
    public class RegistrationLanguageFragment : BaseFragment<RegistrationLanguageViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override int FragmentId => Resource.Layout.fragment_language_preferences;
    }

}
