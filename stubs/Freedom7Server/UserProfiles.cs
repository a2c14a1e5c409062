// Stand-in for the Freedom7 server: the signed-in user's account settings (UserProfileService; GET
// /transferee/profile is in Account): the profile itself (security question and answer, language,
// e-mail notifications, the bank account for payments), the change of e-mail address confirmed with
// a code sent to the new address (the stand-in mailbox), the change of password, and the banks.
using System;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    /// <summary>
    /// A change of e-mail address waiting for the code sent to the new address.
    /// </summary>
    public class EmailChange
    {
        public UserAccount Account;
        public string NewEmail;
        public string Code;
        public DateTimeOffset Expires;
        public bool Used;
    }

    public static class UserProfiles
    {
        /// <summary>
        /// Changes of e-mail are kept in the store's list of move 0 (no move has that id).
        /// </summary>
        const int Office = 0;

        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapPut("/transferee/profile", Update);
            user.MapPost("/transferee/profile/email", ChangeEmail);
            user.MapPost("/transferee/profile/email/confirm", ConfirmEmail);
            user.MapPost("/transferee/profile/password", ChangePassword);
            user.MapGet("/transferee/profile/banks", (Store store) => Api.Json(store.Content.Banks));
        }

        /// <summary>
        /// The new password rule of the app (DataValidationHelper.IsPasswordMatchPolicy).
        /// </summary>
        public static bool IsStrong(string password) =>
            password != null && password.Length >= 8 && password.Any(char.IsUpper) && password.Any(char.IsLower) && password.Any(char.IsDigit);

        /// <summary>
        /// Saves the security question and answer, language, notification choice and, when any of
        /// its fields is sent, the bank account (a known bank, a 5-digit transit number, an account
        /// number of 7 to 12 digits). The e-mail changes only through its confirmation.
        /// </summary>
        static async Task<IResult> Update(HttpContext ctx, Store store)
        {
            var m = await Api.Read<UserProfileInfo>(ctx);
            var account = Api.User(ctx);
            if (!store.SecurityQuestions.Any(q => q.Id == m.SecurityQuestionId?.ToString()))
                Api.Fail(400, "Choose a security question.");
            if (string.IsNullOrWhiteSpace(m.SecurityQuestionAnswer))
                Api.Fail(400, "An answer to the security question is required.");
            var bankSent = m.BankId != null || m.AccountNumber != null || m.TransitNumber != null;
            if (bankSent)
            {
                if (!store.Content.Banks.Any(b => b.BankId == m.BankId))
                    Api.Fail(400, "Choose a bank.");
                if (!Regex.IsMatch(m.TransitNumber ?? "", "^\\d{5}$"))
                    Api.Fail(400, "The transit number must have 5 digits.");
                if (!Regex.IsMatch(m.AccountNumber ?? "", "^\\d{7,12}$"))
                    Api.Fail(400, "The account number must have 7 to 12 digits.");
            }
            lock (store)
            {
                var p = account.Profile;
                p.SecurityQuestionId = m.SecurityQuestionId;
                p.SecurityQuestionAnswer = m.SecurityQuestionAnswer.Trim();
                p.LanguagePreference = m.LanguagePreference ?? p.LanguagePreference;
                p.ActivateEmailNotification = m.ActivateEmailNotification;
                if (bankSent)
                {
                    p.BankId = m.BankId;
                    p.TransitNumber = m.TransitNumber;
                    p.AccountNumber = m.AccountNumber;
                }
                return Api.Json(p);
            }
        }

        /// <summary>
        /// With the current password, sends a code to the new address; the address changes when
        /// the code comes back.
        /// </summary>
        static async Task<IResult> ChangeEmail(HttpContext ctx, Store store)
        {
            var m = await Api.Read<ChangeEmailModel>(ctx);
            var account = Api.User(ctx);
            if (!account.CheckPassword(m.Password))
                Api.Fail(400, "The password is incorrect.");
            var email = m.NewEmail?.Trim();
            if (!MailAddress.TryCreate(email, out var address) || address.Address != email || !address.Host.Contains('.'))
                Api.Fail(400, "The e-mail address is not valid.");
            lock (store)
            {
                if (store.FindAccount(email) != null)
                    Api.Fail(400, "An account with this e-mail address already exists.");
                var changes = store.ForMove<EmailChange>(Office);
                foreach (var old in changes.Where(c => c.Account == account))
                    old.Used = true;
                var code = store.SendCode(email, "Freedom7: confirm your new e-mail address");
                changes.Add(new EmailChange { Account = account, NewEmail = email, Code = code, Expires = DateTimeOffset.UtcNow + store.CodeLifetime });
            }
            return Api.Json($"A confirmation code has been sent to {email}.");
        }

        /// <summary>
        /// False for a wrong, used or expired code; true once the address is changed.
        /// </summary>
        static async Task<IResult> ConfirmEmail(HttpContext ctx, Store store)
        {
            var m = await Api.Read<ChangeEmailConfirmationModel>(ctx);
            var account = Api.User(ctx);
            lock (store)
            {
                var change = store.ForMove<EmailChange>(Office).FirstOrDefault(c => c.Account == account && !c.Used && c.Expires > DateTimeOffset.UtcNow
                    && string.Equals(c.Code, m.ConfirmationCode?.Trim(), StringComparison.OrdinalIgnoreCase));
                if (change == null)
                    return Api.Json(false);
                if (store.FindAccount(change.NewEmail) != null)
                    Api.Fail(400, "An account with this e-mail address already exists.");
                change.Used = true;
                store.ChangeEmail(account, change.NewEmail);
            }
            return Api.Json(true);
        }

        static async Task<IResult> ChangePassword(HttpContext ctx, Store store)
        {
            var m = await Api.Read<ChangePasswordModel>(ctx);
            var account = Api.User(ctx);
            // A wrong current password is refused with false, for the app's own message.
            if (!account.CheckPassword(m.OldPassword))
                return Api.Json(false);
            if (!IsStrong(m.NewPassword))
                Api.Fail(400, "The new password must have at least 8 characters, with an upper-case letter, a lower-case letter and a digit.");
            lock (store)
                account.SetPassword(m.NewPassword);
            return Api.Json(true);
        }
    }
}
