/*
 * Drives a paged form screen bound to PraViewModel. The title follows the current page, a progress
 * view follows IsBusy, and the page items appear in a recycler view whose adapter shares the
 * activity's binding context. Two interactions from the view model are subscribed through property
 * setters: one hides the soft keyboard and one switches the UI locale. Up navigation appears only
 * past page 1, and Home sends the view model back. The options menu saves a draft, signs out or
 * opens the profile, and its titles are localized. Leaving the screen takes two back presses
 * within two seconds.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters.PRA;
using Galvifen.Freedom7.Mobile.Droid.Activities.Common;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.PRA;
using Google.Android.Material.Snackbar;
using Google.Android.Material.TextField;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.PRA
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateHidden)]
    public class PraActivity : BaseActivity<PraViewModel>
    {
        MvxRecyclerView _recyclerView;
        RecyclerView.LayoutManager _layoutManager;
        protected BindableProgress _bindableProgress;
        /// <summary>
        /// Time of day, in milliseconds, of the last back press; zero until the first press.
        /// </summary>
        long lastTimePressed = 0;
        /// <summary>
        /// Window in milliseconds within which a second back press closes the activity.
        /// </summary>
        int TIME_INTERVAL = 2000;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Up navigation starts hidden; the PropertyChanged handler below shows it once the
            // page number differs from 1.
            SupportActionBar.SetDisplayHomeAsUpEnabled(false);
            SupportActionBar.SetHomeButtonEnabled(false);

            var set = this.CreateBindingSet<PraActivity, PraViewModel>();

            set.Bind(this)
                .For(p => p.Title)
                .To(vm => vm.CurrentPage.Title);

            // Kept in a field so the progress view that the binding shows and hides for IsBusy
            // stays referenced.
            _bindableProgress = new BindableProgress(this);
            set.Bind(_bindableProgress)
                .For(p => p.Visible)
                .To(vm => vm.IsBusy);

            // These OneWay bindings hand the view model's interaction objects to the property
            // setters below, which subscribe to their Requested events.
            set.Bind(this)
                .For(v => v.HideKeyboardInteraction)
                .To(vm => vm.HideKeyboardInteraction)
                .OneWay();

            set.Bind(this)
                .For(v => v.SetUpLanguageInteraction)
                .To(vm => vm.SetUpLanguageInteraction)
                .OneWay();

            set.Apply();

            SetAdapter();

            // Page 1 hides up navigation and any other page, e.g. page 2, shows it, so Home can
            // call ViewModel.GoBack.
            ViewModel.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName is nameof(ViewModel.CurrentPage))
                {
                    if (ViewModel.CurrentPage.Number != 1)
                    {
                        SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                        SupportActionBar.SetHomeButtonEnabled(true);
                    }
                    else
                    {
                        SupportActionBar.SetDisplayHomeAsUpEnabled(false);
                        SupportActionBar.SetHomeButtonEnabled(false);
                    }
                }
            };

            // Makes Android rebuild the options menu, which runs OnPrepareOptionsMenu again to set
            // the localized titles.
            InvalidateOptionsMenu();
        }

        private void SetAdapter()
        {
            _recyclerView = FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);
            _layoutManager = new LinearLayoutManager(this);
            _recyclerView.SetLayoutManager(_layoutManager);
            // The adapter gets this activity's binding context, so item bindings resolve against
            // the same PraViewModel.
            var adapter = new PraRecyclerViewAdapter((IMvxAndroidBindingContext)BindingContext);
            _recyclerView.Adapter = adapter;
        }

        /// <summary>
        /// Gives the base activity the layout resource id for this screen.
        /// </summary>
        protected override int FragmentId => Resource.Layout.ActivityPraContainer;

        private IMvxInteraction<bool> _hideKeyboardInteraction;
        public IMvxInteraction<bool> HideKeyboardInteraction
        {
            get { return this._hideKeyboardInteraction; }
            // Unsubscribes from the previous interaction before subscribing to the new one, so
            // each request reaches this activity once.
            set
            {
                if (this._hideKeyboardInteraction != null)
                {
                    this._hideKeyboardInteraction.Requested -= OnHideKeyboradInteractionRequested;
                }

                this._hideKeyboardInteraction = value;
                this._hideKeyboardInteraction.Requested += OnHideKeyboradInteractionRequested;
            }
        }

        private IMvxInteraction<Services.DTO.Language.Language> _setUpLanguageInteraction;
        public IMvxInteraction<Services.DTO.Language.Language> SetUpLanguageInteraction
        {
            get { return this._setUpLanguageInteraction; }
            set
            {
                if (this._setUpLanguageInteraction != null)
                {
                    this._setUpLanguageInteraction.Requested -= OnSetupLanguageInteractionRequested;
                }

                this._setUpLanguageInteraction = value;
                this._setUpLanguageInteraction.Requested += OnSetupLanguageInteractionRequested;
            }
        }

        private void OnHideKeyboradInteractionRequested(object sender, MvxValueEventArgs<bool> eventArgs)
        {
            Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(InputMethodService);
            // With no focused view there is no window token, and the request is ignored.
            if (CurrentFocus != null)
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
        }

        private void OnSetupLanguageInteractionRequested(object sender, MvxValueEventArgs<Services.DTO.Language.Language> eventArgs)
        {
            var config = Resources.Configuration;
            // EN maps to English; every other language value maps to Canadian French.
            var locale = eventArgs.Value == Services.DTO.Language.Language.EN ? Java.Util.Locale.English : Java.Util.Locale.CanadaFrench;

            config.Locale = locale;
            // The configuration is applied to the resources in place, on every API level.
            Resources.UpdateConfiguration(config, Resources.DisplayMetrics);
            // Also sets the default locale, so default-locale formatting matches the resources.
            Java.Util.Locale.Default = locale;
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Titles come from OnPrepareOptionsMenu rather than from the menu resource.
            MenuInflater.Inflate(Resource.Menu.SaveSubmitMenu, menu);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:

                    ViewModel.GoBack();

                    break;
                case Resource.Id.menu_profile_savebtn:

                    // Waits for SendDraft to finish before going on, so ServiceSucceeded below
                    // reflects this call.
                    Task.Run(async () => await ViewModel.SendDraft()).Wait();

                    if (ViewModel.ServiceSucceeded)
                    {
                        View contextView = FindViewById(Resource.Id.CoordinatorLayout);
                        // The font tag makes the snackbar text white; the snackbar is anchored to
                        // the CoordinatorLayout view.
                        ISpanned spanned = Html.FromHtml("<font color=\"#ffffff\">" + ViewModel.SaveDraftLabel + "</font>");
                        Google.Android.Material.Snackbar.Snackbar
                            .Make(contextView, spanned, BaseTransientBottomBar.LengthLong)
                            .Show();
                    }

                    break;
                case Resource.Id.menu_profile_signout:
                    // Both commands receive the view model itself as their parameter.
                    ViewModel.SignOutCommand.Execute(ViewModel);

                    break;
                case Resource.Id.menu_profile_navigate_to_profile:
                    ViewModel.NavigateToUserProfileCommand.Execute(ViewModel);

                    break;
            }

            // Reports every item as handled, including ids not matched above.
            return true;
        }

        public override bool OnPrepareOptionsMenu(IMenu menu)
        {
            // Titles are looked up by key through the view model's TextSource, so they follow the
            // current language after each menu invalidation.
            var profileMenuItem = menu.FindItem(Resource.Id.menu_profile_navigate_to_profile);
            profileMenuItem.SetTitle(ViewModel.TextSource.GetText("PROFILE_HEADER"));

            var signOutMenuItem = menu.FindItem(Resource.Id.menu_profile_signout);
            signOutMenuItem.SetTitle(ViewModel.TextSource.GetText("PROFILE_SIGNOUTBTN"));

            var saveMenuItem = menu.FindItem(Resource.Id.menu_profile_savebtn);
            saveMenuItem.SetTitle(ViewModel.TextSource.GetText("MOVEPROFILE_SAVEBTN"));

            return base.OnPrepareOptionsMenu(menu);
        }

        public override void OnBackPressed()
        {
            // Compares time-of-day milliseconds: a last press at 36000000 and a new one at
            // 36001500 give 1500 < 2000, so the activity closes; a gap of 2000 or more shows the
            // toast instead.
            if ((DateTime.Now.TimeOfDay.TotalMilliseconds - lastTimePressed) < TIME_INTERVAL)
                base.OnBackPressed(); // double tap
            else
                Android.Widget.Toast.MakeText(this, "Please click BACK again to exit", Android.Widget.ToastLength.Short).Show();
            // Set after both branches, so every press restarts the two-second window.
            lastTimePressed = (int)DateTime.Now.TimeOfDay.TotalMilliseconds;
        }
    }
}
