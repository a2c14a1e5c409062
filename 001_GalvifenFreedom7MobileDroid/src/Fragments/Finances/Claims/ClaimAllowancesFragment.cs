/*
 * Lists a claim's allowances in a vertical RecyclerView bound to the allowance view model, and
 * titles the activity before the view is built.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel),Resource.Id.navigation_home, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimAllowancesFragment")]
    public class ClaimAllowancesFragment : BaseFragment<ClaimDetailAllowanceViewModel>
    {
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;

            var ignored = base.OnCreateView(inflater, container, savedInstanceState);

            var recyclerView = ignored.FindViewById<MvxRecyclerView>(Resource.Id.recycler_view);
            // The layout manager is set only when the layout holds recycler_view, so a layout
            // without it still loads instead of failing.
            if (recyclerView != null)
            {
                // HasFixedSize tells the RecyclerView that its own size does not change with
                // adapter contents. LinearLayoutManager produces a vertical list by default.
                recyclerView.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(Activity);
                recyclerView.SetLayoutManager(layoutManager);
            }

            var set = this.SetBinding<ClaimAllowancesFragment, ClaimDetailAllowanceViewModel>();

            // Apply activates the set; no further bindings are declared on it here.
            set.Apply();

            return ignored;
        }

        protected override int FragmentId => Resource.Layout.view_fragment_claim_allowance;
    }
}
