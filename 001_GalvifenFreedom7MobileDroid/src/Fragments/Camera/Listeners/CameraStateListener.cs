/*
 * Reacts to the camera device opening, disconnecting or failing. Every path releases the owner's
 * open/close lock and updates mCameraDevice, which the session callback checks.
 */
using Android.Hardware.Camera2;
using Android.Runtime;

namespace Galvifen.Freedom7.Mobile.Droid.Fragments.Camera.Listeners
{
    public class CameraStateListener : CameraDevice.StateCallback
    {
        private readonly CameraFragment owner;

        public CameraStateListener(CameraFragment owner)
        {
            this.owner = owner ?? throw new System.ArgumentNullException(nameof(owner));
        }

        public override void OnOpened(CameraDevice cameraDevice)
        {
            // Released first in each callback, so anything waiting to open or close the camera is
            // not left blocked.
            owner.mCameraOpenCloseLock.Release();
            owner.mCameraDevice = cameraDevice;
            owner.CreateCameraPreviewSession();
        }

        public override void OnDisconnected(CameraDevice cameraDevice)
        {
            owner.mCameraOpenCloseLock.Release();
            cameraDevice.Close();
            // Cleared so a session configured later sees no device and stops.
            owner.mCameraDevice = null;
        }

        public override void OnError(CameraDevice cameraDevice, [GeneratedEnum] CameraError error)
        {
            owner.mCameraOpenCloseLock.Release();
            cameraDevice.Close();
            owner.mCameraDevice = null;
            // An error also ends the host activity.
            owner?.Activity?.Finish();
        }
    }
}
