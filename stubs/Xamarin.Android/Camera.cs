// Stand-in for Xamarin.Android's camera classes (Android.Hardware.Camera2, Android.Media.ImageReader, TextureView): the stand-in host has no camera, so CameraManager lists none and nothing is ever captured.
using System;

namespace Android.Hardware.Camera2
{
    public class CameraManager : Java.Lang.Object
    {
        public string[] GetCameraIdList() => Array.Empty<string>();

        /// <summary>
        /// Every call throws CameraAccessException and the callback is never invoked, unlike
        /// Android, which opens the camera asynchronously and reports through the callback.
        /// </summary>
        public void OpenCamera(string cameraId, CameraDevice.StateCallback callback, Android.OS.Handler handler) => throw new CameraAccessException();
    }

    public enum CameraTemplate
    {
        Preview = 1,
        StillCapture = 2,
    }

    public enum ControlAFTrigger
    {
        Idle = 0,
        Start = 1,
        Cancel = 2,
    }

    public enum ControlAEPrecaptureTrigger
    {
        Idle = 0,
        Start = 1,
    }

    public enum ControlAEMode
    {
        On = 1,
        OnAutoFlash = 2,
    }
}

namespace Android.Graphics
{
    public enum ImageFormatType
    {
        Jpeg = 256,
    }

    public class SurfaceTexture : Java.Lang.Object
    {
    }
}

namespace Android.Views
{
    public class Surface : Java.Lang.Object
    {
        public Surface(Android.Graphics.SurfaceTexture surfaceTexture)
        {
        }
    }

    /// <summary>Shows a camera preview on a device; here its surface texture is never drawn.</summary>
    public class TextureView : View
    {
        public TextureView(Android.Content.Context context) : base(context)
        {
        }

        public Android.Graphics.SurfaceTexture SurfaceTexture { get; } = new Android.Graphics.SurfaceTexture();
    }
}

namespace Android.Media
{
    public class ImageReader : Java.Lang.Object
    {
        private ImageReader()
        {
        }

        public static ImageReader NewInstance(int width, int height, Android.Graphics.ImageFormatType format, int maxImages) => new ImageReader();

        public Android.Views.Surface Surface { get; } = new Android.Views.Surface(null);

        public void SetOnImageAvailableListener(IOnImageAvailableListener listener, Android.OS.Handler handler)
        {
        }

        /// <summary>
        /// Always null here, unlike Android, which gives null only when no new image is waiting.
        /// </summary>
        public Image AcquireNextImage() => null;

        public void Close()
        {
        }

        public interface IOnImageAvailableListener
        {
            void OnImageAvailable(ImageReader reader);
        }
    }

    public abstract class Image : Java.Lang.Object
    {
        public abstract Plane[] GetPlanes();

        public abstract void Close();

        public abstract class Plane : Java.Lang.Object
        {
            public abstract Java.Nio.ByteBuffer Buffer { get; }
        }
    }
}

namespace Java.Nio
{
    public abstract class ByteBuffer : Java.Lang.Object
    {
        public abstract int Remaining();

        public abstract ByteBuffer Get(byte[] dst);
    }
}
