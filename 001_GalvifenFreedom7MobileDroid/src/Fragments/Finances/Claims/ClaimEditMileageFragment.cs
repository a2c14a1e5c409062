/*
 * Edits or views a mileage claim, choosing an editable or read-only layout from IsEditable and
 * showing the submit menu only when editable. The view model's Interaction is bound one-way into
 * the fragment, and its setter subscribes to the Requested event. Each request moves focus to the
 * miles total layout. The fragment also renders the view model's RatesLookupLink as HTML in a
 * TextView with tappable links.
 */
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using Plugin.CurrentActivity;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel), Resource.Id.navigation_home, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimEditMileageFragment")]
    public class ClaimEditMileageFragment : BaseFragment<ClaimEditMileageViewModel>
    {
        private LinearLayout _mileageTotalLayout;
        private IMvxInteraction<bool> _interaction;

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = ViewModel.IsEditable;

            Activity.Title = ViewModel.Title;

            var ignored = base.OnCreateView(inflater, container, savedInstanceState);


            // The layout is stored before the bindings are applied so that the interaction handler
            // can reach it. FindViewById leaves it null if the layout lacks miles_total_layout.
            _mileageTotalLayout = ignored.FindViewById<LinearLayout>(Resource.Id.miles_total_layout);


            var set = this.SetBinding<ClaimEditMileageFragment, ClaimEditMileageViewModel>();
            set.Bind(this).For(v => v.Interaction).To(viewModel => viewModel.Interaction).OneWay();

            set.Apply();


            var mileageLink = ignored.FindViewById<TextView>(Resource.Id.freedom7_mileage);
            if (mileageLink != null)
            {
                // The two-argument FromHtml, with flag 0 for legacy mode, exists from API 24 (N).
                // Older versions use the one-argument overload, which is deprecated on newer ones.
                mileageLink.TextFormatted = Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N
                    ? Html.FromHtml(ViewModel.RatesLookupLink, 0)
                    : Html.FromHtml(ViewModel.RatesLookupLink);

                // LinkMovementMethod makes the links in the HTML text respond to taps instead of
                // rendering as inert text.
                mileageLink.MovementMethod = LinkMovementMethod.Instance;
            }


            return ignored;
        }

        protected override int FragmentId => ViewModel.IsEditable ?
            Resource.Layout.view_fragment_edit_mileage : Resource.Layout.view_fragment_edit_mileage_read_only;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_submit, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.navigation_submit:
                    ViewModel.SaveCommand.Execute(ViewModel);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public IMvxInteraction<bool> Interaction
        {
            get => _interaction;
            set
            {
                // Unsubscribing the previous interaction first means only the current one can
                // trigger the handler, and a rebinding does not leave two subscriptions.
                if (_interaction != null)
                    _interaction.Requested -= OnInteractionRequested;
                _interaction = value;
                _interaction.Requested += OnInteractionRequested;
            }
        }

        private void OnInteractionRequested(object sender, MvvmCross.Base.MvxValueEventArgs<bool> eventArgs)
        {
            // The bool carried by the request is never read; any request only moves focus.
            // Exceptions raised while requesting focus are reported to App Center Crashes instead
            // of propagating.
            try
            {
                _mileageTotalLayout.RequestFocus();
            }
            catch (Exception e)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
        }
    }
}
