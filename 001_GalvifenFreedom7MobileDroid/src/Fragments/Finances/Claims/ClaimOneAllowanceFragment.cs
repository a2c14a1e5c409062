/*
 * Shows an allowance claim either as an editable form or as read-only details, depending on the
 * view model's IsEditable flag. That flag chooses the layout and decides whether the done menu and
 * the custom up arrow appear. A rates lookup link from the view model is rendered as HTML with
 * tappable links, and Done runs the view model's save command.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimOneAllowanceFragment")]
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.content_frame,
        AddToBackStack = true)]
    public class ClaimOneAllowanceFragment : BaseFragment<ClaimDetailOneAllowanceViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Set before the base inflates the view; the menu is offered only when the claim is
            // editable.
            HasOptionsMenu = ViewModel.IsEditable;
            Activity.Title = ViewModel.Title;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var bindings = this.SetBinding<ClaimOneAllowanceFragment, ClaimDetailOneAllowanceViewModel>();
            bindings.Apply();

            if (ViewModel.IsEditable)
            {
                (Activity as MainActivity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.right_arrow_outline);
            }

            var textView = view.FindViewById<TextView>(Resource.Id.lblRatesLookup);


            // From API 24 the overload with flags is used in legacy mode. Older versions have only
            // the single-argument overload.
            textView.TextFormatted = (int)Android.OS.Build.VERSION.SdkInt >= 24
                ? Html.FromHtml(ViewModel.RatesLookupLink, FromHtmlOptions.ModeLegacy)
                : Html.FromHtml(ViewModel.RatesLookupLink);
            // Without this, links in the HTML would render but would not respond to taps.
            textView.MovementMethod = LinkMovementMethod.Instance;
            return view;
        }

        /// <summary>
        /// Read when the base inflates the view, so IsEditable must be known before OnCreateView.
        /// True selects the submit layout, and false selects the details layout.
        /// </summary>
        protected override int FragmentId => ViewModel.IsEditable ? Resource.Layout.claims_one_allowance_submit : Resource.Layout.claims_one_allowance_details;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.done_action, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var id = item.ItemId;

            if (id == Resource.Id.actionDone)
            {
                // The view model itself is the command parameter; returning true marks the menu
                // item as handled.
                ViewModel.SaveCommand.Execute(ViewModel);
                return true;
            }

            return base.OnOptionsItemSelected(item);

        }
    }

}
