/*
 * Shows budget details as a vertical list fed by a MyBudgetInfoRecyclerViewAdapter that uses the
 * main activity's binding context, and sets the activity title from the view model when the view
 * is created. The screen is presented in the main view model's navigation host and added to the
 * back stack.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;

using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Budget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Galvifen.Freedom7.Mobile.Droid.Adapters.Finances;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Budget
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.navigationHost, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.finances.budget.MyBudgetInfoFragment")]
    public class MyBudgetInfoFragment : BaseFragment<MyBudgetInfoViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_my_budget_info;

        private MvxRecyclerView _recycler;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            Activity.Title = ViewModel.Title;
            
            this.SetBinding<MyBudgetInfoFragment, MyBudgetInfoViewModel>()
                .Apply();

            var layoutManager = new LinearLayoutManager(Activity);
            _recycler = view.FindViewById<MvxRecyclerView>(Resource.Id.recycler);
            _recycler.SetLayoutManager(layoutManager);
            // The adapter takes MainActivity's binding context, so this fragment must be hosted by
            // MainActivity or the cast throws an InvalidCastException.
            _recycler.Adapter = new MyBudgetInfoRecyclerViewAdapter(((MainActivity)Activity).BindingContext);

            return view;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // Reuses the save toolbar menu of the budget filter screen.
            inflater.Inflate(Resource.Menu.my_save_toolbar_menu, menu);
        }
    }
}
