/*
 * Shows the add-move step inside the main screen's content frame. The Up arrow is replaced by a
 * close icon, and a save menu is added whose next item drives the view model. OnCreateView sets
 * the activity title and the options-menu flag, lets the base inflate the layout named by
 * FragmentId, swaps the Up icon, and applies a binding set that holds no bindings. The menu
 * overrides then send a tap on goNext to RightNavigationClickCommand.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.Utility;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Authentication;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Windows.Input;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Move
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
    [Register("galvifen.freedom7.mobile.droid.fragments.move.AddMoveFragment")]
    public class AddMoveFragment : BaseFragment<AddMoveViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The AddMoveViewModel is read as a RegisterMoveViewModel to get the title it shows.
            Activity.Title = ((RegisterMoveViewModel)ViewModel).Title;

            // Without this flag Android never calls OnCreateOptionsMenu, so the save menu would
            // not appear.
            HasOptionsMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);

            ((MainActivity)Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_close);

            var set = this.SetBinding<AddMoveFragment, AddMoveViewModel>();
            set.Apply();


            return view;
        }

        protected override int FragmentId => Resource.Layout.AddMoveFragment;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.save_step, menu);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.goNext:
                    // goNext is the item added from save_step. The view model itself is the
                    // command parameter, and returning true marks the tap as handled.
                    ICommand command = ((BottomNavigationViewModel)ViewModel).RightNavigationClickCommand;

                    command.Execute(ViewModel);

                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
