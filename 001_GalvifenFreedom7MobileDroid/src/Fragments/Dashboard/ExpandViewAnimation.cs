/*
 * Animates a view's height open from zero to a target height for ExpandView.
 */
using Android.Views;
using Android.Views.Animations;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Dashboard
{
    public class ExpandViewAnimation : Animation
    {
        private View _view;
        private int _targetHeight;

        public ExpandViewAnimation(View view, int targetHeight)
        {
           _view = view;
           _targetHeight = targetHeight;
        }

        protected override void ApplyTransformation(float interpolatedTime, Transformation t)
        {
            // Height grows in step with the interpolated time: a 400 px target at 0.25 gives 100
            // px. At exactly 1 it switches to WrapContent, so the view follows its content
            // afterward.
            _view.LayoutParameters.Height = interpolatedTime == 1
                    ? ViewGroup.LayoutParams.WrapContent
                    : (int)(_targetHeight * interpolatedTime);
            _view.RequestLayout();
        }

        public override bool WillChangeBounds()
        {
            return true;
        }
    }

}
