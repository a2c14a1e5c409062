using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross;
using Plugin.Fingerprint.Abstractions;

namespace Galvifen.Freedom7.Mobile.ViewModels.Utility
{
    /// <summary>
    /// Demo mode, re-authentication and the error helpers that the finance screens call.
    /// </summary>
    public abstract partial class BaseViewModel
    {
        /// <summary>
        /// Screens that have demo figures show them instead of calling the server.
        /// </summary>
        protected bool IsDemoMode => AppSettings.IsDemoMode;

        /// <summary>
        /// Asks the user to confirm who they are with the device's fingerprint, showing the
        /// prompt, from the given attempt up to maxAttempts until one succeeds. The result is left
        /// in AppSettings.AuthenticationSuccessful; a device without a sensor never succeeds.
        /// </summary>
        protected async Task ProcessAuthenticationRequest(string promptMessage, int attempt, int maxAttempts)
        {
            AppSettings.AuthenticationSuccessful = false;
            var fingerprint = Mvx.IoCProvider.Resolve<IFingerprint>();
            for (; attempt <= maxAttempts && !AppSettings.AuthenticationSuccessful; attempt++)
            {
                var result = await fingerprint.AuthenticateAsync(new AuthenticationRequestConfiguration(TextSource.GetText("BIOMETRICS_AUTHENTICATION_TITLE"), promptMessage));
                AppSettings.AuthenticationSuccessful = result.Authenticated;
            }
        }

        /// <summary>
        /// Shows a message as the screen's service error.
        /// </summary>
        protected void SetError(string message)
        {
            ServiceError = new KeyValuePair<string, string>(TextSource.GetText("Error"), message);
        }

        /// <summary>
        /// With forceRemove the field loses its error whatever its new value is.
        /// </summary>
        public void RemoveValidationError(object value, bool forceRemove, [CallerMemberName] string propertyName = null)
        {
            if (forceRemove)
            {
                ValidationErrors.Remove(propertyName);
            }
            else
            {
                RemoveValidationError(value, propertyName);
            }
        }
    }
}
