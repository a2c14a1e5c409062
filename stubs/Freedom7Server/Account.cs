// Stand-in for the Freedom7 server: sign-in, token refresh and logout (AuthTokenRequestService),
// registration of an e-mail and of its password (AccountService), forgot and reset password (the
// code e-mailed, checked, then a new password e-mailed), the security questions and the signed-in
// user's profile.
using System;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.DTO.Account.Request;
using Galvifen.Freedom7.Mobile.Services.DTO.UserProfile;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    public static class Account
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            api.MapPost("/token", SignIn);
            api.MapPost("/token/refresh", Refresh);
            api.MapPut("/token/logout", Logout);
            api.MapPost("/account/registration", RegisterEmail);
            api.MapGet("/account/registration/{code}", (string code, Store store) => Api.Json(ValidRegistration(store, code) != null));
            api.MapGet("/account/securityquestions", (HttpContext ctx, Store store) =>
                Api.Json(store.SecurityQuestions.Select(q => new SecurityQuestionModel { SecurityQuestionId = int.Parse(q.Id), SecurityQuestion = q.TitleIn(Api.IsFrench(ctx)) })));
            api.MapPost("/account/registration/setuppassword", SetupPassword);
            api.MapPost("/account/resetpassword", SendResetCode);
            api.MapPost("/account/resetpassword/check", CheckResetCode);
            api.MapPost("/account/resetpassword/step3/{id:int}", ResetStep3);
            api.MapPost("/account/resetpassword/confirm", ResetPassword);
            user.MapGet("/transferee/profile", (HttpContext ctx) => Api.Json(Api.User(ctx).Profile));
        }

        static async Task<IResult> SignIn(HttpContext ctx, Store store)
        {
            var m = await Api.Read<AuthTokenReqModel>(ctx);
            var account = store.FindAccount(m.Email);
            if (account == null || !account.CheckPassword(m.Password))
                Api.Fail(400, "The user name or password is incorrect.");
            return Token(store.OpenSession(account));
        }

        /// <summary>
        /// A 401 here makes the app sign the user out, as it cannot recover.
        /// </summary>
        static async Task<IResult> Refresh(HttpContext ctx, Store store)
        {
            var session = store.Refresh((await Api.Read<AuthTokenRefreshReqModel>(ctx)).RefreshToken);
            if (session == null)
                Api.Fail(401, "The refresh token is invalid or has expired.");
            return Token(session);
        }

        static IResult Token(Session s) =>
            Api.Json(new AuthTokenModel { Token = s.AccessToken, RefreshToken = s.RefreshToken, TokenExpiryDate = s.AccessExpires });

        /// <summary>
        /// The body is the refresh token as a JSON string; its session and the Bearer's end.
        /// </summary>
        static async Task<IResult> Logout(HttpContext ctx, Store store)
        {
            store.Revoke(Api.Bearer(ctx));
            store.Revoke(await Api.Read<string>(ctx, optional: true));
            return Results.Ok();
        }

        static bool IsEmail(string email) => MailAddress.TryCreate(email, out var a) && a.Address == email && a.Host.Contains('.');

        static void CheckRecaptcha(Store store, string token)
        {
            if (!store.UseRecaptcha(token))
                Api.Fail(400, "The reCAPTCHA check failed. Please try again.");
        }

        /// <summary>
        /// Step 1 of registration: checks the reCAPTCHA token and e-mails a confirmation code (the
        /// registration token of the later steps) to a new address.
        /// </summary>
        static async Task<IResult> RegisterEmail(HttpContext ctx, Store store)
        {
            var m = await Api.Read<RegisterAccountModel>(ctx);
            CheckRecaptcha(store, m.RecaptchaToken);
            var email = m.Email?.Trim();
            if (!IsEmail(email))
                Api.Fail(400, "The e-mail address is not valid.");
            lock (store)
            {
                if (store.FindAccount(email) != null)
                    Api.Fail(400, "An account with this e-mail address already exists.");
                // A new code replaces the earlier ones of the same address.
                foreach (var old in store.Registrations.Where(r => string.Equals(r.Email, email, StringComparison.OrdinalIgnoreCase)))
                    old.Expires = DateTimeOffset.MinValue;
                var code = store.SendCode(email, "Freedom7 registration: your confirmation code");
                store.Registrations.Add(new Registration { Code = code, Email = email, Language = m.LanguagePreference, Expires = DateTimeOffset.UtcNow + store.CodeLifetime });
            }
            return Api.Json($"A confirmation code has been sent to {email}.");
        }

        /// <summary>
        /// The registration of this code if it is still open and unexpired, else null.
        /// </summary>
        public static Registration ValidRegistration(Store store, string code)
        {
            lock (store)
                return store.Registrations.FirstOrDefault(r => string.Equals(r.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase) && IsOpen(r));
        }

        static bool IsOpen(Registration r) => !r.Completed && r.Expires > DateTimeOffset.UtcNow;

        /// <summary>
        /// Last step of registration (or POST move/registration/confirm/{code}): the open
        /// registration whose registered move matches MoveInfo gets its password and security
        /// question, and becomes an account.
        /// </summary>
        static async Task<IResult> SetupPassword(HttpContext ctx, Store store)
        {
            var m = await Api.Read<ConfirmMoveRegistrationModel>(ctx);
            lock (store)
            {
                var reg = store.Registrations.LastOrDefault(r => IsOpen(r) && r.MoveId != null
                    && Moves.Matches(store.Moves.First(x => x.Move.MoveId == r.MoveId).Move, m.MoveInfo));
                if (reg == null)
                    Api.Fail(400, "No registration in progress matches this move. Register the move with the code from the e-mail first.");
                Complete(store, reg, m);
            }
            return Api.Json(true);
        }

        /// <summary>
        /// Creates the account of a registration whose move is registered: password, security
        /// question and answer, language; the move becomes the account's current move.
        /// </summary>
        public static UserAccount Complete(Store store, Registration reg, ConfirmMoveRegistrationModel m)
        {
            if (string.IsNullOrEmpty(m.Password))
                Api.Fail(400, "A password is required.");
            if (!store.SecurityQuestions.Any(q => q.Id == m.SecurityQuestionId.ToString()))
                Api.Fail(400, "Choose a security question.");
            if (string.IsNullOrWhiteSpace(m.SecurityQuestionAnswer))
                Api.Fail(400, "An answer to the security question is required.");
            lock (store)
            {
                var move = store.Moves.FirstOrDefault(x => x.Move.MoveId == reg.MoveId);
                if (move == null)
                    Api.Fail(400, "Register the move with the code from the e-mail before confirming it.");
                if (move.Owner != null)
                    Api.Fail(400, "This move is already registered.");
                if (store.FindAccount(reg.Email) != null)
                    Api.Fail(400, "An account with this e-mail address already exists.");
                var account = new UserAccount
                {
                    CurrentMoveId = move.Move.MoveId,
                    Profile = new UserProfileInfo
                    {
                        Email = reg.Email,
                        SecurityQuestionId = m.SecurityQuestionId,
                        SecurityQuestionAnswer = m.SecurityQuestionAnswer.Trim(),
                        LanguagePreference = m.LanguagePreference ?? reg.Language
                    }
                };
                account.SetPassword(m.Password);
                store.Accounts.Add(account);
                move.Owner = reg.Email;
                reg.Completed = true;
                return account;
            }
        }

        /// <summary>
        /// Forgot password: checks the reCAPTCHA token and e-mails a confirmation code.
        /// </summary>
        static async Task<IResult> SendResetCode(HttpContext ctx, Store store)
        {
            var m = await Api.Read<ForgotPasswordModel>(ctx);
            CheckRecaptcha(store, m.RecaptchaToken);
            var account = store.FindAccount(m.Email);
            if (account == null)
                Api.Fail(400, "No account is registered with this e-mail address.");
            lock (store)
            {
                foreach (var old in store.Resets.Where(r => r.Email == account.Email))
                    old.Used = true;
                var code = store.SendCode(account.Email, "Freedom7 password reset: your confirmation code");
                store.Resets.Add(new PasswordReset { Code = code, Email = account.Email, Expires = DateTimeOffset.UtcNow + store.CodeLifetime });
            }
            return Api.Json($"A confirmation code has been sent to {account.Email}.");
        }

        static PasswordReset ValidReset(Store store, string code)
        {
            lock (store)
                return store.Resets.FirstOrDefault(r => string.Equals(r.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase) && Open(r));
        }

        static bool Open(PasswordReset r) => !r.Used && r.Expires > DateTimeOffset.UtcNow;

        /// <summary>The account gets the password; the code is used up and the account's sessions end.</summary>
        static void Reset(Store store, PasswordReset reset, UserAccount account, string password)
        {
            account.SetPassword(password);
            reset.Used = true;
            store.RevokeAll(account);
        }

        /// <summary>
        /// Step 2. An unknown or used code answers ConfirmationCodeIsValid = false and Id 0; a valid
        /// one gives the e-mail, the account's security question and the id step 3 is asked for.
        /// </summary>
        static async Task<IResult> CheckResetCode(HttpContext ctx, Store store)
        {
            var reset = ValidReset(store, (await Api.Read<ResetPasswordCheckModel>(ctx)).ConfirmationCode);
            if (reset == null)
                return Api.Json(new ResetPasswordRequestStep2Model { ConfirmationCodeIsValid = false });
            lock (store)
                if (reset.Id == 0)
                    reset.Id = store.NextId();
            var account = store.FindAccount(reset.Email);
            var question = store.SecurityQuestions.FirstOrDefault(q => q.Id == account.Profile.SecurityQuestionId?.ToString());
            return Api.Json(new ResetPasswordRequestStep2Model { Email = account.Email, SecurityQuestion = question?.TitleIn(Api.IsFrench(ctx)), ConfirmationCodeIsValid = true, Id = reset.Id });
        }

        /// <summary>
        /// Step 3, for a checked code's id: the account gets a new password, e-mailed to it; the
        /// code is used up and the account's sessions end. False for an id no valid checked code has.
        /// </summary>
        static IResult ResetStep3(int id, Store store)
        {
            lock (store)
            {
                var reset = store.Resets.FirstOrDefault(r => id != 0 && r.Id == id && Open(r));
                if (reset == null)
                    return Api.Json(false);
                var account = store.FindAccount(reset.Email);
                Reset(store, reset, account, store.SendCode(account.Email, "Freedom7 password reset: your new password"));
            }
            return Api.Json(true);
        }

        /// <summary>
        /// Sets the new password when the code is valid and the answer right; the code is used up
        /// and the account's sessions end.
        /// </summary>
        static async Task<IResult> ResetPassword(HttpContext ctx, Store store)
        {
            var m = await Api.Read<ResetPasswordModel>(ctx);
            lock (store)
            {
                var reset = ValidReset(store, m.ConfirmationCode);
                if (reset == null)
                    Api.Fail(400, "The confirmation code is invalid or has expired.");
                var account = store.FindAccount(reset.Email);
                if (!string.Equals(account.Profile.SecurityQuestionAnswer?.Trim(), m.SecurityQuestionAnswer?.Trim(), StringComparison.OrdinalIgnoreCase))
                    Api.Fail(400, "The answer to the security question is incorrect.");
                if (string.IsNullOrEmpty(m.NewPassword))
                    Api.Fail(400, "A new password is required.");
                Reset(store, reset, account, m.NewPassword);
            }
            return Api.Json(true);
        }
    }
}
