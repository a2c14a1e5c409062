/*
 * Document picker for an advance, shown as an expandable list in the main content frame with a
 * back-stack entry. After applying bindings, it moves the list view's template ids and items
 * source onto a CustomMvxExpandableListAdapter and attaches it. Each time the view model raises
 * "Documents", every group is expanded. The handler lives from OnCreateView to OnDestroy, and
 * submit runs ConfirmCommand with the view model as parameter.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Expenses;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.ComponentModel;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(
       typeof(MainDroidViewModel),
       Resource.Id.content_frame,
       AddToBackStack = true
   )]
    public class AdvanceSelectDocumentFragment : BaseFragment<AdvanceSelectDocumentViewModel>
    {
        /// <summary>
        /// Kept as a field so the property-changed handler can reach the list after OnCreateView
        /// returns.
        /// </summary>
        private MvxExpandableListView listView = null;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            ((MainActivity)Activity).SupportActionBar
                .SetHomeAsUpIndicator(Resource.Mipmap.ic_arrow_white_back);

            HasOptionsMenu = true;

            Activity.Title = ViewModel.Title;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            var set = this.SetBinding<AdvanceSelectDocumentFragment, AdvanceSelectDocumentViewModel>();
            set.Apply();

            listView = view.FindViewById<MvxExpandableListView>(Resource.Id.list_categories);
            var adapter = new CustomMvxExpandableListAdapter(this.Context, (MvvmCross.Platforms.Android.Binding.BindingContext.IMvxAndroidBindingContext)this.BindingContext);
            // The custom adapter copies the template ids and items source the list view holds at
            // this moment, then replaces the list's adapter.
            adapter.ItemTemplateId = listView.ItemTemplateId;
            adapter.GroupTemplateId = listView.GroupTemplateId;
            adapter.ItemsSource = listView.ItemsSource;
            listView.SetAdapter(adapter);

            return view;
        }

        void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Documents":
                    // The group count is read from the adapter at event time. With 3 groups,
                    // ExpandGroup runs for 0, 1 and 2; with none, the loop does nothing.
                    int groupCount = listView.ExpandableListAdapter.GroupCount;
                    for (int i = 0; i < groupCount; i++)
                    {
                        listView.ExpandGroup(i);
                    }
                    break;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribing here rather than in OnStop keeps the handler attached through stop and
            // start for as long as the fragment exists.
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }


        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.cancel_submit, menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.submit:
                    ((ICommand)ViewModel.ConfirmCommand).Execute(ViewModel);
                    break;
            }
            // Every id, matched or not, is reported as handled.
            return true;
        }


        protected override int FragmentId { get { return Resource.Layout.fragment_advance_select_documents; } }

    }

}
