using Android.Content;
using Android.Util;
using Android.Widget;

namespace Galvifen.Freedom7.Mobile.Droid.Activities.Communications
{
    /// <summary>
    /// A video view that keeps the video's aspect ratio across its width once the video's size
    /// is known.
    /// </summary>
    public class SmartVideoView : VideoView
    {
        public SmartVideoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetVideoSize(int width, int height)
        {
            if (width > 0 && height > 0 && Width > 0)
            {
                LayoutParameters.Height = Width * height / width;
                RequestLayout();
            }
        }
    }
}
