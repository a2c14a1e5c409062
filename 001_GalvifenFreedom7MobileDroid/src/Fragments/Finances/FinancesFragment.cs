/*
 * Hosts the finances area as a tabbed pager of six child screens: budget, advances, receipts,
 * claims, payment history and final statement. Each tab is handed an existing child view model
 * taken from FinancesViewModel, so the pages work on the parent's instances rather than new ones.
 * The fragment also adds a move-info action to the toolbar and sets the activity title from the
 * view model on creation and again on every resume.
 */
using System.Collections.Generic;
using Android.Views;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Budget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.FinalStatement;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.PaymentHistory;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Receipts;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Google.Android.Material.Tabs;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using AndroidX.Fragment.App;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.FinancesFragment")]
    public class FinancesFragment : BaseFragment<FinancesViewModel>
    {
        private ViewPager _viewPager;
        private TabLayout _tabLayout;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // HasOptionsMenu must be true for the framework to call OnCreateOptionsMenu and
            // OnOptionsItemSelected on this fragment.
            HasOptionsMenu = true;
            ShowMoveInfo = true;
            ShowHamburgerMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            SetUpTabs(view);

            var activity = Activity as Activity;
            activity.Title = ViewModel.Title;

            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_finances;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.move_info_menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        /// <summary>
        /// Returns true for the move-info item to mark it handled; any other item falls through to
        /// the base class.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_move_info:
                    OnMoveInfoChanged();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// The title is set again here because other screens shown in the same activity, such as
        /// the receipt screens, overwrite it with their own title.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();

            var activity = Activity as Activity;
            activity.Title = ViewModel.Title;
        }

        private void SetUpTabs(View view)
        {
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabs);

            if (_viewPager != null)
            {
                // Tab order follows this list. Titles are localised text upper-cased, and each
                // MvxViewModelInstanceRequest hands the pager an already-built child view model.
                var fragments = new List<MvxViewPagerFragmentInfo>
                {
                    new MvxViewPagerFragmentInfo(ViewModel.TextSource.GetText("FINANCESCOMMON_BUDGETSEC").ToUpper(), "", typeof(MyBudgetFragment), new MvxViewModelInstanceRequest(ViewModel.MyBudget)),
                    new MvxViewPagerFragmentInfo(ViewModel.TextSource.GetText("FINANCESCOMMON_ADVANCESSEC").ToUpper(), "", typeof(AdvanceListFragment), new MvxViewModelInstanceRequest(ViewModel.Advances)),
                    new MvxViewPagerFragmentInfo(ViewModel.TextSource.GetText("FINANCESCOMMON_RECEIPTSSEC").ToUpper(), "", typeof(ReceiptListFragment), new MvxViewModelInstanceRequest(ViewModel.Receipts)),
                    new MvxViewPagerFragmentInfo(ViewModel.TextSource.GetText("FINANCESCOMMON_CLAIMSSEC").ToUpper(), "", typeof(ClaimsSummaryFragment), new MvxViewModelInstanceRequest(ViewModel.Claims)),
                    new MvxViewPagerFragmentInfo(ViewModel.TextSource.GetText("PAYMENT_HISTORY").ToUpper(), "", typeof(PaymentHistoryFragment), new MvxViewModelInstanceRequest(ViewModel.Payments)),
					new MvxViewPagerFragmentInfo(ViewModel.TextSource.GetText("FSA_TITLE").ToUpper(), "", typeof(FinalStatementFragment), new MvxViewModelInstanceRequest(ViewModel.FinalStatement)),
                };

                // ChildFragmentManager is used because the page fragments are nested inside this
                // fragment rather than in the activity.
                _viewPager.Adapter =
                    new MvxCachingFragmentStatePagerAdapter(Activity as Context, ChildFragmentManager, fragments);
            }

            // Scrollable mode lets the six titles run past the screen width instead of being
            // squeezed. SetupWithViewPager builds one tab per adapter page using the titles given
            // above.
            _tabLayout.TabMode = TabLayout.ModeScrollable;
            _tabLayout.SetupWithViewPager(_viewPager);
        }
    }
}
