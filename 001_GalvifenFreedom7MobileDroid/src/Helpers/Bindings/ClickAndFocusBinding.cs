using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Binding.Target;
using Plugin.CurrentActivity;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
	/// <summary>
	/// Custom binding to bind the click event of a clickableview to the click command of this view and also toggle the focus parameter of the clickable view <br/>
	/// The focus will can be used as a hack for clicking / opening the date picker because of issues with the android space key e.g.
	/// </summary>
	public class ClickAndFocusBinding : MvxAndroidTargetBinding
    {
        private View _datePickerInputContainer;
        private View _datePickerInputInnerBorder;
        private IMvxCommand _value;

        /// <summary>
        /// Found lazily by walking up from the bound view. If no ancestor has the id, null is
        /// cached and the search is repeated on every later access.
        /// </summary>
        protected View DatePickerInputContainer
        {
            get
            {
                if (_datePickerInputContainer == null)
                {                    
                    _datePickerInputContainer = FindParentRecursively(this.Target as View, Droid.Resource.Id.datepickerInputContainer);
                }

                return _datePickerInputContainer;
            }
        }

        /// <summary>
        /// Looked up inside the container, so it stays null whenever the container is not found.
        /// </summary>
        protected View DatePickerInputInnerBorder
        {
            get
            {
                if (_datePickerInputInnerBorder == null)
                {
                    _datePickerInputInnerBorder = DatePickerInputContainer?.FindViewById(Droid.Resource.Id.datepickerInputInnerBorder);
                }

                return _datePickerInputInnerBorder;
            }
        }

        /// <summary>
        /// Checks the starting view itself before its parents; the walk stops at the first ancestor
        /// that is not a View.
        /// </summary>
        protected View FindParentRecursively(View view, int targetId)
        {
            if (view?.Id == targetId)
            {
                return view;
            }

            if (!(view?.Parent is View parentView))
            {
                return null;
            }

            return FindParentRecursively(parentView, targetId);
        }

        /// <summary>
        /// Focus is granted only for the duration of this call. Turning FocusableInTouchMode on
        /// lets RequestFocus work after a touch, and turning it off again stops the view from
        /// taking focus on later taps.
        /// </summary>
        public void ToggleFocus(View view)
        {            
            if (view != null)
            {
                view.FocusableInTouchMode = true;
                try
                {
                    view.RequestFocus();
                }
                catch(Exception ex)
                {
                    // A focus failure is reported to App Center but does not stop the click from
                    // running its command.
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
                
                view.FocusableInTouchMode = false;
            }
        }

        public override Type TargetType => typeof(IMvxCommand);

        public ClickAndFocusBinding(View view) : base(view)
        {
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (target is View && value is IMvxCommand)
            {
            	_value = value as IMvxCommand;
                View theView = target as View;
				// Removing the handler before adding it keeps exactly one handler attached when
				// the command is rebound.
				theView.Click -= TheView_Click;
				theView.Click += TheView_Click;
			}
            
        }

        void TheView_Click(object sender, EventArgs e)
        {                        
            ToggleFocus(sender as View);                       

            // Set focus on date picker panel instead of on the day number => when setting focus on day number it will show the keyboard for a split second followed bz the Datepicker
            if (DatePickerInputContainer != null)
            {
                // Unsubscribing first keeps repeated clicks from stacking up duplicate focus
                // handlers.
                DatePickerInputContainer.FocusChange -= DatePickerInputContainer_FocusChange;
                DatePickerInputContainer.FocusChange += DatePickerInputContainer_FocusChange;
                ToggleFocus(DatePickerInputContainer);
            }                

            // The command runs only after focus has moved. A null command or one that cannot
            // execute is skipped.
            if (_value?.CanExecute() ?? false)
            {
                _value?.Execute();
            }
        }

        private void DatePickerInputContainer_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (DatePickerInputInnerBorder != null)
            {
                // The inner border's activated state mirrors the container's focus, so the border
                // highlights only while the container is focused.
                DatePickerInputInnerBorder.Activated = e.HasFocus;
            }
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        /// <summary>
        /// Detaches both event handlers so the views do not keep this binding alive after disposal.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            if (isDisposing)
            {
				if (this.Target is View)
				{
					View theView = this.Target as View;
					theView.Click -= TheView_Click;
				}

				if (DatePickerInputContainer != null)
                {
                    DatePickerInputContainer.FocusChange -= DatePickerInputContainer_FocusChange;
                }

                _value = null;
            }
        }
    }
}
