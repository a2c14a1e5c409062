/*
 * Filter screen for the task list. Its toolbar offers submit and reset actions, which run the view
 * model's SubmitCommand and ResetFilterCommand. The title is taken from the view model, and the
 * layout is bound through SetBinding before the view is returned.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Tasks
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.tasks.TaskFilterFragment")]
    public class TaskFilterFragment : BaseFragment<TaskFilterViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The title comes from the view model before the view is built, so the view model must
            // already be attached.
            Activity.Title = ViewModel.Title;

            // Needed for Android to call OnCreateOptionsMenu and OnOptionsItemSelected.
            HasOptionsMenu = true;

            var view = base.OnCreateView(inflater, container, savedInstanceState);           

            this.SetBinding<TaskFilterFragment, TaskFilterViewModel>().Apply();

            return view;
        }
      
        protected override int FragmentId => Resource.Layout.fragment_task_filter;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.menu_task_filter, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Both actions pass the view model itself as the command parameter. Returning true
                // marks the tap as handled. Other item ids, such as home, fall through to the base
                // class.
                case Resource.Id.menu_submit:
                    ViewModel.SubmitCommand.Execute(this.ViewModel);
                    return true;
                case Resource.Id.menu_reset:
                    ViewModel.ResetFilterCommand.Execute(this.ViewModel);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }           
        }
    }
}
