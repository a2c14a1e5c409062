/*
 * Edits the user profile through bound fields, with a save item in the options menu and custom
 * back handling. The view model can ask for a language change through an MvvmCross interaction,
 * which a one-way binding pushes into the SetUpLanguageInteraction property. When that interaction
 * fires, the app's resource locale and the Java default locale are switched to English or Canadian
 * French. Back presses are turned into the view model's cancel command.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.UserProfile;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using Android.Content.Res;
using Java.Util;
using Android.Content;
using System.Linq.Expressions;
using Galvifen.Freedom7.Mobile.Services.DTO.Language;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.UserProfile
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue,
        null, false, null, "", MvxPopBackStack.Inclusive, false)]
    [global::Android.Runtime.Register("galvifen.freedom7.mobile.droid.fragments.userprofile.UserProfileFragment")]
    public class UserProfileFragment : BaseFragment<UserProfileViewModel>, IBackPressedListener
    {
        /// <summary>
        /// Kept in a field so that the previous interaction can be unsubscribed when the binding
        /// supplies a new one.
        /// </summary>
        private IMvxInteraction<Language> _setUpLanguageInteraction;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            ((Activity)Activity).Title = ViewModel.Title;
            HasOptionsMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var set = this.SetBinding<UserProfileFragment, UserProfileViewModel>();
            // One-way binding calls the property setter below whenever the view model's
            // interaction object changes.
            set.Bind(this).For(v => v.SetUpLanguageInteraction).To(vm => vm.SetUpLanguageInteraction).OneWay();
            set.Apply();


            return view;
        }

        protected override int FragmentId => Resource.Layout.user_profile_fragment;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_save_button, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.header_save_button:
                    {
                        // Unlike the other save screens, the fragment itself is passed as the
                        // command parameter. The item is still passed to the base handler.
                        ViewModel.SaveBtnClickCommand.Execute(this);
                        break;
                    }
            }
            return base.OnOptionsItemSelected(item);
        }

        public IMvxInteraction<Language> SetUpLanguageInteraction
        {
            get => _setUpLanguageInteraction;
            set
            {
                // Detaching from the previous interaction first means one request is not handled
                // twice by old and new subscriptions.
                if (_setUpLanguageInteraction != null)
                    _setUpLanguageInteraction.Requested -= OnSetupLanguageInteractionRequested;
                _setUpLanguageInteraction = value;
                _setUpLanguageInteraction.Requested += OnSetupLanguageInteractionRequested;
            }
        }

        /// <summary>
        /// Any value other than EN falls back to Canadian French.
        /// </summary>
        private void OnSetupLanguageInteractionRequested(object sender, MvxValueEventArgs<Language> eventArgs)
        {
            Configuration config = Resources.Configuration;
            // For example, EN gives Locale.English, and every other value gives
            // Locale.CanadaFrench.
            Locale newLocale = eventArgs.Value == Language.EN ? Locale.English : Locale.CanadaFrench;
            config.Locale = newLocale;

            // The configuration is applied to the resources in place, on every API level.
            Resources.UpdateConfiguration(config, Resources.DisplayMetrics);

            // The Java default locale is changed as well, so Java APIs that read Locale.Default
            // follow the same language as the resources.
            Locale.Default = newLocale;
        }

        public override void OnBackPressed()
        {
            // Every back press is sent to CancelBtnClickCommand, and BackPressHandled is set
            // before that command runs.
            BackPressHandled = true;
            ViewModel.CancelBtnClickCommand.Execute();
        }
    }
}
