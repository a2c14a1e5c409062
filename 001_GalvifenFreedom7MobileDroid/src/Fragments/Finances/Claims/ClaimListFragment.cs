/*
 * Shows the claim list. After the base fragment inflates the layout, the pull-to-refresh control
 * is tied to the activity's app bar and the view model's service error is bound into the fragment.
 * Refresh is allowed only while the app bar is fully expanded, so a drag that moves the bar is not
 * taken as a refresh.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.View;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using Google.Android.Material.AppBar;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX;
using MvvmCross.Platforms.Android.Presenters.Attributes;


namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    /// <summary>
    /// Hosts the claims list, pushed onto the back stack as the claim screens opened from it are.
    /// </summary>
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.navigation_home, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimListFragment")]
    public class ClaimListFragment : BaseFragment<ClaimListViewModel>
    {

        protected override int FragmentId => Resource.Layout.claims_list_fragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetAdapter(view);


            SetBindings();

            return view;
        }

        /// <summary>
        /// These overrides only call the base and add no behaviour.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnStop()
        {
            base.OnStop();
        }
        
        /// <summary>
        /// Attaches no adapter; it only subscribes to the app bar's offset changes. An offset of 0
        /// means the bar is fully expanded, so refresh is enabled, and any other offset disables
        /// it. If the activity has no app bar, the control keeps its default state.
        /// </summary>
        private void SetAdapter(View view)
        {

            var swipeToRefresh = view.FindViewById<MvxSwipeRefreshLayout>(Resource.Id.swiperefresh);
            var appBar = Activity.FindViewById<AppBarLayout>(Resource.Id.app_bar);

            if (appBar != null)
            {
                appBar.OffsetChanged += (sender, args) =>
                {
                    swipeToRefresh.Enabled = args.VerticalOffset == 0;
                };
            }

        }

        private void SetBindings()
        {
            // The progress indicator is created for the activity before the binding set is
            // applied. ServiceError is bound in the default binding mode.
            _bindableProgress = new BindableProgress(Activity);
            var set = this.CreateBindingSet<ClaimListFragment, ClaimListViewModel>();
            set.Bind(this)
                .For(p => p.ServiceError)
                .To(vm => vm.ServiceError);
            set.Apply();
        }
    }
}
