/*
 * Shows a claims summary in the same layout the claim list uses. Pull-to-refresh is enabled only
 * while the activity's app bar is fully expanded, and the view model's service error is bound into
 * the fragment.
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
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimsSummaryFragment")]
    public class ClaimsSummaryFragment : BaseFragment<ClaimsSummaryViewModel>
    {
        /// <summary>
        /// Reuses the claim list layout, so the swipe-refresh id looked up below must exist in it.
        /// </summary>
        protected override int FragmentId => Resource.Layout.claims_list_fragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetAdapter(view);


            SetBindings();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnStop()
        {
            base.OnStop();
        }
        
        /// <summary>
        /// Sets no adapter; it enables refresh only at app bar offset 0, the fully expanded state.
        /// Without an app bar the refresh control keeps its default state.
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
            // Creates the progress indicator for the activity, then binds ServiceError in the
            // default mode.
            _bindableProgress = new BindableProgress(Activity);
            var set = this.CreateBindingSet<ClaimsSummaryFragment, ClaimsSummaryViewModel>();
            set.Bind(this)
                .For(p => p.ServiceError)
                .To(vm => vm.ServiceError);
            set.Apply();
        }
    }
}
