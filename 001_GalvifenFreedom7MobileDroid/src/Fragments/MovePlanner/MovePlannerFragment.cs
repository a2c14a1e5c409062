/*
 * Shows the move planner in the main activity's content_frame and on the back stack. Before the
 * base class builds the view, it sets the activity title and turns on the hamburger menu flag,
 * then applies the fragment's binding set.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.MovePlanner;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.MovePlanner
{
    /// <summary>
    /// The move planner's sections (tasks, travel, finances, suppliers, places of interest), whose
    /// entries open their screens through the view model's SelectCommand.
    /// </summary>
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.moveplanner.MovePlannerFragment")]
    public class MovePlannerFragment : BaseFragment<MovePlannerViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_move_planner;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            Activity.Title = ViewModel.Title;
            // Set ahead of base.OnCreateView, so anything the base class does with the flag while
            // building the view already sees true. The other fragments here leave it untouched.
            ShowHamburgerMenu = true;
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            this.SetBinding<MovePlannerFragment, MovePlannerViewModel>().Apply();
            return view;
        }
    }
}
