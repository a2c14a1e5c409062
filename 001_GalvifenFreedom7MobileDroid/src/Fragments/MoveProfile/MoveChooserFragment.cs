/*
 * Shows a vertical recycler list inside the main content frame and offers an add item in the
 * action bar. OnCreateView sets the menu flag and a localized title, lets the base inflate the
 * layout named by FragmentId, then gives the recycler view a linear layout manager and a
 * MoveChooserRecyclerViewAdapter. That adapter is built with this fragment's binding context. The
 * menu's goNext item runs the view model's AddBtnClickCommand.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Galvifen.Freedom7.Mobile.Droid.Adapters.MoveChooser;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MoveProfile
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel),
        Resource.Id.content_frame,
        true,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        int.MinValue,
        null, false, null, "",
        MvvmCross.Platforms.Android.Presenters.Attributes.MvxPopBackStack.Inclusive, false)]
    [Register("galvifen.freedom7.mobile.droid.fragments.moveprofile.MoveChooserFragment")]
    public class MoveChooserFragment : BaseFragment<MoveChooserViewModel>
    {
        public MvxRecyclerView _recyclerView;
        private RecyclerView.LayoutManager _layoutManager;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            HasOptionsMenu = true;

            // The title text comes from the view model's text source under the _MOBILE_SELECTMOVE
            // key.
            Activity.Title = ViewModel.TextSource.GetText("_MOBILE_SELECTMOVE");

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The MoveChooserFragment layout must contain the recyclerView id, as the following
            // calls use the result without a null check.
            var recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerView);

            _layoutManager = new LinearLayoutManager(Context);

            // LinearLayoutManager with only a context lays rows out vertically.
            recyclerView.SetLayoutManager(_layoutManager);
            var adapter = new MoveChooserRecyclerViewAdapter(BindingContext);

            recyclerView.Adapter = adapter;

            return view;
        }

        protected override int FragmentId => Resource.Layout.MoveChooserFragment;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.add_step, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.goNext:
                    // goNext here is the item added from add_step. The fragment itself is passed
                    // as the command parameter, and true marks the tap as handled.
                    ICommand command = ViewModel.AddBtnClickCommand;

                    command.Execute(this);

                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
