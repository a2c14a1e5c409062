/*
 * Copies a bound string into a TextView's hint, one way from the view model.
 */
using System;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
	public class HintTextViewBinding : MvxAndroidTargetBinding
	{
		public override Type TargetType => typeof(string);

		public HintTextViewBinding(View view) : base(view)
		{
		}

		protected override void SetValueImpl(object target, object value)
		{
			// A null value fails the string check, so the previous hint remains; an empty string
			// does clear it.
			if (target is TextView && value is string)
				SetHintText((TextView)target, (string)value);
		}

		public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;


		void SetHintText(TextView target, string hintText)
		{
			if (hintText != null)
				target.Hint = hintText;
		}
	}
}
