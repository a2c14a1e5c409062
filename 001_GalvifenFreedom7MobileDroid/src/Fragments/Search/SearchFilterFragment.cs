/*
 * Shows the search category filter screen in the activity that hosts MainDroidViewModel and gives
 * it a save action in the toolbar. OnCreateView enables the options menu, sets the title and swaps
 * the up indicator on MainActivity's action bar for the hamburger drawable. Choosing the save item
 * runs the view model's SaveCommand with the view model as its parameter.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.SearchCategories;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Search
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.supplier.SearchFilterFragment")]
    public class SearchFilterFragment : BaseFragment<SearchCategoriesViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Required for Android to call OnCreateOptionsMenu on this fragment; without it the
            // save item is never shown.
            HasOptionsMenu = true;
            Activity.Title = ViewModel.Title;
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // The fragment relies on being hosted by MainActivity; under another host the as cast
            // yields null and the next line throws.
            var mainActivity = Activity as MainActivity;
            mainActivity.SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.hamburger);
           

            var set = this.SetBinding<SearchFilterFragment, SearchCategoriesViewModel>();
            set.Apply();
            
            
            return view;
        }

        protected override int FragmentId => Resource.Layout.fragment_search_filters;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.search_filter_menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.actionSave:
                    ViewModel.SaveCommand.Execute(ViewModel);
                    // Returning true marks the tap as handled, so other items fall through to the
                    // base implementation.
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
