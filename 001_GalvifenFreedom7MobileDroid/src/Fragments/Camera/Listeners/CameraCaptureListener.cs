/*
 * Drives the still-picture sequence from the preview's capture results. Each completed or partial
 * result goes through one switch on the owner's mState, which reads the autofocus and
 * auto-exposure states. Depending on them it waits for another frame, asks the owner to run the
 * exposure precapture, or marks the picture taken and calls CaptureStillPicture. The owner and
 * this listener share mState: a waiting state is set elsewhere, and the frames that follow advance
 * it.
 */
using Android.Hardware.Camera2;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Camera.Listeners {
    public class CameraCaptureListener : CameraCaptureSession.CaptureCallback {
        private readonly CameraFragment owner;

        public CameraCaptureListener(CameraFragment owner) {
            this.owner = owner ?? throw new System.ArgumentNullException(nameof(owner));
        }

        public override void OnCaptureCompleted(CameraCaptureSession session, CaptureRequest request, TotalCaptureResult result) {
            Process(result);
        }

        public override void OnCaptureProgressed(CameraCaptureSession session, CaptureRequest request, CaptureResult partialResult) {
            Process(partialResult);
        }

        /// <summary>
        /// mState becomes STATE_PICTURE_TAKEN before every CaptureStillPicture call, and no case
        /// here matches that state, so later frames fall through and the picture is requested once.
        /// </summary>
        private void Process(CaptureResult result) {
            switch (owner.mState) {
                case CameraFragment.STATE_WAITING_LOCK: {
                    var afState = (Java.Lang.Integer)result.Get(CaptureResult.ControlAfState);
                    // A null autofocus state means the result reports none, so the picture is
                    // taken without waiting for focus.
                    if (afState == null) {
                        owner.mState = CameraFragment.STATE_PICTURE_TAKEN;
                        owner.CaptureStillPicture();
                    } else if ((int)ControlAFState.FocusedLocked == afState.IntValue() ||
                        (int)ControlAFState.NotFocusedLocked == afState.IntValue()) {
                        var aeState = (Java.Lang.Integer)result.Get(CaptureResult.ControlAeState);
                        if (aeState == null) {
                            owner.mState = CameraFragment.STATE_PICTURE_TAKEN;
                            owner.CaptureStillPicture();
                            break;
                        }
                        // Example: focus locked with exposure Converged captures at once, while
                        // focus locked with exposure still searching calls RunPrecaptureSequence.
                        // Any other focus state leaves mState unchanged, and the next frame is
                        // checked.
                        if (aeState.IntValue() == (int)ControlAEState.Converged) {
                            owner.mState = CameraFragment.STATE_PICTURE_TAKEN;
                            owner.CaptureStillPicture();
                        } else {
                            owner.RunPrecaptureSequence();
                        }
                    }
                    break;
                }

                case CameraFragment.STATE_WAITING_PRECAPTURE: {
                    var aeState = (Java.Lang.Integer)result.Get(CaptureResult.ControlAeState);
                    // A null state, Precapture or FlashRequired shows the precapture has started,
                    // so the next stage waits for it to end.
                    if (aeState == null ||
                        aeState.IntValue() == (int)ControlAEState.Precapture ||
                        aeState.IntValue() == (int)ControlAEState.FlashRequired) {
                        owner.mState = CameraFragment.STATE_WAITING_NON_PRECAPTURE;
                    }
                    break;
                }

                case CameraFragment.STATE_WAITING_NON_PRECAPTURE: {
                    var aeState = (Java.Lang.Integer)result.Get(CaptureResult.ControlAeState);
                    // Fires on the first frame whose exposure state is no longer Precapture.
                    if (aeState == null || aeState.IntValue() != (int)ControlAEState.Precapture) {
                        owner.mState = CameraFragment.STATE_PICTURE_TAKEN;
                        owner.CaptureStillPicture();
                    }
                    break;
                }
            }
        }
    }
}
