/*
 * Multi-select list of expense categories for an advance. It builds a vertical list with a
 * SelectedRecyclerViewAdapter over cell_expandable_item and enables the options menu. The title is
 * set when the view model raises "DataLoaded"; that handler is attached in OnCreateView and
 * removed in OnStop. Submit gathers the selected items' ExpenseCategoryModel values and passes
 * them to SubmitCommand, while Home runs CancelCommand.
 */
using Android.Runtime;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Adapters.DynamicField;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Android.Graphics;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Binding.BindingContext;


namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(
        typeof(MainDroidViewModel),
        Resource.Id.content_frame,
        AddToBackStack = true
        )]
    public class AdvanceSelectCategoriesFragment : BaseFragment<AdvanceSelectCategoriesViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var layoutManager = new LinearLayoutManager(Activity);
            // Used without a null check, so the layout must contain list_fields_recyclerview.
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.list_fields_recyclerview);
            recyclerView.SetLayoutManager(layoutManager);

            // The adapter is built on the host activity's binding context, so the host must be
            // MainActivity or the cast throws.
            recyclerView.Adapter = new SelectedRecyclerViewAdapter((IMvxAndroidBindingContext)((MainActivity)Activity).BindingContext, Resource.Layout.cell_expandable_item, true);
            HasOptionsMenu = true;

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;
            var set = this.SetBinding<AdvanceSelectCategoriesFragment, AdvanceSelectCategoriesViewModel>();
            set.Apply();
            return view;
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Until this event arrives, the activity keeps whatever title it had before.
                case "DataLoaded":
                    OnDataLoaded();
                    break;
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            // Pairs with the subscription in OnCreateView, so the handler does not outlive the
            // visible fragment.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void OnDataLoaded()
        {
            Activity.Title = ViewModel.Title;
        }

        protected override int FragmentId { get { return Resource.Layout.fragment_byCategory_select_list; } }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.cancel_submit, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    ((ICommand)ViewModel.CancelCommand).Execute(ViewModel);
                    break;
                case Resource.Id.submit:
                    // Example: if Items has three entries and the first and third are selected,
                    // the list holds those two models in list order. If nothing is selected, an
                    // empty list is still passed to the command.
                    var selectedItems = ViewModel.Items.Where(s => s.IsSelected).Select(s => s.ExpenseCategoryModel).ToList();
                    ((IMvxCommand<List<ExpenseCategoryModel>>)ViewModel.SubmitCommand).Execute(selectedItems);
                    break;
            }
            // Every id, matched or not, is reported as handled.
            return true;

        }
    }

}
