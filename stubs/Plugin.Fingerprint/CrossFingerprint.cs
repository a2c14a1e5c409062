// Stand-in for Plugin.Fingerprint: the device's fingerprint sensor. At start the device has no sensor in
// use, so no check succeeds and nobody is signed in by fingerprint. Only a test's or a run's own call
// enrols a finger (as the user does in the device's settings) and touches the sensor while the app
// asks for it (Prompt shows what the app asks); Remove takes the finger away again.
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        private static readonly StandInFingerprint Device = new StandInFingerprint();

        public static IFingerprint Current => Device;

        /// <summary>
        /// The reason the app shows while it waits for a touch; null when it asks for nothing.
        /// </summary>
        public static string Prompt => Device.Waiting?.Reason;

        public static void Enrol() => Device.Enrolled = true;

        public static void Remove() => Device.Enrolled = false;

        /// <summary>
        /// The user touches the sensor during a check, with the enrolled finger or another one.
        /// False when the app is asking for nothing.
        /// </summary>
        public static bool Touch(bool enrolledFinger = true) => Device.Touch(enrolledFinger);

        private class StandInFingerprint : IFingerprint
        {
            private TaskCompletionSource<FingerprintAuthenticationResult> _touch;

            public volatile bool Enrolled;

            public AuthenticationRequestConfiguration Waiting { get; private set; }

            public Task<bool> IsAvailableAsync() => Task.FromResult(Enrolled);

            public Task<FingerprintAvailability> GetAvailabilityAsync() => Task.FromResult(Enrolled ? FingerprintAvailability.Available : FingerprintAvailability.NoSensor);

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
            {
                if (!Enrolled)
                {
                    Console.WriteLine("[Fingerprint] " + authRequestConfig.Title + ": no sensor");
                    return Task.FromResult(new FingerprintAuthenticationResult { Authenticated = false });
                }
                Console.WriteLine("[Fingerprint] " + authRequestConfig.Title + ": touch the sensor");
                lock (this)
                {
                    _touch = new TaskCompletionSource<FingerprintAuthenticationResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                    Waiting = authRequestConfig;
                    return _touch.Task;
                }
            }

            public bool Touch(bool enrolledFinger)
            {
                TaskCompletionSource<FingerprintAuthenticationResult> touch;
                lock (this)
                {
                    touch = _touch;
                    _touch = null;
                    Waiting = null;
                }
                return touch?.TrySetResult(new FingerprintAuthenticationResult { Authenticated = enrolledFinger && Enrolled }) == true;
            }
        }
    }
}
