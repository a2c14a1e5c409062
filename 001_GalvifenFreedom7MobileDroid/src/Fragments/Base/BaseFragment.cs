/*
 * Provides shared behaviour for the app's MvvmCross fragments that are bound to a view model
 * reporting busy state and server errors. OnCreateView inflates the bound layout, wires the
 * toolbar into whichever host activity type matches, and can add a drawer toggle and a hidden
 * bottom sheet. SetBinding connects the view model's busy flag and error pairs to a progress
 * indicator and to the error properties here, whose setters open alert dialogs. OnCreate and
 * OnDestroy keep the view model listed in a static collection shared across fragments, and OnStop
 * clears its service error.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Xamarin.Essentials;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;

using Google.Android.Material.BottomSheet;

using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Helpers.Utility;

using Microsoft.AppCenter.Analytics;

using Android.Content;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;

using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.AppCompat;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes.ClaimFlow;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;

using Galvifen.Freedom7.Mobile.Droid.Activities.Login;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;

using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Base
{
	public abstract class BaseFragment<TViewModel> : MvxFragment<TViewModel>, IBackPressedListener where TViewModel : class, IMvxViewModel, IServerErrorModel, IMvxNotifyPropertyChanged
    {
        protected LinearLayout _moveInfo;
        protected BottomSheetBehavior _moveSheetBehavior;
        protected bool _isExpanded;
        KeyValuePair<string, string> _validationError;
        protected BindableProgress _bindableProgress;

        protected abstract int FragmentId { get; }
        protected Toolbar Toolbar { get; private set; }
        protected MvxActionBarDrawerToggle DrawerToggle { get; private set; }
        public bool BackPressHandled { get; set; }
        public MvvmCross.Localization.IMvxLanguageBinder TextSource => new MvvmCross.Localization.MvxLanguageBinder(null, null);
        protected bool ShowHamburgerMenu { get; set; } = false;
        protected bool ShowMoveInfo { get; set; } = false;

        protected BaseFragment()
        {
            // Retained fragments survive activity recreation, so fields such as Toolbar and
            // DrawerToggle persist, and OnCreate and OnDestroy are not called again across a
            // configuration change.
            RetainInstance = true;
        }

        public KeyValuePair<string, string> PopupValidationError
        {
            get { return _validationError; }
            // Every assignment opens a dialog unless the pair's Value is null or empty, even if
            // the Key is empty.
            set
            {
                _validationError = value;
                ShowError(value.Value);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // Replace removes every occurrence of "Fragment" from the type name, not only a
            // suffix, before the name is split for the event label.
            Analytics.TrackEvent("PageView: " + GetType().Name.Replace("Fragment", string.Empty).SplitPascalCase());

            View baseFragment;

            try
            {
                baseFragment = this.BindingInflate(FragmentId, null);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                this.BindingContext.DataContext = this.BindingContext.DataContext;
                baseFragment = this.BindingInflate(FragmentId, null);
            }

            Toolbar = baseFragment.FindViewById<Toolbar>(Resource.Id.toolbar);

            if (Toolbar != null)
            {
                // Resolved through dynamic, so member calls below are bound at run time and the
                // matched activity must expose SetSupportActionBar, SupportActionBar and, for the
                // hamburger case, DrawerLayout and HideSoftKeyboard.
                dynamic mainActivity = Activity as MainLoginActivity;

                if (mainActivity == null)
                {
                    mainActivity = Activity as Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard.MainActivity;
                }

                if (mainActivity == null)
                {
                    mainActivity = Activity as MainRegistrationActivity;
                }

                if (mainActivity == null)
                {
                    // Returning here skips the move-info setup and keyboard hiding for hosts of
                    // any other activity type.
                    return baseFragment;
                }

                mainActivity.SetSupportActionBar(Toolbar);
                var actionBar = mainActivity.SupportActionBar;

                if (actionBar != null)
                {
                    actionBar.SetDisplayHomeAsUpEnabled(true);
                }

                // Subclasses must set ShowHamburgerMenu and ShowMoveInfo before this method runs,
                // because they are read only here.
                if (ShowHamburgerMenu)
                {
                    DrawerToggle = new MvxActionBarDrawerToggle(this.Activity, mainActivity.DrawerLayout, Toolbar, Resource.String.navigation_drawer_open, Resource.String.navigation_drawer_close);
                    DrawerToggle.DrawerOpened += (sender, e) =>
                    {
                        mainActivity?.HideSoftKeyboard();
                    };

                    mainActivity.DrawerLayout.AddDrawerListener(DrawerToggle);
                }
                else
                {
                    mainActivity.SupportActionBar.SetHomeButtonEnabled(true);
                }
            }

            if (ShowMoveInfo)
            {
                SetUpMoveInfo(baseFragment);
            }

            HideKeyboard();

            return baseFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The same view model instance is removed in OnDestroy, so the shared list tracks
            // fragments from creation to destruction.
            ViewModelManager._openedViewModels.Add(ViewModel);
        }

        public override void OnDestroy()
        {
            ViewModelManager._openedViewModels.Remove(ViewModel);
            base.OnDestroy();
        }

        public override void OnStop()
        {
            base.OnStop();

            try
            {
                // The default pair has a null key and value, which the ServiceError setter
                // ignores, so clearing it never opens a dialog; failures are logged and swallowed.
                ViewModel.ServiceError = new KeyValuePair<string, string>();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("ServicesError-StopException: " + ex.Message);
            }
        }

        public virtual void OnBackPressed()
        {
            BackPressHandled = true;

            // For claim flow view models the press is always consumed, even while busy, when the
            // back command is skipped rather than queued.
            if (ViewModel is ClaimBaseViewModel viewModel)
            {
                if (!viewModel.IsBusy)
                {
                    viewModel.BackCommand?.Execute();
                }

                BackPressHandled = true;
                return;
            }

            // Any other view model leaves the press unhandled for the caller to process.
            BackPressHandled = false;
        }

        public KeyValuePair<string, string> ServiceError
        {
            get { return _serviceError; }
            set
            {
                _serviceError = value;
                
                // Both parts must be non-empty here, unlike PopupValidationError, which only needs
                // a message.
                if (!string.IsNullOrEmpty(_serviceError.Key) && !string.IsNullOrEmpty(_serviceError.Value))
                {
                    ShowError(_serviceError.Value);
                }
            }
        }

        protected MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<TTarget, TSource> SetBinding<TTarget, TSource>() where TTarget : BaseFragment<TViewModel> where TSource : BaseViewModel
        {
            // Each call replaces the stored progress indicator with a new one tied to the current
            // activity.
            _bindableProgress = new BindableProgress(Activity, null, false);

            var set = (this as TTarget).CreateBindingSet<TTarget, TSource>();
            
            set.Bind(_bindableProgress).For(p => p.Visible).To(vm => vm.IsBusy);

            set.Bind(this).For(p => p.PopupValidationError).To(vm => vm.PopupValidationError);
            set.Bind(this).For(p => p.ServiceError).To(vm => vm.ServiceError);

            // The caller adds its own bindings to the returned set and must apply it; nothing is
            // bound until then.
            return set;
        }

        private KeyValuePair<string, string> _serviceError;
        public void ShowError(string errorText)
        {
            if (string.IsNullOrEmpty(errorText) == false)
            {
                var alert = new AlertDialog.Builder(Activity);
                alert.SetMessage(errorText);
                // The empty handler only lets the button dismiss the dialog.
                alert.SetNegativeButton("Ok", (s, a) => { });

                var dialog = alert.Create();

                dialog.Show();
            }
        }

        public void ShowMessage(string message)
        {
            if (string.IsNullOrEmpty(message) == false)
            {
                var alert = new AlertDialog.Builder(Activity);
                alert.SetMessage(message);
                alert.SetNegativeButton("Ok", (s, a) => { });

                var dialog = alert.Create();

                dialog.Show();
            }
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // DrawerToggle exists only when a toolbar was found and the hamburger menu was
            // requested.
            if (Toolbar != null)
            {
                DrawerToggle?.OnConfigurationChanged(newConfig);
            }
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            if (Toolbar != null)
            {
                // Syncing after the activity exists lets the drawer indicator match whether the
                // drawer is open.
                DrawerToggle?.SyncState();
            }
        }

        public void OnMoveInfoChanged()
        {
            // Requires SetUpMoveInfo to have found the sheet, otherwise _moveSheetBehavior is
            // null; states other than expanded, collapsed or hidden, such as dragging or settling,
            // are left unchanged.
            if (_moveSheetBehavior.State == BottomSheetBehavior.StateExpanded)
            {
                _moveSheetBehavior.State = BottomSheetBehavior.StateCollapsed;
            }
            
            else if (_moveSheetBehavior.State == BottomSheetBehavior.StateCollapsed || _moveSheetBehavior.State == BottomSheetBehavior.StateHidden)
            {
                _moveSheetBehavior.State = BottomSheetBehavior.StateExpanded;
            }
        }

        private void SetUpMoveInfo(View view)
        {
            _moveInfo = view.FindViewById<LinearLayout>(Resource.Id.moveInfo);

            if (_moveInfo != null)
            {
                _moveSheetBehavior = BottomSheetBehavior.From(_moveInfo);

                // Hideable must be true for the hidden state to hold, and a zero peek height means
                // collapsing shows nothing of the sheet.
                _moveSheetBehavior.State = BottomSheetBehavior.StateHidden;
                _moveSheetBehavior.PeekHeight = 0;
                _moveSheetBehavior.Hideable = true;
            }
        }

        private void HideKeyboard()
        {
            var inputMethodManager = (Android.Views.InputMethods.InputMethodManager)Activity.GetSystemService(Context.InputMethodService);

            // The keyboard is hidden through the focused view's window token, so nothing happens
            // when no view has focus.
            if (Activity.CurrentFocus != null)
            {
                inputMethodManager.HideSoftInputFromWindow(Activity.CurrentFocus.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }

        protected void AddEmptyListMessage(View view, ListView listView, string resxResouceName)
        {
            var emptyViewLayout = view.FindViewById<LinearLayout>(Resource.Id.helpMessage);
            // The list shows this layout instead of rows whenever its adapter has no items; the
            // view must contain both helpMessage and helpMessageText.
            listView.EmptyView = emptyViewLayout;
            var emptyViewText = view.FindViewById<TextView>(Resource.Id.helpMessageText);
            // The text is looked up by resource name through a binder built anew with null
            // arguments on each access to TextSource.
            emptyViewText.Text = TextSource.GetText(resxResouceName);
        }
    }
}
