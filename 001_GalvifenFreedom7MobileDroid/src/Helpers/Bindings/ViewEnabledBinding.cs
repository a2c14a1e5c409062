/*
 * Sets a view's Enabled flag from a bound bool, applied directly to the stored view by the
 * SetValue override.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
	public class ViewEnabledBinding : MvxAndroidTargetBinding
	{
		private readonly View _targetView;

		public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

		public override Type TargetType => _targetView is null ? typeof(View) : _targetView.GetType();
			
		public ViewEnabledBinding(View view) : base(view)
		{
			_targetView = view;
		}

		protected override void SetValueImpl(object target, object value)
		{
			if (!(target is View view))
				return;

			// The value must be a boxed bool; null or any other type makes the cast throw.
			view.Enabled = (bool)value;
		}

		public override void SetValue(object value)
		{
			if (_targetView != null)
			{
				_targetView.Enabled = (bool)value;
			}
		}

		/// <summary>
		/// Left empty, so no view event is watched and changes never flow back from the view.
		/// </summary>
		public override void SubscribeToEvents()
		{
		}

		protected override void Dispose(bool isDisposing)
		{
			base.Dispose(isDisposing);
		}
	}
}
