/*
 * Edit form for an advance, presented in the main content frame with a back-stack entry. It swaps
 * in a back-arrow up indicator, applies bindings, and sets the title when the view model raises
 * "DataLoaded". That handler is attached in OnCreateView and removed in OnStop. The submit menu
 * item runs SaveCommand. The prve_id text field gets a touch listener that keeps its parent from
 * taking over the gesture while the field is being touched.
 */
using Android.Runtime;
using Android.Views;
using Galvifen.Freedom7.Mobile.Droid.Activities.Dashboard;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Base;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Finances.Advances;
using Galvifen.Freedom7.Mobile.ViewModels.ViewModels.Main.Droid;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Java.Interop;
using System;
using Android.Widget;
using System.ComponentModel;
using Android.Views.InputMethods;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Finances.Advances
{
    [MvxFragmentPresentation(
        typeof(MainDroidViewModel),
        Resource.Id.content_frame,
        AddToBackStack = true
        )]

    public class AdvanceEditFragment : BaseFragment<AdvanceEditViewModel>, View.IOnTouchListener
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            HasOptionsMenu = true;

            ((MainActivity)Activity).SupportActionBar
                .SetHomeAsUpIndicator(Resource.Mipmap.ic_arrow_white_back);

            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            var set = this.SetBinding<AdvanceEditFragment, AdvanceEditViewModel>();
            set.Apply();

            var prveId = view.FindViewById<EditText>(Resource.Id.prve_id);
            // The listener is attached only when the layout contains this field.
            if (prveId != null)
                prveId.SetOnTouchListener(this);

            return view;
        }

        public override void OnStop()
        {
            base.OnStop();
            ViewModel.PropertyChanged -= ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "DataLoaded":
                    // The title is taken after loading rather than at creation, so it shows the
                    // value the view model holds once its data arrives.
                    Activity.Title = ViewModel.Title;
                    break;
            }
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
                    // Only submit is acted on; any other item, Home included, just falls through
                    // and is reported as handled.
                    ViewModel.SaveCommand.Execute();
                    break;
            }
            return true;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            if (v.Id == Resource.Id.prve_id)
            {
                // Every touch on the field asks its parent to stop intercepting, and the Up action
                // clears that request again. Masking strips the pointer-index bits, so only the
                // action code is compared.
                v.Parent.RequestDisallowInterceptTouchEvent(true);
                switch (e.Action & MotionEventActions.Mask)
                {
                    case MotionEventActions.Up:
                        v.Parent.RequestDisallowInterceptTouchEvent(false);
                        break;
                }
            }
            // Returning false leaves the event unconsumed, so the EditText still handles it
            // itself.
            return false;
        }

        protected override int FragmentId { get { return Resource.Layout.fragment_advance_edit; } }
    }
}
