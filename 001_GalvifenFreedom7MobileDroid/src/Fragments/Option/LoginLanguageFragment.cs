/*
 * Presents LoginMenuLanguageViewModel in the content frame of the activity that hosts
 * MainLoginViewModel, and adds it to the back stack. It sets the activity title from the view
 * model, then lets the base fragment build the view. The view comes from the same language
 * preferences layout the other language screens use.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.LanguagePreferences;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Option
{
    [MvxFragmentPresentation(typeof(MainLoginViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.option.LoginLanguageFragment")]
    public class LoginLanguageFragment : BaseFragment<LoginMenuLanguageViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        protected override int FragmentId => Resource.Layout.fragment_language_preferences;
    }

}
