/*
 * Dims a view to 20% opacity when the bound bool is false and restores full opacity when it is
 * true.
 */
using System;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class CanExecuteAlphaBinding : MvxAndroidTargetBinding
    {
		public override Type TargetType => typeof(bool);

		public CanExecuteAlphaBinding(View view) : base(view)
		{
		}

		protected override void SetValueImpl(object target, object value)
		{
			if (target is View && value is bool)
				SetAlpha((View)target, (bool)value);
		}

		public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

		void SetAlpha(View target, bool canExecute)
		{
			// Only alpha changes; the enabled state is not touched, so taps still reach the view.
			if (canExecute)
				target.Alpha = 1;
			else
				target.Alpha = 0.2f;
		}
	}
}
