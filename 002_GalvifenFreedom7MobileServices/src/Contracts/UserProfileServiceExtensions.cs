/*
 * Turns a password change into an OperationResultModel that a screen can show, instead of a bool
 * or a thrown server refusal.
 */
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Web;
using MvvmCross.Localization;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    public static class UserProfileServiceExtensions
    {
        /// <summary>
        /// UpdatePassword with its outcome: a refusal carries the server's message, a plain false
        /// the generic save error.
        /// </summary>
        public static async Task<OperationResultModel> ChangePassword(this IUserProfileService service, ChangePasswordModel password)
        {
            try
            {
                if (await service.UpdatePassword(password))
                    return new OperationResultModel { Result = OperationResult.SuccessResult };
                return new OperationResultModel { Result = OperationResult.FailureResult, Notification = new MvxLanguageBinder().GetText("GENERIC_ERROR_SAVE") };
            }
            catch (ServerResponseErrorException ex)
            {
                // TransportException and ApiErrorException both derive from
                // ServerResponseErrorException, so a lost connection is caught here too and its
                // message shown; any other exception reaches the caller.
                return new OperationResultModel { Result = OperationResult.FailureResult, Notification = ex.Message };
            }
        }
    }
}
