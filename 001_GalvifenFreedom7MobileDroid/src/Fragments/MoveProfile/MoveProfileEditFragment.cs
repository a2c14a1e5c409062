/*
 * Edits a move profile in four tabs that match the read-only screen, each bound to a child view
 * model of MoveProfileEditViewModel. Save runs validation, redraws the tab icons so every invalid
 * section shows a red marker, and runs SaveBtnCommand only when everything is valid. The view
 * model can also ask for the icons to be redrawn: a one-way binding passes its
 * ClearValidationIconInteraction into the property setter, which subscribes to it. Unlike the
 * read-only screen, this screen applies the saved tab index while it builds the tabs.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.ViewPager.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Controls;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MoveProfile;
using Google.Android.Material.Tabs;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    /// <summary>
    /// Placed in nav_menu_fragment_container under the MainDroidViewModel host.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.nav_menu_fragment_container, true, int.MinValue, int.MinValue, int.MinValue, int.MinValue, int.MinValue, null, false, null, "", MvxPopBackStack.Inclusive, false)]
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveProfileEditFragment")]
    public class MoveProfileEditFragment : BaseFragment<MoveProfileEditViewModel>
    {
        private ViewPager _viewPager;
        private TabLayout _tabLayout;
        private int _selectedTabIndex;
        private List<MvxViewPagerFragmentInfo> _editFragments;
        /// <summary>
        /// Its Requested event is subscribed and unsubscribed only through the
        /// ClearValidationIconInteraction setter.
        /// </summary>
        private IMvxInteraction<bool> _clearValidationIconInteraction;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            ShowMoveInfo = true;
            Activity.Title = ViewModel.Title;
            InitializeFragments();
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            _viewPager = view.FindViewById<ViewPager>(Resource.Id.viewpager_edit);
            _tabLayout = view.FindViewById<TabLayout>(Resource.Id.tablayout_edit);
            // Used by SetUpTabs to open the pager on the tab that was last selected.
            _selectedTabIndex = ViewModel.SelectedTab;
            _bindableProgress = new BindableProgress(Activity, null, false);

            var set = this.CreateBindingSet<MoveProfileEditFragment, MoveProfileEditViewModel>();
            set.Bind(_bindableProgress).For(p => p.Visible).To(vm => vm.IsBusy);
            // Copies the view model's ServiceError onto this fragment's ServiceError property.
            set.Bind(this).For(v => v.ServiceError).To(vm => vm.ServiceError);
            // One-way, so each new interaction object from the view model reaches the setter,
            // which subscribes to it.
            set.Bind(this).For(v => v.ClearValidationIconInteraction).To(vm => vm.ClearValidationIconInteraction).OneWay();
            ((AppCompatActivity)(Activity as MainActivity)).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.close_btn_white);
            set.Apply();

            SetUpTabs(_editFragments);
            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_move_profile_edit;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.save_menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_btn_save:
                    // Validation runs first, and the icons are redrawn whatever the result. For
                    // example, if only family details is invalid, tab 1 turns red, the other tabs
                    // are cleared and nothing is saved.
                    var isValid = ViewModel.Validate();
                    // The selection is read from the TabLayout, not from the ViewPager.
                    _selectedTabIndex = _tabLayout.SelectedTabPosition;
                    SetUpTabIcons();
                    if (isValid)
                    {
                        ViewModel.SelectedTab = _selectedTabIndex;
                        ViewModel.SaveBtnCommand.Execute(ViewModel);
                    }
                    // After save handling, the event still goes on to the base class.
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void SetUpTabs(List<MvxViewPagerFragmentInfo> fragments)
        {
            if (_viewPager != null)
            {
                // IsLoading is raised for the whole adapter and tab setup and lowered once it is
                // done.
                ViewModel.IsLoading = true;
                _viewPager.Adapter = new MvxCachingFragmentStatePagerAdapter(Activity, ChildFragmentManager, fragments);
                // The page is selected before SetupWithViewPager, so the tab strip opens on the
                // same tab.
                _viewPager.CurrentItem = _selectedTabIndex;
                _tabLayout.TabMode = TabLayout.ModeScrollable;
                _tabLayout.SetupWithViewPager(_viewPager);
                ViewModel.IsLoading = false;
            }
        }
        /// <summary>
        /// Indexes 0 to 3 follow the page order in InitializeFragments, and each tab is flagged
        /// when its section's validity flag is false.
        /// </summary>
        private void SetUpTabIcons()
        {
            SetIcon(0, !ViewModel.IsBasicInfoValid);
            SetIcon(1, !ViewModel.IsFamilyDetailsValid);
            SetIcon(2, !ViewModel.IsMoveDetailsValid);
            SetIcon(3, !ViewModel.IsMiscellaneousValid);
        }

        /// <summary>
        /// A true hasErrors sets the red drawable and false clears the icon. Any exception, such as
        /// GetTabAt returning null for an index with no tab, is reported to App Center Crashes and
        /// the console and is not rethrown.
        /// </summary>
        private void SetIcon(int index, bool hasErrors)
        {
            try
            {
                if (hasErrors)
                {
                    _tabLayout.GetTabAt(index).SetIcon(Resource.Drawable.red);
                }
                else
                {
                    _tabLayout.GetTabAt(index).SetIcon((Drawable)null);
                }
            }
            catch (Exception ex)
            {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                System.Console.WriteLine("EXCEPTION:" + ex.Message);
            }
        }

        private void InitializeFragments()
        {
            // Order must match the indexes used in SetUpTabIcons; titles are upper-cased and each
            // page is bound to the existing child view model instance.
            _editFragments = new List<MvxViewPagerFragmentInfo>()
            {
                new MvxViewPagerFragmentInfo(ViewModel.BasicInfo.Title.ToUpper(), "", typeof(MoveProfileBasicInfoEditFragment), new MvxViewModelInstanceRequest(ViewModel.BasicInfo)),
                new MvxViewPagerFragmentInfo(ViewModel.FamilyDetails.Title.ToUpper(), "", typeof(MoveProfileFamilyDetailsEditFragment), new MvxViewModelInstanceRequest(ViewModel.FamilyDetails)),
                new MvxViewPagerFragmentInfo(ViewModel.MoveDetails.Title.ToUpper(), "", typeof(MoveProfileMoveDetailsEditFragment), new MvxViewModelInstanceRequest(ViewModel.MoveDetails)),
                new MvxViewPagerFragmentInfo(ViewModel.Miscellaneous.Title.ToUpper(), "", typeof(MoveProfileMiscellaneousEditFragment), new MvxViewModelInstanceRequest(ViewModel.Miscellaneous)),
            };
        }

        public IMvxInteraction<bool> ClearValidationIconInteraction
        {
            get => _clearValidationIconInteraction;
            set
            {
                // The handler is detached from the previous interaction so an old object no longer
                // triggers icon redraws.
                if (_clearValidationIconInteraction != null) _clearValidationIconInteraction.Requested -= OnInteractionRequested;
                _clearValidationIconInteraction = value;
                _clearValidationIconInteraction.Requested += OnInteractionRequested;
            }
        }

        /// <summary>
        /// The bool payload is ignored; all four icons are recomputed from the current validity
        /// flags.
        /// </summary>
        private void OnInteractionRequested(object sender, MvvmCross.Base.MvxValueEventArgs<bool> eventArgs)
        {
            SetUpTabIcons();
        }
    }
}
