/*
 * Drives the search screen. A toolbar SearchView sends queries to SearchViewModel, and the results
 * appear in a vertical MvxRecyclerView. The view model's DownloadfileInteraction is bound one way
 * to DownloadFileInteraction, whose setter attaches OnInteractionRequested. When that interaction
 * is raised, the handler builds a document URL from the move and file ids and passes it to
 * FileSystemHelper. Submitting a query runs DoSearch, collapsing the search item runs an empty
 * search, and the filter item runs FilterCommand.
 */
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Search;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Search;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.ViewModels;
using System;
using System.Linq.Expressions;
using Xamarin.Essentials;
using Activity = Android.App.Activity;
using Environment = System.Environment;
using AndroidX.SwipeRefreshLayout.Widget;
using MvvmCross.ViewModels;
using MvvmCross.Base;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Platforms.Android.Views;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Search
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SearchFragment")]
    public class SearchFragment : BaseFragment<SearchViewModel>, MenuItemCompat.IOnActionExpandListener
    {
        private SearchView _searchView;
        private MvxRecyclerView _searchResultRecyclerView;
        private IMvxInteraction<DocumentInfo> _downloadFileInteraction;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;
            ShowHamburgerMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(Activity);
            

            _searchResultRecyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.SearchResultsRecyclerView);
            _searchResultRecyclerView.SetLayoutManager(linearLayoutManager);
            // Hard cast: the adapter needs the binding context of the hosting MainActivity, and
            // any other host throws InvalidCastException here.
            _searchResultRecyclerView.Adapter = new SearchRecyclerViewAdapter(((Activities.Dashboard.MainActivity)Activity).BindingContext);

            var set = this.SetBinding<SearchFragment, SearchViewModel>();
            // One-way binding copies each new interaction object from the view model into the
            // property below, which is what attaches the download handler.
            set.Bind(this).For(v => v.DownloadFileInteraction).To(vm => vm.DownloadfileInteraction).OneWay();
            set.Apply();
            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_search;

        public IMvxInteraction<DocumentInfo> DownloadFileInteraction
        {
            get { return _downloadFileInteraction; }
            set
            {
                // Detaching from the previous interaction stops a replaced object from still
                // triggering downloads and keeps the handler from being attached twice.
                if (_downloadFileInteraction != null)
                {
                    _downloadFileInteraction.Requested -= OnInteractionRequested;
                }

                _downloadFileInteraction = value;
                _downloadFileInteraction.Requested += OnInteractionRequested;
            }
        }



        private void OnInteractionRequested(object sender, MvxValueEventArgs<DocumentInfo> eventArgs)
        {

           // The event value carries the ids that form the download URL and the file name, which
           // is passed on together with the activity and view model.
           var downloadLink = UrlConstants.Document(eventArgs.Value.MoveId, eventArgs.Value.FileId);
           FileSystemHelper.DownloadFile(downloadLink, eventArgs.Value.FileName, this.Activity, ViewModel);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.search_menu, menu);

            var menuItem = menu.FindItem(Resource.Id.action_search);

            var searchView = MenuItemCompat.GetActionView(menuItem);
            MenuItemCompat.SetOnActionExpandListener(menuItem, this);

            // JavaCast converts the Java action view returned by the menu item into the bound
            // SearchView type.
            _searchView = searchView.JavaCast<SearchView>();

            _searchView.QueryTextSubmit += async (s, e) =>
            {
                await ViewModel.DoSearch(e.Query);
                _searchView.ClearFocus();
                e.Handled = true;
            };

            // Restores an existing search string, for example when the menu is rebuilt, by
            // expanding the item and setting the text with submit false, so no second search runs.
            if (!string.IsNullOrEmpty(ViewModel.SearchString))
            {
                menuItem.ExpandActionView();
                _searchView.SetQuery(ViewModel.SearchString, false);
                _searchView.ClearFocus();
            }

            _searchView.QueryHint = ViewModel.Title;

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.action_filter:
                    ViewModel.FilterCommand.Execute(ViewModel);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public bool OnMenuItemActionCollapse(IMenuItem item)
        {
            // Collapsing the field runs a search for an empty string and blocks until it
            // completes; returning true lets the collapse go ahead.
            ViewModel.DoSearch("").Wait();

            return true;
        }

        public bool OnMenuItemActionExpand(IMenuItem item)
        {
            return true;
        }
    }
}
