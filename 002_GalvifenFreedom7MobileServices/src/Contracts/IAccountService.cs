using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Galvifen.Freedom7.Mobile.Services.Contracts
{
    /// <summary>
    /// Account registration, move confirmation, password reset and consent calls.
    /// </summary>
    public interface IAccountService
    {
        Task<string> RegisterEmail(RegisterAccountModel model);
        Task<bool> SetupPassword(ConfirmMoveRegistrationModel model);
        Task<bool> ValidateEmailToken(string token);
        Task<MoveInfoModel> RegisterMove(MoveInfoSendModel moveInfoSendModel);
        /// <summary>
        /// Two overloads: one confirms with a registration token and model, the other with only the
        /// move info.
        /// </summary>
        Task ConfirmMove(string regToken, ConfirmMoveRegistrationModel confirmMoveRegModel);
        Task ConfirmMove (MoveInfoSendModel MoveInfo);
        /// <summary>
        /// Asks for the move with MoveNumber to be registered to UserName; false when the server
        /// knows no such move or user.
        /// </summary>
        Task<bool> ConfirmMoveRegistrationAsync(ConfirmMoveRegistrationModel model);
        Task<List<SecurityQuestionModel>> GetSecurityQuestions();
        Task<string> SendResetPasswordInfo(ForgotPasswordModel model);
        /// <summary>
        /// Sends the forgotten-password request with the token of the solved reCAPTCHA.
        /// </summary>
        Task<string> RequestPasswordReset(ForgotPasswordModel model);
        /// <summary>
        /// Returns the next-step data for the reset flow, so it must run before ResetPassword.
        /// </summary>
        Task<ResetPasswordRequestStep2Model> CheckConfirmationCode(ResetPasswordCheckModel model);
        /// <summary>
        /// Step 3, for the id the code check answered: the server sets a new password and e-mails
        /// it; false when no checked code has that id.
        /// </summary>
        Task<bool> ResetPasswordRequestStep3(int id);
        Task ResetPassword(ResetPasswordModel model);
        Task<ResetPasswordRequestModel> GetResetPasswordInfo();
        /// <summary>
        /// Consent is per move, so both calls take the move id.
        /// </summary>
        Task<ConsentInfo> GetConsentInfo(int moveId);
        Task SubmitConsent(int moveId);
    }
}
