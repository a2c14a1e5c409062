/*
 * Runs a Camera2 still capture as a small state machine. OnResume opens the first listed camera
 * with a 1920×1080 JPEG ImageReader; the listener classes are given this fragment and reach its
 * public fields and methods. A shutter tap starts LockFocus; RunPrecaptureSequence,
 * CaptureStillPicture and UnlockFocus move mState on and back to preview. The JPEG reaches
 * ImageAvailableListener, is written to mFile and reported on the UI thread, and OnPause closes
 * everything under mCameraOpenCloseLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Galvifen.Freedom7.Mobile.Droid.Fragments.Camera.Listeners;
using Galvifen.Freedom7.Mobile.Droid.Helpers;
using File = Java.IO.File;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Camera
{
    /// <summary>
    /// Takes a photo with the device's camera: a preview, then focus and exposure are locked
    /// (see CameraCaptureListener) and a JPEG still is saved and handed to PhotoTakenCallback.
    /// Without a camera it says so and asks to be closed.
    /// </summary>
    public class CameraFragment : Fragment
    {
        /// <summary>
        /// Values of mState: LockFocus sets WAITING_LOCK, RunPrecaptureSequence WAITING_PRECAPTURE
        /// and UnlockFocus PREVIEW; the other two are not assigned in this class.
        /// </summary>
        public const int STATE_PREVIEW = 0;
        public const int STATE_WAITING_LOCK = 1;
        public const int STATE_WAITING_PRECAPTURE = 2;
        public const int STATE_WAITING_NON_PRECAPTURE = 3;
        public const int STATE_PICTURE_TAKEN = 4;

        public int mState = STATE_PREVIEW;
        public readonly SemaphoreSlim mCameraOpenCloseLock = new SemaphoreSlim(1, 1);
        public CameraDevice mCameraDevice;
        public CameraCaptureSession mCaptureSession;
        public CaptureRequest.Builder mPreviewRequestBuilder;
        public CaptureRequest mPreviewRequest;
        public CameraCaptureSession.CaptureCallback mCaptureCallback;
        public Handler mBackgroundHandler;
        public File mFile;

        private TextureView _textureView;
        private ImageReader _imageReader;

        public Action<CameraPhoto> PhotoTakenCallback { get; set; }

        public event EventHandler CloseFragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = new FrameLayout(Activity);
            _textureView = new TextureView(Activity);
            view.AddView(_textureView);

            var takePictureButton = new ImageButton(Activity);
            takePictureButton.SetImageResource(Resource.Drawable.picture_icon);
            takePictureButton.Click += (s, e) => LockFocus();
            view.AddView(takePictureButton);

            var closeButton = new ImageButton(Activity);
            closeButton.SetImageResource(Resource.Drawable.ic_close);
            closeButton.Click += (s, e) => CloseFragment?.Invoke(this, EventArgs.Empty);
            view.AddView(closeButton);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Handler() binds to the looper of the calling thread, here the UI thread running
            // OnResume, so callbacks given this handler are delivered there.
            mBackgroundHandler = new Handler();
            mCaptureCallback = new CameraCaptureListener(this);
            // The name is fixed, so each photo overwrites the previous receipt.jpg.
            mFile = new File(FileSystemHelper.AppDirectory, "receipt.jpg");
            OpenCamera();
        }

        public override void OnPause()
        {
            CloseCamera();
            base.OnPause();
        }

        private void OpenCamera()
        {
            var manager = (CameraManager)Activity.GetSystemService(Context.CameraService);
            // With no camera id it toasts and raises CloseFragment before any reader or lock is
            // taken.
            var cameraId = manager.GetCameraIdList().FirstOrDefault();
            if (cameraId == null)
            {
                ShowToast("No camera");
                CloseFragment?.Invoke(this, EventArgs.Empty);
                return;
            }

            // The reader holds at most two images at once, which is why each is closed as soon as
            // its bytes are copied.
            _imageReader = ImageReader.NewInstance(1920, 1080, ImageFormatType.Jpeg, 2);
            _imageReader.SetOnImageAvailableListener(new ImageAvailableListener(this), mBackgroundHandler);

            // Released by CameraStateListener once the camera has opened or failed.
            mCameraOpenCloseLock.Wait();
            manager.OpenCamera(cameraId, new CameraStateListener(this), mBackgroundHandler);
        }

        private void CloseCamera()
        {
            // Same lock as OpenCamera, so closing waits until an open in progress has been
            // released by its listener.
            mCameraOpenCloseLock.Wait();
            try
            {
                // The null checks let this run when the camera never opened or was already closed.
                mCaptureSession?.Close();
                mCaptureSession = null;
                mCameraDevice?.Close();
                mCameraDevice = null;
                _imageReader?.Close();
                _imageReader = null;
            }
            finally
            {
                mCameraOpenCloseLock.Release();
            }
        }

        public void CreateCameraPreviewSession()
        {
            // The preview request draws only to the texture's surface, but the session also gets
            // the reader's surface so the still request can target it later.
            var previewSurface = new Surface(_textureView.SurfaceTexture);
            mPreviewRequestBuilder = mCameraDevice.CreateCaptureRequest(CameraTemplate.Preview);
            mPreviewRequestBuilder.AddTarget(previewSurface);
            mCameraDevice.CreateCaptureSession(new List<Surface> { previewSurface, _imageReader.Surface }, new CameraCaptureSessionCallback(this), null);
        }

        private void LockFocus()
        {
            // A tap before the session exists does nothing.
            if (mCaptureSession == null)
            {
                return;
            }

            // mState is set before the capture is sent, so that capture's callback sees
            // WAITING_LOCK.
            mPreviewRequestBuilder.Set(CaptureRequest.ControlAfTrigger, (int)ControlAFTrigger.Start);
            mState = STATE_WAITING_LOCK;
            mCaptureSession.Capture(mPreviewRequestBuilder.Build(), mCaptureCallback, mBackgroundHandler);
        }

        public void RunPrecaptureSequence()
        {
            // Same pattern as LockFocus, with the auto-exposure precapture trigger.
            mPreviewRequestBuilder.Set(CaptureRequest.ControlAePrecaptureTrigger, (int)ControlAEPrecaptureTrigger.Start);
            mState = STATE_WAITING_PRECAPTURE;
            mCaptureSession.Capture(mPreviewRequestBuilder.Build(), mCaptureCallback, mBackgroundHandler);
        }

        public void CaptureStillPicture()
        {
            // A separate request aimed only at the reader's surface, so the still goes to the JPEG
            // and not to the preview.
            var stillCaptureBuilder = mCameraDevice.CreateCaptureRequest(CameraTemplate.StillCapture);
            stillCaptureBuilder.AddTarget(_imageReader.Surface);
            stillCaptureBuilder.Set(CaptureRequest.ControlAfMode, (int)ControlAFMode.ContinuousPicture);
            SetAutoFlash(stillCaptureBuilder);

            // Preview frames are stopped so the still is not queued behind them.
            mCaptureSession.StopRepeating();
            mCaptureSession.Capture(stillCaptureBuilder.Build(), new CameraCaptureStillPictureSessionCallback(this), null);
        }

        /// <summary>
        /// Back to the preview after a still capture.
        /// </summary>
        public void UnlockFocus()
        {
            // Cancelling the AF trigger releases the focus lock; mState returns to PREVIEW before
            // the repeating preview restarts.
            mPreviewRequestBuilder.Set(CaptureRequest.ControlAfTrigger, (int)ControlAFTrigger.Cancel);
            SetAutoFlash(mPreviewRequestBuilder);
            mCaptureSession.Capture(mPreviewRequestBuilder.Build(), mCaptureCallback, mBackgroundHandler);
            mState = STATE_PREVIEW;
            mCaptureSession.SetRepeatingRequest(mPreviewRequest, mCaptureCallback, mBackgroundHandler);
        }

        public void SetAutoFlash(CaptureRequest.Builder requestBuilder)
        {
            requestBuilder.Set(CaptureRequest.ControlAeMode, (int)ControlAEMode.OnAutoFlash);
        }

        public void ShowToast(string text)
        {
            // Activity is null once detached, so the toast is skipped then; RunOnUiThread lets
            // camera callbacks call this.
            Activity?.RunOnUiThread(() => Toast.MakeText(Activity, text, ToastLength.Short).Show());
        }

        /// <summary>
        /// Saves the still the camera delivered to mFile and hands it over.
        /// </summary>
        private sealed class ImageAvailableListener : Java.Lang.Object, ImageReader.IOnImageAvailableListener
        {
            private readonly CameraFragment _owner;

            public ImageAvailableListener(CameraFragment owner)
            {
                _owner = owner;
            }

            public void OnImageAvailable(ImageReader reader)
            {
                // A JPEG image keeps its compressed data in a single plane, so plane 0 holds the
                // whole file.
                var image = reader.AcquireNextImage();
                var buffer = image.GetPlanes()[0].Buffer;
                var bytes = new byte[buffer.Remaining()];
                buffer.Get(bytes);
                image.Close();

                // The size reported is bytes.Length, the compressed file's length, not a pixel
                // count.
                System.IO.File.WriteAllBytes(_owner.mFile.AbsolutePath, bytes);
                // The callback and close run on the UI thread and are skipped once the fragment
                // has lost its activity.
                _owner.Activity?.RunOnUiThread(() =>
                {
                    _owner.PhotoTakenCallback?.Invoke(new CameraPhoto(Android.Net.Uri.FromFile(_owner.mFile), bytes.Length));
                    _owner.CloseFragment?.Invoke(_owner, EventArgs.Empty);
                });
            }
        }
    }
}
