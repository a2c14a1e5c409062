/*
 * Edit screen for a task. It shows a close icon as the up indicator and an update action in the
 * toolbar. The activity title follows the view model through a TitleInitialized subscription,
 * which lives from OnCreateView to OnDestroyView. The note and description fields scroll inside a
 * scrolling parent through a touch listener that holds back the parent's interception while a
 * finger is down.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Tasks;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Tasks
{
    [MvxFragmentPresentation(typeof(MainDroidViewModel), Resource.Id.content_frame, true)]
    [Register("galvifen.freedom7.mobile.droid.fragments.tasks.TaskEditFragment")]
    public class TaskEditFragment : BaseFragment<TaskEditViewModel>, View.IOnTouchListener
    {
        /// <summary>
        /// Kept in a field so OnDestroyView can remove the same delegate instance it added. A new
        /// lambda would not match, and the subscription would remain.
        /// </summary>
        private System.Action _titleInitialized;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {          
            HasOptionsMenu = true;
                    
            // Subscribed before base.OnCreateView, so a title raised while the view is being built
            // still reaches the activity.
            _titleInitialized = () =>
            {
                Activity.Title = ViewModel.Title;
            };
            this.ViewModel.TitleInitialized += _titleInitialized;

            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var notes = view.FindViewById<EditText>(Resource.Id.task_edit_note);
            if (notes != null)
            {
                // Only the two multi-line text fields get this listener. Either field may be
                // missing from the layout, which is why each lookup is null-checked.
                notes.SetOnTouchListener(this);
            }

            var description = view.FindViewById<EditText>(Resource.Id.task_edit_description);
            if (description != null)
            {
                description.SetOnTouchListener(this);
            }            

            this.SetBinding<TaskEditFragment, TaskEditViewModel>().Apply();

            ((MainActivity)this.Activity).SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.menu_close);        

            return view;
        }

        public override void OnDestroyView()
        {
            // Pairs with the subscription in OnCreateView. Each view lifetime adds exactly one
            // handler and removes it, so handlers do not build up across view recreations.
            ViewModel.TitleInitialized -= _titleInitialized;
            base.OnDestroyView();
        }

        protected override int FragmentId => Resource.Layout.fragment_task_edit;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The title is applied again when the menu is built, which covers menu rebuilds after
            // the view was created.
            Activity.Title = ViewModel.Title;
            inflater.Inflate(Resource.Menu.menu_task_edit, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_update:
                    ViewModel.UpdateTaskCommand.Execute(this.ViewModel);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
           
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // While a finger is down on a text field, the parent is asked not to steal the
            // gesture, so vertical drags scroll the text and not the surrounding container. On Up
            // the parent gets interception back.
            if (v.Id == Resource.Id.task_edit_note || v.Id == Resource.Id.task_edit_description)
            {               
                v.Parent.RequestDisallowInterceptTouchEvent(true);
                // Masking strips the pointer index bits, so a plain Up is recognised.
                switch (e.Action & MotionEventActions.Mask)
                {
                    case MotionEventActions.Up:
                        v.Parent.RequestDisallowInterceptTouchEvent(false);
                        break;
                }
            }

            // Returning false leaves the event unconsumed, so the EditText still handles it
            // normally for cursor placement and its own scrolling.
            return false;
        }
    }
}
