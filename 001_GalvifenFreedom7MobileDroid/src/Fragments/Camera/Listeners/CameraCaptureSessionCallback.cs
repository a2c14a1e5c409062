/*
 * Completes preview setup once the capture session is configured. It stores the session on the
 * owner, turns on continuous-picture autofocus and auto flash, and starts a repeating preview
 * request whose results go to the owner's capture callback. A failed configuration only shows a
 * toast.
 */
using Android.Hardware.Camera2;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Camera.Listeners {
    public class CameraCaptureSessionCallback : CameraCaptureSession.StateCallback {
        private readonly CameraFragment owner;

        public CameraCaptureSessionCallback(CameraFragment owner) {
            this.owner = owner ?? throw new System.ArgumentNullException(nameof(owner));
        }

        public override void OnConfigureFailed(CameraCaptureSession session) {
            owner.ShowToast("Failed");
        }

        public override void OnConfigured(CameraCaptureSession session) {
            // A null device means the camera was closed or lost before configuration finished, so
            // the session is not used.
            if (owner.mCameraDevice == null) {
                return;
            }
            owner.mCaptureSession = session;
            try {
                owner.mPreviewRequestBuilder.Set(CaptureRequest.ControlAfMode, (int)ControlAFMode.ContinuousPicture);
                owner.SetAutoFlash(owner.mPreviewRequestBuilder);
                owner.mPreviewRequest = owner.mPreviewRequestBuilder.Build();
                // Results of every preview frame reach mCaptureCallback on the background handler,
                // which is what feeds the focus and exposure state machine.
                owner.mCaptureSession.SetRepeatingRequest(owner.mPreviewRequest, owner.mCaptureCallback, owner.mBackgroundHandler);
            } catch (CameraAccessException ex) {
                ex.PrintStackTrace();
            }
        }
    }
}
