/*
 * Wraps the registration, password-reset and consent endpoints as thin calls on the HttpService
 * inherited from BaseHttpService. Each method builds its URL from UrlConstants, sometimes keyed by
 * a token held in AppSettings, and hands back the HTTP task; only RegisterEmail awaits it. Because
 * the registration and reset-password tokens are read from AppSettings, they must be set before
 * the methods that build URLs from them are called.
 */
using System;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.Services.BaseHttp;
using System.Threading.Tasks;
using System.Net.Http;
using Galvifen.Freedom7.Mobile.Services.DTO.Dictionary;
using System.Collections.Generic;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;

namespace Galvifen.Freedom7.Mobile.Services.Services.Account
{
    public class AccountService : BaseHttpService, IAccountService
    {
        /// <summary>
        /// Clears the stored registration token before posting, so no token from an earlier attempt
        /// reaches RegisterMove, which reads it from AppSettings. The token must be set again
        /// before that call.
        /// </summary>
        public async Task<string> RegisterEmail(RegisterAccountModel model)
        {
            AppSettings.RegistrationToken = string.Empty;

            string url = UrlConstants.RegisterEmail;
            return await HttpService.Post<string>(url, model);
        }

        public Task<bool> SetupPassword(ConfirmMoveRegistrationModel model)
        {
            string url = UrlConstants.SetupPassword;
            return HttpService.Post<bool>(url, model);
        }

        public Task<bool> ValidateEmailToken(string token)
        {
            string url = UrlConstants.RegistrationEmailNotExpired(AppSettings.RegistrationToken);
            return HttpService.Get<bool>(url);
        }

        public Task<MoveInfoModel> RegisterMove(MoveInfoSendModel model)
        {
            string url = UrlConstants.RegisterMove(AppSettings.RegistrationToken);
            return HttpService.Post<MoveInfoModel>(url, model);
        }

        /// <summary>
        /// This overload puts the caller's registration token in the URL and sends the confirmation
        /// model. The other overload posts the move info to a URL built without a token.
        /// </summary>
        public Task ConfirmMove(string regToken, ConfirmMoveRegistrationModel confirmMoveRegModel)
        {
            string url = UrlConstants.ConfirmMove(regToken);
            return HttpService.Post(url, confirmMoveRegModel);
        }

        public Task ConfirmMove(MoveInfoSendModel MoveInfo)
        {
            string url = UrlConstants.ConfirmMove();
            return HttpService.Post(url, MoveInfo);
        }

        public Task<bool> ConfirmMoveRegistrationAsync(ConfirmMoveRegistrationModel model)
        {
            return HttpService.Post<bool>(UrlConstants.ConfirmMoveRegistration, model);
        }

        public Task<ResetPasswordRequestModel> GetResetPasswordInfo()
        {
            string url = UrlConstants.GetResetPasswordInfo(AppSettings.ResetPasswordToken);
            return HttpService.Get<ResetPasswordRequestModel>(url);
        }

        public Task<List<SecurityQuestionModel>> GetSecurityQuestions()
        {
            string url = UrlConstants.GetSecurityQuestions;
            return HttpService.Get<List<SecurityQuestionModel>>(url);
        }

        /// <summary>
        /// Posts to the same token-keyed URL that GetResetPasswordInfo reads from, so
        /// AppSettings.ResetPasswordToken must be set before either call.
        /// </summary>
        public Task ResetPassword(ResetPasswordModel model)
        {
            string url = UrlConstants.GetResetPasswordInfo(AppSettings.ResetPasswordToken);
            return HttpService.Post(url, model);
        }

        public Task<string> SendResetPasswordInfo(ForgotPasswordModel model)
        {
            string url = UrlConstants.ResetPassword;
            return HttpService.Post<string>(url, model);
        }

        public Task<ResetPasswordRequestStep2Model> CheckConfirmationCode(ResetPasswordCheckModel model)
        {
            string url = UrlConstants.CheckConfirmationCode;
            return HttpService.Post<ResetPasswordRequestStep2Model>(url, model);
        }

        /// <summary>
        /// Copies the stored reCAPTCHA token onto the caller's model, changing it in place, and
        /// then sends it through SendResetPasswordInfo.
        /// </summary>
        public Task<string> RequestPasswordReset(ForgotPasswordModel model)
        {
            // The token is the one the reCAPTCHA page handed to the screen.
            model.RecaptchaToken = AppSettings.RecaptchaToken;
            return SendResetPasswordInfo(model);
        }

        /// <summary>
        /// Sends no body, so the step is identified only by the id in the URL. The null is cast to
        /// HttpContent to select that Post overload.
        /// </summary>
        public Task<bool> ResetPasswordRequestStep3(int id)
        {
            return HttpService.Post<bool>(UrlConstants.ResetPasswordRequestStep3(id), (HttpContent)null);
        }

        public Task<ConsentInfo> GetConsentInfo(int moveId)
        {
            var url = UrlConstants.Consent(moveId);
            return HttpService.Get<ConsentInfo>(url);
        }

        /// <summary>
        /// Posts with no body to the same move-keyed URL that GetConsentInfo reads from.
        /// </summary>
        public Task SubmitConsent(int moveId)
        {
            var url = UrlConstants.Consent(moveId);
            return HttpService.Post(url, (HttpContent)null);
        }

    }
}
