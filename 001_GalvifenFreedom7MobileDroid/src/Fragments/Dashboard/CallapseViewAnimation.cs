/*
 * Shrinks a view's height linearly from the given starting height to zero over the animation, then
 * sets it to Gone on the last frame so it no longer takes layout space.
 */
using Android.Views;
using Android.Views.Animations;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Dashboard
{
    public class CallapseViewAnimation : Animation
    {
        View _view;
        int _initialHeight;

        public CallapseViewAnimation(View view, int initialHeight)
        {
            _view = view;
            _initialHeight = initialHeight;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            if (interpolatedTime == 1)
            {
                _view.Visibility = ViewStates.Gone;
            }
            else
            {
                // Example: with initialHeight 200 at interpolatedTime 0.25 the height becomes 200
                // - 50 = 150; RequestLayout makes the parent remeasure for the new height.
                _view.LayoutParameters.Height = _initialHeight - (int)(_initialHeight * interpolatedTime);
                _view.RequestLayout();
            }
        }

        public override bool WillChangeBounds()
        {
            return true;
        }
    }
}
