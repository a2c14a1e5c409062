/*
 * Tests the app's service layer against a local test server, resolving each service from the
 * MvvmCross container and reading and writing shared state through the static AppSettings (S) and
 * TestHost.Store. The tests cover token refresh and sign-out, how HTTP failures map to exceptions,
 * which settings keys each removal call clears, how request dates are serialized, and the
 * addresses built from the server setting. Some tests change the server's token lifetime or revoke
 * tokens to force the refresh path. Others start a local HttpListener Endpoint that answers with a
 * fixed status and body, reaching failure branches the test server does not produce.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Galvifen.Freedom7.Mobile.Services.Constants;
using Galvifen.Freedom7.Mobile.Services.Contracts;
using Galvifen.Freedom7.Mobile.Services.DTO.Error;
using Galvifen.Freedom7.Mobile.Services.Exceptions;
using Galvifen.Freedom7.Mobile.Services.Helpers;
using MvvmCross;
using MvvmCross.Localization;
using Newtonsoft.Json.Linq;
using Xunit;
using S = Galvifen.Freedom7.Mobile.Services.Helpers.AppSettings;

namespace Freedom7.Tests
{
    /// <summary>
    /// Rules of part 002: token expiry and refresh, HTTP failures as ServerResponseErrorException,
    /// AppSettings key removal, the date converter on the request path, the addresses the server setting moves.
    /// </summary>
    public class ServicesRulesTests
    {
        public ServicesRulesTests()
        {
            TestHost.EnsureApp();
            // The value is discarded; the property is read only for what its getter does, before
            // any test sends a request.
            _ = TestHost.Server;
        }

        /// <summary>
        /// Services are looked up in the container on each access rather than held by the test.
        /// </summary>
        static T Get<T>() where T : class => Mvx.IoCProvider.Resolve<T>();

        static IHttpService Http => Get<IHttpService>();

        static IUserProfileService Profiles => Get<IUserProfileService>();

        /// <summary>
        /// Signs the seeded user in while the server issues tokens of this lifetime; the user's
        /// earlier sessions end, so only the stored token is accepted.
        /// </summary>
        static async Task SignInWithTokensLasting(TimeSpan lifetime)
        {
            var store = TestHost.Store;
            store.RevokeAll(store.FindAccount(AppSession.Email));
            // The lifetime is changed only for this one token request, and the finally block
            // restores it even if sign-in throws, so later requests get normal tokens.
            var keep = store.TokenLifetime;
            store.TokenLifetime = lifetime;
            try
            {
                await Get<IAuthTokenRequestService>().RequestToken(AppSession.Email, AppSession.Password);
            }
            finally
            {
                store.TokenLifetime = keep;
            }
        }

        // Token expiry and refresh

        [Fact]
        public async Task ExpiredAccessTokenIsRefreshedBeforeTheCall()
        {
            // A lifetime of minus one minute issues a token that is already expired, so the next
            // authenticated call must refresh before it is sent.
            await SignInWithTokensLasting(TimeSpan.FromMinutes(-1));
            // Both values are captured to prove the refresh replaced each of them.
            var (access, refresh) = (S.AccessToken, S.RefreshToken);

            // The server rejects the expired token, so the call passes only with the refreshed one in the header.
            Assert.Equal(AppSession.Email, (await Profiles.GetUserProfile()).Email);
            Assert.NotEqual(access, S.AccessToken);
            Assert.NotEqual(refresh, S.RefreshToken);
            // The new expiry lies ahead of the device clock, so the refresh stored a token with
            // the server's normal lifetime.
            Assert.True(S.AccessTokenExpiresIn > DateTime.Now);
        }

        [Fact]
        public async Task RejectedRefreshSignsTheUserOut()
        {
            await SignInWithTokensLasting(TimeSpan.FromMinutes(-1));
            // Revoking the refresh token makes the server refuse the refresh request itself.
            TestHost.Store.Revoke(S.RefreshToken);
            // A nonzero claim id shows that signing out clears it along with the tokens.
            S.CurrentClaimId = 7;

            var ex = await Assert.ThrowsAsync<ServerResponseErrorException>(() => Profiles.GetUserProfile());

            Assert.Equal(HttpStatusCode.Unauthorized, ex.HttpStatusCode);
            // The exception names the refresh route, not the profile route, so the failure
            // surfaces from the refresh call.
            Assert.Equal(UrlConstants.RefreshToken, ex.Uri.ToString());
            Assert.Equal((string.Empty, string.Empty, 0), (S.AccessToken, S.RefreshToken, S.CurrentClaimId));
        }

        [Fact]
        public async Task UnauthorizedElsewhereKeepsTheUserAndTheHeaderFollowsTheStoredToken()
        {
            await SignInWithTokensLasting(TimeSpan.FromMinutes(30));
            var token = S.AccessToken;
            // The expiry is still thirty minutes ahead, so no refresh runs, and the 401 comes from
            // the profile route itself.
            S.AccessToken = "not-a-token";
            Http.SetAuthorizationHeader();

            var ex = await Assert.ThrowsAsync<ServerResponseErrorException>(() => Profiles.GetUserProfile());

            Assert.Equal(HttpStatusCode.Unauthorized, ex.HttpStatusCode);
            Assert.Equal("Authorization has been denied for this request.", ex.Message);
            // A 401 from any route other than refresh leaves the refresh token in place and the
            // user signed in.
            Assert.NotEqual(string.Empty, S.RefreshToken);
            // Restoring the setting and rebuilding the header makes the same call pass, so the
            // header is taken from the settings when SetAuthorizationHeader runs.
            S.AccessToken = token;
            Http.SetAuthorizationHeader();
            Assert.Equal(AppSession.Email, (await Profiles.GetUserProfile()).Email);
        }

        [Fact]
        public async Task RoutesWithoutTokenGoOutWithoutRefresh()
        {
            // A default expiry and an unknown refresh token would fail on any route that
            // refreshes; the unchanged refresh token afterwards shows this route skipped the
            // refresh.
            S.AccessTokenExpiresIn = default;
            S.RefreshToken = "unknown";

            Assert.NotEmpty(await Get<IAccountService>().GetSecurityQuestions());
            Assert.Equal("unknown", S.RefreshToken);
        }

        [Fact]
        public async Task SignInClearsTheEarlierUserFirstAndReportsTheServerError()
        {
            await SignInWithTokensLasting(TimeSpan.FromMinutes(30));
            // The nonzero claim id and the valid session show that the failed sign-in clears the
            // earlier user before the server rejects it.
            S.CurrentClaimId = 7;

            var ex = await Assert.ThrowsAsync<ServerResponseErrorException>(() => Get<IAuthTokenRequestService>().RequestToken(AppSession.Email, "wrong"));

            Assert.Equal(HttpStatusCode.BadRequest, ex.HttpStatusCode);
            Assert.Equal("The user name or password is incorrect.", ex.Message);
            // The title joins the method, the route after the host and the status name.
            Assert.Equal("POST /token: BadRequest", ex.Title);
            Assert.Equal((string.Empty, 0), (S.AccessToken, S.CurrentClaimId));
        }

        [Theory]
        [InlineData(-1, 14)]
        [InlineData(1, -12)]
        public void StoredExpiryIsComparedAsDeviceTime(int minutes, int offsetHours)
        {
            // Worked case: with minus one minute and offset +14, the offset's wall clock reads
            // about fourteen hours ahead of the device. Read as a plain wall time, the token would
            // look unexpired, yet the assertion expects it expired.
            var expiry = DateTimeOffset.Now.AddMinutes(minutes).ToOffset(TimeSpan.FromHours(offsetHours));

            Get<IAuthTokenStorageService>().StoreAccessTokens("a", expiry, "r");

            Assert.Equal(minutes < 0, S.AccessTokenExpiresIn <= DateTime.Now);
        }

        // HTTP failures

        [Theory]
        [InlineData(400, "{\"message\":\"Claim is closed\"}", "Claim is closed", 1)]
        [InlineData(403, "{\"message\":\"No\"}", "{\"message\":\"No\"}", 1)]
        [InlineData(500, "", "InternalServerError", 2)]
        [InlineData(403, "Access denied", "Access denied", 2)]
        public async Task FailedStatusBecomesServerResponseError(int status, string body, string message, int requests)
        {
            using var endpoint = new Endpoint(status, body);

            // The "api" segment is dropped from the path shown in the title.
            var ex = await Assert.ThrowsAsync<ServerResponseErrorException>(() => Http.Get<ErrorModel>(endpoint.Url + "api/claims/5"));

            Assert.Equal((HttpStatusCode)status, ex.HttpStatusCode);
            // Row by row: a 400 with a JSON body reports its "message" field; a 403 with a JSON
            // body reports the whole body; an empty 500 reports the status name; plain text is
            // reported as it stands.
            Assert.Equal(message, ex.Message);
            Assert.Equal($"GET /claims/5: {(HttpStatusCode)status}", ex.Title);
            // A body that is not JSON is asked for once more before it is reported.
            Assert.Equal(requests, endpoint.Requests);
        }

        [Theory]
        [InlineData("api/claims/5", "NULL_RESPONSE_ERROR")]
        [InlineData("api/pra/submit", "NULL_RESPONSE_ERROR_PRA")]
        public async Task NoResponseBecomesGatewayTimeoutWithItsText(string path, string textKey)
        {
            // The token is made unexpired so no refresh request is sent first.
            S.AccessTokenExpiresIn = DateTime.Now.AddHours(1);

            // FreePort returns a port that has just been released, so nothing listens and the
            // connection fails without a response.
            var ex = await Assert.ThrowsAsync<TransportException>(() => Http.Post($"http://127.0.0.1:{FreePort()}/{path}", new { }));

            // The resources hold each key as its text.
            Assert.Equal(HttpStatusCode.GatewayTimeout, ex.HttpStatusCode);
            // A path under api/pra selects its own text key, separate from the general one.
            Assert.Equal(textKey, ex.Message);
        }

        [Fact]
        public async Task TheVideoAddressesAreTheServersOwn()
        {
            await SignInWithTokensLasting(TimeSpan.FromMinutes(30));
            // The video address is built from the server setting, so after sign-in it points at
            // the test server.
            Assert.StartsWith(TestHost.ServerUrl + "/", UrlConstants.PraSubmitVideoUrl);

            Assert.NotEmpty(await Get<IPraSubmitVideoService>().DownloadVideo("MOBILE_PRASUBMITVIDEO_FILENAME"));
        }

        // AppSettings

        /// <summary>
        /// CurrentMove and CurrentLanguage (user and kept keys) are left out: live view models reload
        /// when they change.
        /// </summary>
        [Theory]
        [InlineData(true,
            new[] { S.AccessTokenKey, S.AccessTokenExpiresInKey, S.RefreshTokenKey, S.CurrentClaimIdKey, S.CurrentClaimStatusKey,
                S.CurrentClaimTravelStartKey, S.CurrentClaimTravelEndKey, S.CurrentSupplierTypeKey },
            new[] { S.CurrentTripIdKey, S.CurrentAdvanceIdKey, S.CurrentSessionIdKey, S.DocumentsUploadCountKey, S.RegistrationEmailKey })]
        [InlineData(false,
            new[] { S.RegistrationEmailKey, S.RecaptchaTokenKey, S.RegistrationTokenKey, S.MoveInfoKey, S.ConfirmMoveRegistrationModelKey },
            new[] { S.RegistrationLanguageInKey, S.AccessTokenKey, S.EmailKey })]
        public void RemovingKeysClearsOnlyItsList(bool userKeys, string[] removed, string[] kept)
        {
            // Values are saved as JToken so a setting of any type can be written back in the
            // finally block.
            var before = removed.Concat(kept).ToDictionary(k => k, k => S.Get<JToken>(k));
            try
            {
                // Every key in both lists is set to "1", so a cleared key reads back as null and a
                // kept key still reads "1".
                foreach (var key in before.Keys)
                    S.Set(key, "1");

                if (userKeys)
                    S.RemoveUserKeys();
                else
                    S.RemoveRegistrationKeys();

                Assert.All(removed, k => Assert.Null(S.Get<string>(k)));
                Assert.All(kept, k => Assert.Equal("1", S.Get<string>(k)));
            }
            finally
            {
                // The earlier values are written back even when an assertion fails, keeping the
                // shared settings intact for other tests.
                foreach (var pair in before)
                    S.Set(pair.Key, pair.Value);
            }
        }

        // WriteDateTimeOffsetConverter on the request path

        [Fact]
        public async Task RequestDatesAreWrittenAsUtcWithoutConversion()
        {
            using var endpoint = new Endpoint(200, "true");
            // Day is 01:30 at +02:00, which is 23:30 on 2 May in UTC. The expected body keeps 3
            // May and zeroes the time.
            var model = new
            {
                Day = DateTimeOffset.Parse("2021-05-03T01:30:00+02:00"),
                At = new DateTime(2021, 5, 3, 10, 0, 0, DateTimeKind.Local)
            };

            Assert.True(await Http.Post<bool>(endpoint.Url + "api/dates", model));

            // The offset date keeps its calendar day (not 2 May in UTC); the DateTime is relabelled UTC.
            Assert.Equal("{\"Day\":\"2021-05-03T00:00:00+00:00\",\"At\":\"2021-05-03T10:00:00+00:00\"}", endpoint.LastBody);
        }

        static int FreePort()
        {
            // Port 0 lets the operating system pick an unused port, which is read back before the
            // listener stops.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A local endpoint that answers every request with one status and body, for statuses the
        /// server stand-in does not give. The access token is made unexpired, so no refresh runs first.
        /// </summary>
        sealed class Endpoint : IDisposable
        {
            readonly HttpListener _listener = new HttpListener();
            /// <summary>
            /// The address is fixed when the endpoint is built and is also the listener's only
            /// prefix.
            /// </summary>
            public readonly string Url = $"http://127.0.0.1:{FreePort()}/";
            public int Requests;
            public string LastBody;

            public Endpoint(int status, string body)
            {
                S.AccessTokenExpiresIn = DateTime.Now.AddHours(1);
                _listener.Prefixes.Add(Url);
                _listener.Start();
                // A pool thread serves requests one after another until the listener stops.
                Task.Run(async () =>
                {
                    while (_listener.IsListening)
                    {
                        var ctx = await _listener.GetContextAsync();
                        // The count shows how often the client asked, including the repeat after a
                        // body that is not JSON.
                        Requests++;
                        // The request body is kept for the date test, which compares the
                        // serialized JSON.
                        LastBody = await new StreamReader(ctx.Request.InputStream).ReadToEndAsync();
                        var bytes = Encoding.UTF8.GetBytes(body);
                        ctx.Response.StatusCode = status;
                        // The length is the UTF-8 byte count, not the string length, so the client
                        // reads the whole body.
                        ctx.Response.ContentLength64 = bytes.Length;
                        ctx.Response.OutputStream.Write(bytes);
                        ctx.Response.Close();
                    }
                });
            }

            /// <summary>
            /// Closing the listener stops it, and the serving loop checks this through IsListening.
            /// </summary>
            public void Dispose() => _listener.Close();
        }
    }
}
