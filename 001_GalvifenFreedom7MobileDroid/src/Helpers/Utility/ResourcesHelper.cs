/*
 * Renders a drawable resource, such as a vector, into a new square ARGB_8888 bitmap.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using System;

namespace Galvifen.Freedom7.Mobile.Droid.Helpers.Utility
{
    public static class ResourcesHelper
    {
        public static Bitmap GetBitmapFromVectorDrawable(Context context, int drawableId, int width, int height)
        {
            Drawable drawable = ContextCompat.GetDrawable(context, drawableId);

            // Below API 21 the drawable is wrapped and mutated, so later changes affect this
            // instance rather than shared drawable state.
            if ((int)Build.VERSION.SdkInt < 21)
            {
                drawable = DrawableCompat.Wrap(drawable).Mutate();
            }

            // The side is the smaller dimension: width 48 and height 32 give a 32x32 bitmap, and
            // the drawable is stretched to fill it.
            int min = Math.Min(width, height);
            var bitmap = Bitmap.CreateBitmap(
                min, min, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            drawable.SetBounds(0, 0, canvas.Width, canvas.Height);
            drawable.Draw(canvas);
            
            return bitmap;
        }
    }

}
