/*
 * Lists the detail rows of an advance's remaining estimate. After inflating the layout it sets the
 * title from the view model and applies bindings. It then gives the recycler view a vertical
 * layout manager and an adapter built on the host activity's binding context.
 */
using Android.Runtime;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(
        typeof(MainDroidViewModel),
        Resource.Id.content_frame,
        AddToBackStack = true
        )]

    public class AdvanceRemainingEstimateDetailFragment : BaseFragment<AdvanceRemainingEstimateDetailViewModel>
    {
        /// <summary>
        /// Holds the recycler view found in OnCreateView and is reassigned every time the view is
        /// created.
        /// </summary>
        private MvxRecyclerView _dynamicFieldsRecyclerView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            Activity.Title = ViewModel.Title;
            var set = this.SetBinding<AdvanceRemainingEstimateDetailFragment, AdvanceRemainingEstimateDetailViewModel>();
            set.Apply();

            var layoutManager = new LinearLayoutManager(Activity);

            _dynamicFieldsRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.advance_details_recyclerview);
            // No null check is made here, so the layout must contain advance_details_recyclerview;
            // otherwise a NullReferenceException is thrown.
            _dynamicFieldsRecyclerView.SetLayoutManager(layoutManager);
            // The adapter takes the MainActivity binding context, so the host must be MainActivity
            // or the cast throws.
            _dynamicFieldsRecyclerView.Adapter = new AdvancesEstimateDetailsRecyclerViewAdapter((IMvxAndroidBindingContext)((MainActivity)Activity).BindingContext);

            return view;
        }

        protected override int FragmentId { get { return Resource.Layout.fragment_advance_remaining_estimate_detail; } }

    }
}
