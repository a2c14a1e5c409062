/*
 * Shows a single claim with two RecyclerViews: one of dynamic expense fields served by an
 * ExpenseDetailsRecyclerViewAdapter, and one of plain fields. The view model's ExpenseCategoryId
 * is bound one-way into CategoryId, whose setter resizes the dynamic list. The options menu offers
 * delete and edit according to CanEditOrDelete and CanEdit. A PropertyChanged handler, attached in
 * OnCreateView and detached in OnDestroyView, keeps that menu current. OnCreateView must assign
 * the dynamic list before the bindings are applied, because the setter reads it.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Claimes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Plugin.CurrentActivity;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Claims
{
    [MvxFragmentPresentation(typeof(ViewModels.ViewModels.Main.Droid.MainDroidViewModel),Resource.Id.navigation_home, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.claims.ClaimDetailFragment")]
    public class ClaimDetailFragment : BaseFragment<ClaimDetailViewModel>
    {
        /// <summary>
        /// The handler is held so that OnDestroyView can remove the exact delegate instance added
        /// in OnCreateView; a fresh lambda would not match.
        /// </summary>
        private System.ComponentModel.PropertyChangedEventHandler _viewModelPropertyChanged;
        private MvxRecyclerView _dynamicFieldsRecyclerView;
        private int _categoryId;

        public int CategoryId
        {
            get => _categoryId;
            // The binding calls this setter, first when the set is applied and then on each
            // ExpenseCategoryId change. It edits the height on the dynamic list's existing layout
            // parameters and assigns them back so the view lays out again. For example, 13 gives a
            // fixed height of 1800 pixels, and 5 gives WrapContent.
            set
            {
                _categoryId = value;
                var existingLayoutParams = _dynamicFieldsRecyclerView.LayoutParameters;
                if(_categoryId == 13)
                {
                    existingLayoutParams.Height = 1800;
                }
                else
                {
                    existingLayoutParams.Height = ViewGroup.LayoutParams.WrapContent;
                }

                _dynamicFieldsRecyclerView.LayoutParameters = existingLayoutParams;
            }
        }

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;

            var ignored = base.OnCreateView(inflater, container, savedInstanceState);

            var linearLayoutManager = new LinearLayoutManager(Activity);
            // This lookup has no null check, so the layout must contain
            // dynamic_fields_recycler_view. The field must also be set before Apply, because the
            // CategoryId setter dereferences it.
            _dynamicFieldsRecyclerView = ignored.FindViewById<MvxRecyclerView>(Resource.Id.dynamic_fields_recycler_view);
            _dynamicFieldsRecyclerView.SetLayoutManager(linearLayoutManager);

            // The host activity is cast to MainActivity to reach its binding context. If the
            // fragment were hosted by another activity type, this cast would throw
            // InvalidCastException.
            _dynamicFieldsRecyclerView.Adapter = new ExpenseDetailsRecyclerViewAdapter((IMvxAndroidBindingContext)((MainActivity)Activity).BindingContext);
            var recyclerView = ignored.FindViewById<MvxRecyclerView>(Resource.Id.fields_recycler_view);
            if (recyclerView != null)
            {
                recyclerView.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(Activity);
                recyclerView.SetLayoutManager(layoutManager);
            }

            var set = this.SetBinding<ClaimDetailFragment, ClaimDetailViewModel>();
            // OneWay means values flow only from the view model to the fragment; setting
            // CategoryId elsewhere is not written back.
            set.Bind(this).For(v => v.CategoryId).To(vm => vm.ExpenseCategoryId).OneWay();
            set.Apply();

            // Delete depends on CanEditOrDelete, so the menu is rebuilt whenever that flag
            // changes. The handler is added on every view creation and removed in OnDestroyView.
            _viewModelPropertyChanged = (s, e) =>
            {
                if (e.PropertyName == nameof(ClaimDetailViewModel.CanEditOrDelete))
                {
                    CrossCurrentActivity.Current.Activity.InvalidateOptionsMenu();
                }
            };
            ViewModel.PropertyChanged += _viewModelPropertyChanged;

            return ignored;
        }

        public override void OnDestroyView()
        {
            ViewModel.PropertyChanged -= _viewModelPropertyChanged;
            base.OnDestroyView();
        }

        protected override int FragmentId => Resource.Layout.view_fragment_claim_detail;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The two checks are independent, so the menu can hold delete, edit, both or neither.
            // Both flags are re-read each time the menu is invalidated.
            if (ViewModel.CanEditOrDelete)
            {
                inflater.Inflate(Resource.Menu.menu_delete, menu);
            }

            if (ViewModel.CanEdit)
            {
                inflater.Inflate(Resource.Menu.menu_edit, menu);
            }

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(global::Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.navigation_add:
                    // The navigation_add item runs EditCommand and navigation_delete runs
                    // DeleteClaimCommand. Each command receives the view model as its parameter
                    // and consumes the click.
                    ViewModel.EditCommand.Execute(ViewModel);
                    return true;
                case Resource.Id.navigation_delete:
                    ViewModel.DeleteClaimCommand.Execute(ViewModel);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
