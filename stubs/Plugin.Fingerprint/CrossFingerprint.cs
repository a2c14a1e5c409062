// Stand-in for Plugin.Fingerprint: a device without a fingerprint sensor, so no check ever succeeds and
// nobody is signed in by fingerprint.
using System;
using System.Threading.Tasks;
using Plugin.Fingerprint.Abstractions;

namespace Plugin.Fingerprint
{
    public static class CrossFingerprint
    {
        public static IFingerprint Current { get; } = new NoSensorFingerprint();

        private class NoSensorFingerprint : IFingerprint
        {
            public Task<bool> IsAvailableAsync() => Task.FromResult(false);

            public Task<FingerprintAvailability> GetAvailabilityAsync() => Task.FromResult(FingerprintAvailability.NoSensor);

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig)
            {
                Console.WriteLine("[Fingerprint] " + authRequestConfig.Title + ": no sensor");
                return Task.FromResult(new FingerprintAuthenticationResult { Authenticated = false });
            }
        }
    }
}
