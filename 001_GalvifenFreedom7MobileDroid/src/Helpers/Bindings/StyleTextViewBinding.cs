/*
 * Applies a font to a TextView from a bound asset path string, loading each Typeface once and
 * reusing it from a static cache.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using Android.Content.Res;
using Android.Graphics;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Bindings
{
    public class StyleTextViewBinding : MvxAndroidTargetBinding
    {
        private readonly TextView _textView;
        /// <summary>
        /// Shared by every instance and keyed by value.ToString(), so two views bound to the same
        /// path get the same Typeface object.
        /// </summary>
        private static readonly Dictionary<string, Typeface> fonts = new Dictionary<string, Typeface>();

        public StyleTextViewBinding(TextView textView) : base(textView)
        {
            _textView = textView;
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (target is null || value is null)
                return;

            // Example: the first value with a given path misses the cache, is loaded from the
            // assets with CreateFromAsset and stored; later values with that path skip the load.
            Typeface typeface = fonts.ContainsKey(value.ToString()) ? fonts[value.ToString()] : null;
            if (typeface == null)
            {
                typeface = Typeface.CreateFromAsset(_textView.Context.Assets, value.ToString());
                fonts.Add(value.ToString(), typeface);
            }
            
            _textView.Typeface = typeface;
        }

        public override Type TargetType => typeof(string);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
    }
}
