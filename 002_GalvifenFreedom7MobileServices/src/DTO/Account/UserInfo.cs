/*
 * User record with Guid id, email and password hash. The reset token, its expiry flag, the
 * security question id (SecuretyQuestionId) and the answer are nullable or optional.
 */
using System;

namespace Galvifen.Freedom7.Mobile.Services.DTO.Account
{
    public class UserInfo
    {
        public Guid UserInfoId { get; set; }
        public string Email { get; set; }
        public string PasswordHash { get; set; }
        public Guid? PasswordResetToken { get; set; }
        public bool? PasswordResetTokenExpired { get; set; }
        public int? SecuretyQuestionId { get; set; }
        public string SecurityQuestionAnswer { get; set; }
    }
}
