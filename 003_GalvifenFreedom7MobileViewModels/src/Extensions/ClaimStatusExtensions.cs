using Galvifen.Freedom7.Mobile.Services.DTO.Finance.Claims;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.ViewModels.Extensions
{
    public static class ClaimStatusExtensions
    {
        /// <summary>
        /// The status's label, read under the key CLAIMS_&lt;STATUS&gt;ST, e.g. CLAIMS_DRAFTST.
        /// </summary>
        public static string ToLocalizedStatusString(this ClaimStatus status, IMvxLanguageBinder textSource)
        {
            return textSource.GetText($"CLAIMS_{status.ToString().ToUpperInvariant()}ST");
        }
    }
}
