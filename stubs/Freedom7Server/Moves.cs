// Stand-in for the Freedom7 server: the signed-in user's moves (MoveChooserService), registering a
// move to a registration or adding one to an account (AccountService.RegisterMove/ConfirmMove, and
// ConfirmMoveRegistrationAsync by user name), and the consent of a move (AccountService.GetConsentInfo/SubmitConsent).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.DTO.Account;
using Galvifen.Freedom7.Mobile.Services.DTO.MoveChooser;
using Galvifen.Freedom7.Mobile.Services.DTO.PRA;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Freedom7Server
{
    public static class Moves
    {
        public static void Map(RouteGroupBuilder api, RouteGroupBuilder user)
        {
            user.MapGet("/common/moves", List);
            api.MapPost("/move/registration/{code?}", Register);
            api.MapPost("/move/registration/confirm/{code}", ConfirmWithCode);
            user.MapPost("/move/registration/confirm", Add);
            api.MapPost("/move/registration/request", Request);
            user.MapGet("/consent/{moveId:int}", (int moveId, HttpContext ctx, Store store) =>
                Api.Json(new ConsentInfo { MoveId = moveId.ToString(), ConsentSubmited = Owned(ctx, store, moveId).ConsentSubmitted }));
            user.MapPost("/consent/{moveId:int}", (int moveId, HttpContext ctx, Store store) =>
            {
                Owned(ctx, store, moveId).ConsentSubmitted = true;
                return Api.Json(true);
            });
        }

        /// <summary>
        /// The signed-in user's moves; IsCurrent marks the account's current move.
        /// </summary>
        static IResult List(HttpContext ctx, Store store)
        {
            var account = Api.User(ctx);
            lock (store)
            {
                var moves = store.MovesOf(account).Select(m => m.Move).ToList();
                foreach (var m in moves)
                    m.IsCurrent = m.MoveId == account.CurrentMoveId;
                return Api.Json(moves);
            }
        }

        /// <summary>
        /// The signed-in user's move with this id, else 404.
        /// </summary>
        public static MoveRecord Owned(HttpContext ctx, Store store, int moveId) =>
            Api.Found(store.MovesOf(Api.User(ctx)).FirstOrDefault(m => m.Move.MoveId == moveId), "The move was not found.");

        /// <summary>The records of type T of a move of the signed-in user (404 for any other move).</summary>
        public static List<T> Owned<T>(HttpContext ctx, Store store, int moveId)
        {
            Owned(ctx, store, moveId);
            return store.ForMove<T>(moveId);
        }

        public static bool Matches(MoveChooserItem move, MoveInfoSendModel info) =>
            info != null && Same(move.MoveNumber, info.MoveNumber) && Same(move.FirstName, info.FirstName) && Same(move.LastName, info.LastName)
            && (move.COSDate == null || move.COSDate.Value.UtcDateTime.Date == info.COSDate?.UtcDateTime.Date);

        static bool Same(string a, string b) => !string.IsNullOrWhiteSpace(a) && string.Equals(a.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The move waiting to be registered that matches the details, else 400.
        /// </summary>
        static MoveRecord Find(Store store, MoveInfoSendModel info)
        {
            var move = store.Moves.FirstOrDefault(m => Matches(m.Move, info));
            if (move == null)
                Api.Fail(400, "No move matches the name, move number and start-of-service date entered.");
            if (move.Owner != null)
                Api.Fail(400, "This move is already registered.");
            return move;
        }

        static MoveInfoModel Info(MoveRecord r, string email) => new MoveInfoModel
        {
            Email = email,
            FirstName = r.Move.FirstName,
            LastName = r.Move.LastName,
            COSDate = r.Move.COSDate,
            MoveNumber = r.Move.MoveNumber,
            OriginCity = r.Move.OriginCity,
            OriginProvince = r.Move.OriginProvince,
            OriginCountry = r.Move.OriginCountry,
            DestinationCity = r.Move.DestinationCity,
            DestinationProvince = r.Move.DestinationProvince,
            DestinationCountry = r.Move.DestinationCountry
        };

        /// <summary>
        /// With the e-mailed code: finds the move and ties it to that registration. Without a code
        /// (adding a move): needs a signed-in user, whose account the move found is added to; it
        /// becomes current if the account has none.
        /// </summary>
        static async Task<IResult> Register(string code, HttpContext ctx, Store store)
        {
            var info = await Api.Read<MoveInfoSendModel>(ctx);
            string email;
            Registration reg = null;
            UserAccount account = null;
            if (string.IsNullOrEmpty(code))
            {
                account = store.AccountForAccessToken(Api.Bearer(ctx));
                if (account == null)
                    return Api.Error(401, Api.Unauthorized);
                email = account.Email;
            }
            else
            {
                reg = Account.ValidRegistration(store, code);
                if (reg == null)
                    Api.Fail(400, "The confirmation code is invalid or has expired.");
                email = reg.Email;
            }
            lock (store)
            {
                var move = Find(store, info);
                if (reg != null)
                    reg.MoveId = move.Move.MoveId;
                else
                {
                    move.Owner = email;
                    account.CurrentMoveId ??= move.Move.MoveId;
                }
                return Api.Json(Info(move, email));
            }
        }

        static async Task<IResult> ConfirmWithCode(string code, HttpContext ctx, Store store)
        {
            var m = await Api.Read<ConfirmMoveRegistrationModel>(ctx);
            lock (store)
            {
                var reg = Account.ValidRegistration(store, code);
                if (reg == null)
                    Api.Fail(400, "The confirmation code is invalid or has expired.");
                if (reg.MoveId != null && m.MoveInfo?.MoveNumber != null && !Matches(store.Moves.First(x => x.Move.MoveId == reg.MoveId).Move, m.MoveInfo))
                    Api.Fail(400, "The move does not match the one registered with this code.");
                Account.Complete(store, reg, m);
            }
            return Api.Json(true);
        }

        /// <summary>
        /// A move registration asked for by user name and move number: the move, if no one else
        /// holds it, goes to that user's open registration, or to the account if it exists.
        /// False when there is no such move or user.
        /// </summary>
        static async Task<IResult> Request(HttpContext ctx, Store store)
        {
            var m = await Api.Read<ConfirmMoveRegistrationModel>(ctx);
            lock (store)
            {
                var move = store.Moves.FirstOrDefault(x => Same(x.Move.MoveNumber, m.MoveNumber));
                var account = store.FindAccount(m.UserName ?? "");
                var reg = store.Registrations.LastOrDefault(r => IsOpenFor(r, m.UserName));
                if (move == null || (move.Owner != null && move.Owner != account?.Email) || (account == null && reg == null))
                    return Api.Json(false);
                if (account != null)
                {
                    move.Owner = account.Email;
                    account.CurrentMoveId ??= move.Move.MoveId;
                }
                else
                    reg.MoveId = move.Move.MoveId;
                return Api.Json(true);
            }
        }

        static bool IsOpenFor(Registration r, string email) =>
            !r.Completed && r.Expires > DateTimeOffset.UtcNow && string.Equals(r.Email, email, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Adds the matching move to the signed-in user's account; it becomes current if the
        /// account has none.
        /// </summary>
        static async Task<IResult> Add(HttpContext ctx, Store store)
        {
            var info = await Api.Read<MoveInfoSendModel>(ctx);
            var account = Api.User(ctx);
            lock (store)
            {
                var move = Find(store, info);
                move.Owner = account.Email;
                account.CurrentMoveId ??= move.Move.MoveId;
                return Api.Json(Info(move, account.Email));
            }
        }
    }
}
