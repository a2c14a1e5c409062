/*
 * Shows a read-only move profile as four swipeable tabs: basic info, family details, move details
 * and miscellaneous. InitializeFragments builds one page descriptor per section, each bound to the
 * child view model that the parent view model already holds, and SetUpTabs turns that list into a
 * ViewPager with a scrollable TabLayout. The current tab is kept in _selectedTabIndex, which
 * starts from ViewModel.SelectedTab, is saved on pause and restored on resume. Tapping edit copies
 * the visible tab back to the view model before the edit command runs. A progress indicator is
 * bound to IsLoading.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using AndroidX.ViewPager.Widget;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    /// <summary>
    /// Placed in nav_menu_fragment_container under the MainDroidViewModel host.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.nav_menu_fragment_container, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, null, false, null, "", MvxPopBackStack.Inclusive, false)]
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileDetailsFragment")]
    public class MoveProfileDetailsFragment : BaseFragment<MoveProfileReadViewModel>
    {
        private ViewPager _viewPager;
        private TabLayout _tabLayout;
        /// <summary>
        /// Tab to reopen on resume; written on pause and when edit is tapped.
        /// </summary>
        private int _selectedTabIndex;
        /// <summary>
        /// Page order here fixes tab order, from index 0 (basic info) to index 3 (miscellaneous).
        /// </summary>
        private List<MvxViewPagerFragmentInfo> _fragments;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            HasOptionsMenu = true;
            ShowMoveInfo = true;
            // The page list must exist before SetUpTabs runs at the end of this method.
            InitializeFragments();
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // The view returned by the base must contain viewpager and tablayout; if viewpager is
            // absent, SetUpTabs skips tab setup.
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tablayout);
            // Only seeds the index; the pager is moved to it in OnResume, not here.
            _selectedTabIndex = ViewModel.SelectedTab;
            _bindableProgress = new BindableProgress(Activity, null, false);

            var set = this.CreateBindingSet<MoveProfileDetailsFragment, MoveProfileReadViewModel>();
            set.Bind(_bindableProgress).For(p => p.Visible).To(vm => vm.IsLoading);
            set.Apply();

            SetUpTabs(_fragments);
            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_move_profile_details;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // Only menu_btn_move_info and menu_btn_edit from this menu are handled below.
            int menuId = Resource.Menu.edit_dialog;
            inflater.Inflate(menuId, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_btn_move_info:
                    OnMoveInfoChanged();
                    return true;
                case Resource.Id.menu_btn_edit:
                    // Records the visible page on the view model before the command runs, so the
                    // chosen tab is kept when editing starts.
                    _selectedTabIndex = _viewPager.CurrentItem;
                    ViewModel.SelectedTab = _selectedTabIndex;
                    ViewModel.EditBtnCommand.Execute(ViewModel);
                    return true;
            }
            // Other items, such as the home button, go to the base class.
            return base.OnOptionsItemSelected(item);
        }

        private void SetUpTabs(List<MvxViewPagerFragmentInfo> fragments)
        {
            if (_viewPager != null)
            {
                // The adapter creates the page fragments as children of this fragment through
                // ChildFragmentManager.
                _viewPager.Adapter = new MvxCachingFragmentStatePagerAdapter(Activity, ChildFragmentManager, fragments);
                _tabLayout.TabMode = TabLayout.ModeScrollable;
                // One tab is created per adapter page and titled from it, so four upper-cased tabs
                // appear.
                _tabLayout.SetupWithViewPager(_viewPager);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs after base.OnResume; for example, pausing on tab 2 and resuming selects tab 2
            // again.
            _viewPager.CurrentItem = _selectedTabIndex;
        }

        public override void OnPause()
        {
            base.OnPause();
            // Captures the page the user left so OnResume can return to it.
            _selectedTabIndex = _viewPager.CurrentItem;
        }

        private void InitializeFragments()
        {
            // Titles are upper-cased, e.g. "Family Details" becomes "FAMILY DETAILS";
            // MvxViewModelInstanceRequest hands each page the existing child view model instead of
            // building a new one.
            _fragments = new List<MvxViewPagerFragmentInfo>()
            {
                new MvxViewPagerFragmentInfo(ViewModel.BasicInfo.Title.ToUpper(), "", typeof(MoveProfileBasicInfoFragment), new MvxViewModelInstanceRequest(ViewModel.BasicInfo)),
                new MvxViewPagerFragmentInfo(ViewModel.FamilyDetails.Title.ToUpper(), "", typeof(MoveProfileFamilyDetailsFragment), new MvxViewModelInstanceRequest(ViewModel.FamilyDetails)),
                new MvxViewPagerFragmentInfo(ViewModel.MoveDetails.Title.ToUpper(), "", typeof(MoveProfileMoveDetailsFragment), new MvxViewModelInstanceRequest(ViewModel.MoveDetails)),
                new MvxViewPagerFragmentInfo(ViewModel.Miscellaneous.Title.ToUpper(), "", typeof(MoveProfileMiscellaneousFragment), new MvxViewModelInstanceRequest(ViewModel.Miscellaneous)),
            };
        }
    }
}
