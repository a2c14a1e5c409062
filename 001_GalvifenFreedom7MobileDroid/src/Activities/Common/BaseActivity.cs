/*
 * Base MvvmCross activity for screens whose view model derives from BaseViewModel. On creation it
 * logs an App Center page-view event named after the class, inflates the layout given by the
 * subclass's FragmentId, listens for ServiceError changes to show a toast, shows any existing
 * error once, then sets up the toolbar. The listener delegate is kept so OnDestroy can detach it.
 * A toolbar Home tap runs back navigation.
 */
using System.ComponentModel;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Galvifen.Freedom7.Mobile.Droid.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.Extensions;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using static Android.Widget.Toast;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.Common
{
    /// <summary>
    /// Base Activity 
    /// </summary>
    public abstract class BaseActivity<TViewModel> : MvxActivity<TViewModel> where TViewModel : BaseViewModel
    {
        #region ABSTRACT METHODS
        /// <summary>
        /// Fragment Identifier.
        /// </summary>
        protected abstract int FragmentId { get; }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Toolbar
        /// </summary>
        protected Toolbar Toolbar { get; private set; }

        /// <summary>
        /// Kept in a field because only this same delegate instance can be removed in OnDestroy; an
        /// equal new lambda would not match.
        /// </summary>
        private PropertyChangedEventHandler _propertyChangedHandler;
        #endregion

        #region FORMS METHODS
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Runs before anything below reads ViewModel.
            base.OnCreate(savedInstanceState);

            // Track Page Analytics
            var analyticsId = GetType().Name.Replace(PageCustomAttribute.CLASS_SUFFIX, string.Empty).SplitPascalCase();
            // Replace strips every "Activity" in the name, not just the suffix:
            // "ActivityLogActivity" becomes "Log" before splitting.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("PageView: " + analyticsId);

            // Set Content
            SetContentView(FragmentId);

            // Set Events
            _propertyChangedHandler = (s, e) =>
            {
                // Other property changes are ignored.
                if (e.PropertyName == nameof(ViewModel.ServiceError))
                {
                    ShowError();
                }
            };
            // Subscribed before the initial ShowError call, so an error set later still produces a
            // toast.
            ViewModel.PropertyChanged += _propertyChangedHandler;

            // Set Default ViewState
            ShowError();

            // Toolbar
            SetUpActionBar();
        }

        protected override void OnDestroy()
        {
            if (ViewModel != null)
            {
                // If OnCreate never subscribed, the field is null and removing a null handler does
                // nothing.
                ViewModel.PropertyChanged -= _propertyChangedHandler;
            }

            base.OnDestroy();
        }
        #endregion

        #region EVENTS
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // The up arrow behaves like the device back button, then still falls through
                    // to the base handler.
                    OnBackPressed();
                    break;
            }

            return base.OnOptionsItemSelected(item);
        }
        #endregion

        #region METHODS
        private void SetUpActionBar()
        {
            // Layouts without navigation_toolbar get no support action bar, and Toolbar stays null
            // for subclasses.
            Toolbar = FindViewById<Toolbar>(Resource.Id.navigation_toolbar);

            if (Toolbar != null)
            {
                // Show Toolbar
                SetSupportActionBar(Toolbar);

                // Show Home Button
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
            }
        }
        private void ShowError()
        {
            // Reacts to a ServiceError change but decides by ServiceSucceeded; a null error value
            // still shows an empty toast.
            if (!ViewModel.ServiceSucceeded)
            {
                MakeText(this, ViewModel.ServiceError.Value ?? "", Android.Widget.ToastLength.Long).Show();
            }
        }
        #endregion
    }
}
