// Stand-in for the PhotoView binding (Chris Banes' zoomable image view): an image view that keeps its image; zooming does nothing.
using Android.Content;
using Android.Util;

namespace Com.Github.Chrisbanes.Photoview
{
    public class PhotoView : Android.Widget.ImageView
    {
        public PhotoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

namespace ImageViews.Photo
{
    /// <summary>The same view under the namespace of the library's older binding.</summary>
    public class PhotoView : Com.Github.Chrisbanes.Photoview.PhotoView
    {
        public PhotoView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
