// Stand-in for Plugin.Fingerprint: the types the app uses to ask for a fingerprint check.
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync();

        Task<FingerprintAvailability> GetAvailabilityAsync();

        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }

    public enum FingerprintAvailability
    {
        Available,
        /// <summary>
        /// Only these two states exist here; the plugin also reports others, such as NoFingerprint.
        /// </summary>
        NoSensor
    }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string title, string reason)
        {
            Title = title;
            Reason = reason;
        }

        public string Title { get; }

        public string Reason { get; }
    }

    public class FingerprintAuthenticationResult
    {
        public bool Authenticated { get; set; }
    }
}
