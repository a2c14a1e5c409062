/*
 * Sets up the advance list screen once the base class has inflated the layout. It gives the list a
 * vertical linear layout and ties pull-to-refresh to the position of the host activity's app bar.
 * It also binds the view model's ServiceError to the fragment.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using MvvmCross.DroidX.RecyclerView;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Android.OS;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.AppBar;


namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances
{
    public class AdvanceListFragment : BaseFragment<AdvanceListViewModel>
    {

        protected override int FragmentId => Resource.Layout.fragment_advance_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {


            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.advance_list_recyclerview);

            if (recyclerView != null)
            {
                // Tells the RecyclerView that changes to its items never change its own size, so
                // it does not have to re-measure itself on each update.
                recyclerView.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(Activity);
                recyclerView.SetLayoutManager(layoutManager);

            }

            var swipeToRefresh = view.FindViewById<MvvmCross.DroidX.MvxSwipeRefreshLayout>(Resource.Id.manualSwipeToRefreshLayout);

            var appbar = Activity.FindViewById<AppBarLayout>(Resource.Id.appbarlayout);

            if (appbar != null)
            {
                // Pull-to-refresh is enabled only while the app bar sits at vertical offset 0. At
                // any other offset, for example -40 mid-collapse, a downward drag is not taken as
                // a refresh.
                appbar.OffsetChanged += (sender, args) =>
                {
                    swipeToRefresh.Enabled = args.VerticalOffset == 0;
                };
            }

            SetBindings();

            return view;


        }

        private void SetBindings()
        {
           // Runs after the view exists and creates the progress control on the host activity.
           _bindableProgress = new BindableProgress(Activity);

            var set = this.CreateBindingSet<AdvanceListFragment, AdvanceListViewModel>();

            // Lets the fragment react whenever the view model reports a service error.
            set.Bind(this).For(p => p.ServiceError).To(vm => vm.ServiceError);

            set.Apply();
        }

    }
}
