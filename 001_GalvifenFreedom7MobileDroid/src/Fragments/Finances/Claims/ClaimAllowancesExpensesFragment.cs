/*
 * Shows the allowances-and-expenses part of a claim in the navigation_home container of the main
 * screen. It titles the activity from the view model, binds a progress control's visibility to the
 * view model's busy flag, and adds a submit menu to the options menu.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    /// <summary>
    /// The fragment is placed in the navigation_home container of the MainDroidViewModel host, and
    /// the true argument adds it to the back stack.
    /// </summary>
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel),Resource.Id.navigation_home, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimAllowancesExpensesFragment")]
    public class ClaimAllowancesExpensesFragment : BaseFragment<ClaimDetailAllowancesExpensesViewModel>
    {
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;

            var ignored = base.OnCreateView(inflater, container, savedInstanceState);

            // The progress control is created with the activity as its context after the base view
            // exists. Its Visible property follows IsBusy only once Apply runs on the binding set.
            _bindableProgress = new BindableProgress(Activity);

            var set = this.CreateBindingSet<ClaimAllowancesExpensesFragment, ClaimDetailAllowancesExpensesViewModel>();
            set.Bind(_bindableProgress).For(p => p.Visible).To(vm => vm.IsBusy);

            set.Apply();

            return ignored;
        }

        protected override int FragmentId => Resource.Layout.view_fragment_claim_allowances_expenses;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_submit, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }
    }
}
