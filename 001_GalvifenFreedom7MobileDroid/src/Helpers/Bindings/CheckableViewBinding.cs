/*
 * Two-way binding between a bool and the checked state of a checkable widget: the view model sets
 * Checked, and user toggles on a CompoundButton flow back through FireValueChanged.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
	/// <summary>
	/// Binds a ICheckable view like RadioButton/CheckBox/Switch to a bool boolean
	/// </summary>
	public class CheckableViewBinding : MvxAndroidTargetBinding
    {
		public override Type TargetType => typeof(bool);

		public CheckableViewBinding(ICheckable view) : base(view)
		{

		}

		protected override void SetValueImpl(object target, object value)
		{
			if (target is ICheckable && value is bool)
				((ICheckable)target).Checked = (bool)value;
		}

		public override void SubscribeToEvents()
		{
			// Only CompoundButton targets are subscribed to; other ICheckable views still accept
			// values but never report changes back.
			if (Target is CompoundButton button)
				button.CheckedChange += OnCheckedChange;
		}

		private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			FireValueChanged(e.IsChecked);
		}

		protected override void Dispose(bool isDisposing)
		{
			// The handler is removed before the base dispose, so the button keeps no reference to
			// a disposed binding.
			if (isDisposing && Target is CompoundButton button)
				button.CheckedChange -= OnCheckedChange;
			base.Dispose(isDisposing);
		}

		public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;
	}
}
