using Android.Net;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Camera
{
    /// <summary>
    /// A photo the camera screen took: where the file is and its size in bytes.
    /// </summary>
    public class CameraPhoto
    {
        public CameraPhoto(Uri uri, long size)
        {
            URI = uri;
            Size = size;
        }

        public Uri URI { get; }

        public long Size { get; }
    }
}
