/*
 * Shows a searchable list of service areas. The layout's recycler gets a vertical linear layout
 * manager. The toolbar search field opens already expanded and prefilled with the current area,
 * and every change to its text is passed to the view model's filter. Each time the fragment
 * resumes, the view model reloads its data before the base resume runs.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using static Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Supplier.SearchAreaViewModel;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Supplier
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SearchAreaFragment")]
    public class SearchAreaFragment : BaseFragment<SearchAreaViewModel>
    {
        private SearchView _searchView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var result = base.OnCreateView(inflater, container, savedInstanceState);
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;

            var recycler = result.FindViewById<MvxRecyclerView>(Resource.Id.lvAreas);
            // The binding set has no explicit bindings before Apply, so only the layout's own
            // binding attributes are in effect.
            var bindingSet = this.SetBinding<SearchAreaFragment, SearchAreaViewModel>();
            bindingSet.Apply();

            // If the layout has no view with this id, the recycler keeps its default setup.
            if (recycler != null)
            {
                // HasFixedSize tells the recycler that content changes do not alter its own size,
                // which lets it skip some layout passes.
                recycler.HasFixedSize = true;
                var layoutManager = new LinearLayoutManager(base.Activity);
                recycler.SetLayoutManager(layoutManager);
            }

            return result;
        }

        protected override int FragmentId => Resource.Layout.fragment_search_area;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_search_areas, menu);
            var menuItem = menu.FindItem(Resource.Id.search_view);
            var actionView = MenuItemCompat.GetActionView(menuItem);
            _searchView = actionView.JavaCast<SearchView>();
            // Filtering runs on every keystroke, not only on submit, so the list narrows as the
            // user types.
            _searchView.QueryTextChange += (s, e) => ViewModel.Filter(e.NewText);
            // The action view is expanded first so the search field is visible when the query is
            // set. The false argument writes the text without submitting it. Because the change
            // handler is already attached, setting the query also applies the filter for the
            // current area.
            menuItem.ExpandActionView();
            _searchView.SetQuery(ViewModel.CurrentServiceArea, false);
            base.OnCreateOptionsMenu(menu, inflater);
        }
        public async override void OnResume()
        {
            // The base OnResume runs only after RefreshData completes.
            await ViewModel.RefreshData();
            base.OnResume();
        }

        public override void OnStop() => base.OnStop();
    }
}
