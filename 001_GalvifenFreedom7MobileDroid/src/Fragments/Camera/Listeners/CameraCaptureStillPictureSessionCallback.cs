/*
 * After a still capture completes, logs the owner's output file and calls UnlockFocus on the
 * owner.
 */
using Android.Hardware.Camera2;

using Android.Util;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Camera.Listeners {
    public class CameraCaptureStillPictureSessionCallback : CameraCaptureSession.CaptureCallback {
        private readonly CameraFragment owner;
        private static readonly string TAG = nameof(CameraCaptureStillPictureSessionCallback);

        public CameraCaptureStillPictureSessionCallback(CameraFragment owner) {
            this.owner = owner ?? throw new System.ArgumentNullException(nameof(owner));
        }

        public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result) {
            // mFile must be set before the capture completes, or ToString throws on null.
            Log.Debug(TAG, owner.mFile.ToString());
            owner.UnlockFocus();
        }
    }
}
